/*
 * Models a contravention record whose nullable IDs and text fields are set through constructors or
 * setters, and loads, saves and deletes such records through DataConnection. Select, Save and
 * Delete each create a new connection, hook the matching completion handler and send either this
 * object or a given list. The handler parses the reply with Converter into Contraventions or
 * Result, or stores the error message in Result, and then raises RequestCompleted. ToString writes
 * the fields in a fixed order between Converter.Start and Converter.End, with Converter.Delimiter
 * between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace mitedex
{
    public class Contravention : IReportable
    {
        #region Fields

        /// <summary>
        /// The nullable IDs stay null until set. ToString writes nothing for a null ID, so the
        /// delimiters on either side of it end up adjacent.
        /// </summary>
        private ulong? contraventionid = null;
        private ulong? employeeid = null;
        private ulong? employerid = null;
        /// <summary>
        /// Unlike the text fields below, the date strings have no initializer and start as null.
        /// </summary>
        private string contraventiondate;
        private ulong? reference = null;
        private ulong? offenceid = null;
        private ulong? categoryid = null;
        private ulong? penaltylevel = null;
        private string details = "";
        private string contraventionstatus = "";
        private string fullname = "";
        private string contraventiondatefrom;
        private string contraventiondateto;

        /// <summary>
        /// Each Select, Save or Delete call replaces this field, so only the most recent connection
        /// is referenced here.
        /// </summary>
        private DataConnection dataconnection;
        /// <summary>
        /// Starts as a default OperationResult. Save, Delete and a failed Select overwrite it, but
        /// a successful Select leaves it unchanged, so it can still hold an earlier outcome.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Only a successful Select fills this list. A failed Select keeps the previous list.
        /// </summary>
        private List<Contravention> contraventions = new List<Contravention>();

        #endregion

        #region Properties

        public ulong? ContraventionID
        {
            get { return contraventionid; }
            set { contraventionid = value; }
        }

        public ulong? EmployeeID
        {
            get { return employeeid; }
            set { employeeid = value; }
        }

        public ulong? EmployerID
        {
            get { return employerid; }
            set { employerid = value; }
        }
        
        public ulong? Reference
        {
            get { return reference; }
            set { reference = value; }
        }

        public ulong? OffenceID
        {
            get { return offenceid; }
            set { offenceid = value; }
        }

        public ulong? CategoryID
        {
            get { return categoryid; }
            set { categoryid = value; }
        }

        public ulong? PenaltyLevel
        {
            get { return penaltylevel; }
            set { penaltylevel = value; }
        }

        public string ContraventionDate
        {
            get { return contraventiondate; }
            set { contraventiondate = value; }
        }

        public string Details
        {
            get { return details; }
            set { details = value; }
        }

        public string ContraventionStatus
        {
            get { return contraventionstatus; }
            set { contraventionstatus = value; }
        }

        public string UserFullname
        {
            get { return fullname; }
            set { fullname = value; }
        }

        public string ContraventionDateFrom
        {
            get { return contraventiondatefrom; }
            set { contraventiondatefrom = value; }
        }

        public string ContraventionDateTo
        {
            get { return contraventiondateto; }
            set { contraventiondateto = value; }
        }

        public string[] DetailStrings
        {
            get 
            {
                StringBuilder sb = new StringBuilder();

                // This local list hides the field of the same name, which is why the loop reads
                // the Details property instead.
                List<string> details = new List<string>();

                // When Details is empty the loop is skipped and an empty array is returned.
                if (Details != string.Empty)
	            {
                    foreach (char c in Details)
                        switch (c)
                        {
                            case '\u0019':
                                details.Add(sb.ToString());
                                // Clearing the builder after each entry stops the next entry from
                                // starting with the previous entry's text.
                                sb.Clear();
                                break;
                            default:
                                sb.Append(c);
                                break;
                        }
	            }

                return details.ToArray();
            }
        }

        public OperationResult Result
        {
            get { return operationresult; }
        }

        public List<Contravention> Contraventions
        {
            get { return contraventions; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Each overload below sets one more field than the one before, in the same order that
        /// ToString writes them. Fields not passed keep their defaults: null for the IDs and date
        /// strings, and empty text for details, status and name.
        /// </summary>
        public Contravention()
        {
        }

        public Contravention(ulong? ContraventionID)
        {
            contraventionid = ContraventionID;
        }

        public Contravention(ulong? ContraventionID, ulong? EmployeeID)
        {
            contraventionid = ContraventionID;
            employeeid = EmployeeID;
        }

        public Contravention(ulong? ContraventionID, ulong? EmployeeID,
            ulong? EmployerID)
        {
            contraventionid = ContraventionID;
            employeeid = EmployeeID;
            employerid = EmployerID;
        }

        public Contravention(ulong? ContraventionID, ulong? EmployeeID,
            ulong? EmployerID, ulong? Reference)
        {
            contraventionid = ContraventionID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            reference = Reference;
        }

        public Contravention(ulong? ContraventionID, ulong? EmployeeID,
            ulong? EmployerID, ulong? Reference, ulong? OffenceID)
        {
            contraventionid = ContraventionID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            reference = Reference;
            offenceid = OffenceID;
        }

        public Contravention(ulong? ContraventionID, ulong? EmployeeID,
            ulong? EmployerID, ulong? Reference, ulong? OffenceID,
            ulong? CategoryID)
        {
            contraventionid = ContraventionID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            reference = Reference;
            offenceid = OffenceID;
            categoryid = CategoryID;
        }

        public Contravention(ulong? ContraventionID, ulong? EmployeeID,
            ulong? EmployerID, ulong? Reference, ulong? OffenceID,
            ulong? CategoryID, ulong? PenaltyLevel)
        {
            contraventionid = ContraventionID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            reference = Reference;
            offenceid = OffenceID;
            categoryid = CategoryID;
            penaltylevel = PenaltyLevel;
        }

        public Contravention(ulong? ContraventionID, ulong? EmployeeID,
            ulong? EmployerID, ulong? Reference, ulong? OffenceID,
            ulong? CategoryID, ulong? PenaltyLevel, string ContraventionDate)
        {
            contraventionid = ContraventionID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            reference = Reference;
            offenceid = OffenceID;
            categoryid = CategoryID;
            penaltylevel = PenaltyLevel;
            contraventiondate = ContraventionDate;
        }

        public Contravention(ulong? ContraventionID, ulong? EmployeeID,
            ulong? EmployerID, ulong? Reference, ulong? OffenceID,
            ulong? CategoryID, ulong? PenaltyLevel, string ContraventionDate,
            string Details)
        {
            contraventionid = ContraventionID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            reference = Reference;
            offenceid = OffenceID;
            categoryid = CategoryID;
            penaltylevel = PenaltyLevel;
            contraventiondate = ContraventionDate;
            details = Details;
        }

        public Contravention(ulong? ContraventionID, ulong? EmployeeID,
            ulong? EmployerID, ulong? Reference, ulong? OffenceID,
            ulong? CategoryID, ulong? PenaltyLevel, string ContraventionDate,
            string Details, string ContraventionStatus)
        {
            contraventionid = ContraventionID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            reference = Reference;
            offenceid = OffenceID;
            categoryid = CategoryID;
            penaltylevel = PenaltyLevel;
            contraventiondate = ContraventionDate;
            details = Details;
            contraventionstatus = ContraventionStatus;
        }

        public Contravention(ulong? ContraventionID, ulong? EmployeeID,
            ulong? EmployerID, ulong? Reference, ulong? OffenceID,
            ulong? CategoryID, ulong? PenaltyLevel, string ContraventionDate,
            string Details, string ContraventionStatus, string UserFullname)
        {
            contraventionid = ContraventionID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            reference = Reference;
            offenceid = OffenceID;
            categoryid = CategoryID;
            penaltylevel = PenaltyLevel;
            contraventiondate = ContraventionDate;
            details = Details;
            contraventionstatus = ContraventionStatus;
            fullname = UserFullname;
        }

        public Contravention(ulong? ContraventionID, ulong? EmployeeID,
            ulong? EmployerID, ulong? Reference, ulong? OffenceID,
            ulong? CategoryID, ulong? PenaltyLevel, string ContraventionDate,
            string Details, string ContraventionStatus, string UserFullname,
            string ContraventionDateFrom)
        {
            contraventionid = ContraventionID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            reference = Reference;
            offenceid = OffenceID;
            categoryid = CategoryID;
            penaltylevel = PenaltyLevel;
            contraventiondate = ContraventionDate;
            details = Details;
            contraventionstatus = ContraventionStatus;
            fullname = UserFullname;
            contraventiondatefrom = ContraventionDateFrom;
        }

        /// <summary>
        /// The only constructor that sets every field, including the date-from and date-to strings.
        /// </summary>
        public Contravention(ulong? ContraventionID, ulong? EmployeeID,
            ulong? EmployerID, ulong? Reference, ulong? OffenceID,
            ulong? CategoryID, ulong? PenaltyLevel, string ContraventionDate,
            string Details, string ContraventionStatus, string UserFullname,
            string ContraventionDateFrom, string ContraventionDateTo)
        {
            contraventionid = ContraventionID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            reference = Reference;
            offenceid = OffenceID;
            categoryid = CategoryID;
            penaltylevel = PenaltyLevel;
            contraventiondate = ContraventionDate;
            details = Details;
            contraventionstatus = ContraventionStatus;
            fullname = UserFullname;
            contraventiondatefrom = ContraventionDateFrom;
            contraventiondateto = ContraventionDateTo;
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised with null event args on both success and failure, so handlers must read Result or
        /// Contraventions to tell them apart.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;

        #endregion

        #region Methods

        /// <summary>
        /// Passes this object itself to the request, so whatever properties are set on it at call
        /// time go with it. Parsed rows land in Contraventions, not in this object's own fields.
        /// </summary>
        public void Select()
        {
            dataconnection = new DataConnection();

            dataconnection.UploadStringCompleted
                += SelectContraventionCompleted;

            dataconnection.RequestContraventions(this);
        }

        /// <summary>
        /// Saves only this object. The parsed outcome goes to Result, and completion is announced
        /// through RequestCompleted.
        /// </summary>
        public void Save()
        {
            dataconnection = new DataConnection();

            dataconnection.UploadStringCompleted
                += SaveContraventionCompleted;

            dataconnection.SaveContraventions(this);
        }
        /// <summary>
        /// Sends the given list, but the outcome is still stored in this instance's Result and
        /// announced through this instance's RequestCompleted.
        /// </summary>
        public void Save(List<Contravention> Contraventions)
        {
            dataconnection = new DataConnection();

            dataconnection.UploadStringCompleted
                += SaveContraventionCompleted;

            dataconnection.SaveContraventions(Contraventions);
        }

        /// <summary>
        /// Either branch raises RequestCompleted with the connection as sender, so a handler shared
        /// by several instances can tell which connection finished.
        /// </summary>
        void SelectContraventionCompleted(object sender,
            UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // The reply text is parsed into a new list that replaces the previous one. Result
                // is not touched on this path.
                contraventions = Converter.ParseToContravention(e.Result);

                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                // The error message is kept with zeros and a null for the other arguments, so
                // Result carries the failure text for callers to read.
                operationresult = new OperationResult(0, 0, 0, null,
                    e.Error.Message);

                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        void SaveContraventionCompleted(object sender,
            UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Converter turns the reply into an OperationResult, replacing any earlier result,
                // including one left by a failed Select.
                operationresult = Converter.ParseToOperationResult(e.Result);

                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null,
                    e.Error.Message);

                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        public void Delete()
        {
            dataconnection = new DataConnection();

            dataconnection.UploadStringCompleted
                += DeleteContraventionCompleted;

            // Sends this object to the delete request. As with Save, the outcome is read from
            // Result once RequestCompleted fires.
            dataconnection.DeleteContraventions(this);
        }

        /// <summary>
        /// Follows the same pattern as the list form of Save, with DeleteContraventionCompleted
        /// storing the outcome on this instance.
        /// </summary>
        public void Delete(List<Contravention> Contraventions)
        {
            dataconnection = new DataConnection();

            dataconnection.UploadStringCompleted
                += DeleteContraventionCompleted;

            dataconnection.DeleteContraventions(Contraventions);
        }

        /// <summary>
        /// Parses the reply the same way as saving, so callers read Result identically after a save
        /// or a delete.
        /// </summary>
        void DeleteContraventionCompleted(object sender,
            UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                operationresult = Converter.ParseToOperationResult(e.Result);

                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null,
                    e.Error.Message);

                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        /// <summary>
        /// Fields are identified only by position, in the same order as the constructor parameters.
        /// Null IDs and null strings append nothing, so a record with only an ID set yields Start,
        /// the ID, twelve delimiters and End.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(Converter.Start);
            sb.Append(ContraventionID);
            sb.Append(Converter.Delimiter);
            sb.Append(EmployeeID);
            sb.Append(Converter.Delimiter);
            sb.Append(EmployerID);
            sb.Append(Converter.Delimiter);
            sb.Append(Reference);
            sb.Append(Converter.Delimiter);
            sb.Append(OffenceID);
            sb.Append(Converter.Delimiter);
            sb.Append(CategoryID);
            sb.Append(Converter.Delimiter);
            sb.Append(PenaltyLevel);
            sb.Append(Converter.Delimiter);
            sb.Append(ContraventionDate);
            sb.Append(Converter.Delimiter);
            sb.Append(Details);
            sb.Append(Converter.Delimiter);
            sb.Append(ContraventionStatus);
            sb.Append(Converter.Delimiter);
            // Unlike the other fields, the name is passed through ToString, so a null name throws
            // here, whereas the other null fields simply append nothing.
            sb.Append(UserFullname.ToString());
            sb.Append(Converter.Delimiter);
            sb.Append(ContraventionDateFrom);
            sb.Append(Converter.Delimiter);
            sb.Append(ContraventionDateTo);
            sb.Append(Converter.End);

            return (sb.ToString());
        }
        #endregion
    }
}
