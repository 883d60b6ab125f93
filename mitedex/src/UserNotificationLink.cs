/*
 * Holds one user-notification link (ids, sent time, status and a sent-time from/to pair) and runs
 * select, save and delete requests through DataConnection. Each request method creates a new
 * DataConnection, subscribes one of three completion handlers, and then passes either this object
 * or a list of links. A completed select replaces UserNotificationLinks, a completed save or
 * delete replaces Result, and a failed request of any kind puts the error message into Result.
 * Every handler then raises RequestCompleted, so callers read Result or UserNotificationLinks only
 * after that event.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace mitedex
{
    public class UserNotificationLink
    {
        /// <summary>
        /// All fields start as null, and a null value adds nothing in ToString, which leaves an
        /// empty slot between two delimiters.
        /// </summary>
        UInt64? linkid = null;
        UInt64? userid = null;
        UInt64? notificationid = null;
        string sentdatetime = null;
        char? linkstatus = null;
        string sentdatetimefrom = null;
        string sentdatetimeto = null;
        /// <summary>
        /// Only save, delete and error completions replace this, so a successful select leaves the
        /// previous Result in place.
        /// </summary>
        OperationResult operationresult = new OperationResult();
        /// <summary>
        /// A successful select replaces this list as a whole; a failed select leaves the earlier
        /// list unchanged.
        /// </summary>
        List<UserNotificationLink> usernotificationlinks = new List<UserNotificationLink>();
        /// <summary>
        /// Each request overwrites this reference, but a handler on an earlier connection stays
        /// subscribed, so two overlapping requests on one instance can both write Result or the
        /// list.
        /// </summary>
        DataConnection dataconnection;

        public UInt64? LinkID
        {
            get { return linkid; }
            set { linkid = value; }
        }

        public UInt64? UserID
        {
            get { return userid; }
            set { userid = value; }
        }

        public UInt64? NotificationID
        {
            get { return notificationid; }
            set { notificationid = value; }
        }

        public String SentDateTime
        {
            get { return sentdatetime; }
            set { sentdatetime = value; }
        }

        public char? LinkStatus
        {
            get { return linkstatus; }
            set { linkstatus = value; }
        }

        public string SentDateTimeFrom
        {
            get { return sentdatetimefrom; }
            set { sentdatetimefrom = value; }
        }

        public string SentDateTimeTo
        {
            get { return sentdatetimeto; }
            set { sentdatetimeto = value; }
        }

        public OperationResult Result
        {
            get { return operationresult; }
        }

        public List<UserNotificationLink> UserNotificationLinks
        {
            get { return usernotificationlinks; }
        }

        /// <summary>
        /// The args are null, so read Result or UserNotificationLinks instead.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;

        public UserNotificationLink() { }

        /// <summary>
        /// Each constructor sets its leading fields in declaration order and leaves the rest null,
        /// so setting only SentDateTimeTo still needs all seven arguments or the property setter.
        /// </summary>
        public UserNotificationLink(UInt64? LinkID)
        {
            linkid = LinkID;
        }

        public UserNotificationLink(UInt64? LinkID, UInt64? UserID)
        {
            linkid = LinkID;
            userid = UserID;
        }

        public UserNotificationLink(UInt64? LinkID, UInt64? UserID, UInt64? NotificationID)
        {
            linkid = LinkID;
            userid = UserID;
            notificationid = NotificationID;
        }

        public UserNotificationLink(UInt64? LinkID, UInt64? UserID, UInt64? NotificationID, String SentDateTime)
        {
            linkid = LinkID;
            userid = UserID;
            notificationid = NotificationID;
            sentdatetime = SentDateTime;
        }

        public UserNotificationLink(UInt64? LinkID, UInt64? UserID, UInt64? NotificationID, String SentDateTime, char? LinkStatus)
        {
            linkid = LinkID;
            userid = UserID;
            notificationid = NotificationID;
            sentdatetime = SentDateTime;
            linkstatus = LinkStatus;
        }

        public UserNotificationLink(UInt64? LinkID, UInt64? UserID, UInt64? NotificationID, String SentDateTime, char? LinkStatus, string SentDateTimeFrom)
        {
            linkid = LinkID;
            userid = UserID;
            notificationid = NotificationID;
            sentdatetime = SentDateTime;
            linkstatus = LinkStatus;
            sentdatetimefrom = SentDateTimeFrom;
        }

        public UserNotificationLink(UInt64? LinkID, UInt64? UserID, UInt64? NotificationID, String SentDateTime, char? LinkStatus, string SentDateTimeFrom, string SentDateTimeTo)
        {
            linkid = LinkID;
            userid = UserID;
            notificationid = NotificationID;
            sentdatetime = SentDateTime;
            linkstatus = LinkStatus;
            sentdatetimefrom = SentDateTimeFrom;
            sentdatetimeto = SentDateTimeTo;
        }

        /// <summary>
        /// Passes this whole object, including any unset null fields, to
        /// RequestUserNotificationLinks; the outcome arrives in
        /// SelectUserNotificationLinkCompleted.
        /// </summary>
        public void Select()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectUserNotificationLinkCompleted);
            dataconnection.RequestUserNotificationLinks(this);
        }

        public void Save()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveUserNotificationLinkCompleted);
            dataconnection.SaveUserNotificationLinks(this);
        }

        /// <summary>
        /// The list is sent as given, but the outcome still goes into this instance's Result and
        /// fires this instance's RequestCompleted.
        /// </summary>
        public void Save(List<UserNotificationLink> UserNotificationLinks)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveUserNotificationLinkCompleted);
            dataconnection.SaveUserNotificationLinks(UserNotificationLinks);
        }

        /// <summary>
        /// On success only the list changes, on error only Result changes; the sender passed on is
        /// the DataConnection, not this object.
        /// </summary>
        private void SelectUserNotificationLinkCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Converter parses the whole response text into new UserNotificationLink objects.
                usernotificationlinks = Converter.ParseToUserNotificationLink(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                // The error message goes in the last constructor argument; the other values are
                // fixed for every failure.
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        /// <summary>
        /// Used by both Save overloads, so the caller cannot tell from Result alone which one
        /// completed.
        /// </summary>
        private void SaveUserNotificationLinkCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // The response text is parsed into an OperationResult, which replaces any earlier
                // one.
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteUserNotificationLinkCompleted);
            dataconnection.DeleteUserNotificationLinks(this);
        }

        public void Delete(List<UserNotificationLink> UserNotificationLinks)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteUserNotificationLinkCompleted);
            dataconnection.DeleteUserNotificationLinks(UserNotificationLinks);
        }

        /// <summary>
        /// Works the same way as the save handler and is shared by both Delete overloads.
        /// </summary>
        private void DeleteUserNotificationLinkCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);                
            }
        }

        /// <summary>
        /// Writes the seven properties in a fixed order between Converter.Start and Converter.End,
        /// with six delimiters between them. For example, LinkID 5 and UserID 7 with all else null
        /// give Start, 5, delimiter, 7, then five delimiters with nothing between them, then End.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Converter.Start);
            sb.Append(LinkID);
            sb.Append(Converter.Delimiter);
            sb.Append(UserID);
            sb.Append(Converter.Delimiter);
            sb.Append(NotificationID);
            sb.Append(Converter.Delimiter);
            sb.Append(SentDateTime);
            sb.Append(Converter.Delimiter);
            sb.Append(LinkStatus);
            sb.Append(Converter.Delimiter);
            sb.Append(SentDateTimeFrom);
            sb.Append(Converter.Delimiter);
            sb.Append(SentDateTimeTo);
            sb.Append(Converter.End);
            return sb.ToString();
        }
    }
}
