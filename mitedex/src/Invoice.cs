/*
 * Invoice holds one invoice's values plus an optional date range, and runs asynchronous select,
 * save and delete requests through a DataConnection. Each request creates a new DataConnection,
 * subscribes one of the private completion handlers to its UploadStringCompleted event, then hands
 * over this instance or a list of invoices. When the response arrives, the handler parses it into
 * Invoices (select) or Result (save and delete), or stores the error message in Result, and then
 * raises RequestCompleted. ToString writes the instance's ten values as one framed,
 * separator-delimited record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;


namespace mitedex
{
    public class Invoice
    {
        #region "Private field declarations"
        private ulong? invoiceid = null;
        private ulong? employerid = null;
        private string invoicedate;
        /// <summary>
        /// Description and Reference start as empty strings while the other values start null;
        /// either way ToString leaves an empty slot for them.
        /// </summary>
        private string description = "";
        private string reference = "";
        private decimal? amount = null;
        private char? entrytype = null;
        private char? posted = null;
        private string invoicedatefrom;
        private string invoicedateto;
        /// <summary>
        /// Only the save and delete handlers replace this on success, and any handler replaces it
        /// on error. A successful Select leaves it as it was, so Result can still hold an earlier
        /// call's outcome.
        /// </summary>
        OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Replaced only by a successful select. After a failed select it keeps the list from the
        /// previous select, or stays empty.
        /// </summary>
        List<Invoice> invoices = new List<Invoice>();
        /// <summary>
        /// Each request overwrites this with a new connection. The earlier connection keeps its
        /// handler subscription, so a late response from it still updates this instance.
        /// </summary>
        DataConnection dataconnection;
        #endregion

        #region "public fields declarations"
        public ulong? InvoiceID { get { return invoiceid; } set { invoiceid = value; } }
        public ulong? EmployerID { get { return employerid; } set { employerid = value; } }
        public string InvoiceDate { get { return invoicedate; } set { invoicedate = value; } }
        public string Description { get { return description; } set { description = value; } }
        public string Reference { get { return reference; } set { reference = value; } }
        public decimal? Amount { get { return amount; } set { amount = value; } }
        public char? EntryType { get { return entrytype; } set { entrytype = value; } }
        public char? Posted { get { return posted; } set { posted = value; } }
        /// <summary>
        /// Optional start limit for getting invoices in a date range
        /// </summary>
        public string InvoiceDateFrom { get { return invoicedatefrom; } set { invoicedatefrom = value; } }
        /// <summary>
        /// Optional stop limit for getting invoices in a date range
        /// </summary>
        public string InvoiceDateTo { get { return invoicedateto; } set { invoicedateto = value; } }

        #endregion

        #region "Constructor overloading"
        public Invoice()
        {

        }
        /// <summary>
        /// Each overload takes the previous one's parameters plus one more, in field order. Any
        /// field not passed keeps its default from the declarations above.
        /// </summary>
        public Invoice(ulong? InvoiceID)
        {
            this.invoiceid = InvoiceID;
        }
        public Invoice(ulong? InvoiceID, ulong? EmployerID)
        {
            this.invoiceid = InvoiceID;
            this.employerid = EmployerID;
        }
        public Invoice(ulong? InvoiceID, ulong? EmployerID, string InvoiceDate)
        {
            this.invoiceid = InvoiceID;
            this.employerid = EmployerID;
            this.invoicedate = InvoiceDate;
        }
        public Invoice(ulong? InvoiceID, ulong? EmployerID, string InvoiceDate, string Description)
        {
            this.invoiceid = InvoiceID;
            this.employerid = EmployerID;
            this.invoicedate = InvoiceDate;
            this.description = Description;
        }
        public Invoice(ulong? InvoiceID, ulong? EmployerID, string InvoiceDate, string Description, string Reference)
        {
            this.invoiceid = InvoiceID;
            this.employerid = EmployerID;
            this.invoicedate = InvoiceDate;
            this.description = Description;
            this.reference = Reference;
        }
        public Invoice(ulong? InvoiceID, ulong? EmployerID, string InvoiceDate, string Description, string Reference, decimal? Amount)
        {
            this.invoiceid = InvoiceID;
            this.employerid = EmployerID;
            this.invoicedate = InvoiceDate;
            this.description = Description;
            this.reference = Reference;
            this.amount = Amount;
        }
        public Invoice(ulong? InvoiceID, ulong? EmployerID, string InvoiceDate, string Description, string Reference, decimal? Amount, char? EntryType)
        {
            this.invoiceid = InvoiceID;
            this.employerid = EmployerID;
            this.invoicedate = InvoiceDate;
            this.description = Description;
            this.reference = Reference;
            this.amount = Amount;
            this.entrytype = EntryType;
        }
        public Invoice(ulong? InvoiceID, ulong? EmployerID, string InvoiceDate, string Description, string Reference, decimal? Amount, char? EntryType, char? Posted)
        {
            this.invoiceid = InvoiceID;
            this.employerid = EmployerID;
            this.invoicedate = InvoiceDate;
            this.description = Description;
            this.reference = Reference;
            this.amount = Amount;
            this.entrytype = EntryType;
            this.posted = Posted;
        }
        public Invoice(ulong? InvoiceID, ulong? EmployerID, string InvoiceDate, string Description, string Reference, decimal? Amount, char? EntryType, char? Posted,string InvoiceDateFrom)
        {
            this.invoiceid = InvoiceID;
            this.employerid = EmployerID;
            this.invoicedate = InvoiceDate;
            this.description = Description;
            this.reference = Reference;
            this.amount = Amount;
            this.entrytype = EntryType;
            this.posted = Posted;
            this.invoicedatefrom = InvoiceDateFrom;
        }
        public Invoice(ulong? InvoiceID, ulong? EmployerID, string InvoiceDate, string Description, string Reference, decimal? Amount, char? EntryType, char? Posted, string InvoiceDateFrom, string InvoiceDateTo)
        {
            this.invoiceid = InvoiceID;
            this.employerid = EmployerID;
            this.invoicedate = InvoiceDate;
            this.description = Description;
            this.reference = Reference;
            this.amount = Amount;
            this.entrytype = EntryType;
            this.posted = Posted;
            this.invoicedatefrom = InvoiceDateFrom;
            this.invoicedateto = InvoiceDateTo;
        }

        #endregion

        #region "public instance methods"
        /// <summary>
        /// Read this in a RequestCompleted handler, not right after calling Save or Delete, because
        /// the handlers set it only when the response arrives.
        /// </summary>
        public OperationResult Result { get { return this.operationresult; } }
        /// <summary>
        /// The list object is replaced on each successful select, so a reference taken earlier
        /// keeps pointing at the old results.
        /// </summary>
        public List<Invoice> Invoices { get { return this.invoices; } }
        /// <summary>
        /// This event is raised after every select, save and delete with null event args. Read
        /// Result or Invoices in the handler.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;
        /// <summary>
        /// Sends this instance itself as the request, so whatever fields and date range are set on
        /// it go with the request. Invoices is not up to date until RequestCompleted fires.
        /// </summary>
        public void Select()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(this.SelectInvoiceCompleted);
            dataconnection.RequestInvoices(this);
        }
        /// <summary>
        /// Saves only this instance. Result is updated later by SaveInvoiceCompleted.
        /// </summary>
        public void Save()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(this.SaveInvoiceCompleted);
            dataconnection.SaveInvoices(this);
        }
        /// <summary>
        /// With an empty list no connection is made and RequestCompleted never fires, so a caller
        /// waiting on the event must check the count itself. A null list throws on the Count check.
        /// </summary>
        public void Save(List<Invoice> Invoices)
        {
            if (Invoices.Count > 0)
            {
                dataconnection = new DataConnection();
                dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(this.SaveInvoiceCompleted);
                dataconnection.SaveInvoices(Invoices);
            }
        }
        /// <summary>
        /// RequestCompleted receives the DataConnection as sender and null event args, so handlers
        /// must read Invoices or Result on this instance rather than the args.
        /// </summary>
        private void SelectInvoiceCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // e.Result is read only when e.Error is null.
                invoices = Converter.ParseToInvoice(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                // Only the error's message carries information here; every other constructor
                // argument is zero or null.
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }
        /// <summary>
        /// Shared by both Save overloads, so a handler cannot tell a single save from a list save
        /// except by what it started.
        /// </summary>
        private void SaveInvoiceCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // On success the whole OperationResult comes from parsing the response text.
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
        /// Deletes only this instance. Result is updated later by DeleteInvoiceCompleted.
        /// </summary>
        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(this.DeleteInvoiceCompleted);
            dataconnection.DeleteInvoices(this);
        }
        /// <summary>
        /// Unlike Save(List), this overload has no count check, so an empty list still sends a
        /// request and RequestCompleted still fires.
        /// </summary>
        public void Delete(List<Invoice> Invoices)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(this.DeleteInvoiceCompleted);
            dataconnection.DeleteInvoices(Invoices);
        }
        /// <summary>
        /// Same success and error pattern as SaveInvoiceCompleted, so Result is the only output of
        /// a delete.
        /// </summary>
        private void DeleteInvoiceCompleted(object sender, UploadStringCompletedEventArgs e)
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
        /// Fields are written in a fixed order: InvoiceID, EmployerID, InvoiceDate, Description,
        /// Reference, Amount, EntryType, Posted, InvoiceDateFrom, InvoiceDateTo. Any code that
        /// reads the record depends on this order.
        /// </summary>
        public override string ToString()
        {
            StringBuilder dataString = new StringBuilder();
            dataString.Append('\u0002');
            // A null nullable value appends nothing and leaves its slot empty. For example,
            // InvoiceID 7 with a null EmployerID starts the record as STX, "7", US, US.
            dataString.Append(this.InvoiceID);
            dataString.Append('\u001F');
            dataString.Append(this.EmployerID);
            dataString.Append('\u001F');
            dataString.Append(this.InvoiceDate);
            dataString.Append('\u001F');
            dataString.Append(this.Description);
            dataString.Append('\u001F');
            dataString.Append(this.Reference);
            dataString.Append('\u001F');
            // The amount goes through BeltaroFormatter rather than straight decimal formatting.
            dataString.Append(BeltaroFormatter.ConvertDecimalToString(this.Amount));
            dataString.Append('\u001F');
            // EntryType and Posted are single characters, so each slot is either one character or
            // empty.
            dataString.Append(this.EntryType);
            dataString.Append('\u001F');
            dataString.Append(this.Posted);
            dataString.Append('\u001F');
            dataString.Append(this.InvoiceDateFrom);
            dataString.Append('\u001F');
            dataString.Append(this.InvoiceDateTo);
            dataString.Append('\u0003');

            // The output is the same whether it holds query filters or a full invoice. Only the
            // filled slots differ.
            return dataString.ToString();
        }
        #endregion
    }
}
