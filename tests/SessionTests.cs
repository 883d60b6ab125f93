using System.Net;
using mitedex;
using Xunit;

namespace Tests
{
    public class SessionTests
    {
        [Fact]
        public void LoginValidatesSessionAndChecksForUpdate()
        {
            Live.LogIn();
            Assert.NotNull(Session.CurrentUser.UserID);
            Assert.Equal(Session.CurrentUser.UserID, Session.CurrentSession.UserID);
            Assert.False(Session.UpdateAvailable);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            Server.SelectedServer = BeltaroServer.LocalServer;
            // Logging out brings back the login window, which starts from an empty user.
            Session.Logout();
            Live.Wait(done =>
            {
                UploadStringCompletedEventHandler handler = null;
                handler = (s, e) => { Session.LoginRequest -= handler; done(); };
                Session.LoginRequest += handler;
                Session.Login("Administrator", "admin", "Admin");
            });
            Assert.Equal("Username or password incorrect.", Session.Error);
            Assert.Null(Session.CurrentUser.UserID);
        }

        [Fact]
        public void RequestWithAWrongSessionIsRefused()
        {
            Live.LogIn();
            string key = Session.CurrentSession.SessionKey;
            Session.CurrentSession.SessionKey = "stale";
            try
            {
                Department savedepartment = new Department(null, 1, "Refused");
                JobTests.Run(savedepartment, x => x.Save());
                Assert.Equal(0, savedepartment.Result.RowsInserted);
                Assert.StartsWith("Error", savedepartment.Result.OperationState);
                User getuser = new User();
                JobTests.Run(getuser, x => x.Select());
                Assert.Empty(getuser.Users);
            }
            finally
            {
                Session.CurrentSession.SessionKey = key;
            }
        }
    }
}
