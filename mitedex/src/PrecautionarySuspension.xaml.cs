/*
 * This control is both the record for one precautionary suspension and the WPF form that edits it.
 * Draw loads the form from the fields, and the Next button writes the form back into the fields
 * and calls Save. Select, Save and Delete send this record, or a list of records, through a new
 * DataConnection. Each completion handler stores the parsed reply in the shared result or list and
 * raises RequestCompleted. ToString flattens the fields into one delimited string. ViewPDF writes
 * the session logo to a file, starts PDF generation, and shows the document once PDFSharp reports
 * it is saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Net;
using System.Windows.Shapes;
using System.Windows.Documents;
using System.Windows.Threading;

namespace mitedex
{
    public partial class PrecautionarySuspension : UserControl
    {
        #region "Properties"
        /// <summary>
        /// Starts as an empty OperationResult so Result is never null before a request finishes.
        /// Each save or delete completion replaces it, and every error branch does too.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Replaced as a whole by the Select completion, not appended to; it keeps its old contents
        /// when a request fails.
        /// </summary>
        private List<PrecautionarySuspension> precautionarysuspensions = new List<PrecautionarySuspension>();

        /// <summary>
        /// A null PrecautionID marks a record the server has not yet stored. The single-record Save
        /// completion fills it from InsertID only while it is still null.
        /// </summary>
        private ulong? precautionid, employeeid, employerid, contraventionid;
        /// <summary>
        /// Dates are kept as strings: the Next button writes them with the yyyy-MM-dd pattern and
        /// Draw turns them back into DateTime values with DateTime.Parse.
        /// </summary>
        private string startdate, enddate, reportdate, reportperson, details, status;
        /// <summary>
        /// Apart from their properties, only ToString reads these search fields here, where they
        /// form the last three values.
        /// </summary>
        private string searchstart, searchend;
        private int searchswitch;
        public string StartDate { get { return startdate; } set { startdate = value; } }
        public string EndDate { get { return enddate; } set { enddate = value; } }
        public string ReportDate { get { return reportdate; } set { reportdate = value; } }
        public string ReportPerson { get { return reportperson; } set { reportperson = value; } }
        public string Details { get { return details; } set { details = value; } }
        public string Status { get { return status; } set { status = value; } }
        public ulong? PrecautionID { get { return precautionid; } set { precautionid = value; } }
        public ulong? EmployeeID { get { return employeeid; } set { employeeid = value; } }
        public ulong? EmployerID { get { return employerid; } set { employerid = value; } }
        public ulong? ContraventionID { get { return contraventionid; } set { contraventionid = value; } }
        public string SearchFrom { get { return searchstart; } set { searchstart = value; } }
        public string SearchTo { get { return searchend; } set { searchend = value; } }
        public int SearchSwitch { get { return searchswitch; } set { searchswitch = value; } }
        /// <summary>
        /// Read-only so callers read the outcome after RequestCompleted fires instead of setting it
        /// themselves.
        /// </summary>
        public OperationResult Result { get { return operationresult; } }
        public List<PrecautionarySuspension> PrecautionarySuspensions { get { return this.precautionarysuspensions; } }
        #endregion

        #region "Constructors"
        /// <summary>
        /// No constructor calls InitializeComponent; Draw does that, so a record can be built and
        /// sent without creating its visual tree.
        /// </summary>
        public PrecautionarySuspension() { }
        /// <summary>
        /// Each longer overload sets one more field, in the order ToString writes them. Fields it
        /// does not take stay null, or 0 for SearchSwitch.
        /// </summary>
        public PrecautionarySuspension(ulong? PrecautionID)
        {
            this.precautionid = PrecautionID;
        }
        public PrecautionarySuspension(ulong? PrecautionID, ulong? EmployeeID)
        {
            this.precautionid = PrecautionID;
            this.employeeid = EmployeeID;
        }
        public PrecautionarySuspension(ulong? PrecautionID, ulong? EmployeeID, ulong? EmployerID)
        {
            this.precautionid = PrecautionID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
        }
        public PrecautionarySuspension(ulong? PrecautionID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID)
        {
            this.precautionid = PrecautionID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.contraventionid = ContraventionID;
        }
        public PrecautionarySuspension(ulong? PrecautionID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate)
        {
            this.precautionid = PrecautionID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.contraventionid = ContraventionID;
            this.startdate = StartDate;
        }
        public PrecautionarySuspension(ulong? PrecautionID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate, string EndDate)
        {
            this.precautionid = PrecautionID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.contraventionid = ContraventionID;
            this.startdate = StartDate;
            this.enddate = EndDate;
        }
        public PrecautionarySuspension(ulong? PrecautionID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate, string EndDate, string ReportDate)
        {
            this.precautionid = PrecautionID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.contraventionid = ContraventionID;
            this.startdate = StartDate;
            this.enddate = EndDate;
            this.reportdate = ReportDate;
        }
        public PrecautionarySuspension(ulong? PrecautionID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate, string EndDate, string ReportDate, string ReportPerson)
        {
            this.precautionid = PrecautionID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.contraventionid = ContraventionID;
            this.startdate = StartDate;
            this.enddate = EndDate;
            this.reportdate = ReportDate;
            this.reportperson = ReportPerson;
        }
        public PrecautionarySuspension(ulong? PrecautionID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate, string EndDate, string ReportDate, string ReportPerson, string Details)
        {
            this.precautionid = PrecautionID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.contraventionid = ContraventionID;
            this.startdate = StartDate;
            this.enddate = EndDate;
            this.reportdate = ReportDate;
            this.reportperson = ReportPerson;
            this.details = Details;
        }
        public PrecautionarySuspension(ulong? PrecautionID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate, string EndDate, string ReportDate, string ReportPerson, string Details, string Status)
        {
            this.precautionid = PrecautionID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.contraventionid = ContraventionID;
            this.startdate = StartDate;
            this.enddate = EndDate;
            this.reportdate = ReportDate;
            this.reportperson = ReportPerson;
            this.details = Details;
            this.status = Status;
        }

        /// <summary>
        /// This is the only overload that sets the search fields.
        /// </summary>
        public PrecautionarySuspension(ulong? PrecautionID, ulong? EmployeeID, ulong? EmployerID, ulong? ContraventionID, string StartDate, string EndDate, string ReportDate, string ReportPerson, string Details, string Status, string SearchFrom, string SearchTo, int SearchSwitch)
        {
            this.precautionid = PrecautionID;
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.contraventionid = ContraventionID;
            this.startdate = StartDate;
            this.enddate = EndDate;
            this.reportdate = ReportDate;
            this.reportperson = ReportPerson;
            this.details = Details;
            this.status = Status;
            this.searchstart = SearchFrom;
            this.searchend = SearchTo;
            this.searchswitch = SearchSwitch;
        }
        #endregion

        #region "Functions"
        /// <summary>
        /// Holds only the connection of the most recent request; Select, Save and Delete each
        /// overwrite it.
        /// </summary>
        private DataConnection dataconnection;
        /// <summary>
        /// Shared by Save and ViewPDF. SavePrecautionarySuspensionCompleted and PDFSharp_Saved call
        /// methods on it, so the method that starts each operation must have assigned it.
        /// </summary>
        private SaveWindow savewindow;
        /// <summary>
        /// Every request creates a new DataConnection and stores it in the shared field, replacing
        /// the reference to any earlier one.
        /// </summary>
        public void Select()
        {
            dataconnection = new DataConnection();
            // The handler is attached before the request is started so that its completion is
            // observed.
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectPrecautionarySuspensionCompleted);
            dataconnection.RequestPrecautionarySuspension(this);
        }
        public void Save()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SavePrecautionarySuspensionCompleted);
            dataconnection.SavePrecautionarySuspension(this);
            // This progress window is closed by SavePrecautionarySuspensionCompleted on both
            // success and failure.
            savewindow = new SaveWindow("Saving...", false);
        }
        /// <summary>
        /// Bulk save uses its own handler, which neither touches the save window nor sets
        /// PrecautionID, because no single record here receives the insert ID.
        /// </summary>
        public void Save(List<PrecautionarySuspension> PrecautionarySuspensions)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SavePrecautionarySuspensionsCompleted);
            dataconnection.SavePrecautionarySuspension(PrecautionarySuspensions);
        }
        private void SelectPrecautionarySuspensionCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Only the list changes on success, so operationresult still holds whatever the
                // previous request left there.
                this.precautionarysuspensions = Converter.ParseToPrecautionarySuspension(e.Result);
                // Every handler raises RequestCompleted with null event args, so listeners must
                // read Result or PrecautionarySuspensions instead of the args.
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                // A failed request leaves zeros and null in the result, and its only content is
                // the exception message.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }
        private void SavePrecautionarySuspensionCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                // Example: a new record saved with PrecautionID null gets a reply whose InsertID
                // is 42, so PrecautionID becomes 42 and later ToString calls carry 42 instead of
                // an empty first field. A record that already has an ID keeps it.
                if (PrecautionID == null && Result.InsertID > 0)
                {
                    PrecautionID = Result.InsertID;
                }
                // Listeners are notified before the window text changes and before the window is
                // closed below.
                if (RequestCompleted != null) RequestCompleted(sender, null);
                savewindow.setDescription("Complete");
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
                savewindow.setDescription("Failure: "+operationresult.OperationState);
            }
            // Reached from both branches, so the progress window closes whether the save succeeded
            // or failed.
            savewindow.CloseSave();
        }
        private void SavePrecautionarySuspensionsCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }
        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeletePrecautionarySuspensionCompleted);
            dataconnection.DeletePrecautionarySuspension(this);
        }
        public void Delete(List<PrecautionarySuspension> PrecautionarySuspensions)
        {
            dataconnection = new DataConnection();
            // The list delete reuses the single-record handler because both only parse an
            // operation result.
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeletePrecautionarySuspensionCompleted);
            dataconnection.DeletePrecautionarySuspension(PrecautionarySuspensions);
        }
        private void DeletePrecautionarySuspensionCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }
        private ViewPDF viewpdf;
        public void ViewPDF(Contravention Contravention)
        {
            // The path sits under the user's application data folder and is keyed on precautionid.
            // For example, ID 7 gives temp_precaution_7.pdf, and a null ID gives
            // temp_precaution_.pdf. PDFSharp_Saved reads this same filepath back to open the
            // viewer.
            PDFSharp.filepath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BeltaroDisciplinary\\tmpDocs\\temp_precaution_" + precautionid + ".pdf");
            PDFSharp.Saved += new EventHandler(PDFSharp_Saved);
            savewindow = new SaveWindow("Generating Document...", false);

            //Get the pdf logo
            string imagepath = System.IO.Path.Combine(new DataConnection().temporaryimages, Session.CurrentLogo.ImageID + "_temp" + Session.CurrentLogo.Extension);
            //Get the logo
            MemoryStream ms = new MemoryStream(Session.CurrentLogoBytes);
            // When the image file already exists it is left as it is and opened only to be closed,
            // so logo bytes differing from the file under that same name are not written again.
            FileStream fs;
            if (System.IO.File.Exists(imagepath))
            {
                fs = new FileStream(imagepath, FileMode.Open, FileAccess.Read);
            }
            else
            {
                // FileMode.Create overwrites nothing here, since this branch runs only when the
                // file is absent; the session logo bytes are copied in.
                fs = new FileStream(imagepath, FileMode.Create, FileAccess.Write);
                ms.WriteTo(fs);
            }
            // Both streams are closed before generation starts, so the logo file is flushed and
            // free for PDFSharp to read through imagepath.
            fs.Close();
            ms.Close();

            // The first window is closed and a fresh one opened; the new one stays open until
            // PDFSharp_Saved closes it.
            savewindow.CloseSave();
            savewindow = new SaveWindow("Generating Document...", false);
            // employeeid.Value throws when EmployeeID is null, and the employee must already be
            // loaded in Session.CurrentEmployees under that ID.
            PDFSharp.CreatePrecautionarySuspension(Session.CurrentEmployer, Session.CurrentEmployerAddress, Session.CurrentEmployerContact, imagepath, Session.CurrentEmployees[employeeid.Value], this, Contravention);


        }
        private void PDFSharp_Saved(object sender, EventArgs e)
        {
            savewindow.CloseSave();
            // Opens the file that generation just wrote at the path set in ViewPDF.
            viewpdf = new ViewPDF("", PDFSharp.filepath);
            viewpdf.Show();
        }
        #endregion

        #region "ToString"
        /// <summary>
        /// Writes 13 values in a fixed order between Converter.Start and Converter.End, with 12
        /// delimiters between them. Null IDs and strings add nothing, so the field positions
        /// survive. For example, a record with only PrecautionID 5 set becomes Start, 5, eleven
        /// empty fields, 0 for SearchSwitch, then End.
        /// </summary>
        public override string ToString()
        {
            StringBuilder txt = new StringBuilder();
            txt.Append(Converter.Start);
            txt.Append((ulong?)this.PrecautionID);
            txt.Append(Converter.Delimiter);
            txt.Append((ulong?)this.EmployeeID);
            txt.Append(Converter.Delimiter);
            txt.Append((ulong?)this.EmployerID);
            txt.Append(Converter.Delimiter);
            txt.Append((ulong?)this.ContraventionID);
            txt.Append(Converter.Delimiter);
            txt.Append(this.StartDate);
            txt.Append(Converter.Delimiter);
            txt.Append(this.EndDate);
            txt.Append(Converter.Delimiter);
            txt.Append(this.ReportDate);
            txt.Append(Converter.Delimiter);
            txt.Append(this.ReportPerson);
            txt.Append(Converter.Delimiter);
            txt.Append(this.Details);
            txt.Append(Converter.Delimiter);
            txt.Append(this.Status);
            txt.Append(Converter.Delimiter);
            txt.Append(this.SearchFrom);
            txt.Append(Converter.Delimiter);
            txt.Append(this.SearchTo);
            txt.Append(Converter.Delimiter);
            txt.Append(this.SearchSwitch);
            txt.Append(Converter.End);
            return txt.ToString();
        }
        #endregion

        #region "Events"
        /// <summary>
        /// Must run before the form is shown or the Next button is used, because
        /// InitializeComponent creates the named controls. It also needs Session.CurrentEmployer
        /// and an employee entry for EmployeeID.
        /// </summary>
        public void Draw()
        {
            InitializeComponent();
            txbSuspensionEmployerDetail.Text = Session.CurrentEmployer.TradingName;
            txbSuspensionEmployeeDetail.Text = Session.CurrentEmployees[EmployeeID.Value].FullName;
            // Each picker defaults to the current moment, and an empty date string keeps that
            // default.
            DateTime tmpStart = DateTime.Now, tmpEnd = DateTime.Now, tmpReport = DateTime.Now;
            if (startdate != "")
            {
                tmpStart = DateTime.Parse(StartDate);
            }
            if (enddate != "")
            {
                tmpEnd = DateTime.Parse(EndDate);
            }
            if (reportdate != "")
            {
                tmpReport = DateTime.Parse(ReportDate);
            }
            dtpSuspensionStart.SelectedDate = tmpStart;
            dtpSuspensionEnd.SelectedDate = tmpEnd;
            dtpSuspensionReport.SelectedDate = tmpReport;
            txtSuspensionReprotTo.Text = reportperson;
            // A new FlowDocument replaces any earlier content, so calling Draw again does not
            // stack Details text on top of old text.
            rtbSuspensionDetails.Document = new FlowDocument();
            rtbSuspensionDetails.AppendText(this.Details);
        }

        /// <summary>
        /// Raised by every request completion handler, on both success and failure.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;
        public event RoutedEventHandler Closed;
        public event RoutedEventHandler OutcomeComplete;
        public event RoutedEventHandler NextClicked;
        public event RoutedEventHandler BackClicked;

        private void btnSuspensionNext_Click(object sender, RoutedEventArgs e)
        {
            // SelectedDate.Value requires every picker to hold a date. Draw fills all three, but a
            // cleared picker would throw here.
            DateTime Start = dtpSuspensionStart.SelectedDate.Value; this.StartDate = Start.ToString("yyyy-MM-dd");
            DateTime End = dtpSuspensionEnd.SelectedDate.Value; this.EndDate = End.ToString("yyyy-MM-dd");
            DateTime Report = dtpSuspensionReport.SelectedDate.Value; this.ReportDate = Report.ToString("yyyy-MM-dd"); this.ReportPerson = txtSuspensionReprotTo.Text;
                // The TextRange spans the whole document, so Details receives the plain text of
                // every paragraph without formatting.
                this.Details = (new TextRange(rtbSuspensionDetails.Document.ContentStart, rtbSuspensionDetails.Document.ContentEnd)).Text;
                // Save sends the values just copied from the form. The outcome arrives through
                // RequestCompleted, and PrecautionID is filled if this was a new record.
                this.Save();
        }

        private void btnCloseSuspension_Click(object sender, RoutedEventArgs e)
        {
            // The control is only hidden, not removed; handling Closed is left to the owner.
            this.Visibility = Visibility.Collapsed;
            if (Closed != null)
            {
                Closed(sender, e);
            }
        }
        #endregion
    }
}
