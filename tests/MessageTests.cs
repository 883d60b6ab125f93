using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using mitedex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// NotificationManager builds WPF controls (SystemMessage, Enquiry) as it loads, so its steps
    /// are taken here through the same model classes in the same order: SaveAndSendMail saves the
    /// notification and links each recipient under its InsertID; getMailNow reads the links, then
    /// the boxes; MarkMessageAs saves the fetched link with a new status.
    /// </summary>
    public class MessageTests
    {

        /// <summary>The steps of SaveAndSendMail: the notification, then one 'S' link per recipient.</summary>
        private static ulong Send(params User[] Recipients)
        {
            Notification savemessage = new Notification();
            Live.Run(savemessage, x => x.Save(new List<Notification> { new Notification(null, Session.CurrentUser.UserID, "Meeting", 'N', "At ten.") }));
            UserNotificationLink sendmessage = new UserNotificationLink();
            Live.Run(sendmessage, x => x.Save(Recipients.Select(r => new UserNotificationLink() {
                NotificationID = savemessage.Result.InsertID, UserID = r.UserID, LinkStatus = 'S', SentDateTime = DateTime.Now.ToString("yyyy-MM-dd H:m:s") }).ToList()));
            Assert.Equal(Recipients.Length, sendmessage.Result.RowsInserted);
            return savemessage.Result.InsertID.Value;
        }

        private static List<UserNotificationLink> Links(ulong NotificationID)
        {
            UserNotificationLink getmessagelinks = new UserNotificationLink();
            Live.Run(getmessagelinks, x => x.Select());
            return getmessagelinks.UserNotificationLinks.Where(l => l.NotificationID == NotificationID).ToList();
        }

        private static List<Notification> Box(char Mailbox)
        {
            Notification getbox = new Notification();
            getbox.Mailbox = Mailbox;
            Live.Run(getbox, x => x.Select());
            return getbox.Notifications;
        }

        [Fact]
        public void SentMessageLinksEveryRecipientAndIsFiledInTheSentBox()
        {
            Live.LogIn();
            User a = JobTests.NewUser("secret"), b = JobTests.NewUser("secret");
            ulong id = Send(a, b);

            List<UserNotificationLink> links = Links(id);
            Assert.Equal(new[] { a.UserID, b.UserID }, links.Select(l => l.UserID));
            Assert.All(links, l => Assert.Equal('S', l.LinkStatus));
            Assert.Contains(Box('s'), n => n.NotificationID == id);
            Assert.DoesNotContain(Box('O'), n => n.NotificationID == id);
            Assert.DoesNotContain(Box('i'), n => n.NotificationID == id);
        }

        /// <summary>MarkMessageAs(Deleted): the fetched link saved with 'D'.</summary>
        private static void Delete(ulong NotificationID)
        {
            UserNotificationLink link = Links(NotificationID).First();
            link.LinkStatus = 'D';
            Live.Run(link, x => x.Save());
        }

        /// <summary>
        /// The recipient deletes the message from the inbox after the sender logged out, and the
        /// sender, logged in again, still has it in the sent box until deleting it there
        /// (btnDeleteSent_Click); a deleted message is not fetched again.
        /// </summary>
        [Fact]
        public void NextUserGetsOwnMailAndDeletedMessagesAreNotFetchedAgain()
        {
            Live.LogIn();
            User admin = Session.CurrentUser, a = JobTests.NewUser("secret");
            ulong id = Send(a);

            // txbNLogout_MouseDown logs out before Login signs the next user in.
            Session.Logout();
            Live.LogInAs(a.FullName, a.UserName, "secret");
            Assert.Equal(a.UserID, Links(id).Single().UserID);
            Assert.Contains(Box('i'), n => n.NotificationID == id);
            Assert.DoesNotContain(Box('s'), n => n.NotificationID == id);
            Delete(id);
            Assert.DoesNotContain(Box('i'), n => n.NotificationID == id);

            Session.Logout();
            Live.LogInAs(admin.FullName, admin.UserName, "admin");
            Assert.Contains(Box('s'), n => n.NotificationID == id);
            Delete(id);
            Assert.DoesNotContain(Box('s'), n => n.NotificationID == id);
        }

        [Fact]
        public void RecipientReadsTheMessageThenMarksItReadAndDeleted()
        {
            Live.LogIn();
            ulong? sender = Session.CurrentUser.UserID;
            User a = JobTests.NewUser("secret"), b = JobTests.NewUser("secret");
            ulong id = Send(a, b);
            Live.LogInAs(a.FullName, a.UserName, "secret");

            // The recipient sees only the own link, which the inbox joins to the message.
            UserNotificationLink link = Links(id).Single();
            Assert.Equal(a.UserID, link.UserID);
            Notification message = Box('i').Single(n => n.NotificationID == id);
            Assert.Equal(sender, message.UserID);
            Assert.Equal("Meeting", message.Subject);

            foreach (char status in new[] { 'R', 'D' })
            {
                link.LinkStatus = status;
                Live.Run(link, x => x.Save());
                Assert.Equal(1, link.Result.RowsUpdated);
                Assert.Equal(0, link.Result.RowsInserted);
                Assert.Equal(status, Links(id).Single().LinkStatus);
            }
        }
    }
}
