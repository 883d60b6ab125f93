/*
 * Holds one debit record and sends it through DataConnection to select, save or delete such
 * records, passing this object or a list of them. Each request method creates a new
 * DataConnection, subscribes the matching completion handler and starts the request. When the
 * upload finishes, the handler fills DebitControls or Result and then raises RequestCompleted. So
 * a caller subscribes to RequestCompleted before calling Select, Save or Delete, and reads the
 * outcome from those properties inside that handler. ToString writes the fields as one delimited
 * record framed by Converter.Start and Converter.End.
 */
using System;
using System.Net;
using System.Text;
using System.Windows;
using System.Collections.Generic;

namespace mitedex
{
    /// <summary>
    ///  This class is used to create a Debit_Control (s) object.
    /// </summary>
    /// <example>
    /// <code>
    /// DebitControl DebitControl1 = new DebitControl();
    ///
    /// DebitControl1.DebitID = 10;
    /// DebitControl1.EmployerID = 100;
    /// DebitControl1.DebitDate = "";
    /// DebitControl1.Description = "";
    /// DebitControl1.Amount = null;
    /// DebitControl1.EntryType = null;
    /// DebitControl1.RequestCompleted += new UploadStringCompletedEventHandler(DebitControl1_RequestCompleted);
    ///
    /// DebitControl1.Select();
    /// </code>
    /// </example>
    public class DebitControl
    {
        /// <summary>
        /// Nullable fields start as null, and ToString then writes nothing for them between the
        /// delimiters.
        /// </summary>
        private UInt64? debitid = null;
        private UInt64? employerid = null;
        private string debitdate;
        /// <summary>
        /// Description starts as an empty string, while the other string fields start as null; both
        /// append nothing in ToString.
        /// </summary>
        private String description = "";
        private Decimal? amount = null;
        private Char? entrytype = null;
        /// <summary>
        /// Unlike DebitDate, which is a single date, these two fields hold a from and to range and
        /// are also written by ToString.
        /// </summary>
        private string debitdatefrom;
        private string debitdateto;
        /// <summary>
        /// Save and Delete handlers replace this object, as do failed Selects; a successful Select
        /// leaves it as it was.
        /// </summary>
        private OperationResult operationresult = new OperationResult();        
        /// <summary>
        /// Replaced by the parsed list after a successful Select, so a reference taken before the
        /// call does not see the new rows.
        /// </summary>
        private List<DebitControl> debitcontrols = new List<DebitControl>();
        /// <summary>
        /// Each request overwrites this with a new connection, so only the most recent one is held.
        /// </summary>
        private DataConnection dataconnection;

        public UInt64? DebitID { get { return debitid; } set { debitid = value; } }
        public UInt64? EmployerID { get { return employerid; } set { employerid = value; } }
        public string DebitDate { get { return debitdate; } set { debitdate = value; } }
        public String Description { get { return description; } set { description = value; } }
        public Decimal? Amount { get { return amount; } set { amount = value; } }
        public Char? EntryType { get { return entrytype; } set { entrytype = value; } }
        public string DebitDateFrom { get { return debitdatefrom; } set { debitdatefrom = value; } }
        public string DebitDateTo { get { return debitdateto; } set { debitdateto = value; } }
        /// <summary>
        /// Read-only; read it inside a RequestCompleted handler, after the request has finished.
        /// </summary>
        public OperationResult Result { get { return operationresult; } }
        public List<DebitControl> DebitControls { get { return debitcontrols; } }

        /// <summary>
        /// Raised for both success and failure, with null event args, so a subscriber must check
        /// Result or DebitControls instead of the args.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;

        #region Constructors
        /// <summary>
        /// Each longer overload sets one more field in declaration order, and fields it omits keep
        /// their defaults.
        /// </summary>
        public DebitControl() { }

        public DebitControl(UInt64? DebitID) { debitid = DebitID; }

        public DebitControl(UInt64? DebitID, UInt64? EmployerID) { debitid = DebitID; employerid = EmployerID; }

        public DebitControl(UInt64? DebitID, UInt64? EmployerID, string DebitDate) { debitid = DebitID; employerid = EmployerID; debitdate = DebitDate; }

        public DebitControl(UInt64? DebitID, UInt64? EmployerID, string DebitDate, String Description) 
        { debitid = DebitID; employerid = EmployerID; debitdate = DebitDate; description = Description; }

