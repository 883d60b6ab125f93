/*
 * Event handlers for the Main window's disciplinary screens. They issue a precautionary suspension
 * document and reload the employee's history. They turn the warning and enquiry-notice forms into
 * text on the classified contravention at currentcontravention and hand control back to
 * ContraventionWizard_RequestCompleted with a wizard mode. They size and point the document
 * viewer, step Next and Back through the contraventions while keeping currentenquiry in step, and
 * route an enquiry verdict to its outcome form. State is shared through the Session dictionaries,
 * the ContraventionWizard lists, the two index fields and the request-object fields, whose
 * RequestCompleted events chain each save to a fresh select.
 */
using VelmeRen;
using mitedex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Drawing;
using System.Windows.Markup;
using System.Text;

namespace VelmeRen
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : Window
    {


        private void btnIssuePrecautionaryDocument_Click(object sender, RoutedEventArgs e)
        {
            // Several issue buttons can share this handler; the record's ID is carried in the
            // button's Name rather than in Tag or the event arguments.
            Button btnIssuePrecautionaryDocument = (Button)sender;

            StringBuilder btnLabel = new StringBuilder();

            // Copies every character from index 15 onward. For a name whose first 15 characters
            // are the prefix and which ends in "123", btnLabel becomes "123".
            for (int i = 15; i < btnIssuePrecautionaryDocument.Name.Length; i++)
            {
                btnLabel.Append(btnIssuePrecautionaryDocument.Name[i]);
            }

            // Convert.ToUInt64 throws FormatException if the suffix is empty or not all digits, so
            // a button's Name must end in the numeric key.
            UInt64 documentID = Convert.ToUInt64(btnLabel.ToString());

            // When the ID is not in the session dictionary, nothing is saved and the issue panel
            // stays open.
            if (Session.CurrentPrecautionarySuspensions.ContainsKey(documentID))
            {
                saveprecautionary = Session.CurrentPrecautionarySuspensions[documentID];
                // The status is changed on the session's own object before the save, so the
                // dictionary entry already reads "Issued" before the server answers.
                saveprecautionary.Status = "Issued";

                // Completion continues in saveprecautionarystatus_RequestCompleted, which reloads
                // the suspensions from the server.
                saveprecautionary.RequestCompleted += new UploadStringCompletedEventHandler(saveprecautionarystatus_RequestCompleted);
                saveprecautionary.Save();

                // The panel is collapsed at once, without waiting for the asynchronous save to
                // finish.
                this.grdIssueDocument.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Second step of the issue chain: once the save returns, it starts a select of the current
        /// employee's suspensions, whose answer lands in getprecautionaryissued_RequestCompleted.
        /// </summary>
        private void saveprecautionarystatus_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {

            // The query is keyed by saveemployee's ID, so saveemployee must still refer to the
            // employee whose document was issued.
            getprecautionary = new PrecautionarySuspension(null, saveemployee.EmployeeID);

            getprecautionary.RequestCompleted += new UploadStringCompletedEventHandler(getprecautionaryissued_RequestCompleted);
            getprecautionary.Select();
        }

        /// <summary>
        /// Same save-then-select chain as for suspensions, but for repudiations; the answer lands
        /// in getrepudiationissued_RequestCompleted.
        /// </summary>
        private void saverepudiationstatus_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {

            getrepudiation = new Repudiation(null, saveemployee.EmployeeID);

            getrepudiation.RequestCompleted += new UploadStringCompletedEventHandler(getrepudiationissued_RequestCompleted);
            getrepudiation.Select();
        }

        /// <summary>
        /// Final step of the repudiation chain: rebuilds the session dictionary from the select
        /// result and redraws the history view.
        /// </summary>
        private void getrepudiationissued_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            grdEmployeeHistory.Visibility = Visibility.Visible;
            grdEmployerManager.Visibility = Visibility.Collapsed;

            // A new dictionary is assigned rather than the old one cleared, so records removed on
            // the server do not linger.
            Session.CurrentRepudiations = new Dictionary<ulong, Repudiation>();

            foreach (Repudiation repudiation in getrepudiation.Repudiations)
            {
                // Keyed by RepudiationID; Add throws ArgumentException on a duplicate ID and
                // .Value throws InvalidOperationException when the ID is null.
                Session.CurrentRepudiations.Add(repudiation.RepudiationID.Value, repudiation);
            }

            // The history is redrawn only after the dictionary holds the freshly selected records.
            populateEmployeeRepudiationHistory();

            // The details panel and status text are emptied, so no selection from before the
            // reload stays on screen.
            this.stpEHdetails.Children.Clear();
            this.txbContraventionStatus.Text = "";
        }

        /// <summary>
        /// Final step of the suspension issue chain; it mirrors the repudiation handler, keyed by
        /// PrecautionID.
        /// </summary>
        private void getprecautionaryissued_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            grdEmployeeHistory.Visibility = Visibility.Visible;
            grdEmployerManager.Visibility = Visibility.Collapsed;

            Session.CurrentPrecautionarySuspensions = new Dictionary<ulong, PrecautionarySuspension>();

            foreach (PrecautionarySuspension precautionarysuspension in getprecautionary.PrecautionarySuspensions)
            {
                // A duplicate PrecautionID makes Add throw, and a null one makes .Value throw.
                Session.CurrentPrecautionarySuspensions.Add(precautionarysuspension.PrecautionID.Value, precautionarysuspension);
            }

            populateEmployeeSuspensionHistory();

            this.stpEHdetails.Children.Clear();
            this.txbContraventionStatus.Text = "";
        }

        /// <summary>
        /// After a suspension save, it reloads suspensions through a query built with no arguments,
        /// not one filtered by saveemployee.
        /// </summary>
        private void saveprecautionary_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            getprecautionary = new PrecautionarySuspension();
            getprecautionary.RequestCompleted += new UploadStringCompletedEventHandler(getprecautionary_RequestCompleted);
            getprecautionary.Select();
        }

        /// <summary>
        /// After a contravention's status is saved, it reselects that employee's contraventions;
        /// the answer is handled by getcontravention_RequestCompleted.
        /// </summary>
        private void savestatuscontravention_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            getcontravention = new Contravention(null, saveemployee.EmployeeID);
            getcontravention.RequestCompleted += new UploadStringCompletedEventHandler(getcontravention_RequestCompleted);
            getcontravention.Select();

        }

        /// <summary>
        /// Closing returns to the employer manager and empties the verbal warning form, so its text
        /// is not carried into the next warning.
        /// </summary>
        private void btnCloseVW_Click(object sender, RoutedEventArgs e)
        {
            grdVerbalWarning.Visibility = Visibility.Collapsed;
            grdEmployerManager.Visibility = Visibility.Visible;
            clearVerbalWarning();
        }

        /// <summary>
        /// Stores the verbal warning text on the current classified contravention as two fields,
        /// the details and then the recommended actions, each followed by the character with code
        /// 25.
        /// </summary>
        private void btnVerbalNext_Click(object sender, RoutedEventArgs e)
        {
            StringBuilder contraventiondetails = new StringBuilder();

            // TextRange spans the whole FlowDocument, so all paragraphs of the box are taken as
            // one string.
            contraventiondetails.Append(new TextRange(rtbVerbalWaningDetails.Document.ContentStart, rtbVerbalWaningDetails.Document.ContentEnd).Text + (char)25);

            TextRange rtbvwr = new TextRange(rtbVerbalWarningRecActions.Document.ContentStart, rtbVerbalWarningRecActions.Document.ContentEnd);

            contraventiondetails.Append(rtbvwr.Text + (char)25);

            // This overwrites any Details already stored for this contravention;
            // currentcontravention must be a valid index into ClassifiedContraventions.
            ContraventionWizard.ClassifiedContraventions[currentcontravention].Details = contraventiondetails.ToString();

            grdVerbalWarning.Visibility = Visibility.Collapsed;

            // The form is cleared before the wizard runs, so a later warning opens empty.
            clearVerbalWarning();
            ContraventionWizard.Mode = WizardMode.NextSelected;
            // Calling the wizard's completion handler directly with null arguments saves this
            // contravention and then shows its letter. The handler must not read sender or e.
            ContraventionWizard_RequestCompleted(null, null);
        }

        private void btnCloseWW_Click(object sender, RoutedEventArgs e)
        {
            grdWrittenWarning.Visibility = Visibility.Collapsed;
            grdEmployerManager.Visibility = Visibility.Visible;
            clearWrittenWarning();
        }

        /// <summary>
        /// The written warning's Details has three fields, in this order: recommended action,
        /// consequence, other comments. Each is followed by the code 25 character, so "a", "b", "c"
        /// give "a", code 25, "b", code 25, "c", code 25.
        /// </summary>
        private void btnWrittenNext_Click(object sender, RoutedEventArgs e)
        {

            StringBuilder contraventiondetails = new StringBuilder();

            TextRange rtbwwr = new TextRange(rtbWrittenWarningRecAction.Document.ContentStart, rtbWrittenWarningRecAction.Document.ContentEnd);

            contraventiondetails.Append(rtbwwr.Text + (char)25);

            TextRange rtbwwrc = new TextRange(rtbWrittenWarningRecConsequence.Document.ContentStart, rtbWrittenWarningRecConsequence.Document.ContentEnd);

            contraventiondetails.Append(rtbwwrc.Text + (char)25);

            TextRange rtbwwc = new TextRange(rtbWrittenWarningOtherComments.Document.ContentStart, rtbWrittenWarningOtherComments.Document.ContentEnd);

            contraventiondetails.Append(rtbwwc.Text + (char)25);

            // Replaces the whole Details string; fields appended by an earlier visit to this form
            // are not kept.
            ContraventionWizard.ClassifiedContraventions[currentcontravention].Details = contraventiondetails.ToString();

            grdWrittenWarning.Visibility = Visibility.Collapsed;

            clearWrittenWarning();
            // NextSelected tells the wizard handler to move forward from this contravention, as in
            // the verbal warning step.
            ContraventionWizard.Mode = WizardMode.NextSelected;
            ContraventionWizard_RequestCompleted(null, null);


        }

        private void btnCloseFW_Click(object sender, RoutedEventArgs e)
        {
            grdFinalWrittenWarning.Visibility = Visibility.Collapsed;
            grdEmployerManager.Visibility = Visibility.Visible;
            clearFinalWrittenWarning();
        }

        /// <summary>
        /// The final warning keeps the same three-field layout and field order as the written
        /// warning, read from its own boxes.
        /// </summary>
        private void btnFinalNext_Click(object sender, RoutedEventArgs e)
        {
            StringBuilder contraventiondetails = new StringBuilder();

            TextRange rtbfwr = new TextRange(rtbFinalWarningRecAction.Document.ContentStart, rtbFinalWarningRecAction.Document.ContentEnd);

            contraventiondetails.Append(rtbfwr.Text + (char)25);

            TextRange rtbfwrc = new TextRange(rtbFinalWarningRecConsequence.Document.ContentStart, rtbFinalWarningRecConsequence.Document.ContentEnd);

            contraventiondetails.Append(rtbfwrc.Text + (char)25);

            TextRange rtbfwoc = new TextRange(rtbFinalWarningOtherComments.Document.ContentStart, rtbFinalWarningOtherComments.Document.ContentEnd);

            contraventiondetails.Append(rtbfwoc.Text + (char)25);

            // Because the layout matches the written warning's, anything splitting Details on code
            // 25 finds the same three fields in the same places for both.
            ContraventionWizard.ClassifiedContraventions[currentcontravention].Details = contraventiondetails.ToString();

            grdFinalWrittenWarning.Visibility = Visibility.Collapsed;

            clearFinalWrittenWarning();

            ContraventionWizard.Mode = WizardMode.NextSelected;
            ContraventionWizard_RequestCompleted(null, null);

        }

        /// <summary>
        /// Enquiry notice step. It checks the arrangement fields, stores the alleged offence, works
        /// out the suspension choice, builds or replaces this notice's Enquiry and moves the wizard
        /// on.
        /// </summary>
        private void btnDNNext_Click(object sender, RoutedEventArgs e)
        {
            StringBuilder missingClientDetails = new StringBuilder();

            // All five fields are checked, and every missing one adds a line. With no date and an
            // empty venue, the message has two lines, and nothing is stored.
            if (dtpArrDate.SelectedDate == null || txtArrTime.Text == "" || txtArrPlace.Text == "" || txtArrChairperson.Text == "" || txtArrComplainant.Text == "")
            {
                if (dtpArrDate.SelectedDate == null)
                {
                    missingClientDetails.AppendLine("> Please enter an Enquiry Date.");
                }
                if (txtArrTime.Text == "")
                {
                    missingClientDetails.AppendLine("> Please enter an Enquiry Time.");
                }
                if (txtArrPlace.Text == "")
                {
                    missingClientDetails.AppendLine("> Please enter an Enquiry Venue.");
                }
                if (txtArrChairperson.Text == "")
                {
                    missingClientDetails.AppendLine("> Please enter a Chairperson.");
                }
                if (txtArrComplainant.Text == "")
                {
                    missingClientDetails.AppendLine("> Please enter a Complainant.");
                }

                MessageBox.Show(missingClientDetails.ToString(), "Information Required", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            else
            {

                // DateTime.Parse uses the current culture and throws FormatException on a
                // contravention date it cannot read.
                DateTime incidentdate = DateTime.Parse(ContraventionWizard.ClassifiedContraventions[currentcontravention].ContraventionDate);
                DateTime eventdate = dtpArrDate.SelectedDate.Value;

                StringBuilder summary = new StringBuilder();

                TextRange allegedoffence = new TextRange(rtbAllegedOffence.Document.ContentStart, rtbAllegedOffence.Document.ContentEnd);

                summary.Append(allegedoffence.Text + (char)25);

                // For a contravention with an enquiry notice, Details holds just one field: the
                // alleged offence and its terminator.
                ContraventionWizard.ClassifiedContraventions[currentcontravention].Details = summary.ToString();

                //Set Suspension
                Suspend suspend = Suspend.NotSuspended;
                // SelectedIndex is -1 when nothing is chosen; suspend then stays NotSuspended and
                // no suspension record is touched.
                if (cboSuspend.SelectedIndex > -1)
                {
                    // The items are in Suspend order, which starts at 1.
                    suspend = (Suspend)(cboSuspend.SelectedIndex + 1);
                    // .Value throws when the contravention has no EmployeeID, even if the session
                    // dictionary is null.
                    ulong localemployeeID = ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID.Value;
                    if (Session.CurrentPrecautionarySuspensions != null)
                    {
                        // Index 0 removes the employee's suspension from the session and deletes
                        // it on the server. Indexes 1 and 2 keep the record and only wire its
                        // completion handler. Any other index does nothing.
                        switch (cboSuspend.SelectedIndex)
                        {
                            case 0:
                                if (Session.CurrentPrecautionarySuspensions.ContainsKey(localemployeeID))
                                {
                                    enquirysuspension = Session.CurrentPrecautionarySuspensions[localemployeeID];
                                    Session.CurrentPrecautionarySuspensions.Remove(localemployeeID);
                                    // Removing first, then adding, leaves exactly one
                                    // subscription. Delegates compare equal by target and method,
                                    // so the -= matches an earlier += even though a new delegate
                                    // object is built.
                                    enquirysuspension.RequestCompleted -= new UploadStringCompletedEventHandler(enquirysuspension_RequestCompleted);
                                    enquirysuspension.RequestCompleted += new UploadStringCompletedEventHandler(enquirysuspension_RequestCompleted);
                                    // Delete runs asynchronously;
                                    // enquirysuspension_RequestCompleted runs when it returns.
                                    enquirysuspension.Delete();
                                }
                                break;
                            case 1:
                            case 2:
                                if (Session.CurrentPrecautionarySuspensions.ContainsKey(localemployeeID))
                                {

                                    // The record found here supplies StartDate to the Enquiry
                                    // built below. If no record is found, enquirysuspension keeps
                                    // whatever object it last held.
                                    enquirysuspension = Session.CurrentPrecautionarySuspensions[localemployeeID];
                                    enquirysuspension.RequestCompleted -= new UploadStringCompletedEventHandler(enquirysuspension_RequestCompleted);
                                    enquirysuspension.RequestCompleted += new UploadStringCompletedEventHandler(enquirysuspension_RequestCompleted);
                                }
                                break;
                        }

                    }

                }

                // The incident date fills both of the last two date arguments. A suspended employee's
                // suspension starts on the precautionary suspension's start date.
                Enquiry newenquiry = new Enquiry(null, ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID,
                    saveemployer.EmployerID, ContraventionWizard.ClassifiedContraventions[currentcontravention].ContraventionID, 2, eventdate.ToString("yyyy-MM-dd"), txtArrTime.Text, (int)suspend, suspend == Suspend.NotSuspended ? "" : enquirysuspension.StartDate, txtArrPlace.Text,
                    txtArrChairperson.Text, txtArrComplainant.Text, incidentdate.ToString("yyyy-MM-dd"), incidentdate.ToString("yyyy-MM-dd"));

                // A notice shown again by Back replaces its own enquiry, which keeps its ID, so the
                // enquiries stay in step with currentenquiry.
                if (ContraventionWizard.NewEnquiries.Count > currentenquiry)
                {
                    // Copying the old EnquiryID keeps the replacement tied to the enquiry that was
                    // created first.
                    newenquiry.EnquiryID = ContraventionWizard.NewEnquiries[currentenquiry].EnquiryID;
                    ContraventionWizard.NewEnquiries[currentenquiry] = newenquiry;
                }
                else
                    ContraventionWizard.NewEnquiries.Add(newenquiry);

                // These seven offence IDs are the ones that open the suspension form; the
                // postponement form tests the same set.
                if (ContraventionWizard.ClassifiedContraventions[currentcontravention].OffenceID == 4 || ContraventionWizard.ClassifiedContraventions[currentcontravention].OffenceID == 15
                    || ContraventionWizard.ClassifiedContraventions[currentcontravention].OffenceID == 20 || ContraventionWizard.ClassifiedContraventions[currentcontravention].OffenceID == 22
                    || ContraventionWizard.ClassifiedContraventions[currentcontravention].OffenceID == 28 || ContraventionWizard.ClassifiedContraventions[currentcontravention].OffenceID == 31
                    || ContraventionWizard.ClassifiedContraventions[currentcontravention].OffenceID == 42)
                {
                    this.grdSuspensionForm.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    clearDisciplinaryNotification();
                    DisplayContravention();
                    ContraventionWizard.Mode = WizardMode.BackSelected;
                    ContraventionWizard_RequestCompleted(null, null);
                }

                // The enquiry notice and the suspension form are closed and the form cleared
                // before the wizard moves forward with NextSelected.
                this.grdDisciplinaryEnquiry.Visibility = System.Windows.Visibility.Collapsed;
                this.grdSuspensionForm.Visibility = Visibility.Collapsed;
                clearDisciplinaryNotification();
                ContraventionWizard.Mode = WizardMode.NextSelected;
                ContraventionWizard_RequestCompleted(null, null);
            }


        }

        /// <summary>
        /// Runs when a suspension save or delete returns. It puts the returned record back into the
        /// session dictionary, keyed by employee ID.
        /// </summary>
        private void enquirysuspension_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // A positive insert count means the server created a row, so the new row's ID is
            // copied into PrecautionID before caching.
            if (enquirysuspension.Result.RowsInserted > 0)
            {
                enquirysuspension.PrecautionID = enquirysuspension.Result.InsertID;
                Session.CurrentPrecautionarySuspensions[enquirysuspension.EmployeeID.Value] = enquirysuspension;
            }
            // Both tests can pass on one result. When neither count is positive, the dictionary is
            // left unchanged.
            if (enquirysuspension.Result.RowsUpdated > 0)
                Session.CurrentPrecautionarySuspensions[enquirysuspension.EmployeeID.Value] = enquirysuspension;
        }

        /// <summary>
        /// Shows either the temporary PDF under the user's application data folder or, when
        /// adobereader is false, a web page instead. viewonly hides the Back and Next buttons for
        /// read-only viewing.
        /// </summary>
        private void populateDocumentView(bool viewonly = false)
        {
            if (adobereader)
            {
                // BeginInvoke queues the navigation on the viewer's dispatcher, so
                // AssignToWebViewer runs after this handler returns. By then, the grid made
                // visible by the caller has an ActualWidth to size from.
                pdfViewEditDocument.Dispatcher.BeginInvoke(new ChangeText(AssignToWebViewer), Path.Combine(Environment.GetFolderPath(
                            Environment.SpecialFolder.ApplicationData), "BeltaroDisciplinary\\tmpDocs\\temp_display.pdf"));
            }
            else
            {
                pdfViewEditDocument.Dispatcher.BeginInvoke(new ChangeText(AssignToWebViewer), @"http://get.adobe.com/reader/");
            }

            if (viewonly)
            {
                btnViewEditBack.Visibility = Visibility.Collapsed;
                btnViewEditNext.Visibility = Visibility.Collapsed;
            }
            else
            {
                btnViewEditBack.Visibility = Visibility.Visible;
                btnViewEditNext.Visibility = Visibility.Visible;
            }

        }

        private void clearDocumentView()
        {
            // Navigates only: the grid is collapsed here, so its ActualWidth is 0 and
            // AssignToWebViewer would set a negative Width.
            pdfViewEditDocument.Dispatcher.BeginInvoke(new ChangeText(pdfViewEditDocument.Navigate), Path.Combine(Environment.GetFolderPath(
                            Environment.SpecialFolder.ApplicationData), "BeltaroDisciplinary\\tmpDocs\\index.html"));
        }

        /// <summary>
        /// Sizes the browser, then navigates. Height is getPDFViewerHeight(80) less 200, so 900
        /// becomes 700; Width is the grid's actual width less 100, so 1200 becomes 1100.
        /// </summary>
        private void AssignToWebViewer(string Path)
        {
            pdfViewEditDocument.Height = getPDFViewerHeight(80) - 200;
            // WPF throws on a negative Width, so the grid must be at least 100 units wide when
            // this runs.
            pdfViewEditDocument.Width = grdViewEditDocument.ActualWidth - 100;
            pdfViewEditDocument.Navigate(Path);
        }

        /// <summary>
        /// Closing the notice returns to the employer manager without clearing its fields.
        /// </summary>
        private void btnCloseDN_Click(object sender, RoutedEventArgs e)
        {
            grdDisciplinaryEnquiry.Visibility = Visibility.Collapsed;
            grdEmployerManager.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// After a page loads, RenderSize is set from the Width and Height chosen in
        /// AssignToWebViewer.
        /// </summary>
        private void pdfViewEdit_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            pdfViewEditDocument.RenderSize = new System.Windows.Size(pdfViewEditDocument.Width, pdfViewEditDocument.Height);
        }

        private void pdfView_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {

            pdfViewDocument.RenderSize = new System.Windows.Size(pdfViewDocument.Width, pdfViewDocument.Height);

        }

        private void pdfVerify1_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
        }

        private void pdfVerify2_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Hiding the grid and pointing the viewer back at index.html stops the PDF from staying
        /// loaded behind the closed panel.
        /// </summary>
        private void btnCloseViewEditDocument_Click(object sender, RoutedEventArgs e)
        {
            grdViewEditDocument.Visibility = Visibility.Collapsed;
            clearDocumentView();
        }

        /// <summary>
        /// Steps to the next classified contravention, or ends the wizard after the last one.
        /// </summary>
        private void btnViewNext_Click(object sender, RoutedEventArgs e)
        {

            // True only when another contravention follows. With 3 items, indexes 0 and 1 advance,
            // and index 2 ends the wizard. An empty list ends it at once, because Count - 1 is -1.
            if (currentcontravention + 1 <= ContraventionWizard.ClassifiedContraventions.Count - 1)
            {
                // Only level-4 contraventions own an enquiry, so currentenquiry moves past one
                // only when leaving such a contravention. With levels [1, 4, 4, 2], leaving index
                // 1 or 2 raises currentenquiry.
                if (ContraventionWizard.ClassifiedContraventions[currentcontravention].PenaltyLevel == 4)
                {
                    currentenquiry++;
                }

                currentcontravention++;
                // The wizard runs in View mode and shows the form for the new index.
                ContraventionWizard.Mode = WizardMode.View;
                this.grdViewEditDocument.Visibility = Visibility.Collapsed;
                ContraventionWizard_RequestCompleted(null, null);

            }
            else
            {
                // The wizard's contravention list is cleared and both indexes are set back to 0,
                // so the next wizard run starts from the beginning.
                ContraventionWizard.ClassifiedContraventions.Clear();
                currentcontravention = 0;
                currentenquiry = 0;
                ContraventionWizard.Mode = WizardMode.View;
                this.grdViewDocument.Visibility = Visibility.Collapsed;
                this.grdEmployerManager.Visibility = Visibility.Visible;
                this.grdContraventionWizzard.Visibility = Visibility.Collapsed;
                this.grdViewEditDocument.Visibility = Visibility.Collapsed;


            }

            // This runs on both paths, so the viewer is reset whether the wizard moves on or ends.
            clearDocumentView();

        }

        /// <summary>
        /// Steps back to the previous classified contravention's form, as Next steps forward; its
        /// enquiry notice shows the arrangements already entered.
        /// </summary>
        private void btnViewEditBack_Click(object sender, RoutedEventArgs e)
        {
            // At index 0, nothing changes and the same form is shown again. Otherwise, the new
            // index's level is checked, which undoes Next's check on the same contravention: going
            // back from index 2 onto level-4 index 1 lowers currentenquiry.
            if (currentcontravention > 0)
            {
                currentcontravention--;
                if (ContraventionWizard.ClassifiedContraventions[currentcontravention].PenaltyLevel == 4)
                {
                    currentenquiry--;
                }
            }
            ContraventionWizard.Mode = WizardMode.View;
            this.grdViewEditDocument.Visibility = Visibility.Collapsed;
            ContraventionWizard_RequestCompleted(null, null);
            clearDocumentView();
        }

        /// <summary>
        /// Verification and enquiry outcome panels close back to the employee history screen, not
        /// to the employer manager.
        /// </summary>
        private void btnCloseVerifyDocument_Click(object sender, RoutedEventArgs e)
        {
            this.grdVerifywDocument.Visibility = Visibility.Collapsed;
            grdEmployeeHistory.Visibility = Visibility.Visible;
        }

        private void btnCloseEnquiryOutcome_Click(object sender, RoutedEventArgs e)
        {
            this.grdEnquiryOutcome.Visibility = Visibility.Collapsed;
            grdEmployeeHistory.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Opens the outcome form that matches the chosen verdict and outcome. The inner indexes
        /// follow the items that cboEnquiryOutcomeVerdict_SelectionChanged adds for each verdict.
        /// </summary>
        private void btnEnquiryOutcomeAccept_Click(object sender, RoutedEventArgs e)
        {
            switch (cboEnquiryOutcomeVerdict.SelectedIndex)
            {
                case 0:
                    switch (cboEnquiryOutcomeOutcome.SelectedIndex)
                    {
                        case 0: //Postponed
                            populatePostponeEnquiry();
                            this.grdPostponeEnquiry.Visibility = Visibility.Visible;
                            break;
                        case 1: //Refuse to attend
                            populateEnquiryRefusal();
                            this.grdEmployeeRefusingAttend.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                case 1:
                    switch (cboEnquiryOutcomeOutcome.SelectedIndex)
                    {
                        case 0: //Dismissed
                            populateDismissal();
                            this.grdDismissalForm.Visibility = Visibility.Visible;
                            break;
                        // Under verdict 1, index 1 is "Held in absentia", while under verdict 2 it
                        // is index 0, because verdict 2 lists only that one item.
                        case 1: //held Absentia
                            populateHeldInAbsentia();
                            this.grdDisciplinaryEnquiryHeldAbsentia.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                case 2:
                    switch (cboEnquiryOutcomeOutcome.SelectedIndex)
                    {
                        case 0: //held Absentia
                            populateHeldInAbsentia();
                            this.grdDisciplinaryEnquiryHeldAbsentia.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
            }

            // The outcome panel is collapsed on every path, including when no pairing matched and
            // no form was opened.
            this.grdEnquiryOutcome.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Rebuilds the outcome list for the chosen verdict. Verdict 0 gives Postponed then
        /// Refusal, verdict 1 gives Dismissed then Held in absentia, and verdict 2 gives Held in
        /// absentia only.
        /// </summary>
        private void cboEnquiryOutcomeVerdict_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while the window is still being built, before the outcome
            // combo exists.
            if (object.ReferenceEquals(cboEnquiryOutcomeOutcome, null) == false)
            {

                // The outcome combo is hidden and emptied first, so a verdict index outside 0–2
                // leaves it hidden with no items.
                this.cboEnquiryOutcomeOutcome.Visibility = Visibility.Collapsed;
                this.cboEnquiryOutcomeOutcome.Items.Clear();


                ComboBoxItem cboitemDismissed = new ComboBoxItem();
                ComboBoxItem cboitemHeldInAbsentia = new ComboBoxItem();
                ComboBoxItem cboitemRefusal = new ComboBoxItem();
                ComboBoxItem cboitemPostponed = new ComboBoxItem();

                cboitemDismissed.Content = "Dismissed";
                cboitemHeldInAbsentia.Content = "Held in absentia";
                cboitemRefusal.Content = "Refusal to attend";
                cboitemPostponed.Content = "Postponed";

                switch (cboEnquiryOutcomeVerdict.SelectedIndex)
                {
                    case 0:
                        this.cboEnquiryOutcomeOutcome.Items.Add(cboitemPostponed);
                        this.cboEnquiryOutcomeOutcome.Items.Add(cboitemRefusal);
                        this.cboEnquiryOutcomeOutcome.Visibility = Visibility.Visible;
                        break;
                    case 1:
                        this.cboEnquiryOutcomeOutcome.Items.Add(cboitemDismissed);
                        this.cboEnquiryOutcomeOutcome.Items.Add(cboitemHeldInAbsentia);
                        this.cboEnquiryOutcomeOutcome.Visibility = Visibility.Visible;
                        break;
                    case 2:
                        this.cboEnquiryOutcomeOutcome.Items.Add(cboitemHeldInAbsentia);
                        this.cboEnquiryOutcomeOutcome.Visibility = Visibility.Visible;
                        break;
                }
            }
        }

        /// <summary>
        /// Each outcome form closes back to the enquiry outcome panel, so another verdict can be
        /// chosen.
        /// </summary>
        private void btnCloseEnquiryPostpone_Click(object sender, RoutedEventArgs e)
        {
            this.grdPostponeEnquiry.Visibility = Visibility.Collapsed;
            grdEnquiryOutcome.Visibility = Visibility.Visible;
        }

        private void btnCloseEnquiryRefuse_Click(object sender, RoutedEventArgs e)
        {
            this.grdEmployeeRefusingAttend.Visibility = Visibility.Collapsed;
            grdEnquiryOutcome.Visibility = Visibility.Visible;
        }

        private void btnCloseEnquiryHeldInAbsentia_Click(object sender, RoutedEventArgs e)
        {
            this.grdDisciplinaryEnquiryHeldAbsentia.Visibility = Visibility.Collapsed;
            grdEnquiryOutcome.Visibility = Visibility.Visible;
        }

        private void btnCloseEnquiryDismissal_Click(object sender, RoutedEventArgs e)
        {
            this.grdDismissalForm.Visibility = Visibility.Collapsed;
            grdEnquiryOutcome.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Closing the suspension form returns to the enquiry notice. It gives enquirysuspension a
        /// new empty record, which the next notice uses for StartDate unless the session dictionary
        /// supplies one first.
        /// </summary>
        private void btnCloseSuspension_Click(object sender, RoutedEventArgs e)
        {
            this.grdSuspensionForm.Visibility = Visibility.Collapsed;
            this.grdDisciplinaryEnquiry.Visibility = Visibility.Visible;
            enquirysuspension = new PrecautionarySuspension();
        }


        /// <summary>
        /// Resets every postponement field; the rich text box is emptied by giving it a new
        /// FlowDocument.
        /// </summary>
        private void clearPostponeEnquiry()
        {
            txbpostponeprevenquirydate.Text = "";
            txbpostponeprevenquiryplace.Text = "";
            txbpostponeprevenquirytime.Text = "";
            rtbpostponementreason.Document = new FlowDocument();
            dtpPostponementDisciplinaryNotificationDate.SelectedDate = null;
            txbPostponementAllegedOffence.Text = "";
            rtbPostponementAllegedOffence.Text = "";
            dtpPostponementArrDate.SelectedDate = null;
            dtpPostponementSuspendFrom.SelectedDate = null;
            txtPostponementArrTime.Text = "";
            txtPostponementArrPlace.Text = "";
            txtPostponementArrChairperson.Text = "";
            txtPostponementArrComplainant.Text = "";
        }

        /// <summary>
        /// Fills the postponement form from Session.CurrentEnquiry and
        /// Session.CurrentContravention. Both must be set, and the employee and offence must be
        /// present in their dictionaries, or the lookups throw.
        /// </summary>
        private void populatePostponeEnquiry()
        {
            // The previous enquiry's date, place and time are shown as read-only text for
            // reference.
            txbpostponeprevenquirydate.Text = Session.CurrentEnquiry.EnquiryDate;
            txbpostponeprevenquiryplace.Text = Session.CurrentEnquiry.Place;
            txbpostponeprevenquirytime.Text = Session.CurrentEnquiry.EnquiryTime;

            txbPostponementEmployerDetails.Text = saveemployer.TradingName;
            txbPostponementEmployeeDetails.Text = Session.CurrentEmployees[Session.CurrentEnquiry.EmployeeID.Value].FullName;
            dtpPostponementDisciplinaryNotificationDate.SelectedDate = DateTime.Now;
            txbPostponementAllegedOffence.Text = Session.CurrentContravention.ContraventionDate;
            rtbPostponementAllegedOffence.Text = ContraventionWizard.Offences[Session.CurrentContravention.OffenceID.Value].Description;

            // The new arrangement date defaults to today; time, place, chairperson and complainant
            // are emptied at the end so they must be entered again.
            dtpPostponementArrDate.SelectedDate = DateTime.Now;

            // Same seven offence IDs as the enquiry notice step. For these, the suspend controls
            // are shown with the first option selected.
            if (Session.CurrentContravention.OffenceID == 4 || Session.CurrentContravention.OffenceID == 15 || Session.CurrentContravention.OffenceID == 20
                || Session.CurrentContravention.OffenceID == 22 || Session.CurrentContravention.OffenceID == 28 || Session.CurrentContravention.OffenceID == 31
                || Session.CurrentContravention.OffenceID == 42)
            {
                cboPostponementSuspend.SelectedIndex = 0;
                // The literal "0000-00-00" or an empty date is treated as having no suspend date
                // and is replaced by today. Any other value goes through DateTime.Parse and must be
                // parseable in the current culture.
                dtpPostponementSuspendFrom.SelectedDate = (Session.CurrentEnquiry.SuspendDate == "0000-00-00" || Session.CurrentEnquiry.SuspendDate == "" ? DateTime.Now : DateTime.Parse(Session.CurrentEnquiry.SuspendDate));

                dtpPostponementSuspendFrom.Visibility = Visibility.Visible;
                txbPostponementSuspended.Visibility = Visibility.Visible;
                cboPostponementSuspend.Visibility = Visibility.Visible;
            }
            else
            {
                // For any other offence, the suspend controls are hidden and their date cleared;
                // the combo is still reset to index 0.
                dtpPostponementSuspendFrom.SelectedDate = null;
                dtpPostponementSuspendFrom.Visibility = Visibility.Collapsed;
                txbPostponementSuspended.Visibility = Visibility.Collapsed;
                cboPostponementSuspend.Visibility = Visibility.Collapsed;
                cboPostponementSuspend.SelectedIndex = 0;
            }


            txtPostponementArrTime.Text = "";
            txtPostponementArrPlace.Text = "";
            txtPostponementArrChairperson.Text = "";
            txtPostponementArrComplainant.Text = "";
        }


    }
}
