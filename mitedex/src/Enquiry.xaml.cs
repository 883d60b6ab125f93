/*
 * A form control that holds one enquiry record and, once drawn, lets a user enter and save it
 * against a contravention. The record lives in private fields behind plain properties, which
 * constructors fill in a fixed parameter order. Draw must run before anything touches the form,
 * because it is the only place InitializeComponent is called. It also stores the contravention and
 * decides, from the offence ID, whether the suspension controls appear. The buttons hide the
 * control and raise Closed, BackClicked or NextClicked; Next first calls SaveSelf, whose
 * asynchronous chain reports back through RequestCompleted.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace mitedex
{
	public partial class Enquiry : UserControl, IReportable, IOutcome
	{
        /// <summary>
        /// Null means the enquiry has not been stored yet. SaveSelfEnquiryCompleted fills it from
        /// the insert ID only while it is still null.
        /// </summary>
        private ulong? enquiryid = null;
        public ulong? EnquiryID { get { return enquiryid; } set { enquiryid = value; } }
        private ulong? employeeid = null;
        public ulong? EmployeeID { get { return this.employeeid; } set { this.employeeid = value; } }
        private ulong? employerid = null;
        public ulong? EmployerID { get { return this.employerid; } set { this.employerid = value; } }
        /// <summary>
        /// Set by contravention_RequestCompleted to the insert ID of the newly saved contravention.
        /// </summary>
        private ulong? reference = null;
        public ulong? Reference { get { return this.reference; } set { this.reference = value; } }
        /// <summary>
        /// Stored as referencetype but exposed as TypeReference. The SaveSelf path sets it to 2.
        /// </summary>
        private int referencetype;
        public int TypeReference { get { return this.referencetype; } set { this.referencetype = value; } }
        /// <summary>
        /// EnquiryDate and EnquiryTime start as null rather than empty. SaveSelf fills them from
        /// the date picker and the time box.
        /// </summary>
        private string enquirydate;
        public string EnquiryDate { get { return enquirydate; } set { enquirydate = value; } }
        private string enquirytime;
        public string EnquiryTime { get { return enquirytime; } set { enquirytime = value; } }
        /// <summary>
        /// Suspend and Verdict are ints, so they default to 0 and ToString writes them as "0".
        /// </summary>
        private int suspend;
        public int Suspend { get { return this.suspend; } set { this.suspend = value; } }
        /// <summary>
        /// Fields with a "" initialiser stay empty, not null, when a shorter constructor skips
        /// them.
        /// </summary>
        private string suspenddate = "";
        public string SuspendDate { get { return suspenddate; } set { suspenddate = value; } }

        private string place = "";
        public string Place { get { return this.place; } set { this.place = value; } }
        private string chairperson = "";
        public string Chairperson { get { return this.chairperson; } set { this.chairperson = value; } }
        private string complainant = "";
        public string Complainant { get { return this.complainant; } set { this.complainant = value; } }
        private string offencedate = "";
        public string OffenceDate { get { return this.offencedate; } set { this.offencedate = value; } }
        private string notifydate = "";
        public string NotifyDate { get { return this.notifydate; } set { this.notifydate = value; } }
        private int verdict;
        public int Verdict { get { return this.verdict; } set { verdict = value; } }
        private string outcome = "";
        public string Outcome { get { return this.outcome; } set { this.outcome = value; } }
        private string prevenquirydate = "";
        public string PreviousEnquiryDate { get { return prevenquirydate; } set { prevenquirydate = value; } }
        private string prevenquirytime = "";
        public string PreviousEnquiryTime { get { return prevenquirytime; } set { prevenquirytime = value; } }
        private string prevenquiryplace = "";
        public string PreviousEnquiryPlace { get { return prevenquiryplace; } set { prevenquiryplace = value; } }
        /// <summary>
        /// Stays "" unless one of the longest constructors, or the property, sets it.
        /// </summary>
        private string enquirystatus = "";
        public string EnquiryStatus { get { return enquirystatus; } set { enquirystatus = value; } }
        /// <summary>
        /// Forced to 1 by SaveSelf. Constructors that stop before this parameter leave it at 0.
        /// </summary>
        private int enquirytype;
        public int EnquiryType { get { return enquirytype; } set { enquirytype = value; } }
        /// <summary>
        /// The six range fields from here down have no initialiser, so they stay null unless the
        /// longest constructors or the properties set them.
        /// </summary>
        private string enquirydatefrom;
        public string EnquiryDateFrom { get { return enquirydatefrom; } set { enquirydatefrom = value; } }
        private string enquirydateto;
        public string EnquiryDateTo { get { return enquirydateto; } set { enquirydateto = value; } }
        private string enquirytimefrom;
        public string EnquiryTimeFrom { get { return enquirytimefrom; } set { enquirytimefrom = value; } }
        private string enquirytimeto;
        public string EnquiryTimeTo { get { return enquirytimeto; } set { enquirytimeto = value; } }
        private string offencedatefrom;
        public string OffenceDateFrom { get { return offencedatefrom; } set { offencedatefrom = value; } }
        private string offencedateto;
        public string OffenceDateTo { get { return offencedateto; } set { offencedateto = value; } }

		/// <summary>
		/// Must be set by Draw before SaveSelf runs. SaveSelf and the save callback both
		/// dereference it.
		/// </summary>
		private Contravention contravention; // To pass contravention and offence, determine if suspension needs to be implemented.
        /// <summary>
        /// Stays null until the suspension form button is first clicked. Draw and
        /// populateSuspensionDetails check it to choose between the empty and filled suspension
        /// display.
        /// </summary>
        private PrecautionarySuspension precaution = null;

        // Supporting objects
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// The backing OperationResult is created up front, so Result is not null before a request
        /// completes. Each completion handler then replaces it.
        /// </summary>
        public OperationResult Result { get { return this.operationresult; } }
        /// <summary>
        /// Starts as an empty list. SelectEnquiryCompleted replaces the whole list rather than
        /// adding to it.
        /// </summary>
        private List<Enquiry> enquiries = new List<Enquiry>();
        public List<Enquiry> Enquiries { get { return this.enquiries; } }

        // Data Communication and Saving
        private SaveWindow savewindow;
        /// <summary>
        /// Replaced on every request. The previous instance keeps its own handler attached.
        /// </summary>
        private DataConnection dataconnection;
        /// <summary>
        /// Raised by every completion handler, on both success and error paths, with null event
        /// args. Subscribers must read Result or Enquiries instead of the args.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;
        // This is self initiated closing!
        public event RoutedEventHandler Closed;
        /// <summary>
        /// Raised by the Next button after SaveSelf has only started the save, so the save outcome
        /// arrives later through RequestCompleted.
        /// </summary>
        public event RoutedEventHandler NextClicked;
        /// <summary>
        /// Raised after the control has collapsed itself. Nothing is saved on this path.
        /// </summary>
        public event RoutedEventHandler BackClicked;
        public event RoutedEventHandler OutcomeComplete;

        #region Constructors
        /// <summary>
        /// Leaves all IDs null. Strings with a "" initialiser stay empty, and the remaining strings
        /// stay null.
        /// </summary>
        public Enquiry()
        {
        }
        /// <summary>
        /// The parameter names match the property names, so the assignments use this.field to write
        /// the backing fields directly.
        /// </summary>
        public Enquiry(ulong? EnquiryID)
        {
            this.enquiryid = EnquiryID;
        }
        /// <summary>
        /// The employee ID set here is the key Draw casts and uses to look up the employee name, so
        /// it must not be null if Draw will run.
        /// </summary>
        public Enquiry(ulong? EnquiryID, ulong? EmployeeID)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
        }
        /// <summary>
        /// Adds the employer ID, which btnSuspensionForm_Click passes on when it creates the
        /// suspension.
        /// </summary>
        public Enquiry(ulong? EnquiryID, ulong? EmployeeID, ulong? EmployerID)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
        }
        /// <summary>
        /// Adds the reference. SaveSelf overwrites it with the contravention's insert ID.
        /// </summary>
        public Enquiry(ulong? EnquiryID, ulong? EmployeeID, ulong? EmployerID, ulong? Reference)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
        }
        /// <summary>
        /// ReferenceType is stored in referencetype, which is what TypeReference reads.
        /// </summary>
        public Enquiry(ulong? EnquiryID, ulong? EmployeeID, ulong? EmployerID, ulong? Reference, Int32 ReferenceType)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
        }
        /// <summary>
        /// Takes the enquiry date as text, with no parsing or format check. SaveSelf writes its own
        /// formatted date over it.
        /// </summary>
        public Enquiry(ulong? EnquiryID, ulong? EmployeeID, ulong? EmployerID, ulong? Reference, Int32 ReferenceType, string EnquiryDate)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
        }
        /// <summary>
        /// From here each overload repeats the previous one and adds one more field at the end.
        /// Callers must keep this positional order.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
        }
        /// <summary>
        /// Suspend is taken as an int. The suspension combo box is not read back into it in this
        /// code.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
        }
        /// <summary>
        /// Adds SuspendDate, which otherwise keeps its "" initialiser.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
        }
        /// <summary>
        /// Adds Place, which SaveSelf overwrites from the venue box.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
        }
        /// <summary>
        /// Adds Chairperson, which SaveSelf overwrites from the chairperson box.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
        }
        /// <summary>
        /// Adds Complainant, the last of the fields SaveSelf fills from the form.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
        }
        /// <summary>
        /// Same as the previous overload plus OffenceDate, written on a single line.
        /// </summary>
        public Enquiry(ulong? EnquiryID, ulong? EmployeeID, ulong? EmployerID, ulong? Reference, Int32 ReferenceType, string EnquiryDate, string EnquiryTime, Int32 Suspend, string SuspendDate, string Place, string Chairperson, string Complainant, string OffenceDate)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
        }

        /// <summary>
        /// Adds NotifyDate. Shorter overloads leave it as "".
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant,
            string OffenceDate,
            string NotifyDate)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
            this.notifydate = NotifyDate;
        }

        /// <summary>
        /// Adds Verdict as an int. Shorter overloads leave it at 0.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant,
            string OffenceDate,
            string NotifyDate,
            Int32 Verdict)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
            this.notifydate = NotifyDate;
            this.verdict = Verdict;
        }

        /// <summary>
        /// Adds Outcome. Shorter overloads leave it as "".
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant,
            string OffenceDate,
            string NotifyDate,
            Int32 Verdict,
            string Outcome)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
            this.notifydate = NotifyDate;
            this.verdict = Verdict;
            this.outcome = Outcome;
        }

        /// <summary>
        /// Starts the three previous-enquiry fields with the date, which otherwise stays "".
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant,
            string OffenceDate,
            string NotifyDate,
            Int32 Verdict,
            string Outcome,
            string PreviousEnquiryDate)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
            this.notifydate = NotifyDate;
            this.verdict = Verdict;
            this.outcome = Outcome;
            this.prevenquirydate = PreviousEnquiryDate;
        }

        /// <summary>
        /// Adds the previous enquiry's time.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant,
            string OffenceDate,
            string NotifyDate,
            Int32 Verdict,
            string Outcome,
            string PreviousEnquiryDate,
            string PreviousEnquiryTime)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
            this.notifydate = NotifyDate;
            this.verdict = Verdict;
            this.outcome = Outcome;
            this.prevenquirydate = PreviousEnquiryDate;
            this.prevenquirytime = PreviousEnquiryTime;
        }

        /// <summary>
        /// Adds the previous enquiry's place, the last of the three previous-enquiry fields.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant,
            string OffenceDate,
            string NotifyDate,
            Int32 Verdict,
            string Outcome,
            string PreviousEnquiryDate,
            string PreviousEnquiryTime,
            string PreviousEnquiryPlace)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
            this.notifydate = NotifyDate;
            this.verdict = Verdict;
            this.outcome = Outcome;
            this.prevenquirydate = PreviousEnquiryDate;
            this.prevenquirytime = PreviousEnquiryTime;
            this.prevenquiryplace = PreviousEnquiryPlace;
        }

        /// <summary>
        /// Adds EnquiryStatus. Shorter overloads leave it as "".
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant,
            string OffenceDate,
            string NotifyDate,
            Int32 Verdict,
            string Outcome,
            string PreviousEnquiryDate,
            string PreviousEnquiryTime,
            string PreviousEnquiryPlace,
            string EnquiryStatus)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
            this.notifydate = NotifyDate;
            this.verdict = Verdict;
            this.outcome = Outcome;
            this.prevenquirydate = PreviousEnquiryDate;
            this.prevenquirytime = PreviousEnquiryTime;
            this.prevenquiryplace = PreviousEnquiryPlace;
            this.enquirystatus = EnquiryStatus;
        }

        /// <summary>
        /// Adds EnquiryType. The SaveSelf path later replaces it with 1.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant,
            string OffenceDate,
            string NotifyDate,
            Int32 Verdict,
            string Outcome,
            string PreviousEnquiryDate,
            string PreviousEnquiryTime,
            string PreviousEnquiryPlace,
            string EnquiryStatus,
            Int32 EnquiryType)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
            this.notifydate = NotifyDate;
            this.verdict = Verdict;
            this.outcome = Outcome;
            this.prevenquirydate = PreviousEnquiryDate;
            this.prevenquirytime = PreviousEnquiryTime;
            this.prevenquiryplace = PreviousEnquiryPlace;
            this.enquirystatus = EnquiryStatus;
            this.enquirytype = EnquiryType;
        }

        /// <summary>
        /// Adds the first of the range fields. Those left out stay null, not empty.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant,
            string OffenceDate,
            string NotifyDate,
            Int32 Verdict,
            string Outcome,
            string PreviousEnquiryDate,
            string PreviousEnquiryTime,
            string PreviousEnquiryPlace,
            string EnquiryStatus,
            Int32 EnquiryType,
            string EnquiryDateFrom)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
            this.notifydate = NotifyDate;
            this.verdict = Verdict;
            this.outcome = Outcome;
            this.prevenquirydate = PreviousEnquiryDate;
            this.prevenquirytime = PreviousEnquiryTime;
            this.prevenquiryplace = PreviousEnquiryPlace;
            this.enquirystatus = EnquiryStatus;
            this.enquirytype = EnquiryType;
            this.enquirydatefrom = EnquiryDateFrom;
        }

        /// <summary>
        /// Adds the upper bound for the enquiry date.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant,
            string OffenceDate,
            string NotifyDate,
            Int32 Verdict,
            string Outcome,
            string PreviousEnquiryDate,
            string PreviousEnquiryTime,
            string PreviousEnquiryPlace,
            string EnquiryStatus,
            Int32 EnquiryType,
            string EnquiryDateFrom,
            string EnquiryDateTo)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
            this.notifydate = NotifyDate;
            this.verdict = Verdict;
            this.outcome = Outcome;
            this.prevenquirydate = PreviousEnquiryDate;
            this.prevenquirytime = PreviousEnquiryTime;
            this.prevenquiryplace = PreviousEnquiryPlace;
            this.enquirystatus = EnquiryStatus;
            this.enquirytype = EnquiryType;
            this.enquirydatefrom = EnquiryDateFrom;
            this.enquirydateto = EnquiryDateTo;
        }

        /// <summary>
        /// Adds the lower bound for the enquiry time.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant,
            string OffenceDate,
            string NotifyDate,
            Int32 Verdict,
            string Outcome,
            string PreviousEnquiryDate,
            string PreviousEnquiryTime,
            string PreviousEnquiryPlace,
            string EnquiryStatus,
            Int32 EnquiryType,
            string EnquiryDateFrom,
            string EnquiryDateTo,
            string EnquiryTimeFrom)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
            this.notifydate = NotifyDate;
            this.verdict = Verdict;
            this.outcome = Outcome;
            this.prevenquirydate = PreviousEnquiryDate;
            this.prevenquirytime = PreviousEnquiryTime;
            this.prevenquiryplace = PreviousEnquiryPlace;
            this.enquirystatus = EnquiryStatus;
            this.enquirytype = EnquiryType;
            this.enquirydatefrom = EnquiryDateFrom;
            this.enquirydateto = EnquiryDateTo;
            this.enquirytimefrom = EnquiryTimeFrom;
        }

        /// <summary>
        /// Adds the upper bound for the enquiry time.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant,
            string OffenceDate,
            string NotifyDate,
            Int32 Verdict,
            string Outcome,
            string PreviousEnquiryDate,
            string PreviousEnquiryTime,
            string PreviousEnquiryPlace,
            string EnquiryStatus,
            Int32 EnquiryType,
            string EnquiryDateFrom,
            string EnquiryDateTo,
            string EnquiryTimeFrom,
            string EnquiryTimeTo)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
            this.notifydate = NotifyDate;
            this.verdict = Verdict;
            this.outcome = Outcome;
            this.prevenquirydate = PreviousEnquiryDate;
            this.prevenquirytime = PreviousEnquiryTime;
            this.prevenquiryplace = PreviousEnquiryPlace;
            this.enquirystatus = EnquiryStatus;
            this.enquirytype = EnquiryType;
            this.enquirydatefrom = EnquiryDateFrom;
            this.enquirydateto = EnquiryDateTo;
            this.enquirytimefrom = EnquiryTimeFrom;
            this.enquirytimeto = EnquiryTimeTo;
        }

        /// <summary>
        /// Adds the lower bound for the offence date. OffenceDateTo still stays null.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant,
            string OffenceDate,
            string NotifyDate,
            Int32 Verdict,
            string Outcome,
            string PreviousEnquiryDate,
            string PreviousEnquiryTime,
            string PreviousEnquiryPlace,
            string EnquiryStatus,
            Int32 EnquiryType,
            string EnquiryDateFrom,
            string EnquiryDateTo,
            string EnquiryTimeFrom,
            string EnquiryTimeTo,
            string OffenceDateFrom)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
            this.notifydate = NotifyDate;
            this.verdict = Verdict;
            this.outcome = Outcome;
            this.prevenquirydate = PreviousEnquiryDate;
            this.prevenquirytime = PreviousEnquiryTime;
            this.prevenquiryplace = PreviousEnquiryPlace;
            this.enquirystatus = EnquiryStatus;
            this.enquirytype = EnquiryType;
            this.enquirydatefrom = EnquiryDateFrom;
            this.enquirydateto = EnquiryDateTo;
            this.enquirytimefrom = EnquiryTimeFrom;
            this.enquirytimeto = EnquiryTimeTo;
            this.offencedatefrom = OffenceDateFrom;
        }

        /// <summary>
        /// The full overload sets every serialised field. The constructor bodies set no other
        /// fields.
        /// </summary>
        public Enquiry(ulong? EnquiryID,
            ulong? EmployeeID,
            ulong? EmployerID,
            ulong? Reference,
            Int32 ReferenceType,
            string EnquiryDate,
            string EnquiryTime,
            Int32 Suspend,
            string SuspendDate,
            string Place,
            string Chairperson,
            string Complainant,
            string OffenceDate,
            string NotifyDate,
            Int32 Verdict,
            string Outcome,
            string PreviousEnquiryDate,
            string PreviousEnquiryTime,
            string PreviousEnquiryPlace,
            string EnquiryStatus,
            Int32 EnquiryType,
            string EnquiryDateFrom,
            string EnquiryDateTo,
            string EnquiryTimeFrom,
            string EnquiryTimeTo,
            string OffenceDateFrom,
            string OffenceDateTo)
        {
            this.enquiryid = EnquiryID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.reference = Reference;
            this.referencetype = ReferenceType;
            this.enquirydate = EnquiryDate;
            this.enquirytime = EnquiryTime;
            this.suspend = Suspend;
            this.suspenddate = SuspendDate;
            this.place = Place;
            this.chairperson = Chairperson;
            this.complainant = Complainant;
            this.offencedate = OffenceDate;
            this.notifydate = NotifyDate;
            this.verdict = Verdict;
            this.outcome = Outcome;
            this.prevenquirydate = PreviousEnquiryDate;
            this.prevenquirytime = PreviousEnquiryTime;
            this.prevenquiryplace = PreviousEnquiryPlace;
            this.enquirystatus = EnquiryStatus;
            this.enquirytype = EnquiryType;
            this.enquirydatefrom = EnquiryDateFrom;
            this.enquirydateto = EnquiryDateTo;
            this.enquirytimefrom = EnquiryTimeFrom;
            this.enquirytimeto = EnquiryTimeTo;
            this.offencedatefrom = OffenceDateFrom;
            this.offencedateto = OffenceDateTo;
        }
        #endregion
        #region InitiateDrawing
        /// <summary>
        /// Builds the visual tree and fills the header from Session and the given contravention. It
        /// must be called before any handler or SaveSelf touches a control, because the named
        /// elements only exist after InitializeComponent.
        /// </summary>
        public void Draw(Contravention Contravention)
        {
            // Called here rather than in a constructor, so an Enquiry built only as a data object
            // never creates its visual tree.
            this.InitializeComponent();
            this.contravention = Contravention;

            txbEnquiryEmployerDetails.Text = Session.CurrentEmployer.TradingName;
            // The cast to ulong throws if EmployeeID is null, and the lookup fails if that
            // employee is not in Session.CurrentEmployees.
            txbEnquiryEmployeeDetails.Text = Session.CurrentEmployees[(ulong)this.EmployeeID].FullName;

            // Shows the contravention date text as given, which SaveSelf later parses.
            txbDisciplinaryNotificationDate.Text = contravention.ContraventionDate;
            txbDisciplinaryOffence.Text = ContraventionWizard.Offences[(ulong)contravention.OffenceID].Description;

            #region For setting the suspension options.
            // Only the offence IDs listed below show the suspension controls. Every other ID hides
            // them and clears the selection to -1.
            switch (Contravention.OffenceID)
            {
                case 4:
                case 15:
                case 20:
                case 22:
                case 28:
                case 31:
                case 42:
                    txbSuspended.Visibility = Visibility.Visible;
                    cboSuspend.Visibility = Visibility.Visible;
                    cboSuspend.SelectedIndex = 0;
                    txbSuspensionDetails.Visibility = Visibility.Visible;

                    // On a first Draw precaution is still null, so the combo box stays at index 0.
                    // On a later Draw after the suspension form was opened, it switches to index 1
                    // and shows the stored details.
                    if (precaution == null)
                    {
                        // No Suspension
                    }
                    else
                    {
                        // Changing the selection raises cboSuspend_SelectionChanged, which shows
                        // the suspension form button for any index above 0.
                        cboSuspend.SelectedIndex = 1;
                        populateSuspensionDetails();
                    }
                    break;
                // Index -1 means nothing is selected. Through cboSuspend_SelectionChanged this
                // also hides the suspension form button.
                default:
                    txbSuspended.Visibility = Visibility.Collapsed;
                    cboSuspend.Visibility = Visibility.Collapsed;
                    cboSuspend.SelectedIndex = -1;
                    txbSuspensionDetails.Visibility = Visibility.Collapsed;
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Resets the document button and details text first, so stale details never remain. It
        /// refills them only when a suspension exists.
        /// </summary>
        private void populateSuspensionDetails()
        {
            btnSuspensionDocument.Visibility = Visibility.Collapsed;
            txbSuspensionDetails.Text = "";
            if (precaution != null)
            {
                btnSuspensionDocument.Visibility = Visibility.Visible;
                // Builds one line such as "From: A To: B Report to C on D Details: E", taken
                // straight from the suspension's properties.
                txbSuspensionDetails.Text = "From: " + precaution.StartDate +
                    " To: " + precaution.EndDate +
                    " Report to " + precaution.ReportPerson + " on " + precaution.ReportDate +
                    " Details: " + precaution.Details;
            } 
        }

        /// <summary>
        /// Creates the suspension on the first click and reuses the same object on later clicks, so
        /// entries made in its form are kept between openings.
        /// </summary>
        private void btnSuspensionForm_Click(object sender, RoutedEventArgs e)
        {
            if (precaution == null)
            {
                // Starts with a null ID, this enquiry's employee and employer, the contravention's
                // ID, five empty strings and the status "Created".
                precaution = new PrecautionarySuspension(null, this.employeeid, this.employerid, contravention.ContraventionID, "", "", "", "", "", "Created");
            }
            precaution.Draw();
        }

        #endregion
        #region Manage User Initiated Closing for the user control

        /// <summary>
        /// Hides the control before raising Closed, so listeners see it already collapsed.
        /// </summary>
        private void btnCloseDN_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            if (Closed != null)
            {
                Closed(sender, e);
            }
        }
        /// <summary>
        /// Leaves without saving. Only the Next button runs SaveSelf.
        /// </summary>
        private void btnDNBack_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            if (BackClicked != null)
            {
                BackClicked(sender, e);
            }
        }

		/// <summary>
		/// Collapses the control, starts SaveSelf and then raises NextClicked. If validation fails,
		/// the message box is shown and NextClicked is still raised.
		/// </summary>
		private void btnDNNext_Click(object sender, RoutedEventArgs e)
		{
            this.Visibility = Visibility.Collapsed;
            SaveSelf();
            if (NextClicked != null)
            {
                NextClicked(sender, e);
            }
		}

        /// <summary>
        /// Shows the suspension document only after a suspension object exists.
        /// </summary>
        private void btnSuspensionDocument_Click(object sender, RoutedEventArgs e)
        {
            if (precaution != null)
            {
                // The contravention's ID must be present in Session.CurrentContraventions, or the
                // lookup fails.
                precaution.ViewPDF(Session.CurrentContraventions[(ulong)contravention.ContraventionID]);
            }
        }

        #endregion

        /// <summary>
        /// Keeps the suspension form button in step with the combo box. Index 1 shows it, while
        /// index 0 and index -1 hide it.
        /// </summary>
        private void cboSuspend_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null check covers selection changes raised while btnSuspensionForm has not yet
            // been assigned by InitializeComponent.
            if (btnSuspensionForm != null)
            {
                if (cboSuspend.SelectedIndex > 0)
                {
                    btnSuspensionForm.Visibility = Visibility.Visible;
                }
                else
                {
                    btnSuspensionForm.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
