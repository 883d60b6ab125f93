/*
 * Holds one user access record (access, user and employer ids, a departments string and an access
 * level) and runs asynchronous select, save and delete requests for it through a new
 * DataConnection on each call. Each request method subscribes its own completion handler to that
 * connection's UploadStringCompleted event. The handler stores the parsed response, or the error
 * message, in UserAccesses or Result, then raises RequestCompleted. Callers subscribe to
 * RequestCompleted before starting a request and read Result or UserAccesses only after it fires.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace mitedex
{
    public class UserAccess
    {
        private ulong? accessid = null;
        private ulong? userid = null;
        private ulong? employerid = null;
        private string departments = "";
        private ulong? accesslevel = null;
        /// <summary>
        /// Replaced by every request method, so it only refers to the connection of the most recent
        /// request.
        /// </summary>
        private DataConnection dataconnection;

        /// <summary>
        /// Starts as a default OperationResult and is overwritten by each save or delete completion
        /// and by any failed request.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Starts empty and is replaced wholesale by each successful Select.
        /// </summary>
        private List<UserAccess> useraccesses = new List<UserAccess>();

        public ulong? AccessID { get { return this.accessid; } set { this.accessid = value; } }
        public ulong? UserID { get { return this.userid; } set { this.userid = value; } }
        public ulong? EmployerID { get { return this.employerid; } set { this.employerid = value; } }
        public string Departments { get { return this.departments; } set { this.departments = value; } }
        public ulong? AccessLevel { get { return this.accesslevel; } set { this.accesslevel = value; } }
        public OperationResult Result { get { return this.operationresult; } }
        public List<UserAccess> UserAccesses { get { return this.useraccesses; } }

        /// <summary>
        /// Raised after every completion, success or error, and always with null event args, so
        /// subscribers must read the outcome from Result or UserAccesses rather than from the
        /// arguments.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;

        public UserAccess()
        {
        }

        public UserAccess(ulong? AccessID)
        {
            accessid = AccessID;
        }

        public UserAccess(ulong? AccessID, ulong? UserID)
        {
            accessid = AccessID;
            userid = UserID;
        }

        public UserAccess(ulong? AccessID, ulong? UserID, ulong? EmployerID)
        {
            accessid = AccessID;
            userid = UserID;
            employerid = EmployerID;
        }

        public UserAccess(ulong? AccessID, ulong? UserID, ulong? EmployerID, string Departments)
        {
            accessid = AccessID;
            userid = UserID;
            employerid = EmployerID;
            departments = Departments;
        }

        public UserAccess(ulong? AccessID, ulong? UserID, ulong? EmployerID, string Departments, ulong? AccessLevel)
        {
            accessid = AccessID;
            userid = UserID;
            employerid = EmployerID;
            departments = Departments;
            accesslevel = AccessLevel;
        }

        /// <summary>
        /// This instance itself is handed to RequestUserAccesses, so its current field values shape
        /// the query, and Superior is passed through unchanged.
        /// </summary>
        public void Select(bool Superior)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectUserAccessCompleted);
            this.dataconnection.RequestUserAccesses(this, Superior);
        }

        public void Save()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveUserAccessCompleted);
            this.dataconnection.SaveUserAccesses(this);
        }

        /// <summary>
        /// Sends the given list instead of this record, but the outcome still lands in this
        /// instance's Result and is announced through its RequestCompleted.
        /// </summary>
        public void Save(List<UserAccess> UserAccesses)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveUserAccessCompleted);
            this.dataconnection.SaveUserAccesses(UserAccesses);
        }

        private void SelectUserAccessCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // 200 OK
            if (e.Error == null)
            {
                // A successful select leaves Result untouched, so Result still holds whatever the
                // last save, delete or failed request stored.
                this.useraccesses = Converter.ParseToUserAccess(e.Result);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
            // Error
            else
            {
                // Failures are recorded as an OperationResult that carries the exception message,
                // and UserAccesses keeps its previous contents.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
        }

        private void SaveUserAccessCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // 200 OK
            if (e.Error == null)
            {
                // The response text from the server is parsed into Result, which replaces any
                // earlier outcome.
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
            // Error
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
        }

        public void Delete()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteUserAccessCompleted);
            this.dataconnection.DeleteUserAccesses(this);
        }
        
        /// <summary>
        /// Like the single-record Delete, this reports through this instance's Result and
        /// RequestCompleted.
        /// </summary>
        public void Delete(List<UserAccess> UserAccesses)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteUserAccessCompleted);
            this.dataconnection.DeleteUserAccesses(UserAccesses);
        }

        private void DeleteUserAccessCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // 200 OK
            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
            // Error
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Convert.ToChar(2));
            sb.Append(this.AccessID);
            sb.Append(Convert.ToChar(31));
            sb.Append(this.UserID);
            sb.Append(Convert.ToChar(31));
            sb.Append(this.EmployerID);
            sb.Append(Convert.ToChar(31));
            sb.Append(this.Departments);
            sb.Append(Convert.ToChar(31));
            sb.Append(this.AccessLevel);
            sb.Append(Convert.ToChar(3));

            return sb.ToString();
        }
    }
}
