/*
 * Carries a MailBox as event data, stored by the constructor and exposed read-only.
 */
using System;

namespace mitedex
{
    public class NotificationEventArgs : EventArgs
    {
        private MailBox mailbox;
        public MailBox MailBox { get { return this.mailbox; } }
        public NotificationEventArgs(MailBox MailBox)
        {
            this.mailbox = MailBox;
        }
    }
}
