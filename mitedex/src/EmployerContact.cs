using System;
using System.Net;
using System.Collections.Generic;

using System.Text;

namespace mitedex
{
    /// <summary>
    /// A contact record that also runs its own remote select, save and delete requests. Outcomes
    /// land on this instance: Select fills EmployerContacts, Save and Delete fill Result, and
    /// RequestCompleted fires after either.
    /// </summary>
    public class EmployerContact
    {
        // Properties
        #region Properties

        ulong? contactid = null;
        /// <summary>
        /// Gets or Sets the  EmployerContact ID.
        /// </summary>
        /// <value>The  EmployerContact ID.</value>
        public ulong? ContactID
        {
            get { return this.contactid; }
            set { this.contactid = value; }
        }

        ulong? employerid = null;
        /// <summary>
        /// Gets or Sets the  Employer ID.
        /// </summary>
        /// <value>The  Employer ID.</value>
        public ulong? EmployerID
        {
            get { return this.employerid; }
            set { this.employerid = value; }
        }

        string email = "";
        /// <summary>
        /// Gets or Sets the  EmployerContact Email.
        /// </summary>
        /// <value>The  EmployerContact Email.</value>
        public string Email
        {
            get { return this.email; }
            set { this.email = value; }
        }

        string telnumber = "";
        /// <summary>
        /// Gets or Sets the  EmployerContact Telephone Number.
        /// </summary>
        /// <value>The  EmployerContact Telephone Number.</value>
        public string TelNumber
        {
            get { return this.telnumber; }
            set { this.telnumber = value; }
        }

        string worknumber = "";
        /// <summary>
        /// Gets or Sets the  EmployerContact Work Number.
        /// </summary>
        /// <value>The  EmployerContact Work Number.</value>
        public string WorkNumber
        {
            get { return this.worknumber; }
            set { this.worknumber = value; }
        }

        string cellnumber = "";
        /// <summary>
        /// Gets or Sets the  EmployerContact Cell Number.
        /// </summary>
        /// <value>The  EmployerContact Cell Number.</value>
        public string CellNumber
        {
            get { return this.cellnumber; }
            set { this.cellnumber = value; }
        }

        string faxnumber = "";
        /// <summary>
        /// Gets or Sets the  EmployerContact Fax Number.
        /// </summary>
        /// <value>The  EmployerContact Fax Number.</value>
        public string FaxNumber
        {
            get { return this.faxnumber; }
            set { this.faxnumber = value; }
        }

        /// <summary>
        /// Starts as a default OperationResult and is replaced, not updated, when a request
        /// finishes. A successful Select leaves it untouched, so it may still hold the outcome of
        /// an earlier request.
        /// </summary>
        OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Gets the result of the operation.
        /// </summary>
        /// <value>The result of the operation.</value>
        public OperationResult Result
        {
            get { return this.operationresult; }
        }

        /// <summary>
        /// Replaced by a new list on each successful Select. A reference taken before the call
        /// keeps the old contents.
        /// </summary>
        private List<EmployerContact> employercontacts = new List<EmployerContact>();
        /// <summary>
        /// Gets List of EmployerContact(s).
        /// </summary>
        /// <value>List of EmployerContact(s).</value>
        public List<EmployerContact> EmployerContacts
        {
            get { return this.employercontacts; }
        }

        /// <summary>
        /// Occurs when any reguest is completed.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;

        /// <summary>
        /// Reassigned on every request. An earlier connection keeps its own handler, so overlapping
        /// requests each still raise RequestCompleted.
        /// </summary>
        DataConnection dataconnection;
        #endregion
        // Properties

        // Constructors
        #region Constructors
        /// <summary>
        /// Create an EmployerContact given the constructor parameters.
        /// </summary>
        public EmployerContact() { }

        /// <summary>
        /// Create an EmployerContact given the constructor parameters.
        /// </summary>
        /// <param name="ContactID">ContactID to set.</param>
        public EmployerContact(ulong? ContactID)
        {
            // Parameters the shorter overloads leave out keep their defaults: null IDs and empty
            // strings. A null string passed in replaces the empty default.
            this.contactid = ContactID;
        }

