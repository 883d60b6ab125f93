using System.Windows;

namespace mitedex {
    /// <summary>
    /// Small window shown while a record is saved or a document is made. The constructor shows
    /// it; setDescription changes its text and CloseSave closes it.
    /// </summary>
    public partial class SaveWindow : Window {
        public SaveWindow(string description, bool progressBar) {
            InitializeComponent();
            txbDescription.Text = description;
            pgbProgress.Visibility = progressBar ? Visibility.Visible : Visibility.Collapsed;
            this.Show();
        }

        public void setDescription(string description) {
            this.Dispatcher.Invoke(() => txbDescription.Text = description);
        }

        public void CloseSave() {
            this.Dispatcher.Invoke(this.Close);
        }
    }
}
