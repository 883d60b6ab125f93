/*
 * A window that shows a document from a URL in a WebBrowser control, with a title supplied by the
 * caller.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace mitedex
{
    public partial class ViewPDF : Window
    {
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            //free up browser resource used:
            pdfView = new WebBrowser();

            base.OnClosing(e);
        }

        /// <summary>
        /// Sets the source after InitializeComponent, which creates pdfView. An IOException thrown
        /// here is shown in an error box, and the window is still built.
        /// </summary>
        public ViewPDF(string Title, string URL)
        {
            InitializeComponent();

            this.Title = Title;

            try
            {
                this.pdfView.Source = new Uri(URL);
            }
            catch (IOException ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