        /// <summary>
        /// Create an EmployerContact given the constructor parameters.
        /// </summary>
        /// <param name="ContactID">ContactID to set.</param>
        /// <param name="EmployerID">EmployerID to set.</param>
        public EmployerContact(ulong? ContactID, ulong? EmployerID)
        {
            this.contactid = ContactID;
            this.employerid = EmployerID;
        }

        /// <summary>
        /// Create an EmployerContact given the constructor parameters.
        /// </summary>
        /// <param name="ContactID">ContactID to set.</param>
        /// <param name="EmployerID">EmployerID to set.</param>
        /// <param name="Email">Email to set.</param>
        public EmployerContact(ulong? ContactID, ulong? EmployerID, string Email)
        {
            this.contactid = ContactID;
            this.employerid = EmployerID;
            this.email = Email;
        }

        /// <summary>
        /// Create an EmployerContact given the constructor parameters.
        /// </summary>
        /// <param name="ContactID">ContactID to set.</param>
        /// <param name="EmployerID">EmployerID to set.</param>
        /// <param name="Email">Email to set.</param>
        /// <param name="TelNumber">TelNumber to set.</param>
        public EmployerContact(ulong? ContactID, ulong? EmployerID, string Email, string TelNumber)
        {
            this.contactid = ContactID;
            this.employerid = EmployerID;
            this.email = Email;
            this.telnumber = TelNumber;
        }

        /// <summary>
        /// Create an EmployerContact given the constructor parameters.
        /// </summary>
        /// <param name="ContactID">ContactID to set.</param>
        /// <param name="EmployerID">EmployerID to set.</param>
        /// <param name="Email">Email to set.</param>
        /// <param name="TelNumber">TelNumber to set.</param>
        /// <param name="WorkNumber">WorkNumber to set.</param>
        public EmployerContact(ulong? ContactID, ulong? EmployerID, string Email, string TelNumber, string WorkNumber)
        {
            this.contactid = ContactID;
            this.employerid = EmployerID;
            this.email = Email;
            this.telnumber = TelNumber;
            this.worknumber = WorkNumber;
        }

        /// <summary>
        /// Create an EmployerContact given the constructor parameters.
        /// </summary>
        /// <param name="ContactID">ContactID to set.</param>
        /// <param name="EmployerID">EmployerID to set.</param>
        /// <param name="Email">Email to set.</param>
        /// <param name="TelNumber">TelNumber to set.</param>
        /// <param name="WorkNumber">WorkNumber to set.</param>
        /// <param name="CellNumber">CellNumber to set.</param>
        public EmployerContact(ulong? ContactID, ulong? EmployerID, string Email, string TelNumber, string WorkNumber, string CellNumber)
        {
            this.contactid = ContactID;
            this.employerid = EmployerID;
            this.email = Email;
            this.telnumber = TelNumber;
            this.worknumber = WorkNumber;
            this.cellnumber = CellNumber;
        }

        /// <summary>
        /// Create an EmployerContact given the constructor parameters.
        /// </summary>
        /// <param name="ContactID">ContactID to set.</param>
        /// <param name="EmployerID">EmployerID to set.</param>
        /// <param name="Email">Email to set.</param>
        /// <param name="TelNumber">TelNumber to set.</param>
        /// <param name="WorkNumber">WorkNumber to set.</param>
        /// <param name="CellNumber">CellNumber to set.</param>
        public EmployerContact(ulong? ContactID, ulong? EmployerID, string Email, string TelNumber, string WorkNumber, string CellNumber, string FaxNumber)
        {
            this.contactid = ContactID;
            this.employerid = EmployerID;
            this.email = Email;
            this.telnumber = TelNumber;
            this.worknumber = WorkNumber;
            this.cellnumber = CellNumber;
            this.faxnumber = FaxNumber;
        }
        #endregion
        // Constructors

