/*
 * Holds one employer record's fields and runs asynchronous select, save and delete requests for it
 * through a DataConnection. Each of those calls creates a fresh DataConnection, subscribes one of
 * the private completion handlers to its UploadStringCompleted, and then hands it this object or a
 * list. The handler stores the outcome on this object and then raises RequestCompleted with the
 * connection as sender and null event args. Subscribers must therefore read Result or Employers
 * from this object rather than from the event. ToString renders the fields between Converter.Start
 * and Converter.End, separated by Converter.Delimiter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Windows;

namespace mitedex
{
    public class Employer
    {
        /// <summary>
        /// Every Select, Save and Delete call replaces this field, so it holds only the connection
        /// of the most recent request.
        /// </summary>
        private DataConnection dataconnection;
        /// <summary>
        /// Set by the save and delete completions and by any failed request. A successful Select
        /// leaves it unchanged, so it can still hold an earlier outcome.
        /// </summary>
        private OperationResult operationresult;
        /// <summary>
        /// Backing delegate for RequestCompleted. Each completion handler invokes it once, on
        /// success and on failure alike.
        /// </summary>
        private UploadStringCompletedEventHandler requestcompleted;

        /// <summary>
        /// Null means no id is known yet. A successful save fills it from the returned InsertID.
        /// </summary>
        private UInt64? employerid = null;
        private UInt64? creatorid = null;
        private String tradingname = "";
        private String registernumber = "";
        private String payenumber = "";
        private String reference = "";
        private Decimal? rate = null;

        /// <summary>
        /// Starts empty. A successful Select replaces the whole dictionary with the one
        /// Converter.ParseToEmployer returns, rather than merging into it.
        /// </summary>
        private Dictionary<UInt64, Employer> employers = new Dictionary<UInt64, Employer>();

        public UInt64? EmployerID
        {
            set { employerid = value; }
            get { return employerid; }
        }

        public UInt64? CreatorID
        {
            set { creatorid = value; }
            get { return creatorid; }
        }

        public String TradingName
        {
            set { tradingname = value; }
            get { return tradingname; }
        }

        public String RegisterNumber
        {
            set { registernumber = value; }
            get { return registernumber; }
        }

        public String PAYENumber
        {
            set { payenumber = value; }
            get { return payenumber; }
        }

        public String Reference
        {
            set { reference = value; }
            get { return reference; }
        }

        public Decimal? Rate
        {
            set { rate = value; }
            get { return rate; }
        }

        public Dictionary<UInt64, Employer> Employers
        {
            get { return employers; }
        }

        public OperationResult Result
        {
            get { return operationresult; }
        }

        /// <summary>
        /// The explicit accessors expose only add and remove, so only the completion handlers below
        /// can raise the event.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted
        {
            add { requestcompleted += value; }
            remove { requestcompleted -= value; }
        }

        /// <summary>
        /// Fields a constructor does not take keep their defaults: null ids and rate, and empty
        /// strings.
        /// </summary>
        public Employer()
        {

        }

        public Employer(UInt64? EmployerID)
        {
            this.employerid = EmployerID;
        }

        public Employer(UInt64? EmployerID, UInt64? CreatorID)
        {
            this.employerid = EmployerID;
            this.creatorid = CreatorID;
        }

        public Employer(UInt64? EmployerID, UInt64? CreatorID, String TradingName)
        {
            this.employerid = EmployerID;
            this.creatorid = CreatorID;
            this.tradingname = TradingName;
        }

        public Employer(UInt64? EmployerID, UInt64? CreatorID, String TradingName, String RegisterNumber)
        {
            this.employerid = EmployerID;
            this.creatorid = CreatorID;
            this.tradingname = TradingName;
            this.registernumber = RegisterNumber;
        }

        public Employer(UInt64? EmployerID, UInt64? CreatorID, String TradingName, String RegisterNumber, String PAYENumber)
        {
            this.employerid = EmployerID;
            this.creatorid = CreatorID;
            this.tradingname = TradingName;
            this.registernumber = RegisterNumber;
            this.payenumber = PAYENumber;
        }

        public Employer(UInt64? EmployerID, UInt64? CreatorID, String TradingName, String RegisterNumber, String PAYENumber, String Reference)
        {
            this.employerid = EmployerID;
            this.creatorid = CreatorID;
            this.tradingname = TradingName;
            this.registernumber = RegisterNumber;
            this.payenumber = PAYENumber;
            this.reference = Reference;
        }

        public Employer(UInt64? EmployerID, UInt64? CreatorID, String TradingName, String RegisterNumber, String PAYENumber, String Reference, Decimal? Rate)
        {
            this.employerid = EmployerID;
            this.creatorid = CreatorID;
            this.tradingname = TradingName;
            this.registernumber = RegisterNumber;
            this.payenumber = PAYENumber;
            this.reference = Reference;
            this.rate = Rate;
        }

        /// <summary>
        /// Returns at once. Employers is only replaced later, in SelectEmployerCompleted.
        /// </summary>
        public void Select()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectEmployerCompleted);
            this.dataconnection.RequestEmployers(this);
        }

        public void Save()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEmployerCompleted);
            this.dataconnection.SaveEmployers(this);
        }

        /// <summary>
        /// The listed employers are sent, but the completion writes Result, and possibly
        /// EmployerID, on this instance rather than on the list items.
        /// </summary>
        public void Save(List<Employer> Employers)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEmployerCompleted);
            this.dataconnection.SaveEmployers(Employers);
        }

        private void SelectEmployerCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // On success Result is not touched, so a stale value from an earlier call may
                // remain.
                this.employers = Converter.ParseToEmployer(e.Result);

                // The handler is called with null event args. Subscribers get the DataConnection
                // as sender and read Result or Employers from this object.
                if (requestcompleted != null) requestcompleted(sender, null);
            }
            else
            {
                // The failure is turned into an OperationResult carrying the exception message, so
                // subscribers check Result rather than the null event args.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);

                if (requestcompleted != null) requestcompleted(sender, null);
            }
        }

        private void SaveEmployerCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Logs the raw response, or the error message, to the console before anything is
            // parsed.
            Console.WriteLine("Result {0}", e.Error == null ? e.Result : "None");
            Console.WriteLine("Error {0}", e.Error == null ? "None" : e.Error.Message);

            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);

                // Only a null id is filled, so saving a record that already has an id keeps that
                // id. After a list save, this instance takes the returned InsertID if its own id
                // was null.
                if (this.EmployerID == null) this.EmployerID = this.operationresult.InsertID;

                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);

                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
        }

        public void Delete()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteEmployerCompleted);
            this.dataconnection.DeleteEmployers(this);
        }

        public void Delete(List<Employer> Employers)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteEmployerCompleted);
            this.dataconnection.DeleteEmployers(Employers);
        }

        /// <summary>
        /// Works like SaveEmployerCompleted, but never changes EmployerID, so a deleted instance
        /// keeps its id.
        /// </summary>
        private void DeleteEmployerCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);

                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);

                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
        }

        /// <summary>
        /// Null ids and a null rate are appended as nothing, and the rate uses the current
        /// culture's number format. For example, id 5, no creator, trading name A and empty strings
        /// elsewhere give Start, 5, Delimiter, nothing, Delimiter, A, then four delimiters with
        /// nothing between them, then End.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(Converter.Start);
            sb.Append(this.EmployerID);
            sb.Append(Converter.Delimiter);
            sb.Append(this.CreatorID);
            sb.Append(Converter.Delimiter);
            sb.Append(this.TradingName);
            sb.Append(Converter.Delimiter);
            sb.Append(this.RegisterNumber);
            sb.Append(Converter.Delimiter);
            sb.Append(this.PAYENumber);
            sb.Append(Converter.Delimiter);
            sb.Append(this.Reference);
            sb.Append(Converter.Delimiter);
            sb.Append(this.Rate);
            sb.Append(Converter.End);

            return sb.ToString();
        }
    }
}
