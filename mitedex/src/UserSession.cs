/*
 * Holds one user session record, with timeout, interval and remaining-login values, and runs
 * asynchronous requests through DataConnection. These requests list sessions and save either this
 * session or a list of Employee records. Each request method builds a fresh DataConnection,
 * attaches a completion handler and issues the call. The handler stores parsed sessions in
 * Sessions or an OperationResult in Result, then raises RequestCompleted with null event
 * arguments. ToString flattens the eleven field values between Converter.Start and Converter.End,
 * separated by Converter.Delimiter.
 */
using System;
using System.Net;
using System.Collections.Generic;

namespace mitedex
{
    /// <summary>
    /// Fields start unset, with null ids and numbers and empty strings. The same instance that
    /// issues a request also receives its outcome.
    /// </summary>
    public class UserSession
    {
        /// <summary>
        /// Null means unset, and ToString leaves that field's slot empty.
        /// </summary>
        private System.Nullable<ulong> sessionid = null;
        private System.Nullable<ulong> userid = null;
        /// <summary>
        /// These start as empty strings, not null.
        /// </summary>
        private string sessionkey = "";
        private string username = "";
        private string changedate = "";
        private string lastactive = "";
        /// <summary>
        /// Nullable ints, so null stays distinct from zero and gives an empty slot in ToString.
        /// </summary>
        private System.Nullable<int> timeout = null;
        private System.Nullable<int> messageinterval = null;
        private System.Nullable<int> enquiryinterval = null;
        private System.Nullable<int> contraventioninterval = null;
        private System.Nullable<int> remaininglogins = null;
        /// <summary>
        /// The save completion replaces it with the parsed reply, and either completion replaces it
        /// with the error message on failure. A successful Select leaves it unchanged.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Replaced wholesale by a successful Select. A failed Select keeps the old list.
        /// </summary>
        private List<UserSession> sessions = new List<UserSession>();
        /// <summary>
        /// Replaced on every request. An earlier connection keeps its handler, so overlapping
        /// requests all report into this object and whichever completes last sets its state.
        /// </summary>
        private DataConnection dataconnection;
        #region constructor
        /// <summary>
        /// Leaves all fields at their defaults.
        /// </summary>
        public UserSession()
        {
        }
        /// <summary>
        /// Overloads add one parameter at a time in the order SessionID, UserID, SessionKey,
        /// Username, ChnageDate, LastActive, TimeOut, MessageInterval, EnquiryInterval,
        /// ContraventionInterval, RemainingLogins. Fields not passed keep their defaults.
        /// </summary>
        public UserSession(System.Nullable<ulong> SessionID)
        {
            this.sessionid = SessionID;
        }
        public UserSession(System.Nullable<ulong> SessionID, System.Nullable<ulong> UserID)
        {
            this.sessionid = SessionID;
            this.userid = UserID;
        }
        public UserSession(System.Nullable<ulong> SessionID, System.Nullable<ulong> UserID,string SessionKey)
        {
            this.sessionid = SessionID;
            this.userid = UserID;
            this.sessionkey = SessionKey;
        }
        public UserSession(System.Nullable<ulong> SessionID, System.Nullable<ulong> UserID,string SessionKey,string Username)
        {
            this.sessionid = SessionID;
            this.userid = UserID;
            this.sessionkey = SessionKey;
            this.username = Username;
        }
        public UserSession(System.Nullable<ulong> SessionID, System.Nullable<ulong> UserID,string SessionKey,string Username,string ChnageDate)
        {
            this.sessionid = SessionID;
            this.userid = UserID;
            this.sessionkey = SessionKey;
            this.username = Username;
            this.changedate = ChnageDate;
        }
        public UserSession(System.Nullable<ulong> SessionID, System.Nullable<ulong> UserID,string SessionKey,string Username,string ChnageDate,string LastActive)
        {
            this.sessionid = SessionID;
            this.userid = UserID;
            this.sessionkey = SessionKey;
            this.username = Username;
            this.changedate = ChnageDate;
            this.lastactive = LastActive;
        }
        public UserSession(System.Nullable<ulong> SessionID, System.Nullable<ulong> UserID,string SessionKey,string Username,string ChnageDate,string LastActive,System.Nullable<int> TimeOut)
        {
            this.sessionid = SessionID;
            this.userid = UserID;
            this.sessionkey = SessionKey;
            this.username = Username;
            this.changedate = ChnageDate;
            this.lastactive = LastActive;
            this.timeout = TimeOut;
        }
        public UserSession(System.Nullable<ulong> SessionID, System.Nullable<ulong> UserID,string SessionKey,string Username,string ChnageDate,string LastActive,System.Nullable<int> TimeOut,System.Nullable<int> MessageInterval)
        {
            this.sessionid = SessionID;
            this.userid = UserID;
            this.sessionkey = SessionKey;
            this.username = Username;
            this.changedate = ChnageDate;
            this.lastactive = LastActive;
            this.timeout = TimeOut;
            this.messageinterval = MessageInterval;
        }
        public UserSession(System.Nullable<ulong> SessionID, System.Nullable<ulong> UserID,string SessionKey,string Username,string ChnageDate,string LastActive,System.Nullable<int> TimeOut,System.Nullable<int> MessageInterval,System.Nullable<int> EnquiryInterval)
        {
            this.sessionid = SessionID;
            this.userid = UserID;
            this.sessionkey = SessionKey;
            this.username = Username;
            this.changedate = ChnageDate;
            this.lastactive = LastActive;
            this.timeout = TimeOut;
            this.messageinterval = MessageInterval;
            this.enquiryinterval = EnquiryInterval;
        }
        public UserSession(System.Nullable<ulong> SessionID, System.Nullable<ulong> UserID,string SessionKey,string Username,string ChnageDate,string LastActive,System.Nullable<int> TimeOut,System.Nullable<int> MessageInterval,System.Nullable<int> EnquiryInterval,System.Nullable<int> ContraventionInterval)
        {
            this.sessionid = SessionID;
            this.userid = UserID;
            this.sessionkey = SessionKey;
            this.username = Username;
            this.changedate = ChnageDate;
            this.lastactive = LastActive;
            this.timeout = TimeOut;
            this.messageinterval = MessageInterval;
            this.enquiryinterval = EnquiryInterval;
            this.contraventioninterval = ContraventionInterval;
        }
        public UserSession(System.Nullable<ulong> SessionID, System.Nullable<ulong> UserID, string SessionKey, string Username, string ChnageDate, 
            string LastActive, System.Nullable<int> TimeOut, System.Nullable<int> MessageInterval, System.Nullable<int> EnquiryInterval, 
            System.Nullable<int> ContraventionInterval, System.Nullable<int> RemainingLogins)
        {
            this.sessionid = SessionID;
            this.userid = UserID;
            this.sessionkey = SessionKey;
            this.username = Username;
            this.changedate = ChnageDate;
            this.lastactive = LastActive;
            this.timeout = TimeOut;
            this.messageinterval = MessageInterval;
            this.enquiryinterval = EnquiryInterval;
            this.contraventioninterval = ContraventionInterval;
            this.remaininglogins = RemainingLogins;
        }
        #endregion
        #region public property
        public System.Nullable<ulong> SessionID
        {
            get { return this.sessionid; }
            set { this.sessionid = value; }
        }
        public System.Nullable<ulong> UserID
        {
            get { return this.userid; }
            set { this.userid = value; }
        }
        public string SessionKey
        {
            get { return this.sessionkey; }
            set { this.sessionkey = value; }
        }
        public string Username
        {
            get { return this.username; }
            set { this.username = value; }
        }
        public string ChangeDate
        {
            get { return this.changedate; }
            set { this.changedate = value; }
        }
        public string LastActive
        {
            get { return this.lastactive; }
            set { this.lastactive = value; }
        }
        public System.Nullable<int> TimeOut
        {
            get { return this.timeout; }
            set { this.timeout = value; }
        }
        public System.Nullable<int> MessageInterval
        {
            get { return this.messageinterval; }
            set { this.messageinterval = value; }
        }
        public System.Nullable<int> EnquiryInterval
        {
            get { return this.enquiryinterval; }
            set { this.enquiryinterval = value; }
        }
        public System.Nullable<int> ContraventionInterval
        {
            get { return this.contraventioninterval; }
            set { this.contraventioninterval = value; }
        }
        public System.Nullable<int> RemainingLogins
        {
            get { return this.remaininglogins; }
            set { this.remaininglogins = value; }
        }
        /// <summary>
        /// Returns the current list. A later successful Select swaps in a new list object, so an
        /// earlier reference goes stale.
        /// </summary>
        public List<UserSession> Sessions
        {
            get { return this.sessions; }
        }
        /// <summary>
        /// Read-only and set only by the completion handlers, so read it from a RequestCompleted
        /// handler.
        /// </summary>
        public OperationResult Result
        {
            get { return this.operationresult; }
        }
        #endregion
        #region public method
        /// <summary>
        /// The event arguments are always null; read Sessions or Result from this object.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;//用于通知应用程序请求完成的事件
        /// <summary>
        /// 列出在线人员
        /// </summary>
        public void Select()
        {
            // RequestUserSession takes no argument, so none of this object's field values go with
            // the request. Every call lists whatever the connection returns.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectUserSessionCompleted);
            this.dataconnection.RequestUserSession();
        }
        /// <summary>
        /// 强制在线用户下线
        /// </summary>
        public void Save()
        {
            // Sends this session's values. The reply goes to SaveEmployeeCompleted, the same
            // handler the Employee overload uses.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEmployeeCompleted);
            this.dataconnection.SaveUserSession(this);
        }
        /// <summary>
        /// 保存员工信息
        /// </summary>
        public void Save(List<Employee> Employees)
        {
            // Sends the given Employee list, not this session. The outcome is stored in this
            // session's Result and announced through its RequestCompleted.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEmployeeCompleted);
            this.dataconnection.SaveEmployees(Employees);
        }
        #endregion
        #region private method
        /// <summary>
        /// 请求查询在线人员完成时通知应用程序
        /// </summary>
        private void SelectUserSessionCompleted(Object sender, UploadStringCompletedEventArgs e)
        {
            // On success the reply is parsed into a new Sessions list and Result is left as it
            // was. On failure only Result is replaced, with zeros, a null and the error message.
            // Unlike the save handler, both branches raise RequestCompleted with a null sender as
            // well as null arguments, so a listener cannot use the sender to tell which request
            // finished.
            if (e.Error == null)
            {
                this.sessions = Converter.ParseToUserSession(e.Result);
                if (this.RequestCompleted != null) this.RequestCompleted(null, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(null, null);
            }
        }
        /// <summary>
        /// 请求保存完成时通知应用程序
        /// </summary>
        private void SaveEmployeeCompleted(Object sender, UploadStringCompletedEventArgs e)
        {
            // Handles both Save overloads. Success parses the reply into Result, failure stores
            // the error message, and both branches pass the connection through as sender.
            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
        }
        public override string ToString()
        {
            // Writes Converter.Start, then the eleven values in constructor order separated by ten
            // Converter.Delimiter markers, then Converter.End. Null ids and numbers add nothing.
            // For example, a session with only SessionID 3 and a username set gives Start, 3, a
            // delimiter, an empty UserID slot, a delimiter, an empty SessionKey, a delimiter, the
            // username, then seven more delimiters with empty slots between them, then End.
            System.Text.StringBuilder strConditions = new System.Text.StringBuilder();
            strConditions.Append(Converter.Start);
            strConditions.Append(this.SessionID);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.UserID);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.SessionKey);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.Username);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.ChangeDate);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.LastActive);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.TimeOut);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.MessageInterval);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.EnquiryInterval);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.ContraventionInterval);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.RemainingLogins);
            strConditions.Append(Converter.End);
            return strConditions.ToString();
        } 
        #endregion
    }
}
