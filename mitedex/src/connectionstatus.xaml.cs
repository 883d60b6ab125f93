/*
 * Polls a connection test every 15 seconds and shows the result as a green or red ellipse with a
 * status label. The constructor starts a DispatcherTimer whose Tick runs CheckConnection, which
 * creates a DataConnection, attaches UploadStringCompleted and sends the request; the completion
 * handler then sets the display.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace mitedex
{
    /// <summary>
    /// Interaction logic for connectionstatus.xaml
    /// </summary>
    public partial class ConnectionStatus : UserControl
    {
        DataConnection connectiontest = new DataConnection();
        DispatcherTimer timer = new DispatcherTimer();

        private void CheckConnection()
        {
            try
            {
                connectiontest = new DataConnection();
                connectiontest.UploadStringCompleted += new System.Net.UploadStringCompletedEventHandler(connectiontest_UploadStringCompleted);
                connectiontest.RequestConnectionTest();
            }
            catch (System.Net.WebException)
            {
                eStatus.Fill = Brushes.Red;
                lblStatus.Content = "Offline: Please check your Internet Connection.";
                // A WebException thrown while starting the request stops the timer, so no more
                // checks run after this.
                timer.Stop();
            }
        }

        void connectiontest_UploadStringCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            try
            {
                // Only the exact reply "1" counts as online; any other text shows offline.
                if (e.Result == "1")
                {
                    eStatus.Fill = Brushes.Green;
                    lblStatus.Content = "Online";
                }
                else
                {
                    eStatus.Fill = Brushes.Red;
                    lblStatus.Content = "Offline: Please check your Internet Connection.";
                }
            }
            catch (System.Exception)
            {
                // Reading e.Result throws when the request failed or was cancelled, and that ends
                // up here as offline.
                eStatus.Fill = Brushes.Red;
                lblStatus.Content = "Offline: Please check your Internet Connection.";
            }
        }

        public ConnectionStatus()
        {
            InitializeComponent();
            timer = new DispatcherTimer();
            // The first check runs only after one 15-second interval, not when the control is
            // created.
            timer.Interval = new TimeSpan(0, 0, 15);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            CheckConnection();
        }
    }
}
