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
    }
}
