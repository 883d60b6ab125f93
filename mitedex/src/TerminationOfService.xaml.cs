/*
 * Serves both as the termination form shown on screen and as the termination record sent to and
 * from the server. Draw loads the form from an employer, employee and repudiation. The Next button
 * checks for a date, hides the form and calls Save. Save, Select and Delete each create a new
 * DataConnection, subscribe one completion handler and send; the handlers put the reply into the
 * fields, the terminations list or Result. After a single-record save, the handler builds a PDF
 * through PDFSharp and opens it in ViewPDF once PDFSharp raises Saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace mitedex
{
    /// <summary>
    /// Interaction logic for TerminationOfService.xaml
    /// </summary>
    public partial class TerminationOfService : UserControl, IReportable, IOutcome
    {
        #region Variables
        private ulong? terminationid = null;
        private ulong? employeeid = null;
        private ulong? employerid = null;
        private string terminationdate = null;
        private string reportdate = null;
        private string notificationdate = null;
        private string status = null;
        /// <summary>
        /// Replaced on each save or document run, so each handler closes whichever window was
        /// assigned last.
        /// </summary>
        private SaveWindow savewindow;
        private ViewPDF viewpdf;
        /// <summary>
        /// Starts as an empty result and is replaced only by a reply that arrived without error or
        /// cancellation.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Filled by Select; each successful select replaces the whole list.
        /// </summary>
        private List<TerminationOfService> terminations = new List<TerminationOfService>();
        /// <summary>
        /// A new connection is created for each request, so each connection carries only the one
        /// handler subscribed to it.
        /// </summary>
        private DataConnection dataconnection;

        #endregion
        #region Properties
        public ulong? TerminationID
        {
            get { return terminationid; }
            set { terminationid = value; }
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
        public string TerminationDate
        {
            get { return terminationdate; }
            set { terminationdate = value; }
        }
        public string ReportDate
        {
            get { return reportdate; }
            set { reportdate = value; }
        }
        public string NotificationDate
        {
            get { return notificationdate; }
            set { notificationdate = value; }
        }
        public string Status
        {
            get { return status; }
            set { status = value; }
        }
        public OperationResult Result
        {
            get { return operationresult; }
        }
        public List<TerminationOfService> TerminationsOfService
        {
            get { return terminations; }
        }
        #endregion
        #region Events
        /// <summary>
        /// Raised when Select, the batch Save or either Delete completes, even if the request
        /// failed, so subscribers should check e.Error and e.Cancelled. The single-record Save does
        /// not raise it.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;
        public event RoutedEventHandler Closed;
        public event RoutedEventHandler NextClicked;
        public event RoutedEventHandler BackClicked;
        #endregion
        #region Functions
        /// <summary>
        /// Sends this object as the select request; the reply is handled in
        /// dataconnection_SelectTerminationsCompleted.
        /// </summary>
        public void Select()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new System.Net.UploadStringCompletedEventHandler(dataconnection_SelectTerminationsCompleted);
            dataconnection.RequestTerminationsOfService(this);
        }
        /// <summary>
        /// Requires a selected date, since SelectedDate.Value throws when none is chosen;
        /// btnTerminationNext_Click checks for this first. The date is stored as text with a
        /// four-digit year and two-digit month and day. Status is set to "Created" only when there
        /// is no id yet, so saving an existing record keeps its status.
        /// </summary>
        public void Save()
        {
            DateTime date = dtpTerminationFinalDate.SelectedDate.Value;
            TerminationDate = date.ToString("yyyy-MM-dd");

            if (!terminationid.HasValue)
                Status = "Created";

            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new System.Net.UploadStringCompletedEventHandler(dataconnection_SaveTerminationOfServiceCompleted);
            dataconnection.SaveTerminationsOfService(this);
            // The window is created after the request is sent, and the completion handler closes
            // it.
            savewindow = new SaveWindow("Saving Termination...", false);
        }
        /// <summary>
        /// Saves many records in one request. Unlike the single Save, it does not read the date
        /// picker, store insert ids or build a document, and it does raise RequestCompleted.
        /// </summary>
        public void Save(List<TerminationOfService> TerminationsOfService)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new System.Net.UploadStringCompletedEventHandler(dataconnection_SaveTerminationsOfServiceCompleted);
            dataconnection.SaveTerminationsOfService(TerminationsOfService);
            savewindow = new SaveWindow("Saving Terminations...", false);
        }
        /// <summary>
        /// A failed or cancelled reply leaves the earlier list in place.
        /// </summary>
        void dataconnection_SelectTerminationsCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
                terminations = Converter.ParseToTerminationOfService(e.Result);

            if (RequestCompleted != null)
                RequestCompleted(sender, e);
        }
        void dataconnection_SaveTerminationOfServiceCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
                operationresult = Converter.ParseToOperationResult(e.Result);

            // The save counts as successful when at least one row was inserted or updated. Only a
            // single inserted row supplies the new id; an update keeps the existing terminationid.
            if (operationresult.RowsInserted > 0 || operationresult.RowsUpdated > 0)
            {
                if (operationresult.RowsInserted == 1)
                {
                    terminationid = operationresult.InsertID;
                }
                savewindow.setDescription("Saved.");
            }
            else
            {
                savewindow.setDescription("Failure: " + operationresult.OperationState);
            }

            // The window is closed, and then a document is built whatever the outcome was.
            savewindow.CloseSave();

            // Create New File
            PDFSharp.filepath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"BeltaroDisciplinary\tmpDocs\" + "temp_termination_" + TerminationID.ToString() + ".pdf");
            // The path set above uses TerminationID after any new InsertID has been stored, so an
            // insert id of 7 yields temp_termination_7.pdf.
            PDFSharp.Saved += new EventHandler(PDFSharp_Saved);
            savewindow = new SaveWindow("Generating Document...", false);
            // employeeid must be a key of Session.CurrentEmployees; Draw sets it from the employee
            // passed in.
            PDFSharp.CreateTermination(Session.CurrentEmployer, Session.CurrentEmployerAddress, Session.CurrentEmployerContact, "", this, Session.CurrentEmployees[employeeid.Value]);
        }

        void dataconnection_SaveTerminationsOfServiceCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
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

            if (RequestCompleted != null)
                RequestCompleted(sender, e);
        }

        /// <summary>
        /// Closes the document window and opens the generated file, titled with the employee
        /// number, the full name and "Termination Of Service".
        /// </summary>
        void PDFSharp_Saved(object sender, EventArgs e)
        {
            savewindow.CloseSave();

            viewpdf = new ViewPDF(Session.CurrentEmployees[employeeid.Value].EmployeeNumber + " " + Session.CurrentEmployees[employeeid.Value].FullName + " Termination Of Service", PDFSharp.filepath);
            viewpdf.Show();
        }

        /// <summary>
        /// Rebuilds the document for a record already held, without saving it. With terminationid
        /// 42 the file is temp_termination_42.pdf under BeltaroDisciplinary\tmpDocs in the roaming
        /// application data folder; a null id yields temp_termination_.pdf.
        /// </summary>
        public void CreatePDF()
        {
            PDFSharp.filepath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"BeltaroDisciplinary\tmpDocs\" + "temp_termination_" + terminationid.ToString() + ".pdf");
            PDFSharp.Saved += new EventHandler(PDFSharp_Saved);
            savewindow = new SaveWindow("Generating Document...", false);
            PDFSharp.CreateTermination(Session.CurrentEmployer, Session.CurrentEmployerAddress, Session.CurrentEmployerContact, "", this, Session.CurrentEmployees[employeeid.Value]);
        }
        /// <summary>
        /// Both delete overloads share one completion handler, which stores the reply in Result and
        /// raises RequestCompleted.
        /// </summary>
        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new System.Net.UploadStringCompletedEventHandler(dataconnection_DeleteTerminationsCompleted);
            dataconnection.DeleteTerminationsOfService(this);
        }
        public void Delete(List<TerminationOfService> TerminationOfServices)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new System.Net.UploadStringCompletedEventHandler(dataconnection_DeleteTerminationsCompleted);
            dataconnection.DeleteTerminationsOfService(TerminationOfServices);
        }
        void dataconnection_DeleteTerminationsCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
                operationresult = Converter.ParseToOperationResult(e.Result);

            if (RequestCompleted != null)
                RequestCompleted(sender, e);
        }
        #endregion
        #region Constructor
        public TerminationOfService()
        {

        }
        /// <summary>
        /// Each overload sets one more field in the order id, employee, employer, termination date,
        /// report date, notification date, status, and the rest stay null. None of them calls
        /// InitializeComponent, so only Draw prepares the visual parts.
        /// </summary>
        public TerminationOfService(ulong? TerminationID)
        {
            terminationid = TerminationID;
        }
        public TerminationOfService(ulong? TerminationID, ulong? EmployeeID)
        {
            terminationid = TerminationID;
            employeeid = EmployeeID;
        }
        public TerminationOfService(ulong? TerminationID, ulong? EmployeeID, ulong? EmployerID)
        {
            terminationid = TerminationID;
            employeeid = EmployeeID;
            employerid = EmployerID;
        }
        public TerminationOfService(ulong? TerminationID, ulong? EmployeeID, ulong? EmployerID, string TerminationDate)
        {
            terminationid = TerminationID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            terminationdate = TerminationDate;
        }
        /// <summary>
        /// The EnquiryDate parameter is stored as ReportDate, and in the next overload
        /// RepudiationDate is stored as NotificationDate.
        /// </summary>
        public TerminationOfService(ulong? TerminationID, ulong? EmployeeID, ulong? EmployerID, string TerminationDate, string EnquiryDate)
        {
            terminationid = TerminationID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            terminationdate = TerminationDate;
            reportdate = EnquiryDate;
        }
        public TerminationOfService(ulong? TerminationID, ulong? EmployeeID, ulong? EmployerID, string TerminationDate, string EnquiryDate, string RepudiationDate)
        {
            terminationid = TerminationID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            terminationdate = TerminationDate;
            reportdate = EnquiryDate;
            notificationdate = RepudiationDate;
        }
        public TerminationOfService(ulong? TerminationID, ulong? EmployeeID, ulong? EmployerID, string TerminationDate, string EnquiryDate, string RepudiationDate, string Status)
        {
            terminationid = TerminationID;
            employeeid = EmployeeID;
            employerid = EmployerID;
            terminationdate = TerminationDate;
            reportdate = EnquiryDate;
            notificationdate = RepudiationDate;
            status = Status;
        }
        #endregion
        #region ToString
        /// <summary>
        /// Serialises the record as one frame: a start-of-text character, then the seven fields in
        /// constructor order joined by unit separators, then an end-of-text character. A null id or
        /// string adds nothing, so a new record starts with start-of-text followed directly by a
        /// separator.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append('\u0002');
            sb.Append(TerminationID);
            sb.Append('\u001F');
            sb.Append(EmployeeID);
            sb.Append('\u001F');
            sb.Append(EmployerID);
            sb.Append('\u001F');
            sb.Append(TerminationDate);
            sb.Append('\u001F');
            sb.Append(ReportDate);
            sb.Append('\u001F');
            sb.Append(NotificationDate);
            sb.Append('\u001F');
            sb.Append(Status);
            sb.Append('\u0003');

            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Must run before the form is used, because InitializeComponent creates the named controls
        /// that Save and the click handlers read. The repudiation's FinalDate becomes ReportDate
        /// and its RepDate becomes NotificationDate, and both are shown as text.
        /// </summary>
        public void Draw(Employer Employer, Employee Employee, Repudiation Repudiation)
        {
            InitializeComponent();

            employerid = Employer.EmployerID;
            employeeid = Employee.EmployeeID;
            reportdate = Repudiation.FinalDate;
            NotificationDate = Repudiation.RepDate;

            txbTerminationNotificationDate.Text = NotificationDate;
            txbTerminationReportDate.Text = ReportDate;
            txbTerminationEmployeeDetail.Text = Employee.FullName;
            txbTerminationEmployerDetail.Text = Employer.TradingName;
        }

        #region Private Functions
        /// <summary>
        /// Hides only the inner grid, not the control itself.
        /// </summary>
        private void hide()
        {
            this.grdTerminationForm.Visibility = System.Windows.Visibility.Hidden;
        }
        #endregion

        #region Events
        /// <summary>
        /// Hides the form and raises Closed without saving anything.
        /// </summary>
        private void btnCloseTermination_Click(object sender, RoutedEventArgs e)
        {
            hide();

            if (Closed != null)
                Closed(sender, e);
        }

        /// <summary>
        /// The order matters here: the form is hidden and NextClicked listeners run before Save
        /// starts the request. Without a date nothing is saved, and a message asks for one.
        /// </summary>
        private void btnTerminationNext_Click(object sender, RoutedEventArgs e)
        {
            if (dtpTerminationFinalDate.SelectedDate != null)
            {
                this.hide();

                if (NextClicked != null)
                    NextClicked(sender, e);

                this.Save();
            }
            else
                MessageBox.Show("Please select a termination date.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Hides the form and raises BackClicked without saving.
        /// </summary>
        private void btnTerminationBack_Click(object sender, RoutedEventArgs e)
        {
            hide();

            if (BackClicked != null)
                BackClicked(sender, e);
        }
        #endregion
    }
}
