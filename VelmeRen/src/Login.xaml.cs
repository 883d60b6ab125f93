using System.Windows;
using mitedex;

namespace VelmeRen
{
    /// <summary>
    /// Logs in through Session.Login. Session raises LoginRequest with the result and
    /// UpdateRequest once the session is validated and the update check has run; Main opens from
    /// there, after any offered update. Setting loggedIn to false (log out) brings this window back.
    /// </summary>
    public partial class Login : Window
    {
        private bool loggedin = false;

        public bool loggedIn
        {
            get { return loggedin; }
            set
            {
                loggedin = value;
                if (!loggedin)
                {
                    pwdPassword.Clear();
                    this.Show();
                }
            }
        }

        public Login()
        {
            InitializeComponent();
            Session.LoginRequest += Session_LoginRequest;
            Session.UpdateRequest += Session_UpdateRequest;
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            txbStatus.Text = "Logging in...";
            Session.Login(txtFullname.Text, txtUserName.Text, pwdPassword.Password);
        }

        private void Session_LoginRequest(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            Dispatcher.Invoke(() => txbStatus.Text = Session.CurrentUser.UserID == null ? Session.Error : "Checking for updates...");
        }

        private void Session_UpdateRequest(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                if (Session.UpdateAvailable)
                {
                    Session.DownloadProgress += (s, a) => Dispatcher.Invoke(() => txbStatus.Text = "Downloading update " + a.ProgressPercentage + "%");
                    Session.DownloadCompleted += (s, a) => Dispatcher.Invoke(() => { Session.InstallUpdate(); Application.Current.Shutdown(); });
                    Session.Update(true);
                    return;
                }
                loggedIn = true;
                txbStatus.Text = "";
                this.Hide();
                new Main(this).Show();
            });
        }
    }
}
