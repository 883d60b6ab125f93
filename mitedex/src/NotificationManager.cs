/*
 * Keeps one process-wide, static copy of a user's mail state: the inbox, outbox and sent box,
 * contraventions, enquiries, the address book and the recipient list, along with the request
 * objects that load and save it. A fetch runs in two stages. getMailNow asks for the user's
 * notification links, and their completion handler rebuilds the NotificationID→LinkID and
 * LinkID→link maps. It then raises the private MessageLinkRequest event, whose handler selects the
 * boxes named by _mailbox; each box's handler swaps in its new list and raises RequestComplete.
 * getMailAutomatic starts a thread that counts down once a second and posts getMailNow back to the
 * caller's SynchronizationContext. The Message views join each Notification with its link through
 * the two maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Threading;

namespace mitedex
{
    /// <summary>
    /// Everything is static, so every caller in the process shares one mailbox state and one set of
    /// request objects.
    /// </summary>
    public static class NotificationManager
    {
        /// <summary>
        /// Polling thread started by getMailAutomatic; it runs getMessagesInBackground until
        /// _getmessagesinbackground is cleared.
        /// </summary>
        private static Thread mythread;
        /// <summary>
        /// Captured in getMailAutomatic; the polling thread posts each fetch through it.
        /// </summary>
        private static SynchronizationContext _context;
        /// <summary>
        /// Set by getMailNow and read by the link completion handler to choose which boxes to
        /// select next.
        /// </summary>
        private static MailBox _mailbox;

        /// <summary>
        /// Status to check if the notification manager has been initialized or not.
        /// </summary>
        /// <value>The status.</value>
        public static string Status
        {
            // The flag starts out true, so this reads "ON" even before getMailAutomatic has run;
            // it reads "OFF" only after stopGetMail.
            get { return _getmessagesinbackground ? "ON" : "OFF"; }
        }

        #region Accessors

        /// <summary>
        /// Map of Index - UserID -> UserID - UserContact
        /// </summary>
        /// <value>The address book.</value>
        public static Dictionary<ulong, UserContact> AddressBook
        {
            get { return _addressbook; }
        }

        /// <summary>
        /// Maps the index to addressbook.
        /// </summary>
        /// <value>The index.</value>
        public static Dictionary<ulong, ulong> MapToAddressBook
        {
            get { return _maptoaddressbook; }
        }

        /// <summary>
        /// List to keep the recipients, Index - UserID -> UserID - UserContact
        /// </summary>
        /// <value>The recipients.</value>
        public static Dictionary<ulong, UserContact> Recipients
        {
            get { return recipients; }
        }

        /// <summary>
        /// Contains System Messages list
        /// </summary>
        /// <value>The system messages.</value>
        public static List<SystemMessage> SystemMessages
        {
            get { return _systemmesssages; }
        }

        /// <summary>
        /// Contains the contraventions and enquiries fetched with all mail.
        /// </summary>
        public static List<Contravention> Contraventions
        {
            get { return _contraventions; }
        }

        public static List<Enquiry> Enquiries
        {
            get { return _enquiries; }
        }

        /// <summary>
        /// Pass the the UserID of the sender, usually obtained by accessing the Sender of a 
        /// given Notification. Returns a UserContact
        /// </summary>
        /// <param name="UserID">The user ID.</param>
        /// <returns>UserContact</returns>
        public static UserContact getSender(ulong UserID)
        {
            // A UserID missing from the address book yields a new empty UserContact rather than
            // null. This includes contacts not loaded yet and the current user, who is never
            // added.
            if (_addressbook.ContainsKey(UserID))
                return _addressbook[UserID];
            else
                return new UserContact();
        }
        /// <summary>
        /// Contains all the Notification that have been mailed to this user.
        /// </summary>
        /// <value>The inbox messages.</value>
        public static List<Message> InboxMessages
        {
            get
            {
                // A new list is built on every read, so changing the returned Messages does not
                // change _inbox.
                List<Message> messages = new List<Message>();

                foreach (Notification notification in _inbox)
                {
                    // Two lookups: NotificationID → LinkID through _linknotification, then LinkID
                    // → link through _messagelinks. A notification without both entries is left
                    // out. Example: notification 12 → link 40, whose LinkStatus 'R' becomes the
                    // status text "R".
                    if (_linknotification.ContainsKey((ulong)notification.NotificationID)
                        && _messagelinks.ContainsKey(_linknotification[(ulong)notification.NotificationID]))
                    {
                        Message message = new Message(
                            (ulong)notification.NotificationID,
                            _messagelinks[_linknotification[(ulong)notification.NotificationID]].SentDateTime,
                            getSender((ulong)notification.UserID).Fullname,
                            notification.Subject,
                            notification.Message,
                            _messagelinks[_linknotification[(ulong)notification.NotificationID]].LinkStatus.ToString());
                        messages.Add(message);
                    }
                }
                
                return messages;
            }
        }

        /// <summary>
        /// Contains all the Notification that have been mailed to this user.
        /// </summary>
        /// <value>The inbox.</value>
        public static List<Notification> Inbox
        {
            get { return _inbox; }
        }

        /// <summary>
        /// Contains all the Notification messages that the user has composed but not yet mailed to any recipients.
        /// </summary>
        /// <value>The outbox messages.</value>
        public static List<Message> OutboxMessages
        {
            get {
                List<Message> messages = new List<Message>();

                foreach (Notification notification in _outbox)
                {
                    // Outbox notifications have no link yet, so the date and status are empty
                    // strings. The name comes from getSender on notification.UserID, which gives
                    // an empty contact for the current user.
                    Message message = new Message(
                        (ulong)notification.NotificationID,
                        "",
                        getSender((ulong)notification.UserID).Fullname,
                        notification.Subject,
                        notification.Message,
                        "");
                    messages.Add(message);
                }
                
                return messages;
            }
        }

        /// <summary>
        /// Contains all the Notification messages that the user has composed but not yet mailed to any recipients.
        /// </summary>
        /// <value>The outbox.</value>
        public static List<Notification> Outbox
        {
            get { return _outbox; }
        }

        /// <summary>
        /// Contains all the Notification messages that this user has mailed to other user contacts.
        /// </summary>
        /// <value>The sentbox messages.</value>
        public static List<Message> SentboxMessages
        {
            get
            {
                List<Message> messages = new List<Message>();
                // Returns an empty list until a link reply has filled both maps; getMailNow clears
                // HaveMessages when a new fetch starts.
                if (HaveMessages)
                {
                    foreach (Notification notification in _sentbox)
                    {
                        StringBuilder recipients = new StringBuilder();
                        // Recipient names come from UserNotificationLibrary, which the link
                        // handler fills. AppendLine puts each name on its own line, so the text
                        // ends with a newline.
                        List<UserContact> users = UserNotificationLibrary.getRecievers((ulong)notification.NotificationID);
                        foreach (UserContact user in users)
                        {
                            recipients.AppendLine(user.Fullname);
                        }

                        if (_linknotification.ContainsKey((ulong)notification.NotificationID)
                            && _messagelinks.ContainsKey(_linknotification[(ulong)notification.NotificationID]))
                        {
                            Message message = new Message(
                                (ulong)notification.NotificationID,
                                _messagelinks[_linknotification[(ulong)notification.NotificationID]].SentDateTime,
                                recipients.ToString(),
                                notification.Subject,
                                notification.Message,
                                _messagelinks[_linknotification[(ulong)notification.NotificationID]].LinkStatus.ToString());
                            messages.Add(message);
                        }
                    }
                }
                
                return messages;
            }
        }

        /// <summary>
        /// Contains all the Notification messages that this user has mailed to other user contacts.
        /// </summary>
        /// <value>The sentbox.</value>
        public static List<Notification> Sentbox
        {
            get { return _sentbox; }
        }

        /// <summary>
        /// Gets the message counter which holds the remaining contiguous seconds to check for messages from and
        /// to this user
        /// </summary>
        /// <value>The message counter.</value>
        public static int MessageCounter
        {
            // Seconds left before the next automatic fetch. It drops by one each second and is
            // reloaded from the session when it falls below 1.
            get { return _interval[0]; }
        }

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        public static string Error
        {
            get
            {
                return _error;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when new mail has been recieved and stored in Inbox list.
        /// EventArgs contains the type of mail, e.g Inbox, Outbox, Sentbox, etc.
        /// </summary>
        public static event RequestCompleteDelegate RequestComplete;

        /// <summary>
        /// Occurs when the server side notification has been updated.
        /// </summary>
        public static event RequestCompleteDelegate UpdateComplete;

        /// <summary>
        /// Occurs when a message has been mailed to given user link but not yet received.
        /// </summary>
        public static event MessageNotificationDelegate MessageSentComplete;

        /// <summary>
        /// Occurs when a System messages has been retrieved from the server
        /// </summary>
        public static event MessageNotificationDelegate SystemMessageRequestComplete;

        /// <summary>
        /// Occurs when the message has been saved.
        /// </summary>
        /// <example><code>NotificationManager.MessageSaved += NotificationManager_MessageSaved;
        /// 
        /// void NotificationManager_MessageSaved(object sender, MessageNotificationEventArgs e)
        /// {
        ///  if (e.MessageStatus == MessageStatus.Sent)
        ///  {
        ///      //action if saved
        ///  }
        ///  else
        ///  {
        ///      //action if failed
        ///  }
        /// }
        /// 
        /// </code></example>
        public static event MessageNotificationDelegate MessageSaveComplete;

        /// <summary>
        /// Occurs when the message has been sent and saved.
        /// </summary>
        public static event MessageNotificationDelegate MessageSaveAndSend;

        /// <summary>
        /// Occurs when the Message Link Request.
        /// </summary>
        private static event RequestCompleteDelegate MessageLinkRequest;//used internally
        #endregion
        #region Operations

        /// <summary>
        /// Replaces each fetch object with a new one and subscribes its handler. The handlers read
        /// the static fields, not sender, so a reply that arrives on a replaced object is read from
        /// the new, empty one. The system-message object is not replaced here.
        /// </summary>
        private static void Initialize()
        {
            getcontacts = new UserContact();
            getinbox = new Notification();
            getoutbox = new Notification();
            getsentbox = new Notification();
            getmessagelinks = new UserNotificationLink();
            getcontraventions = new Contravention();
            getenquiries = new Enquiry();

            getcontacts.RequestCompleted += new UploadStringCompletedEventHandler(getcontacts_RequestCompleted);
            getinbox.RequestCompleted += new UploadStringCompletedEventHandler(getinbox_RequestCompleted);
            getoutbox.RequestCompleted += new UploadStringCompletedEventHandler(getoutbox_RequestCompleted);
            getsentbox.RequestCompleted += new UploadStringCompletedEventHandler(getsentbox_RequestCompleted);
            getmessagelinks.RequestCompleted += new UploadStringCompletedEventHandler(getmessagelinks_RequestCompleted);
            getcontraventions.RequestCompleted += new UploadStringCompletedEventHandler(getcontraventions_RequestCompleted);
            getenquiries.RequestCompleted += new UploadStringCompletedEventHandler(getenquiries_RequestCompleted);

            // Removing before adding keeps exactly one subscription, even though Initialize runs
            // on every getMailNow and on Logout.
            MessageLinkRequest -= new RequestCompleteDelegate(NotificationManager_MessageLinkRequest);
            MessageLinkRequest += new RequestCompleteDelegate(NotificationManager_MessageLinkRequest);
        }

        public static void GetSystemMessages()
        {
            // A new object on each call means the handler is attached once per request; the
            // handler reads whichever object the field holds when the reply arrives.
            getsystemmessage = new SystemMessage();
            getsystemmessage.SelectCompleted += new UploadStringCompletedEventHandler(getsystemmessage_SelectCompleted);
            getsystemmessage.Select();
        }

        private static void getsystemmessage_SelectCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Replaces the whole list, then reports MessageStatus.Notified.
            _systemmesssages = getsystemmessage.SystemMessages;
            if(SystemMessageRequestComplete != null)
                SystemMessageRequestComplete(sender, new MessageNotificationEventArgs(MessageStatus.Notified));
        }

        /// <summary>
        /// Runs only after the link maps have been rebuilt, so the Message views can join the new
        /// boxes with current links. The mailbox letter is set before each Select. All issues five
        /// independent selects, each raising its own RequestComplete when it finishes.
        /// </summary>
        private static void NotificationManager_MessageLinkRequest(object sender, NotificationEventArgs e)
        {
            switch (e.MailBox)
            {
                case MailBox.Inbox:
                    getinbox.Mailbox = 'i';
                    getinbox.Select();
                    break;
                case MailBox.Outbox:
                    getoutbox.Mailbox = 'O';
                    getoutbox.Select();
                    break;
                case MailBox.Sentbox:
                    getsentbox.Mailbox = 's';
                    getsentbox.Select();
                    break;
                case MailBox.Contraventions:
                    getcontraventions.Select();
                    break;
                case MailBox.Enquiries:
                    getenquiries.Select();
                    break;
                case MailBox.All:
                    getinbox.Mailbox = 'i';
                    getoutbox.Mailbox = 'O';
                    getsentbox.Mailbox = 's';
                    getinbox.Select();
                    getoutbox.Select();
                    getsentbox.Select();
                    getcontraventions.Select();
                    getenquiries.Select();
                    break;
                default:
                    break;
            }           
        }

        private static void getMessagesInBackground()
        {
            while (_getmessagesinbackground)
            {
                // Sleeping one second before each pass makes the counters count seconds. After
                // stopGetMail the loop ends once the current sleep and pass are done.
                Thread.Sleep(1000);
                for (int i = 0; i < _interval.Length; i++)
                {
                    _interval[i]--;

                    if (_interval[i] < 1)//to ensure we don't overdo in server side when seconds are lower than one get message now
                    {
                        switch (i)
                        {
                            case 0:
                                // The fetch runs on the thread that started the polling (the
                                // window's), since it builds WPF controls (Enquiry), which need it.
                                _context.Post(state => getMailNow(MailBox.All), null);
                                // Reloaded from the session on every cycle, so a changed interval
                                // takes effect after the next fetch. Example: MessageInterval 30
                                // gives a fetch every 30 seconds.
                                _interval[0] = (int)Session.CurrentSession.MessageInterval;
                                // 1000000000 seconds is about 31 years and fits in an int, so
                                // automatic fetching is in effect suspended.
                                if (Session.CurrentSession.MessageInterval == 0)//if zero set to some high number without overflow
                                    _interval[0] = 1000000000;
                                break;
                            case 1:
                                break;
                            case 2:
                                break;
                        }
                        
                    }
                }
            }
        }

        private static void getenquiries_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Swaps in the new list; handlers receive a null sender and MailBox.Enquiries.
            _enquiries = getenquiries.Enquiries;
            if (RequestComplete != null)
                RequestComplete(null, new NotificationEventArgs(MailBox.Enquiries));
        }

        private static void getcontraventions_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Swaps in the new list; handlers receive a null sender and MailBox.Contraventions.
            _contraventions = getcontraventions.Contraventions;
            if (RequestComplete != null)
                RequestComplete(null, new NotificationEventArgs(MailBox.Contraventions));
        }

        private static void getmessagelinks_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // An empty reply leaves the previous maps and library entries as they were.
            if (getmessagelinks.UserNotificationLinks.Count > 0)
            {
                _linknotification.Clear();
                _messagelinks.Clear();
                foreach (UserNotificationLink link in getmessagelinks.UserNotificationLinks)
                {
                    // The first link seen for a NotificationID wins. Later links for the same
                    // notification go into _messagelinks, but no notification points to them.
                    // Example: links 40 and 41 for notification 12 map 12 to 40.
                    if (!_linknotification.ContainsKey((ulong)link.NotificationID))
                    {
                        _linknotification.Add((ulong)link.NotificationID, (ulong)link.LinkID);
                    }
                    if (!_messagelinks.ContainsKey((ulong)link.LinkID))
                        _messagelinks.Add((ulong)link.LinkID, link);
                    
                    // Every link in the reply is passed to the library, including ones skipped
                    // above. SentboxMessages reads its recipient names from there.
                    UserNotificationLibrary.Add(link);
                }
            }

            // Can become true from maps kept over from an earlier reply when the current one was
            // empty.
            if (_linknotification.Count > 0 && _messagelinks.Count > 0)
            {
                HaveMessages = true;
            }

            // Raised even after an empty reply, so the requested boxes are still fetched.
            if (MessageLinkRequest != null) MessageLinkRequest(null, new NotificationEventArgs(_mailbox));
        }

        private static void getsentbox_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Replaces the sent box; its Message view also needs HaveMessages and the link maps.
            _sentbox = getsentbox.Notifications;
            if (RequestComplete != null)
                RequestComplete(null, new NotificationEventArgs(MailBox.Sentbox));
        }

        private static void getoutbox_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Replaces the outbox list wholesale.
            _outbox = getoutbox.Notifications;
            if (RequestComplete != null)
                RequestComplete(null, new NotificationEventArgs(MailBox.Outbox));
        }

        private static void getinbox_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Unlike the other box handlers, this one passes the request's sender through to
            // RequestComplete.
            _inbox = getinbox.Notifications;
            if (RequestComplete != null)
                RequestComplete(sender, new NotificationEventArgs(MailBox.Inbox));
        }

        private static void getcontacts_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // The address book is rebuilt only when the reply has contacts, and the current user
            // is skipped. A repeated UserID makes Dictionary.Add throw ArgumentException. Example:
            // contacts 5, self 7 and 9 give an address book {5, 9} and a map {0→5, 1→9}.
            if (getcontacts.AddressBook.Count > 0)
            {
                _addressbook.Clear();
                _maptoaddressbook.Clear();
                // Counts only the contacts that were kept, so indexes run 0, 1, 2… with no gaps;
                // AddToRecipients(ulong) takes these indexes.
                ulong Index = 0;
                foreach (UserContact contact in getcontacts.AddressBook)
                {
                    if (Session.CurrentUser.UserID != contact.UserID)
                    {
                        ulong IndexFiltered = (ulong)contact.UserID;
                        _addressbook.Add(IndexFiltered, contact);
                        _maptoaddressbook.Add(Index, IndexFiltered);
                        Index++;
                    }
                }
            }
       }

        /// <summary>
        /// Gets the mail now.
        /// </summary>
        public static void getMailNow(MailBox Mailbox)
        {
            // Runs first so that a reply to an earlier fetch lands on a replaced object.
            Initialize();//instanitiate objects

            // Contacts load only while the address book is empty; RefreshContactList forces a
            // reload.
            if (_addressbook.Count == 0) getcontacts.Select();

            //Get all messages
            HaveMessages = false;
            // Boxes are not selected here: the link handler selects them once the links arrive,
            // using _mailbox.
            getmessagelinks.Select();
            _mailbox = Mailbox;
        }

        public static void getMailAutomatic()
        {   
            // All four nullable session values must be set; otherwise nothing happens and no
            // thread starts.
            if (Session.CurrentUser.UserID != null 
                && Session.CurrentSession.MessageInterval != null
                && Session.CurrentSession.ContraventionInterval != null
                && Session.CurrentSession.EnquiryInterval != null)
            {
                Initialize();//instanitiate objects
                // Must be called on a thread that has a SynchronizationContext, such as the UI
                // thread, because the polling thread calls Post on this value.
                _context = SynchronizationContext.Current;

                _getmessagesinbackground = true;

                mythread = new Thread(new ThreadStart(getMessagesInBackground));
                // Index 0 counts down to message fetches, 1 to contraventions and 2 to enquiries.
                // If MessageInterval starts at 0, the first pass gives -1, so a fetch is posted
                // after one second and the counter is then set to 1000000000.
                _interval = new int[3] { 
                    (int)Session.CurrentSession.MessageInterval, 
                    (int)Session.CurrentSession.ContraventionInterval, 
                    (int)Session.CurrentSession.EnquiryInterval
                };

                // Started only after _interval is seeded, so the first pass decrements the session
                // values.
                mythread.Start();
            } 
        }

        public static void stopGetMail()
        {
            // Only clears the flag; the thread checks it at the top of its loop and then exits.
            _getmessagesinbackground = false;
        }

        /// <summary>
        /// Forgets the user who logs out: fresh request objects, so that a fetch still in flight
        /// fills nothing, and no boxes, links, recipients or address book for the next user.
        /// </summary>
        public static void Logout()
        {
            Initialize();
            // New lists are assigned rather than cleared, so lists handed out earlier through
            // Inbox, Outbox or Sentbox keep their contents.
            _inbox = new List<Notification>();
            _outbox = new List<Notification>();
            _sentbox = new List<Notification>();
            _messagelinks.Clear();
            _linknotification.Clear();
            _addressbook.Clear();
            _maptoaddressbook.Clear();
            recipients.Clear();
            UserNotificationLibrary.Clear();
            HaveMessages = false;
        }

        /// <summary>
        /// Saves the message.
        /// </summary>
        /// <param name="Message">The message.</param>
        public static void saveMail(Notification Message)
        {
            // Records which notification was last saved.
            sendmessageid = Message.NotificationID;
            // A new request object per save, so each completion raises MessageSaveComplete once.
            savemessage = new Notification();
            savemessage.RequestCompleted += new UploadStringCompletedEventHandler(savemessage_RequestCompleted);
            List<Notification> notification = new List<Notification>();
            // Overwrites the author on the caller's own Notification object with the logged-in
            // user before saving.
            Message.UserID = Session.CurrentUser.UserID;
            notification.Add(Message);
            savemessage.Save(notification);
        }

        private static void savemessage_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Always reports MessageStatus.Sent.
            if (MessageSaveComplete != null)
                MessageSaveComplete(null, new MessageNotificationEventArgs(MessageStatus.Sent));
        }

        /// <summary>
        /// Adds to recipients.
        /// </summary>
        public static void AddToRecipients(ulong Index)
        {
            // Index is a position in MapToAddressBook, not a UserID. An unknown index, a contact
            // already added, or the current user is ignored without a signal.
            if (MapToAddressBook.ContainsKey(Index))
            {
                if (!recipients.ContainsKey(MapToAddressBook[Index]))//check if already added to recipients
                {
                    if (AddressBook[MapToAddressBook[Index]].UserID != Session.CurrentUser.UserID)
                        recipients.Add(MapToAddressBook[Index], AddressBook[MapToAddressBook[Index]]);
                }
            }
        }
        /// <summary>
        /// A call with only a ulong binds to the Index overload, because C# prefers a candidate
        /// that needs no default arguments; pass the bool to reach this one. The AddressBook
        /// indexer throws KeyNotFoundException for a UserID it lacks. Returns true only when the
        /// contact was added.
        /// </summary>
        public static bool AddToRecipients(ulong UserID, bool check =  false)
        {
                if (!recipients.ContainsKey(UserID))//check if already added to recipients
                {
                    if (AddressBook[UserID].UserID != Session.CurrentUser.UserID)
                    {
                        recipients.Add(UserID, AddressBook[UserID]);
                        return true;
                    }
                }
                return false;
        }

        /// <summary>
        /// Keyed by UserID; an absent ID is ignored.
        /// </summary>
        public static void RemoveFromRecipients(ulong UserContactID)
        {
            if (recipients.ContainsKey(UserContactID))
            {
                recipients.Remove(UserContactID);
            }
        }

        public static void ClearRecipients()
        {
            recipients.Clear();
        }

        /// <summary>
        /// Sends the mail.
        /// </summary>
        /// <param name="Message">The message.</param>
        public static void sendMail(Notification Message)
        {
            // Each link refers to Message.NotificationID, so the notification must already have
            // its ID; SaveAndSendMail handles one that has not been saved.
            sendmessage = new UserNotificationLink();
            sendmessage.RequestCompleted += new UploadStringCompletedEventHandler(sendmessage_RequestCompleted);
            List<UserNotificationLink> userlink = new List<UserNotificationLink>();
            foreach (var item in Recipients)
            {
                // One 'S' link per recipient, stamped with local time. H, m and s are not
                // zero-padded, so 9:05:07 is written as "9:5:7".
                UserNotificationLink client = new UserNotificationLink()
                {
                    NotificationID = Message.NotificationID,
                    UserID = item.Value.UserID,
                    LinkStatus = 'S',
                    SentDateTime = DateTime.Now.ToString("yyyy-MM-dd H:m:s")
                };
                userlink.Add(client);
            }
            sendmessage.Save(userlink);
            // The recipients are cleared as soon as the save is issued, not when it completes.
            recipients.Clear();
        }

        private static void sendmessage_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (MessageSentComplete != null)
                MessageSentComplete(null, new MessageNotificationEventArgs(MessageStatus.Sent));
        }

        /// <summary>
        /// Two saves are chained: the notification first, then, in savemessage_part1, the links
        /// that use its new ID. savemessage_part2 raises MessageSaveAndSend once the links are
        /// saved. The Notification is saved as passed, and its UserID is not set here.
        /// </summary>
        public static void SaveAndSendMail(Notification Message)
        {
            savemessage = new Notification();
            savemessage.RequestCompleted += new UploadStringCompletedEventHandler(savemessage_part1);
            sendmessage = new UserNotificationLink();
            sendmessage.RequestCompleted += new UploadStringCompletedEventHandler(savemessage_part2);
            List<Notification> notification = new List<Notification>();
            notification.Add(Message);
            savemessage.Save(notification);
        }

        private static void savemessage_part1(object sender, UploadStringCompletedEventArgs e)
        {
            // The insert ID returned by the first save becomes the NotificationID of every link.
            sendmessage.NotificationID = savemessage.Result.InsertID;
            List<UserNotificationLink> userlink = new List<UserNotificationLink>();
            // Recipients are read when the first save completes, so changes made between the call
            // and that moment affect who receives the message.
            foreach (var item in Recipients)
            {
                UserNotificationLink client = new UserNotificationLink()
                {
                    NotificationID = sendmessage.NotificationID,
                    UserID = item.Value.UserID,
                    LinkStatus = 'S',
                    SentDateTime = DateTime.Now.ToString("yyyy-MM-dd H:m:s")
                };
                userlink.Add(client);
            }
            sendmessage.Save(userlink);
            // Cleared after the link save is issued, ready for the next message.
            recipients.Clear();
        }

        private static void savemessage_part2(object sender, UploadStringCompletedEventArgs e)
        {
            if (MessageSaveAndSend != null)
                MessageSaveAndSend(null, new MessageNotificationEventArgs(MessageStatus.Sent));
        }

        /// <summary>
        /// Maps MessageStatus to the link letters N, S, R, F and D and saves the link;
        /// UpdateComplete is raised when the server replies. Notifications without an entry in both
        /// maps are left untouched.
        /// </summary>
        public static void MarkMessageAs(Notification Notification, MessageStatus MessageStatus)
        {
            UserNotificationLink link;
            if (_linknotification.ContainsKey((ulong)Notification.NotificationID))
            {
                if (_messagelinks.ContainsKey(_linknotification[(ulong)Notification.NotificationID]))
                {
                    link = _messagelinks[_linknotification[(ulong)Notification.NotificationID]];
                    switch (MessageStatus)
                    {
                        case MessageStatus.Notified:
                            link.LinkStatus = 'N';
                            break;
                        case MessageStatus.Sent:
                            link.LinkStatus = 'S';
                            break;
                        case MessageStatus.Read:
                            link.LinkStatus = 'R';
                            break;
                        case MessageStatus.Flagged:
                            link.LinkStatus = 'F';
                            break;
                        case MessageStatus.Deleted:
                            link.LinkStatus = 'D';
                            break;
                        default:
                            break;
                    }
                    // Writing link back keeps the new letter in the map whatever kind of type
                    // UserNotificationLink is, so the Message views show it before the server
                    // replies.
                    _messagelinks[_linknotification[(ulong)Notification.NotificationID]] = link;
                    link.RequestCompleted += new UploadStringCompletedEventHandler(update_RequestCompleted);
                    link.Save();
                }
            }
        }

        /// <summary>
        /// Same as the Notification overload, but keyed by the NotificationID that a Message view
        /// carries.
        /// </summary>
        public static void MarkMessageAs(Message Message, MessageStatus MessageStatus)
        {
            UserNotificationLink link;
            if (_linknotification.ContainsKey(Message.NotificationID))
            {
                if (_messagelinks.ContainsKey(_linknotification[(ulong)Message.NotificationID]))
                {
                    link = _messagelinks[_linknotification[(ulong)Message.NotificationID]];
                    switch (MessageStatus)
                    {
                        case MessageStatus.Notified:
                            link.LinkStatus = 'N';
                            break;
                        case MessageStatus.Sent:
                            link.LinkStatus = 'S';
                            break;
                        case MessageStatus.Read:
                            link.LinkStatus = 'R';
                            break;
                        case MessageStatus.Flagged:
                            link.LinkStatus = 'F';
                            break;
                        case MessageStatus.Deleted:
                            link.LinkStatus = 'D';
                            break;
                        default:
                            break;
                    }
                    _messagelinks[_linknotification[(ulong)Message.NotificationID]] = link;
                    link.RequestCompleted += new UploadStringCompletedEventHandler(update_RequestCompleted);
                    link.Save();
                }
            }
        }

        private static void update_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (UpdateComplete != null)
            {
                // Always reports MailBox.All, whatever box the updated link belongs to.
                UpdateComplete(null, new NotificationEventArgs(MailBox.All));
            }
        }

        /// <summary>
        /// Bypasses Initialize and the empty-address-book check in getMailNow, and replaces only
        /// the contact request object.
        /// </summary>
        public static void RefreshContactList()
        {
            getcontacts = new UserContact();
            getcontacts.RequestCompleted += new UploadStringCompletedEventHandler(getcontacts_RequestCompleted);
            getcontacts.Select();
        }
        #endregion

        #region Internal
        /// <summary>
        /// Set by saveMail.
        /// </summary>
        private static ulong? sendmessageid = null;
        /// <summary>
        /// Fetch objects whose completion handlers read these fields; Initialize and
        /// RefreshContactList replace them.
        /// </summary>
        private static UserContact getcontacts = new UserContact();
        private static Notification getinbox = new Notification();
        private static Notification getoutbox = new Notification();
        private static Notification getsentbox = new Notification();
        private static SystemMessage getsystemmessage = new SystemMessage();
        private static UserNotificationLink getmessagelinks = new UserNotificationLink();
        private static Contravention getcontraventions = new Contravention();
        private static Enquiry getenquiries = new Enquiry();

        /// <summary>
        /// Replaced on every saveMail and SaveAndSendMail call; savemessage_part1 reads InsertID
        /// from the latest one.
        /// </summary>
        private static Notification savemessage = new Notification();
        private static UserNotificationLink sendmessage = new UserNotificationLink();

        /// <summary>
        /// Keyed by UserID and never contains the current user.
        /// </summary>
        private static Dictionary<ulong, UserContact> _addressbook = new Dictionary<ulong, UserContact>();
        /// <summary>
        /// Maps a gap-free display index to a UserID in _addressbook.
        /// </summary>
        private static Dictionary<ulong, ulong> _maptoaddressbook = new Dictionary<ulong, ulong>();
        /// <summary>
        /// Keyed by UserID; sendMail and savemessage_part1 empty it after issuing their link saves.
        /// </summary>
        private static Dictionary<ulong, UserContact> recipients = new Dictionary<ulong, UserContact>();

        private static List<Notification> _inbox = new List<Notification>();
        private static List<Notification> _outbox = new List<Notification>();
        private static List<Notification> _sentbox = new List<Notification>();

        /// <summary>
        /// Keyed by LinkID and filled together with _linknotification by the link handler.
        /// </summary>
        private static Dictionary<ulong, UserNotificationLink> _messagelinks = new Dictionary<ulong, UserNotificationLink>();
        private static Dictionary<ulong, ulong> _linknotification = new Dictionary<ulong, ulong>();//key=NID; value = LID

        private static List<Contravention> _contraventions = new List<Contravention>();
        private static List<Enquiry> _enquiries = new List<Enquiry>();

        private static List<SystemMessage> _systemmesssages = new List<SystemMessage>();

        /// <summary>
        /// Starts true, which makes Status read "ON" before polling has started.
        /// </summary>
        private static bool _getmessagesinbackground = true;
        /// <summary>
        /// Countdown seconds for messages, contraventions and enquiries, in that order; seeded by
        /// getMailAutomatic.
        /// </summary>
        private static int[] _interval = new int[3];

        private static string _error = "";
        #endregion

        /// <summary>
        /// Set true by the link handler when both link maps are non-empty, and false by getMailNow
        /// and Logout; SentboxMessages returns nothing while it is false.
        /// </summary>
        public static bool HaveMessages = false;
    }
}