        /// <summary>
        /// Select EmployerContact(s) from online database.
        /// Check 'List<EmployerContact> EmployerContacts' for results!
        /// </summary>
        public void Select()
        {
            // The handler is attached before the request is sent, so a fast completion is not
            // missed.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectEmployerContactCompleted);
            this.dataconnection.RequestEmployerContacts(this);
        }

        /// <summary>
        /// Save EmployerContact to online database.
        /// </summary>
        public void Save()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEmployerContactCompleted);
            this.dataconnection.SaveEmployerContacts(this);
        }

        /// <summary>
        /// Save EmployerContact(s) to online database.
        /// Check 'UploadStringCompletedEventArgs.Result(string)' for a save result(as success inditcator)!
        /// <param name="EmployerContacts">List of EmployerContact to save.</param>
        /// </summary>
        public void Save(List<EmployerContact> EmployerContacts)
        {
            // The outcome for the whole list is reported on this instance, not on the items in it.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEmployerContactCompleted);
            this.dataconnection.SaveEmployerContacts(EmployerContacts);
        }

        private void SelectEmployerContactCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // e.Result is read only when Error is null, because reading it after a failed request
            // throws.
            if (e.Error == null)
            {
                // On failure the previous list is kept and only Result changes.
                this.employercontacts = Converter.ParseToEmployerContact(e.Result);
                // Subscribers get null event arguments and must read EmployerContacts or Result
                // instead.
                if (RequestCompleted != null) RequestCompleted.Invoke(sender, null);
            }
            else
            {
                // Only the transport error message is carried. The other values are left zero or
                // null.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted.Invoke(sender, null);
            }
        }

        private void SaveEmployerContactCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // A reply that arrives without a transport error always goes through here, and its
                // content decides the outcome.
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted.Invoke(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted.Invoke(sender, null);
            }
        }

        /// <summary>
        /// Delete EmployerContact(s) from online database.
        /// Check 'UploadStringCompletedEventArgs.Result(string)' for a delete result(as success inditcator)!
        /// </summary>
        public void Delete()
        {
            // Same order as Select: attach the handler, then send.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteEmployerContactCompleted);
            this.dataconnection.DeleteEmployerContacts(this);
        }

        /// <summary>
        /// Delete EmployerContact(s) from online database.
        /// Check 'UploadStringCompletedEventArgs.Result(string)' for a delete result(as success inditcator)!
        /// <param name="EmployerContacts">List of EmployerContact to delete.</param>
        /// </summary>
        public void Delete(List<EmployerContact> EmployerContacts)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteEmployerContactCompleted);
            this.dataconnection.DeleteEmployerContacts(EmployerContacts);
        }

        private void DeleteEmployerContactCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted.Invoke(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted.Invoke(sender, null);
            }
        }

        /// <summary>
        /// Get the EmployerContact output in string format, prased correctly.
        /// </summary>
        /// <returns>The EmployerContact output in string format, prased correctly.</returns>
        public override string ToString()
        {
            #region ReturnValue
            // Frames one record: char 2 opens it, char 31 separates the fields and char 3 closes
            // it, with the fields in the order below. A value containing any of these characters
            // would shift the fields. A null ID appends nothing, which leaves its field empty. For
            // example, ID 5, employer null and email "a@b" give
            // (2)5(31)(31)a@b(31)(31)(31)(31)(3).
            StringBuilder returnval = new StringBuilder();
            returnval.Append(Converter.Start);
            returnval.Append(this.ContactID);
            returnval.Append(Converter.Delimiter);
            returnval.Append(this.EmployerID);
            returnval.Append(Converter.Delimiter);
            returnval.Append(this.Email);
            returnval.Append(Converter.Delimiter);
            returnval.Append(this.TelNumber);
            returnval.Append(Converter.Delimiter);
            returnval.Append(this.WorkNumber);
            returnval.Append(Converter.Delimiter);
            returnval.Append(this.CellNumber);
            returnval.Append(Converter.Delimiter);
            returnval.Append(this.FaxNumber);
            returnval.Append(Converter.End);
            return returnval.ToString();
            #endregion
            // ReturnValue
        }
    }
}
