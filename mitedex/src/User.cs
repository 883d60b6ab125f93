/*
 * Holds one user's fields and, through Select, Save and Delete, sends them to the server via a
 * fresh DataConnection whose completion event is routed to a matching handler. Select fills Users
 * and UserDictionary from the parsed reply, while Save and Delete store a parsed OperationResult
 * in Result. On a transport error, each handler stores an OperationResult carrying the error
 * message instead. Every handler ends by raising RequestCompleted, so callers subscribe to it
 * before calling and read the properties afterwards. ToString flattens the fields into a framed,
 * separator-delimited record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace mitedex
{
    public class User
    {
        private ulong? userid = null;
        private ulong? superior = null;
        private ulong? employerid = null;
        private ulong? employeeid = null;
        private string fullname = "";
        private string username = "";
        private string password = "";
        private string idnumber = "";
        private int? userlevel = null;
        private ulong? subordinates = null;
        private char? status = null;
        private char? online = null;
        /// <summary>
        /// Replaced, not changed in place, by each Save or Delete reply and by any failed request;
        /// a successful Select leaves the previous result in place.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// The handlers swap in new list and dictionary instances, so a reference taken from Users
        /// or UserDictionary before a Select finishes still points at the old contents.
        /// </summary>
        private List<User> users = new List<User>();
        private Dictionary<ulong, User> userdictionary = new Dictionary<ulong, User>();
        /// <summary>
        /// Overwritten by each request method, so it only ever refers to the most recent
        /// connection.
        /// </summary>
        private DataConnection dataconnection;

        /// <summary>
        /// The completion methods always pass null event args, so handlers must not read them.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;

        public ulong? UserID { get { return userid; } set { userid = value; } }
        public ulong? Superior { get { return superior; } set { superior = value; } }
        public ulong? EmployerID { get { return employerid; } set { employerid = value; } }
        public ulong? EmployeeID { get { return employeeid; } set { employeeid = value; } }
        public string FullName { get { return fullname; } set { fullname = value; } }
        public string UserName { get { return username; } set { username = value; } }
        public string Password { get { return password; } set { password = value; } }
        public string IDnumber { get { return idnumber; } set { idnumber = value; } }
        public int? UserLevel { get { return userlevel; } set { userlevel = value; } }
        public ulong? Subordinates { get { return subordinates; } set { subordinates = value; } }
        public char? Status { get { return status; } set { status = value; } }
        public char? Online { get { return online; } set { online = value; } }
        public List<User> Users { get { return users; } }
        public OperationResult Result { get { return operationresult; } }
        public Dictionary<ulong, User> UserDictionary { get { return userdictionary; } }

        public User()
        {
        }
        /// <summary>
        /// Each overload sets a growing prefix of the fields in the same order; fields not passed
        /// keep their defaults of null or an empty string.
        /// </summary>
        public User(ulong? UserID)
        {
            userid = UserID;
        }
        public User(ulong? UserID, ulong? EmployerID)
        {
            userid = UserID;
            employerid = EmployerID;
        }
        public User(ulong? UserID, ulong? EmployerID, ulong? EmployeeID)
        {
            userid = UserID;
            employerid = EmployerID;
            employeeid = EmployeeID;
        }
        public User(ulong? UserID, ulong? EmployerID, ulong? EmployeeID, ulong? Superior)
        {
            userid = UserID;
            employerid = EmployerID;
            employeeid = EmployeeID;
            superior = Superior;
        }
        public User(ulong? UserID, ulong? EmployerID, ulong? EmployeeID, ulong? Superior, string FullName)
        {
            userid = UserID;
            employerid = EmployerID;
            employeeid = EmployeeID;
            superior = Superior;
            fullname = FullName;
        }
        public User(ulong? UserID, ulong? EmployerID, ulong? EmployeeID, ulong? Superior, string FullName, string UserName)
        {
            userid = UserID;
            employerid = EmployerID;
            employeeid = EmployeeID;
            superior = Superior;
            fullname = FullName;
            username = UserName;
        }
        public User(ulong? UserID, ulong? EmployerID, ulong? EmployeeID, ulong? Superior, string FullName, string UserName, string Password)
        {
            userid = UserID;
            employerid = EmployerID;
            employeeid = EmployeeID;
            superior = Superior;
            fullname = FullName;
            username = UserName;
            password = Password;
        }
        public User(ulong? UserID, ulong? EmployerID, ulong? EmployeeID, ulong? Superior, string FullName, string UserName, string Password, string IDNumber)
        {
            userid = UserID;
            employerid = EmployerID;
            employeeid = EmployeeID;
            superior = Superior;
            fullname = FullName;
            username = UserName;
            password = Password;
            idnumber = IDNumber;
        }
        public User(ulong? UserID, ulong? EmployerID, ulong? EmployeeID, ulong? Superior, string FullName, string UserName, string Password, string IDNumber, int? UserLevel)
        {
            userid = UserID;
            employerid = EmployerID;
            employeeid = EmployeeID;
            superior = Superior;
            fullname = FullName;
            username = UserName;
            password = Password;
            idnumber = IDNumber;
            userlevel = UserLevel;
        }
        public User(ulong? UserID, ulong? EmployerID, ulong? EmployeeID, ulong? Superior, string FullName, string UserName, string Password, string IDNumber, int? UserLevel, ulong? Subordinates)
        {
            userid = UserID;
            employerid = EmployerID;
            employeeid = EmployeeID;
            superior = Superior;
            fullname = FullName;
            username = UserName;
            password = Password;
            idnumber = IDNumber;
            userlevel = UserLevel;
            subordinates = Subordinates;
        }
        public User(ulong? UserID, ulong? EmployerID, ulong? EmployeeID, ulong? Superior, string FullName, string UserName, string Password, string IDNumber, int? UserLevel, ulong? Subordinates, char? Status)
        {
            userid = UserID;
            employerid = EmployerID;
            employeeid = EmployeeID;
            superior = Superior;
            fullname = FullName;
            username = UserName;
            password = Password;
            idnumber = IDNumber;
            userlevel = UserLevel;
            subordinates = Subordinates;
            status = Status;
        }
        public User(ulong? UserID, ulong? EmployerID, ulong? EmployeeID, ulong? Superior, string FullName, string UserName, string Password, string IDNumber, int? UserLevel, ulong? Subordinates, char? Status, char? Online)
        {
            userid = UserID;
            employerid = EmployerID;
            employeeid = EmployeeID;
            superior = Superior;
            fullname = FullName;
            username = UserName;
            password = Password;
            idnumber = IDNumber;
            userlevel = UserLevel;
            subordinates = Subordinates;
            status = Status;
            online = Online;
        }

        public void Select()
        {
            // A new connection per call means this handler subscription belongs to this request
            // alone.
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += SelectUserCompleted;
            // Results are not read here but in SelectUserCompleted.
            dataconnection.RequestUsers(this);
        }

        /// <summary>
        /// Sends this instance alone; the reply is parsed into Result and Users is untouched.
        /// </summary>
        public void Save()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += SaveUserCompleted;
            dataconnection.SaveUsers(this);
        }

        /// <summary>
        /// Sends the given list rather than this instance, but the reply still lands in this
        /// instance's Result.
        /// </summary>
        public void Save(List<User> Users)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += SaveUserCompleted;
            dataconnection.SaveUsers(Users);
        }

        /// <summary>
        /// The reply changes only Result; this user's own fields stay as they were.
        /// </summary>
        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += DeleteUserCompleted;
            dataconnection.DeleteUsers(this);
        }

        /// <summary>
        /// Deletes the given list; the outcome is stored in this instance's Result, not in the
        /// listed users.
        /// </summary>
        public void Delete(List<User> Users)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += DeleteUserCompleted;
            dataconnection.DeleteUsers(Users);
        }

        private void SelectUserCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Replaces the list outright, so users from an earlier Select are dropped rather
                // than merged.
                users = Converter.ParseToUser(e.Result);
                // A fresh dictionary keeps it in step with the new list even when the reply holds
                // no users.
                userdictionary = new Dictionary<ulong, User>();
                if (users.Count > 0)
                {
                    foreach (User user in Users)
                    {
                        // Keys are each user's UserID: a parsed user with a null UserID makes
                        // Value throw InvalidOperationException, and two users sharing an ID make
                        // Add throw ArgumentException, both before RequestCompleted is raised.
                        userdictionary.Add(user.UserID.Value, user);
                    }
                }
                // Raised only after the list and dictionary are both rebuilt, so subscribers see a
                // matching pair.
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                // On failure, Users and UserDictionary keep their earlier contents; only Result
                // changes, to zeros, null and the error message.
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        private void SaveUserCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Only transport errors take the else branch; any reply text that arrived is
                // parsed into Result.
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                // Same shape as the other handlers' error result, so callers can read Result the
                // same way after any failed request.
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        private void DeleteUserCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Delete replies are parsed the same way as save replies.
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        public override string ToString()
        {
            // Fields are split by the ASCII unit separator, and the record is framed by
            // start-of-text and end-of-text characters.
            const char separator = '\u001F';
            StringBuilder builder = new StringBuilder();
            builder.Append('\u0002');
            // Null values append nothing, so a missing field shows as an empty slot; a user with
            // only UserID 5 yields STX, 5, eleven separators, then ETX.
            builder.Append(UserID).Append(separator);
            builder.Append(EmployerID).Append(separator);
            builder.Append(EmployeeID).Append(separator);
            builder.Append(Superior).Append(separator);
            builder.Append(FullName).Append(separator);
            builder.Append(UserName).Append(separator);
            builder.Append(Password).Append(separator);
            builder.Append(idnumber).Append(separator);
            builder.Append(UserLevel).Append(separator);
            builder.Append(Subordinates).Append(separator);
            builder.Append(Status).Append(separator);
            // Online is the twelfth field and has no separator after it, so the end marker follows
            // it directly.
            builder.Append(Online);
            builder.Append('\u0003');
            return builder.ToString();
        }
    }
}
