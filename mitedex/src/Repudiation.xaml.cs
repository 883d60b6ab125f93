/*
 * A WPF user control for one repudiation record, which also serves as the record's data object: it
 * holds the IDs, the dates, the detail text, the status and the search criteria. Select, Save and
 * Delete each create a new DataConnection, attach a completion handler and send the request
 * asynchronously. Each handler parses the reply with Converter into the list or into the operation
 * result, and every path except the single-record save then raises RequestCompleted. The
 * single-record save instead writes a PDF letter through PDFSharp and shows it in a viewer. Draw
 * must run before Save, because Draw builds the controls that Save reads. CreateOutcome prepares
 * an outcome window; when it is accepted, the chosen outcome is rebuilt from this record and
 * OutcomeComplete is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;

namespace mitedex
{
    /// <summary>
    /// Interaction logic for Repudiation.xaml
    /// </summary>
    public partial class Repudiation : UserControl, IReportable
    {
        #region PRIVATE MEMEBERS
        /// <summary>
        /// All IDs start null. A null repudiationid marks a record that has not been saved yet, so
        /// Save sets its status to "Created".
        /// </summary>
        private ulong? repudiationid = null, 
            employeeid = null, 
            employerid = null, 
            contraventionid = null;
        /// <summary>
        /// The two dates start null and the other strings start empty. Save stores both dates as
        /// "yyyy-MM-dd", and Draw falls back to today's date when either one is null or empty.
        /// </summary>
        private string notificationdate, 
            finaldate, 
            detail = "", 
            repstatus = "", 
            searchfrom = "", 
            searchto = "";
        /// <summary>
        /// Set only by the property and by the longest constructor; this class never reads its
        /// value.
        /// </summary>
        private char? searchbydate = null;

        /// <summary>
        /// Each request method replaces this connection with a new instance, so each completion
        /// handler is attached to the connection for exactly one request.
        /// </summary>
        private DataConnection dataconnection = new DataConnection();
        /// <summary>
        /// Filled only when a select completes without error or cancellation; on a failed select it
        /// keeps its previous contents.
        /// </summary>
        private List<Repudiation> repudiations = new List<Repudiation>();
        /// <summary>
        /// Replaced only by a reply that arrived without error or cancellation, so after a failed
        /// request it still holds the earlier result.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Holds whichever progress window is current: first the saving window, then the
        /// "Generating Document..." window that PDFSharp_Saved closes.
        /// </summary>
        private SaveWindow savewindow;
        private ViewPDF viewpdf;
        /// <summary>
        /// Set only when the outcome window is accepted; until then it is null.
        /// </summary>
        private IOutcome outcome;
        private OutcomeWindow outcomewindow;
        #endregion PRIVATE MEMBERS

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Gets and Sets the ID of the Repudiation.
        /// </summary>
        public ulong? RepudiationID
        {
            get { return repudiationid; }
            set { repudiationid = value; }
        }
        /// <summary>
        /// Gets and Sets the ID of the Employee Field.
        /// </summary>
        public ulong? EmployeeID
        {
            get { return employeeid; }
            set { employeeid = value; }
        }
        /// <summary>
        /// Gets and Sets the ID of the Employer Field.
        /// </summary>
        public ulong? EmployerID
        {
            get { return employerid; }
            set { employerid = value; }
        }
        /// <summary>
        /// Gets and Sets the ID of the Contravention being terminated.
        /// </summary>
        public ulong? ContraventionID
        {
            get { return contraventionid; }
            set { contraventionid = value; }
        }

        /// <summary>
        /// Gets and sets the Notification date as a string.
        /// </summary>
        public string RepDate
        {
            get { return notificationdate; }
            set { notificationdate = value; }
        }
        /// <summary>
        /// Gets or sets the final date of the repudiation as a string.
        /// </summary>
        public string FinalDate
        {
            get { return finaldate; }
            set { finaldate = value; }
        }
        /// <summary>
        /// Plain text of the details box, taken from the rich text box by Save and shown again by
        /// Draw.
        /// </summary>
        public string Detail
        {
            get { return detail; }
            set { detail = value; }
        }
        /// <summary>
        /// Gets and sets the current status of the Repudiation.
        /// </summary>
        public string RepStatus
        {
            get { return repstatus; }
            set { repstatus = value; }
        }

        /// <summary>
        /// Gets and Sets the from date used when Selecting Repudiations.
        /// </summary>
        public string SearchFrom
        {
            get { return searchfrom; }
            set { searchfrom = value; }
        }

        /// <summary>
        /// Gets and sets the to date used when Selecting Repudiations.
        /// </summary>
        public string SearchTo
        {
            get { return searchto; }
            set { searchto = value; }
        }
        /// <summary>
        /// Passed through unchanged as the last field of ToString.
        /// </summary>
        public char? SearchByDate
        {
            get { return searchbydate; }
            set { searchbydate = value; }
        }

        /// <summary>
        /// Gets the Repudiations from the Database when selected.
        /// </summary>
        public List<Repudiation> Repudiations
        {
            get { return repudiations; }
        }

        /// <summary>
        /// Gets the result of the last operation.
        /// </summary>
        public OperationResult Result
        {
            get { return operationresult; }
        }

        /// <summary>
        /// The outcome chosen in the outcome window, read by OutcomeComplete subscribers.
        /// </summary>
        public IOutcome Outcome
        {
            get { return outcome; }
        }
        /// <summary>
        /// Null until CreateOutcome has run.
        /// </summary>
        public OutcomeWindow OutcomeWindow
        {
            get { return outcomewindow; }
        }

        #endregion PUBLIC PROPERTIES

        #region PUBLIC METHODS

        /// <summary>
        /// SELECT CODE
        /// </summary>
        public void Select()
        {
            // A fresh connection per call, so the completion handler belongs to this request
            // alone.
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectRepudiationCompleted);
            dataconnection.RequestRepudiations(this);
        }

        public void CreateOutcome()
        {
            Dictionary<string, string> info = new Dictionary<string, string>();
            // The employee-name row is added only when the employee is in the session cache;
            // otherwise the window shows just the three date and detail rows.
            if (Session.CurrentEmployees != null && Session.CurrentEmployees.ContainsKey(employeeid.Value))
            {
                Employee Employee = Session.CurrentEmployees[EmployeeID.Value];
                info.Add("Employee Name", Employee.FullName);
            }
            info.Add("Notification Date:", RepDate);
            info.Add("Report Date:", FinalDate);
            info.Add("Details:", detail);

            // The two outcomes offered: an enquiry dated with RepDate, and a termination of
            // service that carries the final and notification dates with the status "Created".
            List<IOutcome> additionalactions = new List<IOutcome>();
            additionalactions.Add(new Enquiry(null, employeeid, employerid, null, 2, "", "", 0, "", "", "", "", RepDate));
            additionalactions.Add(new TerminationOfService(null, employeeid, employerid, "", finaldate, notificationdate, "Created"));
            outcomewindow = new OutcomeWindow("Repudiation", info, additionalactions);
            // The window is only built and wired here; the caller reaches it through the
            // OutcomeWindow property.
            outcomewindow.AcceptClicked += new RoutedEventHandler(outcomewindow_AcceptClicked);
        }
        private void outcomewindow_AcceptClicked(object sender, RoutedEventArgs e)
        {
            // The window's result is used only for its type; a new object built from this record's
            // current fields replaces it below.
            this.outcome = outcomewindow.Result;
            if(this.outcome != null)
            {
                if (this.outcome is TerminationOfService)
                {
                    TerminationOfService ter = new TerminationOfService(null, employeeid, employerid, "", FinalDate, RepDate, "Created");
                    this.outcome = ter;
                }
                if (this.outcome is Enquiry)
                {
                    // Unlike the enquiry offered in CreateOutcome, this one is built with
                    // contraventionid.
                    Enquiry Enq = new Enquiry(null, employeeid, employerid, contraventionid, 2, "", "", 0, "", "", "", "", "", "", 0, "");
                    this.outcome = Enq;
                }
                // OutcomeComplete is raised only when the window returned a result; accepting with
                // no selection raises nothing.
                if (OutcomeComplete != null)
                {
                    OutcomeComplete.Invoke(this, e);
                }
            }
        }

        /// <summary>
        /// INSERT/UPDATE CODE
        /// </summary>
        public void Save()
        {
            // Both date pickers must hold a selection, since SelectedDate.Value is read directly.
            // Draw must have run first so the pickers exist.
            DateTime NDate = dtpRepudiationDate.SelectedDate.Value;
            DateTime EndDate = dtpRepudiationFinalDate.SelectedDate.Value;
            notificationdate = NDate.ToString("yyyy-MM-dd");
            finaldate = EndDate.ToString("yyyy-MM-dd");
            // The TextRange from ContentStart to ContentEnd gives the whole document as plain
            // text, dropping any formatting.
            detail = new TextRange(rtbRepudiationDetails.Document.ContentStart, rtbRepudiationDetails.Document.ContentEnd).Text;
            // Only new records get a status here; existing ones keep the status they were loaded
            // or built with.
            if (repudiationid == null)
            {
                RepStatus = "Created";
            }

            savewindow = new SaveWindow("Saving Repudiation...", false);
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveRepudiationCompleted);
            dataconnection.SaveRepudiations(this);
        }
        /// <summary>
        /// Batch save: unlike Save(), it does not read the form, does not touch the IDs and
        /// produces no PDF.
        /// </summary>
        public void Save(List<Repudiation> Repudiations)
        {
            savewindow = new SaveWindow("Saving Repudiation...", false);
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveRepudiationsCompleted);
            dataconnection.SaveRepudiations(Repudiations);
        }

        private void SelectRepudiationCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // On error or cancellation the old list stays, but RequestCompleted is still raised so
            // callers can read e.Error themselves.
            if (e.Error == null && !e.Cancelled)
                repudiations = Converter.ParseToRepudiation(e.Result);
            if (RequestCompleted != null) RequestCompleted(sender, e);
        }
        private void SaveRepudiationCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
                operationresult = Converter.ParseToOperationResult(e.Result);
            // Success means at least one row was inserted or updated; otherwise the window shows
            // the server's OperationState.
            if (operationresult.RowsInserted > 0 || operationresult.RowsUpdated > 0)
            {
                // The new ID is adopted only when exactly one row was inserted with a positive ID,
                // so an update keeps the existing ID. The PDF file name below and any later save
                // use this ID.
                if (operationresult.RowsInserted == 1 && operationresult.InsertID > 0 && operationresult.InsertID != null)
                {
                    repudiationid = operationresult.InsertID;
                }
                savewindow.setDescription("Saved.");
            }
            else
            {
                savewindow.setDescription("Failure: " + operationresult.OperationState);
            }
            savewindow.CloseSave();

            // The letter goes to the roaming application-data folder. For example, ID 42 gives
            // ...\BeltaroDisciplinary\tmpDocs\temp_repudiation_42.pdf, and a null ID leaves the
            // number out of the name.
            PDFSharp.filepath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                        @"BeltaroDisciplinary\tmpDocs\temp_repudiation_" + repudiationid + @".pdf");
            // PDFSharp raises Saved when the file is written; PDFSharp_Saved then closes the
            // progress window and opens the viewer.
            PDFSharp.Saved += new EventHandler(PDFSharp_Saved);
            string path = "";
            // With no logo, path stays empty and the letter has no logo.
            if (Session.CurrentLogo != null)
            {
                // The cached logo is written to the temporary images folder under its image ID and
                // extension, so PDFSharp can read it from disk.
                path = System.IO.Path.Combine(new DataConnection().temporaryimages,
                                Session.CurrentLogo.ImageID + "_temp" + Session.CurrentLogo.Extension);
                MemoryStream LogoStream = new MemoryStream(Session.CurrentLogoBytes);
                FileStream LogoToFile;
                // An existing file is reused as it is: it is opened only to be closed again, and
                // the session logo bytes are written only when the file is absent.
                if (File.Exists(path))
                {
                    LogoToFile = new FileStream(path, FileMode.Open, FileAccess.Read);
                }
                else
                {
                    LogoToFile = new FileStream(path, FileMode.Create, FileAccess.Write);
                    LogoStream.WriteTo(LogoToFile);
                }
                LogoToFile.Close();
                LogoStream.Close();
            }
            
            // Reassigned so that PDFSharp_Saved closes this window and not the already-closed
            // saving window.
            savewindow = new SaveWindow("Generating Document...", false);
            // The employee must be in Session.CurrentEmployees; the indexer looks it up by
            // employeeid.Value.
            PDFSharp.CreateRepudiation(Session.CurrentEmployer, Session.CurrentEmployerAddress, Session.CurrentEmployerContact, path, this, Session.CurrentEmployees[employeeid.Value]);
        }
        private void SaveRepudiationsCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Same handling as the single save, but no ID is adopted, since several rows may have
            // been inserted.
            if (e.Error == null && !e.Cancelled)
                operationresult = Converter.ParseToOperationResult(e.Result);
            if (operationresult.RowsInserted > 0 || operationresult.RowsUpdated > 0)
            {
                savewindow.setDescription("Saved.");
            }
            else
            {
                savewindow.setDescription("Failure: " + operationresult.OperationState);
            }
            savewindow.CloseSave();
            // Raised with null sender and null arguments, so handlers must not read e here.
            if (RequestCompleted != null) RequestCompleted(null, null);
        }

        private void PDFSharp_Saved(object sender, EventArgs e)
        {
            savewindow.CloseSave();
            // The viewer title is the employee number, full name and "Repudiation", for example
            // "<number> <name> Repudiation".
            viewpdf = new ViewPDF(Session.CurrentEmployees[employeeid.Value].EmployeeNumber + " " + Session.CurrentEmployees[employeeid.Value].FullName + " Repudiation", PDFSharp.filepath);
            viewpdf.Show();
        }

        /// <summary>
        /// DELETE CODE
        /// </summary>
        public void Delete()
        {
            // Deletes this record; the overload below deletes a list of records, and both share
            // one completion handler.
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteRepudiationCompleted);
            dataconnection.DeleteRepudiations(this);
        }
        public void Delete(List<Repudiation> Repudiations)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteRepudiationCompleted);
            dataconnection.DeleteRepudiations(Repudiations);
        }
        private void DeleteRepudiationCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Only the parsed result is stored; the caller decides what to do with RowsDeleted or
            // the error from e.
            if (e.Error == null && !e.Cancelled)
                operationresult = Converter.ParseToOperationResult(e.Result);
            if (RequestCompleted != null) RequestCompleted(sender, e);
        }

        #endregion PUBLIC METHODS

        #region CONSTRUCTORS / DRAW

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public Repudiation() { }
        /// <summary>
        /// Each constructor sets the leading fields in the same order; fields it does not take keep
        /// their defaults (null IDs and dates, empty strings elsewhere).
        /// </summary>
        public Repudiation(ulong? RepudiationID)
        {
            this.repudiationid = RepudiationID;
        }
        public Repudiation(ulong? RepudiationID, ulong? EmployeeID)
        {
            this.repudiationid = RepudiationID;
            this.employeeid = EmployeeID;
        }
        public Repudiation(ulong? RepudiationID, ulong? EmployeeID, ulong? EmployerID)
        {
            this.repudiationid = RepudiationID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
        }
        public Repudiation(ulong? RepudiationID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID)
        {
            this.repudiationid = RepudiationID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.contraventionid = ContraventionID;
        }
        public Repudiation(ulong? RepudiationID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string RepDate)
        {
            this.repudiationid = RepudiationID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.contraventionid = ContraventionID;
            this.notificationdate = RepDate;
        }
        public Repudiation(ulong? RepudiationID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string RepDate, string FinalDate)
        {
            this.repudiationid = RepudiationID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.contraventionid = ContraventionID;
            this.notificationdate = RepDate;
            this.finaldate = FinalDate;
        }
        public Repudiation(ulong? RepudiationID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string RepDate, string FinalDate, string Detail)
        {
            this.repudiationid = RepudiationID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.contraventionid = ContraventionID;
            this.notificationdate = RepDate;
            this.finaldate = FinalDate;
            this.detail = Detail;
        }
        public Repudiation(ulong? RepudiationID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string RepDate, string FinalDate, string Detail, string RepStatus)
        {
            this.repudiationid = RepudiationID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.contraventionid = ContraventionID;
            this.notificationdate = RepDate;
            this.finaldate = FinalDate;
            this.detail = Detail;
            this.repstatus = RepStatus;
        }
        /// <summary>
        /// The only constructor that sets the search criteria.
        /// </summary>
        public Repudiation(ulong? RepudiationID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string RepDate, string FinalDate, string Detail, string RepStatus, string SearchFrom, string SearchTo, char? SearchByDate)
        {
            this.repudiationid = RepudiationID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.contraventionid = ContraventionID;
            this.notificationdate = RepDate;
            this.finaldate = FinalDate;
            this.detail = Detail;
            this.repstatus = RepStatus;
            this.searchfrom = SearchFrom;
            this.searchto = SearchTo;
            this.searchbydate = SearchByDate;
        }

        /// <summary>
        /// Raised after select, delete and batch save complete. The single-record Save does not
        /// raise it and shows the PDF instead.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;
        public event RoutedEventHandler Closed;
        public event RoutedEventHandler NextClicked;
        public event RoutedEventHandler BackClicked;
        /// <summary>
        /// Raised after the outcome window is accepted with a selection; read the Outcome property
        /// for the chosen object.
        /// </summary>
        public event RoutedEventHandler OutcomeComplete;

        /// <summary>
        /// Initializes the component and fills it from the given records.
        /// </summary>
        public void Draw(Employer Employer, Employee Employee, Contravention Contravention)
        {
            // The XAML controls are created here rather than in the constructors, so instances
            // used only as data objects never build a UI.
            InitializeComponent();

            // The IDs come from the passed records and overwrite any that the constructor set;
            // none of the three arguments may be null.
            this.employerid = Employer.EmployerID;
            this.employeeid = Employee.EmployeeID;
            this.contraventionid = Contravention.ContraventionID;
            // DateTime.Parse uses the current culture. Stored values like "2024-03-05" are in the
            // form Save writes.
            DateTime Date1 = !string.IsNullOrEmpty(notificationdate) ? DateTime.Parse(notificationdate) : DateTime.Now;
            DateTime Date2 = !string.IsNullOrEmpty(finaldate) ? DateTime.Parse(finaldate) : DateTime.Now;
            
            txbRepudiationEmployeeDetail.Text = Employee.FullName;
            txbRepudiationEmployerDetail.Text = Employer.TradingName;
            dtpRepudiationDate.SelectedDate = Date1;
            dtpRepudiationFinalDate.SelectedDate = Date2;
            // A new empty document before AppendText keeps earlier text from being repeated when
            // the form is redrawn.
            rtbRepudiationDetails.Document = new FlowDocument();
            rtbRepudiationDetails.AppendText(detail);
        }

        /// <summary>
        /// Regenerates the letter for the current fields without a server round trip and without a
        /// logo, because the logo path passed is empty.
        /// </summary>
        public void CreatePDF()
        {
            PDFSharp.filepath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                                        @"BeltaroDisciplinary\tmpDocs\temp_repudiation_" + repudiationid + @".pdf");
            PDFSharp.Saved += new EventHandler(PDFSharp_Saved);
            savewindow = new SaveWindow("Generating Document...", false);
            PDFSharp.CreateRepudiation(Session.CurrentEmployer, Session.CurrentEmployerAddress, Session.CurrentEmployerContact, "", this, Session.CurrentEmployees[employeeid.Value]);
        }

        #endregion CONSTRUCTORS / DRAW

        /// <summary>
        /// Serializes the record between Converter.Start and Converter.End, with the values
        /// separated by Converter.Delimiter. Null IDs and a null SearchByDate append nothing, which
        /// leaves empty fields between the delimiters.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append(Converter.Start);
            result.Append(RepudiationID);
            result.Append(Converter.Delimiter);
            result.Append(EmployeeID);
            result.Append(Converter.Delimiter);
            result.Append(EmployerID);
            result.Append(Converter.Delimiter);
            result.Append(ContraventionID);
            result.Append(Converter.Delimiter);
            result.Append(RepDate);
            result.Append(Converter.Delimiter);
            result.Append(FinalDate);
            result.Append(Converter.Delimiter);
            result.Append(Detail);
            result.Append(Converter.Delimiter);
            result.Append(RepStatus);
            result.Append(Converter.Delimiter);
            result.Append(RepStatus);
            result.Append(Converter.Delimiter);
            result.Append(SearchFrom);
            result.Append(Converter.Delimiter);
            result.Append(SearchTo);
            result.Append(Converter.Delimiter);
            result.Append(SearchByDate);
            result.Append(Converter.End);
            return result.ToString();
        }

        #region Response_Events

        #region Exit
        private void hide()
        {
            // Hides grdSuspensionForm rather than unloading it, so the controls stay available to
            // Save after Next is clicked.
            grdSuspensionForm.Visibility = Visibility.Hidden;
        }

        private void btnRepudiationBack_Click(object sender, RoutedEventArgs e)
        {
            hide();
            if (BackClicked != null)
            {
                BackClicked(sender, e);
            }
        }
        /// <summary>
        /// Hides the form, lets NextClicked handlers run, and only then starts the save and letter
        /// generation.
        /// </summary>
        private void btnRepudiationNext_Click(object sender, RoutedEventArgs e)
        {
            hide();
            if (NextClicked != null)
            {
                NextClicked(sender, e);
            }
            Save();
        }
        private void btnCloseRepudiation_Click(object sender, RoutedEventArgs e)
        {
            hide();
            if (Closed != null)
            {
                // Passes this control as the sender, whereas Back and Next pass the clicked
                // button.
                Closed(this, e);
            }
        }
        #endregion Exit

        #endregion Response_Events
    }
}
