using System;
using System.Text;
using System.Collections.Generic;

using System.Net;
using System.Windows;
using System.Windows.Controls;

namespace mitedex
{
    /// <summary>
    /// Holds one contact's fields and also acts as the request object. Result and EmployeeContacts
    /// are filled asynchronously when the server answers.
    /// </summary>
    public class EmployeeContact
    {
        #region Members
        private DataConnection dataconnection;
        #endregion Members

        #region Fields
        /// <summary>
        /// Strings start empty rather than null, so the getters and ToString give "" for any field
        /// a constructor leaves out. Passing null explicitly still stores null.
        /// </summary>
        private ulong? contactid = null;
        private ulong? employeeid = null;
        private string email = "";
        private string telnumber = "";
        private string worknumber = "";
        private string cellnumber = "";
        private string faxnumber = "";
        private OperationResult operationresult = new OperationResult();
        private List<EmployeeContact> employeecontacts = new List<EmployeeContact>();
        #endregion Fields

        #region Constructors
        public EmployeeContact() { }

        public EmployeeContact(ulong? ContactID)
        {
            contactid = ContactID;
        }

        public EmployeeContact(ulong? ContactID, ulong? EmployeeID)
        {
            contactid = ContactID;
            employeeid = EmployeeID;
        }

        public EmployeeContact(ulong? ContactID, ulong? EmployeeID, string Email)
        {
            contactid = ContactID;
            employeeid = EmployeeID;
            email = Email;
        }

        public EmployeeContact(ulong? ContactID, ulong? EmployeeID, string Email, string TelNumber)
        {
            contactid = ContactID;
            employeeid = EmployeeID;
            email = Email;
            telnumber = TelNumber;
        }

        public EmployeeContact(ulong? ContactID, ulong? EmployeeID, string Email, string TelNumber, string WorkNumber)
        {
            contactid = ContactID;
            employeeid = EmployeeID;
            email = Email;
            telnumber = TelNumber;
            worknumber = WorkNumber;
        }

        public EmployeeContact(ulong? ContactID, ulong? EmployeeID, string Email, string TelNumber, string WorkNumber, string CellNumber)
        {
            contactid = ContactID;
            employeeid = EmployeeID;
            email = Email;
            telnumber = TelNumber;
            worknumber = WorkNumber;
            cellnumber = CellNumber;
        }

        public EmployeeContact(ulong? ContactID, ulong? EmployeeID, string Email, string TelNumber, string WorkNumber, string CellNumber, string FaxNumber)
        {
            contactid = ContactID;
            employeeid = EmployeeID;
            email = Email;
            telnumber = TelNumber;
            worknumber = WorkNumber;
            cellnumber = CellNumber;
            faxnumber = FaxNumber;
        }
        #endregion Constructors

        #region Properties
        public ulong? ContactID
        {
            get { return contactid; }
            set { contactid = value; }
        }

        public ulong? EmployeeID
        {
            get { return employeeid; }
            set { employeeid = value; }
        }

        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        public string TelNumber
        {
            get { return telnumber; }
            set { telnumber = value; }
        }

        public string WorkNumber
        {
            get { return worknumber; }
            set { worknumber = value; }
        }

        public string CellNumber
        {
            get { return cellnumber; }
            set { cellnumber = value; }
        }

        public string FaxNumber
        {
            get { return faxnumber; }
            set { faxnumber = value; }
        }

        public OperationResult Result
        {
            get { return operationresult; }
        }

        public List<EmployeeContact> EmployeeContacts
        {
            get { return employeecontacts; }
        }
        #endregion Properties

        #region Methods

        #region Select EmployeeContact
        /// <summary>
        /// One event serves Select, Save and Delete, so a listener cannot tell from the event which
        /// request finished unless it tracks what it started.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;

        /// <summary>
        /// This method is used to
        /// send a request to the server
        /// in order to select existing items
        /// from our table based on ContactID 
        /// </summary>
        public void Select()
        {
            // Each request uses a new connection, so the completion handler is attached once per
            // request rather than piling up on a shared connection.
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectEmployeeContactCompleted);
            dataconnection.RequestEmployeeContacts(this);
        }

