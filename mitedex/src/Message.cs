/*
 * Holds one notification as an immutable record. The constructor copies all six values into
 * private fields once, and the read-only properties return them unchanged, with no parsing or
 * validation.
 */
using System.Linq;

namespace mitedex
{
    public class Message
    {
        private ulong notificationid = 0;

        public ulong NotificationID
        {
          get { return notificationid; }
        }

        private string senttime = "";

        public string SentTime
        {
          get { return senttime; }
        }

        private string from = "";

        public string From
        {
          get { return from; }
        }

        private string subject = "";

        public string Subject
        {
          get { return subject; }
        }

        private string content = "";

        public string Content
        {
          get { return content; }
        }

        private string status = "";

        public string Status
        {
          get { return status; }
        }

        /// <summary>
        /// Arguments are stored as given, so a null string passed here is returned as null,
        /// replacing the empty-string field defaults; SentTime stays a string.
        /// </summary>
        public Message(ulong NotificationID, string SentTime, string From, string Subject, string Content, string Status)
        {
            notificationid = NotificationID;
            senttime = SentTime;
            from = From;
            subject = Subject;
            content = Content;
            status = Status;
        }
    }
}