        public DebitControl(UInt64? DebitID, UInt64? EmployerID, string DebitDate, String Description, Decimal? Amount) 
        { debitid = DebitID; employerid = EmployerID; debitdate = DebitDate; description = Description; amount = Amount; }

        public DebitControl(UInt64? DebitID, UInt64? EmployerID, string DebitDate, String Description, Decimal? Amount, Char? EntryType) 
        { debitid = DebitID; employerid = EmployerID; debitdate = DebitDate; description = Description; amount = Amount; entrytype = EntryType; }

        public DebitControl(UInt64? DebitID, UInt64? EmployerID, string DebitDate, String Description, Decimal? Amount, Char? EntryType, string DebitDateFrom) 
        { debitid = DebitID; employerid = EmployerID; debitdate = DebitDate; description = Description; amount = Amount; entrytype = EntryType; debitdatefrom = DebitDateFrom; }

        public DebitControl(UInt64? DebitID, UInt64? EmployerID, string DebitDate, String Description, Decimal? Amount, Char? EntryType, string DebitDateFrom, string DebitDateTo) 
        { debitid = DebitID; employerid = EmployerID; debitdate = DebitDate; description = Description; amount = Amount; entrytype = EntryType; debitdatefrom = DebitDateFrom; debitdateto = DebitDateTo; }
        #endregion

        #region CRUD Operations
        /// <summary>
        /// Sends this object, filters included, to DataConnection.RequestDebitControls; the rows
        /// arrive later in DebitControls.
        /// </summary>
        public void Select()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectDebitControlCompleted);
            this.dataconnection.RequestDebitControls(this);
        }     

        /// <summary>
        /// Sends only this object; the server reply is parsed into Result by
        /// SaveDebitControlCompleted.
        /// </summary>
        public void Save()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveDebitControlCompleted);
            this.dataconnection.SaveDebitControls(this);
        }
        /// <summary>
        /// Sends the given list and not this object's fields; this object only receives the Result
        /// and raises the event.
        /// </summary>
        public void Save(List<DebitControl> DebitControls)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveDebitControlCompleted);
            this.dataconnection.SaveDebitControls(DebitControls);
        }

        /// <summary>
        /// Same flow as Save, but through DeleteDebitControls and DeleteDebitControlCompleted.
        /// </summary>
        public void Delete()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteDebitControlCompleted);
            this.dataconnection.DeleteDebitControls(this);
        }

        public void Delete(List<DebitControl> DebitControls)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteDebitControlCompleted);
            this.dataconnection.DeleteDebitControls(DebitControls);
        }
        #endregion

        #region UploadStringCompletedEventHandler
        /// <summary>
        /// Runs when the upload finishes; it always raises RequestCompleted after it has updated
        /// state, so handlers read fresh data.
        /// </summary>
        private void SelectDebitControlCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Converter.ParseToDebitControl turns the reply string into DebitControl objects.
                this.debitcontrols = Converter.ParseToDebitControl(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                // On a failed request the error message is stored with zeroed counts, and the list
                // from any earlier Select is kept.
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }
        /// <summary>
        /// Same pattern as the select handler, except that success parses the reply into an
        /// OperationResult instead of a list.
        /// </summary>
        private void SaveDebitControlCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // The server reply string is parsed into Result.
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }
        /// <summary>
        /// Identical in shape to the save handler; only the request that triggers it differs.
        /// </summary>
        private void DeleteDebitControlCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }
        #endregion

        /// <summary>
        /// Builds Start, eight fields joined by Delimiter, then End. For example, with DebitID 10,
        /// EmployerID 100 and nothing else set, the output is Start, 10, Delimiter, 100, then six
        /// more Delimiters with empty fields between them, and End.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Converter.Start);
            sb.Append(this.DebitID);
            sb.Append(Converter.Delimiter);
            sb.Append(this.EmployerID);
            sb.Append(Converter.Delimiter);
            sb.Append(this.DebitDate);
            sb.Append(Converter.Delimiter);
            sb.Append(this.Description);
            sb.Append(Converter.Delimiter);
            // The decimal is formatted with the current culture, so the decimal separator depends
            // on the machine settings.
            sb.Append(this.Amount);
            sb.Append(Converter.Delimiter);
            sb.Append(this.EntryType);
            sb.Append(Converter.Delimiter);
            sb.Append(this.DebitDateFrom);
            sb.Append(Converter.Delimiter);
            sb.Append(this.DebitDateTo);
            sb.Append(Converter.End);
            return sb.ToString();
        }
    }
}