        /// <summary>
        /// This method is automatically called
        /// when the server returns an answer
        /// to the client to select existing
        /// items based on the ContactID.
        /// This has also the ability to pass an Exception
        /// </summary>
        private void SelectEmployeeContactCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Replaces the list instance, so references taken earlier from EmployeeContacts
                // keep the old contents. Result is not reset here and may still hold an earlier
                // outcome.
                employeecontacts = Converter.ParseToEmployeeContact(e.Result);
                // RequestCompleted is raised only when a listener is subscribed. The event args
                // are always null; listeners read EmployeeContacts or Result instead.
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                // On failure only the message is kept, with zeroed counts and a null fourth
                // argument. EmployeeContacts keeps whatever an earlier Select left.
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }
        #endregion Select EmployeeContact

        #region Save EmployeeContact
        /// <summary>
        /// This method is used to
        /// send a request to the server
        /// in order to create new items
        /// based on the ContactID 
        /// with the current instances values.
        /// </summary>
        public void Save()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEmployeeContactCompleted);
            dataconnection.SaveEmployeeContacts(this);
        }

        /// <summary>
        /// This method is used to
        /// send a request to the server
        /// in order to update the existing items
        /// based on the ContactID 
        /// with the current instances values.
        /// </summary>
        public void Save(List<EmployeeContact> EmployeeContacts)
        {
            // Sends the given list, not this instance, but the outcome is still stored in this
            // instance's Result and announced through its RequestCompleted.
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEmployeeContactCompleted);
            dataconnection.SaveEmployeeContacts(EmployeeContacts);
        }

        /// <summary>
        /// This method is automatically called
        /// when the server returns an answer
        /// to the client to update the existing items.
        /// This has also the ability to pass an Exception
        /// </summary>
        private void SaveEmployeeContactCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // A successful save replaces Result but leaves EmployeeContacts as it was.
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }
        #endregion Save EmployeeContact

        #region Delete EmployeeContact
        /// <summary>
        /// This method is used to
        /// send a request to the server
        /// in order to delete existing items
        /// based on the ContactID 
        /// with the current instances values.
        /// </summary>
        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteEmployeeContactCompleted);
            dataconnection.DeleteEmployeeContacts(this);
        }

        /// <summary>
        /// This method is used to
        /// send a request to the server
        /// in order to delete existing items
        /// based on the ContactID 
        /// with the current instances values.
        /// </summary>
        public void Delete(List<EmployeeContact> EmployeeContacts)
        {
            // As with the list Save, only the passed contacts are sent, and this instance receives
            // the result.
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteEmployeeContactCompleted);
            dataconnection.DeleteEmployeeContacts(EmployeeContacts);
        }

        /// <summary>
        /// This method is automatically called
        /// when the server returns an answer
        /// to the client to delete the existing items.
        /// This has also the ability to pass an Exception
        /// </summary>
        private void DeleteEmployeeContactCompleted(object sender, UploadStringCompletedEventArgs e)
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
        #endregion Delete EmployeeContact

        #region Convert to String
        /// <summary>
        /// A simple string rapresentation for this instance
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Frames the record as ASCII STX (2), then the fields split by the unit separator
            // (31), then ETX (3). The field order below is the line format, and a value that
            // itself contains char 31 or 3 would shift or cut the fields after it.
            sb.Append(Convert.ToChar(2));

            // A null ContactID, EmployeeID or string appends nothing, so that field is empty. For
            // example, ContactID 5, EmployeeID null and Email "a@b" give STX "5" US "" US "a@b" US
            // "" US "" US "" ETX.
            sb.Append(ContactID);
            sb.Append(Convert.ToChar(31));

            sb.Append(EmployeeID);
            sb.Append(Convert.ToChar(31));

            sb.Append(Email);
            sb.Append(Convert.ToChar(31));

            sb.Append(TelNumber);
            sb.Append(Convert.ToChar(31));

            sb.Append(WorkNumber);
            sb.Append(Convert.ToChar(31));

            sb.Append(CellNumber);
            sb.Append(Convert.ToChar(31));

            sb.Append(FaxNumber);
            sb.Append(Convert.ToChar(3));

            return sb.ToString();
        }
        #endregion Convert to String

        #endregion Methods
    }
}
