/*
 * Holds the fields of one annexure record and runs Select, Save and Delete requests for it without
 * blocking. Each request creates a new DataConnection, attaches one of the private completion
 * handlers, and then starts the upload. When the reply arrives, the handler parses it with
 * Converter into Annexures (Select) or Result (Save and Delete), or records the error in Result,
 * and then raises RequestCompleted. Callers must attach RequestCompleted before calling and should
 * read the outcome only inside that handler. ToString turns the fields into one framed record,
 * using control characters to mark the start and end and to separate the fields.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Net;

namespace mitedex
{
    //Does not suppose to persist in client memory.
    //it is just a data transfer vehicle.
    public class Annexure
    {

        #region Class Member Variables
        /// <summary>
        /// A null ID adds nothing in ToString, because appending a null boxed nullable writes no
        /// characters, but its separator is still written.
        /// </summary>
        private UInt64? annexureid = null;
        private UInt64? employeeid = null;
        private UInt64? enquiryid = null;

        private string annexuredate;
        private char? reporttype = null;
        /// <summary>
        /// Defaults to "" so that DetailStrings gives an empty array for a new instance. A
        /// constructor can still pass null here.
        /// </summary>
        private string details = "";
        private string annexurestatus = "";

        /// <summary>
        /// Kept only as strings. They are written last in ToString and are not read anywhere else
        /// in this class.
        /// </summary>
        private string annexuredatefrom;
        private string annexuredateto;

        /// <summary>
        /// Replaced on every Select, Save or Delete. An earlier connection keeps its own handler,
        /// so its reply can still arrive and overwrite the fields after a newer call has started.
        /// </summary>
        private DataConnection dataconnection;
        /// <summary>
        /// Starts as a default OperationResult. Save and Delete replace it, and so does any error.
        /// A successful Select leaves it as the previous call left it.
        /// </summary>
        private OperationResult operationresult = new OperationResult();

        /// <summary>
        /// Replaced only by a successful Select. Save and Delete never touch it, and a failed
        /// Select leaves the earlier list in place.
        /// </summary>
        private List<Annexure> annexures = new List<Annexure>(); 

        #endregion

        #region Constructors
        
        /// <summary>
        /// The overloads fill the fields in one fixed order, each adding one more parameter. A
        /// field that is not passed keeps its initializer: null for the IDs, report type and dates,
        /// and "" for Details and AnnexureStatus.
        /// </summary>
        public Annexure() { }

        public Annexure(UInt64? AnnexureID) {
            this.annexureid = AnnexureID;
        }

        public Annexure(UInt64? AnnexureID, UInt64? EmployeeID) {
            this.annexureid = AnnexureID;
            this.employeeid = EmployeeID;
        }

        public Annexure(UInt64? AnnexureID, UInt64? EmployeeID, UInt64? EnquiryID) {
            this.annexureid = AnnexureID;
            this.employeeid = EmployeeID;
            this.enquiryid = EnquiryID;
        }

        public Annexure(UInt64? AnnexureID, UInt64? EmployeeID, UInt64? EnquiryID, string AnnexureDate) {
            this.annexureid = AnnexureID;
            this.employeeid = EmployeeID;
            this.enquiryid = EnquiryID;
            this.annexuredate = AnnexureDate;
        }

        public Annexure(UInt64? AnnexureID, UInt64? EmployeeID, UInt64? EnquiryID, string AnnexureDate, char? ReportType)
        {
            this.annexureid = AnnexureID;
            this.employeeid = EmployeeID;
            this.enquiryid = EnquiryID;
            this.annexuredate = AnnexureDate;
            this.reporttype = ReportType;
        }

        public Annexure(UInt64? AnnexureID, UInt64? EmployeeID, UInt64? EnquiryID, string AnnexureDate, char? ReportType, string Details)
        {
            this.annexureid = AnnexureID;
            this.employeeid = EmployeeID;
            this.enquiryid = EnquiryID;
            this.annexuredate = AnnexureDate;
            this.reporttype = ReportType;
            this.details = Details;
        }

        public Annexure(UInt64? AnnexureID, UInt64? EmployeeID, UInt64? EnquiryID, string AnnexureDate, char? ReportType, string Details, string AnnexureStatus)
        {
            this.annexureid = AnnexureID;
            this.employeeid = EmployeeID;
            this.enquiryid = EnquiryID;
            this.annexuredate = AnnexureDate;
            this.reporttype = ReportType;
            this.details = Details;
            this.annexurestatus = AnnexureStatus;
        }

        public Annexure(UInt64? AnnexureID, UInt64? EmployeeID, UInt64? EnquiryID, string AnnexureDate, char? ReportType, string Details, string AnnexureStatus, string AnnexureDateFrom)
        {
            this.annexureid = AnnexureID;
            this.employeeid = EmployeeID;
            this.enquiryid = EnquiryID;
            this.annexuredate = AnnexureDate;
            this.reporttype = ReportType;
            this.details = Details;
            this.annexurestatus = AnnexureStatus;
            this.annexuredatefrom = AnnexureDateFrom;
        }

        public Annexure(UInt64? AnnexureID, UInt64? EmployeeID, UInt64? EnquiryID, string AnnexureDate, char? ReportType, string Details, string AnnexureStatus, string AnnexureDateFrom, string AnnexureDateTo)
        {
            this.annexureid = AnnexureID;
            this.employeeid = EmployeeID;
            this.enquiryid = EnquiryID;
            this.annexuredate = AnnexureDate;
            this.reporttype = ReportType;
            this.details = Details;
            this.annexurestatus = AnnexureStatus;
            this.annexuredatefrom = AnnexureDateFrom;
            this.annexuredateto = AnnexureDateTo;
        }

        #endregion

        #region Getters and Setters

        public UInt64? AnnexureID
        {
            get { return this.annexureid; }
            set { this.annexureid = value; }
        }

        public UInt64? EmployeeID
        {
            get { return this.employeeid; }
            set { this.employeeid = value; }
        }

        public UInt64? EnquiryID
        {
            get { return this.enquiryid; }
            set { this.enquiryid = value; }
        }

        public string AnnexureDate
        {
            get { return this.annexuredate; }
            set { this.annexuredate = value; }

        }

        public char? ReportType
        {
            get { return this.reporttype; }
            set { this.reporttype = value; }
        }

        public string Details
        {
            get { return this.details; }
            set { this.details = value; }
        }

        /// <summary>
        /// Splits Details on the character with code 170, which must close each item. For example,
        /// Details holding A, separator, B, separator, C gives { "A", "B" }. Two separators in a
        /// row give an empty item, and an empty Details gives an empty array.
        /// </summary>
        public string[] DetailStrings
        {
            get { 
                StringBuilder annexure = new StringBuilder();
                List<string> annexureitems = new List<string>();
                char chr;

                // Details must not be null when this is read. The check lets null through to the
                // foreach, which then throws NullReferenceException.
                if (this.Details!=string.Empty)
                {
                    foreach (char chars in this.Details)
                    {
                        chr = chars;
                        switch (chr)
                        {
                            // On a separator, the collected text becomes one item and the buffer
                            // is cleared for the next item.
                            case (char)170:
                                annexureitems.Add(annexure.ToString());
                                annexure.Clear();
                                break;

                            default:

                                annexure.Append(chr);
                                break;

                        }

                    }
                }
                    // Any text still in the buffer after the last separator is not added, so
                    // trailing text without a separator is dropped.
                    return annexureitems.ToArray(); 
            }
        }

        public string AnnexureStatus
        {
            get { return this.annexurestatus; }
            set { this.annexurestatus = value; }
        }

        public string AnnexureDateFrom
        {
            get { return this.annexuredatefrom; }
            set { this.annexuredatefrom = value; }
        }

        public string AnnexureDateTo
        {
            get { return this.annexuredateto; }
            set { this.annexuredateto = value; }
        }

        /// <summary>
        /// Holds the parsed reply of the last Save or Delete, or the message of the last failure.
        /// Read it inside the RequestCompleted handler.
        /// </summary>
        public OperationResult Result
        {
            get { return this.operationresult; }
        }

        public List<Annexure> Annexures
        {
            get { return this.annexures; }
        }
 
        #endregion

        #region Events

        /// <summary>
        /// This is raised at the end of every Select, Save and Delete when a handler is attached.
        /// The event args passed are always null, so read Result or Annexures instead.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;

        #endregion

        #region Methods

        /// <summary>
        /// The handler is attached before the request starts, so the completion is caught even if
        /// the reply comes back quickly.
        /// </summary>
        public void Select()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectAnnexureCompleted);
            this.dataconnection.RequestAnnexures(this);
        }

        public void Save()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveAnnexureCompleted);
            this.dataconnection.SaveAnnexures(this);
        }

        /// <summary>
        /// Sends the given list instead of this instance, but the reply is still parsed into this
        /// instance's Result, and this instance raises RequestCompleted.
        /// </summary>
        public void Save(List<Annexure> Annexures)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveAnnexureCompleted);
            this.dataconnection.SaveAnnexures(Annexures);
        }

        /// <summary>
        /// On success, only the Annexures list is replaced. On failure, only Result is replaced.
        /// Both paths raise RequestCompleted with the DataConnection as sender.
        /// </summary>
        private void SelectAnnexureCompleted(object sender, UploadStringCompletedEventArgs e){
            if (e.Error == null)
            {
                this.annexures = Converter.ParseToAnnexure(e.Result);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
            else
            {
                // Reads e.Error only on the failure path. The exception message goes in as the
                // last argument, so callers see the failure through Result.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
            
        }

        /// <summary>
        /// Both paths end up in Result: either the parsed server reply or an OperationResult built
        /// from the exception message.
        /// </summary>
        private void SaveAnnexureCompleted(object sender, UploadStringCompletedEventArgs e)
        {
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

        /// <summary>
        /// This works like Save: a new connection, with the handler attached before the request so
        /// the reply is not missed.
        /// </summary>
        public void Delete()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteAnnexureCompleted);
            this.dataconnection.DeleteAnnexures(this);
        }

        /// <summary>
        /// Sends the given list, but the outcome lands in this instance's Result and raises this
        /// instance's RequestCompleted.
        /// </summary>
        public void Delete(List<Annexure> Annexures)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteAnnexureCompleted);
            this.dataconnection.DeleteAnnexures(Annexures);
        }

        /// <summary>
        /// Same pattern as SaveAnnexureCompleted. Result is always replaced, and RequestCompleted
        /// is raised on both the success and the failure path.
        /// </summary>
        private void DeleteAnnexureCompleted(object sender, UploadStringCompletedEventArgs e)
        {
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
        

        #endregion

        #region To String

        /// <summary>
        /// Builds one record: control character 2, then nine fields in constructor order joined by
        /// eight separators with code 31, then control character 3. Null fields add nothing but
        /// keep their place. For example, ID 7 and employee 12 with every other field null or empty
        /// gives 2, "7", 31, "12", then seven more separators with nothing between them, then 3.
        /// </summary>
        public override string ToString()
        {
            StringBuilder az = new StringBuilder();
            az.Append(Convert.ToChar(2));//2-start

            az.Append(this.AnnexureID);
            az.Append(Convert.ToChar(31));

            az.Append(EmployeeID);
            az.Append(Convert.ToChar(31));

            az.Append(EnquiryID);
            az.Append(Convert.ToChar(31));

            az.Append(AnnexureDate);
            az.Append(Convert.ToChar(31));

            // A null report type adds nothing. Otherwise its single character is written.
            az.Append(ReportType);
            az.Append(Convert.ToChar(31));

            az.Append(Details);
            az.Append(Convert.ToChar(31));

            az.Append(AnnexureStatus);
            az.Append(Convert.ToChar(31));

            az.Append(AnnexureDateFrom);
            az.Append(Convert.ToChar(31));

            az.Append(AnnexureDateTo);

            az.Append(Convert.ToChar(3));//3-end

            return az.ToString();

        }
        #endregion
    }
}
