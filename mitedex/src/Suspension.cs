/*
 * Holds one suspension record and sends its lookup, save and delete requests through a
 * DataConnection, whose replies arrive asynchronously. Select, Save and Delete each build a fresh
 * connection, subscribe a private completion handler, and pass either this object or a list to the
 * connection. The handler parses the reply text with Converter into Suspensions or Result, then
 * raises RequestCompleted. Callers should subscribe to RequestCompleted before starting a call,
 * and read Suspensions or Result only after it fires. ToString writes the record as one delimited
 * line framed by Converter.Start and Converter.End.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Security.Cryptography;

namespace mitedex
{
    public class Suspension : IReportable
    {
        /// <summary>
        /// The identifiers are nullable so an unset key can be told apart from zero. A null key
        /// becomes an empty field in ToString, because appending a null boxed value adds nothing.
        /// </summary>
        private ulong? suspendid = null;
        private ulong? employeeid = null;
        private ulong? employerid = null;
        private ulong? contraventionid = null;
        /// <summary>
        /// StartDate, EndDate, ReportDate and ReportTime start as null, while the other strings
        /// start empty; ToString writes both cases as an empty field.
        /// </summary>
        private string startdate;
        private string enddate;
        private char? pay = null;
        private string reportdate;
        private string reporttime;
        private string person = "";
        private string details = "";
        private string susstatus = "";
        /// <summary>
        /// ToString includes SearchByDate but neither SearchFrom nor SearchTo.
        /// </summary>
        private string searchfrom = "";
        private string searchto = "";
        private char? searchbydate = null;
        /// <summary>
        /// Select, Save and Delete each replace this before making a request. The earlier
        /// connection keeps its subscription, so a reply to an earlier call still lands in this
        /// object's fields and still raises RequestCompleted.
        /// </summary>
        private DataConnection dataconnection = new DataConnection();
        /// <summary>
        /// This list is replaced only by a successful Select. It keeps its previous contents, which
        /// are empty at first, when a request fails or is cancelled.
        /// </summary>
        private List<Suspension> suspensions = new List<Suspension>();
        /// <summary>
        /// This is replaced by a successful Save or Delete and otherwise keeps its previous value.
        /// </summary>
        private OperationResult operationresult = new OperationResult();

        public ulong? SuspendID
        {
            get { return suspendid; }
            set { suspendid = value; }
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
        public ulong? ContraventionID
        {
            get { return contraventionid; }
            set { contraventionid = value; }
        }
        public string StartDate
        {
            get { return startdate; }
            set { startdate = value; }
        }
        public string EndDate
        {
            get { return enddate; }
            set { enddate = value; }
        }
        public char? Pay
        {
            get { return pay; }
            set { pay = value; }
        }
        public string ReportDate
        {
            get { return reportdate; }
            set { reportdate = value; }
        }
        public string ReportTime
        {
            get { return reporttime; }
            set { reporttime = value; }
        }
        public string Person
        {
            get { return person; }
            set { person = value; }
        }
        public string Details
        {
            get { return details; }
            set { details = value; }
        }
        public string SusStatus
        {
            get { return susstatus; }
            set { susstatus = value; }
        }
        public string SearchFrom
        {
            get { return searchfrom; }
            set { searchfrom = value; }
        }
        public string SearchTo
        {
            get { return searchto; }
            set { searchto = value; }
        }
        public char? SearchByDate
        {
            get { return searchbydate; }
            set { searchbydate = value; }
        }
        public OperationResult Result
        {
            get { return operationresult; }
        }
        public List<Suspension> Suspensions
        {
            get { return suspensions; }
        }

        public Suspension()
        { }
        /// <summary>
        /// The overloads form a chain of growing prefixes: each one sets one more field than the
        /// last, in the same order ToString writes them. Fields not passed keep their declared
        /// defaults.
        /// </summary>
        public Suspension(ulong? SuspendID)
        {
            suspendid = SuspendID;
        }
        public Suspension(ulong? SuspendID, ulong? EmployeeID)
        {
            suspendid = SuspendID;
            employeeid = EmployeeID;
        }
        public Suspension(ulong? SuspendID, ulong? EmployeeID, ulong? EmployerID)
        {
            suspendid = SuspendID;
            employeeid = EmployeeID;
            employerid = EmployerID;
        }
        public Suspension(ulong? SuspendID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID)
        {
            suspendid = SuspendID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            contraventionid = ContraventionID;
        }
        public Suspension(ulong? SuspendID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate)
        {
            suspendid = SuspendID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            contraventionid = ContraventionID;
            startdate = StartDate;
        }
        public Suspension(ulong? SuspendID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate, string EndDate)
        {
            suspendid = SuspendID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            contraventionid = ContraventionID;
            startdate = StartDate;
            enddate = EndDate;
        }
        public Suspension(ulong? SuspendID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate, string EndDate, char? Pay)
        {
            suspendid = SuspendID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            contraventionid = ContraventionID;
            startdate = StartDate;
            enddate = EndDate;
            pay = Pay;
        }
        public Suspension(ulong? SuspendID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate, string EndDate, char? Pay, string ReportDate)
        {
            suspendid = SuspendID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            contraventionid = ContraventionID;
            startdate = StartDate;
            enddate = EndDate;
            pay = Pay;
            reportdate = ReportDate;
        }
        public Suspension(ulong? SuspendID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate, string EndDate, char? Pay, string ReportDate, string ReportTime)
        {
            suspendid = SuspendID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            contraventionid = ContraventionID;
            startdate = StartDate;
            enddate = EndDate;
            pay = Pay;
            reportdate = ReportDate;
            reporttime = ReportTime;
        }
        public Suspension(ulong? SuspendID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate, string EndDate, char? Pay, string ReportDate, string ReportTime, string Person)
        {
            suspendid = SuspendID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            contraventionid = ContraventionID;
            startdate = StartDate;
            enddate = EndDate;
            pay = Pay;
            reportdate = ReportDate;
            reporttime = ReportTime;
            person = Person;
        }
        public Suspension(ulong? SuspendID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate, string EndDate, char? Pay, string ReportDate, string ReportTime, string Person, string Details)
        {
            suspendid = SuspendID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            contraventionid = ContraventionID;
            startdate = StartDate;
            enddate = EndDate;
            pay = Pay;
            reportdate = ReportDate;
            reporttime = ReportTime;
            person = Person;
            details = Details;
        }
        public Suspension(ulong? SuspendID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate, string EndDate, char? Pay, string ReportDate, string ReportTime, string Person, string Details, string SusStatus)
        {
            suspendid = SuspendID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            contraventionid = ContraventionID;
            startdate = StartDate;
            enddate = EndDate;
            pay = Pay;
            reportdate = ReportDate;
            reporttime = ReportTime;
            person = Person;
            details = Details;
            susstatus = SusStatus;
        }
        /// <summary>
        /// This overload jumps from twelve parameters to fifteen and sets SearchFrom, SearchTo and
        /// SearchByDate together; no overload sets only some of them.
        /// </summary>
        public Suspension(ulong? SuspendID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate, string EndDate, char? Pay, string ReportDate, string ReportTime, string Person, string Details, string SusStatus, string SearchFrom, string SearchTo, char? SearchByDate)
        {
            suspendid = SuspendID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            contraventionid = ContraventionID;
            startdate = StartDate;
            enddate = EndDate;
            pay = Pay;
            reportdate = ReportDate;
            reporttime = ReportTime;
            person = Person;
            details = Details;
            susstatus = SusStatus;
            searchfrom = SearchFrom;
            searchto = SearchTo;
            searchbydate = SearchByDate;
        }

        /// <summary>
        /// Returns at once after issuing the request; the reply is handled later by
        /// SelectSuspendCompleted. The connection is given this object itself.
        /// </summary>
        public void Select()
        {
            dataconnection = new DataConnection();
            // The handler is subscribed before the request is issued, so it is attached by the
            // time the reply can arrive.
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectSuspendCompleted);
            dataconnection.RequestSuspensions(this);
        }
        public void Save()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveSuspendCompleted);
            dataconnection.SaveSuspensions(this);
        }
        /// <summary>
        /// Sends the whole list in one request. The outcome lands in this instance's Result, not in
        /// the listed objects.
        /// </summary>
        public void Save(List<Suspension> Suspensions)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveSuspendCompleted);
            dataconnection.SaveSuspensions(Suspensions);
        }
        /// <summary>
        /// The success check matters because reading e.Result after an error or cancellation
        /// throws. On success the parsed list replaces Suspensions. RequestCompleted is raised in
        /// every case, so subscribers must check e.Error and e.Cancelled before trusting
        /// Suspensions.
        /// </summary>
        private void SelectSuspendCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
                suspensions = Converter.ParseToSuspension(e.Result);
            if (RequestCompleted != null) RequestCompleted(sender, e);
        }
        /// <summary>
        /// Both Save overloads share this handler. It follows the same pattern as
        /// SelectSuspendCompleted but parses the reply into Result.
        /// </summary>
        private void SaveSuspendCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
                operationresult = Converter.ParseToOperationResult(e.Result);
            if (RequestCompleted != null) RequestCompleted(sender, e);
        }

        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteSuspendCompleted);
            dataconnection.DeleteSuspensions(this);
        }
        /// <summary>
        /// As with the list Save, one request covers every listed suspension, and the outcome goes
        /// to this instance's Result.
        /// </summary>
        public void Delete(List<Suspension> Suspensions)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteSuspendCompleted);
            dataconnection.DeleteSuspensions(Suspensions);
        }
        /// <summary>
        /// Handles the reply the same way as SaveSuspendCompleted, so after a Delete, Result holds
        /// the delete outcome and overwrites any earlier save result.
        /// </summary>
        private void DeleteSuspendCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
                operationresult = Converter.ParseToOperationResult(e.Result);
            if (RequestCompleted != null) RequestCompleted(sender, e);
        }

        /// <summary>
        /// One event serves all three operations, so a subscriber cannot tell from the event alone
        /// which operation finished and must track which call it made.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;

        /// <summary>
        /// Writes Converter.Start, then 13 fields separated by Converter.Delimiter, then
        /// Converter.End. Null nullable values and null strings both append nothing and leave an
        /// empty field. For example, SuspendID 7 with every other value unset gives Start, then 7,
        /// then twelve delimiters with nothing between them, then End.
        /// </summary>
        public override string ToString()
        {
            StringBuilder csvline = new StringBuilder();
            csvline.Append(Converter.Start);
            csvline.Append(SuspendID);
            csvline.Append(Converter.Delimiter);
            csvline.Append(EmployeeID);
            csvline.Append(Converter.Delimiter);
            csvline.Append(EmployerID);
            csvline.Append(Converter.Delimiter);
            csvline.Append(ContraventionID);
            csvline.Append(Converter.Delimiter);
            csvline.Append(StartDate);
            csvline.Append(Converter.Delimiter);
            csvline.Append(EndDate);
            csvline.Append(Converter.Delimiter);
            csvline.Append(Pay);
            csvline.Append(Converter.Delimiter);
            csvline.Append(ReportDate);
            csvline.Append(Converter.Delimiter);
            csvline.Append(ReportTime);
            csvline.Append(Converter.Delimiter);
            csvline.Append(Person);
            csvline.Append(Converter.Delimiter);
            csvline.Append(Details);
            csvline.Append(Converter.Delimiter);
            csvline.Append(SusStatus);
            csvline.Append(Converter.Delimiter);
            csvline.Append(SearchByDate);
            csvline.Append(Converter.End);
            return csvline.ToString();
        }
    }
}
