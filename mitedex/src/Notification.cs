/*
 * Holds one notification's fields and runs asynchronous select, save and delete requests for it
 * through DataConnection, keeping each outcome on the same instance. Each request method creates a
 * new DataConnection, attaches a private completion handler to its UploadStringCompleted event,
 * then passes this object or a supplied list. The handler stores a parsed list in Notifications or
 * an outcome in Result, then raises RequestCompleted. Callers subscribe to RequestCompleted before
 * starting a request and read Notifications or Result once it fires. ToString packs all nine
 * fields into one delimited string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;

namespace mitedex
{
    public class Notification
    {
        #region Fields
        /// <summary>
        /// Nullable ids stay null until set; ToString writes nothing for a null value, so that
        /// field's segment is empty.
        /// </summary>
        private Nullable<ulong> notificationid = null;
        private Nullable<ulong> userid = null;
        private String subject = "";
        private Nullable<char> importance = null;
        private String message = "";
        /// <summary>
        /// Mailbox, the two date strings and Status have setters only; within this class only
        /// ToString reads these fields.
        /// </summary>
        private Nullable<char> mailbox = null;
        private String messagedatefrom = "";
        private String messagedateto = "";
        private Nullable<char> status = null;

        /// <summary>
        /// Each completion handler replaces this object, except a successful select, which leaves
        /// the previous value in place.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Starts empty and is replaced by a successful select. A save or delete never changes it.
        /// </summary>
        private List<Notification> notifications = new List<Notification>();
        #endregion

        #region Properties
        public Nullable<ulong> NotificationID
        {
            get { return notificationid; }
            set
            {
                notificationid = value;
            }
        }

        public Nullable<ulong> UserID
        {
            get { return userid; }
            set
            {
                userid = value;
            }
        }

        public String Subject
        {
            get { return subject; }
            set
            {
                subject = value;
            }
        }

        public Nullable<char> Importance
        {
            get { return importance; }
            set
            {
                importance = value;
            }
        }

        public String Message
        {
            get { return message; }
            set
            {
                message = value;
            }
        }

        public Nullable<char> Mailbox
        {
            set
            {
                mailbox = value;
            }
        }

        public String MessageDateFrom
        {
            set
            {
                messagedatefrom = value;
            }
        }

        public String MessageDateTo
        {
            set
            {
                messagedateto = value;
            }
        }

        public Nullable<char> Status
        {
            set
            {
                status = value;
            }
        }

        public OperationResult Result
        {
            get
            {
                return operationresult;
            }
        }

        public List<Notification> Notifications
        {
            get { return notifications; }
        }
        #endregion

        #region Constructors
        public Notification()
        {
        }

        /// <summary>
        /// Fields left out of a shorter overload keep their initial values: null for nullables and
        /// "" for strings.
        /// </summary>
        public Notification(Nullable<ulong> NotificationID)
        {
            notificationid = NotificationID;
        }

        public Notification(Nullable<ulong> NotificationID, Nullable<ulong> UserID)
        {
            notificationid = NotificationID;
            userid = UserID;
        }

        public Notification(Nullable<ulong> NotificationID, Nullable<ulong> UserID, String Subject)
        {
            notificationid = NotificationID;
            userid = UserID;
            subject = Subject;
        }

        public Notification(Nullable<ulong> NotificationID, Nullable<ulong> UserID, String Subject, Nullable<char> Importance)
        {
            notificationid = NotificationID;
            userid = UserID;
            subject = Subject;
            importance = Importance;
        }

        public Notification(Nullable<ulong> NotificationID, Nullable<ulong> UserID, String Subject, Nullable<char> Importance, String Message)
        {
            notificationid = NotificationID;
            userid = UserID;
            subject = Subject;
            importance = Importance;
            message = Message;
        }

        public Notification(Nullable<ulong> NotificationID, Nullable<ulong> UserID, String Subject, Nullable<char> Importance, String Message,
            Nullable<char> Mailbox)
        {
            notificationid = NotificationID;
            userid = UserID;
            subject = Subject;
            importance = Importance;
            message = Message;
            // These parameters go through the property setters, which only store the value, so
            // this acts the same as assigning the fields.
            this.Mailbox = Mailbox;
        }

        public Notification(Nullable<ulong> NotificationID, Nullable<ulong> UserID, String Subject, Nullable<char> Importance, String Message,
            Nullable<char> Mailbox, String MessageDateFrom)
        {
            notificationid = NotificationID;
            userid = UserID;
            subject = Subject;
            importance = Importance;
            message = Message;
            this.Mailbox = Mailbox;
            this.MessageDateFrom = MessageDateFrom;
        }

        public Notification(Nullable<ulong> NotificationID, Nullable<ulong> UserID, String Subject, Nullable<char> Importance, String Message,
            Nullable<char> Mailbox, String MessageDateFrom, String MessageDateTo)
        {
            notificationid = NotificationID;
            userid = UserID;
            subject = Subject;
            importance = Importance;
            message = Message;
            this.Mailbox = Mailbox;
            this.MessageDateFrom = MessageDateFrom;
            this.MessageDateTo = MessageDateTo;
        }

        public Notification(Nullable<ulong> NotificationID, Nullable<ulong> UserID, String Subject, Nullable<char> Importance, String Message,
            Nullable<char> Mailbox, String MessageDateFrom, String MessageDateTo, Nullable<char> Status)
        {
            notificationid = NotificationID;
            userid = UserID;
            subject = Subject;
            importance = Importance;
            message = Message;
            this.Mailbox = Mailbox;
            this.MessageDateFrom = MessageDateFrom;
            this.MessageDateTo = MessageDateTo;
            this.Status = Status;
        }
        #endregion

        #region Events
        /// <summary>
        /// Replaced by every request. An earlier connection keeps its own handler, so two
        /// overlapping requests both write into this instance, and whichever completes last sets
        /// Result.
        /// </summary>
        DataConnection dataconnection;
        private UploadStringCompletedEventHandler requestcompleted;

        /// <summary>
        /// Handlers are combined into the private delegate requestcompleted, so the completion
        /// handlers can invoke it directly.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted
        {
            add
            {
                // Combine with a null delegate returns the new handler. Remove can return null
                // again once the last handler is removed, which is why every raise checks for null
                // first.
                requestcompleted = (UploadStringCompletedEventHandler)System.Delegate.Combine(requestcompleted, value);
            }

            remove
            {
                requestcompleted = (UploadStringCompletedEventHandler)System.Delegate.Remove(requestcompleted, value);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Passes the whole instance to RequestNotifications. On success the reply is parsed into
        /// Notifications, not into this object's own fields.
        /// </summary>
        public void Select()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectNotificationCompleted);
            dataconnection.RequestNotifications(this);
        }

        /// <summary>
        /// The reply becomes Result through SaveNotificationCompleted.
        /// </summary>
        public void Save()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveNotificationCompleted);
            dataconnection.SaveNotifications(this);
        }

        /// <summary>
        /// Saves the supplied list instead of this instance's fields, yet the outcome still lands
        /// in this instance's Result and fires its RequestCompleted.
        /// </summary>
        public void Save(List<Notification> Notifications)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveNotificationCompleted);
            dataconnection.SaveNotifications(Notifications);
        }

        private void SelectNotificationCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // A successful select does not touch operationresult, so Result still holds whatever
            // the previous request left there.
            if (e.Error == null)
            {
                notifications = Converter.ParseToNotification(e.Result);
                // The handler gets null event args. Subscribers must read Notifications or Result
                // on this instance instead.
                if (requestcompleted != null) requestcompleted(sender, null);
                return;
            }

            // Errors become an OperationResult with zero counts, a null fourth argument and the
            // exception message. Notifications stays as it was.
            operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
            if (requestcompleted != null) requestcompleted(sender, null);
        }

        /// <summary>
        /// Same shape as the select handler, except that a successful reply is parsed as an
        /// OperationResult.
        /// </summary>
        private void SaveNotificationCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (requestcompleted != null) requestcompleted(sender, null);
                return;
            }

            operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
            if (requestcompleted != null) requestcompleted(sender, null);
        }

        /// <summary>
        /// Sends this instance as the item to delete. The outcome arrives in Result through
        /// DeleteNotificationCompleted.
        /// </summary>
        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteNotificationCompleted);
            dataconnection.DeleteNotifications(this);
        }

        /// <summary>
        /// Like Save with a list, the outcome lands on this instance whatever the list holds.
        /// </summary>
        public void Delete(List<Notification> Notifications)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteNotificationCompleted);
            dataconnection.DeleteNotifications(Notifications);
        }

        /// <summary>
        /// Parses the reply into Result on success and stores the error message on failure.
        /// RequestCompleted fires in both cases.
        /// </summary>
        private void DeleteNotificationCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (requestcompleted != null) requestcompleted(sender, null);
                return;
            }

            operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
            if (requestcompleted != null) requestcompleted(sender, null);
        }

        public override string ToString()
        {
            // Writes character code 2, then the nine fields in a fixed order separated by
            // character code 31, then code 3. For example, NotificationID 5, UserID null and
            // Subject "Hi" with all other values at their defaults give code 2, "5", code 31, an
            // empty UserID segment, code 31, "Hi", then six more code-31 separators with empty
            // segments between them, then code 3.
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            buf.Append(Convert.ToChar(2));
            // Nullable values here go through Append(object). A null value boxes to null and
            // appends nothing, while 5 appends "5".
            buf.Append(this.NotificationID);
            buf.Append(Convert.ToChar(31));
            buf.Append(this.UserID);
            buf.Append(Convert.ToChar(31));
            buf.Append(this.Subject);
            buf.Append(Convert.ToChar(31));
            buf.Append(this.Importance);
            buf.Append(Convert.ToChar(31));
            buf.Append(this.Message);
            buf.Append(Convert.ToChar(31));
            // These four use the private fields because their properties have no getter.
            buf.Append(this.mailbox);
            buf.Append(Convert.ToChar(31));
            buf.Append(this.messagedatefrom);
            buf.Append(Convert.ToChar(31));
            buf.Append(this.messagedateto);
            buf.Append(Convert.ToChar(31));
            buf.Append(this.status);
            buf.Append(Convert.ToChar(3));
            return buf.ToString();
        }
        #endregion
    }
}
