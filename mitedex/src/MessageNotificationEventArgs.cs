/*
 * Carries a MessageStatus as event data, set once by the constructor and exposed read-only
 * afterward.
 */
using System;

namespace mitedex
{
    public class MessageNotificationEventArgs : EventArgs
    {
        private MessageStatus messagestatus;
        public MessageStatus MessageStatus { get { return this.messagestatus; } }
        public MessageNotificationEventArgs(MessageStatus MessageStatus)
        {
            this.messagestatus = MessageStatus;
        }
    }
}
