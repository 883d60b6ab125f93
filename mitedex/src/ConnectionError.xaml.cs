/*
 * Shows a window built from its XAML layout; its only behaviour is Button_Click, which closes the
 * window.
 */
using System.Windows;
using System.Windows.Controls;

namespace mitedex {
    /// <summary>
    /// Interaction logic for ConnectionError.xaml
    /// </summary>
    public partial class ConnectionError : Window {
        public ConnectionError() {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }
    }
}
