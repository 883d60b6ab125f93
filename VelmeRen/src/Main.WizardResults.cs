/*
 * Runs the screens that follow a contravention classification in the Main window and saves their
 * results. ContraventionWizard_RequestCompleted reads ContraventionWizard.Mode and chooses what
 * comes next: a repudiation control, one of four forms picked by penalty level, the generated PDF
 * view, or a save. The shared fields currentcontravention and currentenquiry index
 * ContraventionWizard.ClassifiedContraventions and NewEnquiries, and every populate and save
 * method reads them. A save runs as an asynchronous chain. The contravention save completes first,
 * then a suspension or enquiry save follows where one applies, and on success Mode becomes
 * CreateAndViewEditDocument and the dispatcher is called directly to build the PDF. Updates from
 * request callbacks go through Dispatcher.BeginInvoke.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using mitedex;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Documents;
using System.Windows.Threading;

namespace VelmeRen
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : Window
    {
        /// <summary>
        /// Runs both as a request-completed handler and as a plain call with null arguments from
        /// SaveContravention, DisplayContravention and the save handlers. Neither argument is read,
        /// so each choice comes only from ContraventionWizard.Mode and currentcontravention.
        /// </summary>
        private void ContraventionWizard_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (ContraventionWizard.ClassifiedContraventions.Count > 0)
            {
                // currentcontravention must be a valid index. With three classified
                // contraventions, indexes 0 to 2 pass, while 3 (reached when newrep_Closed
                // advances past the last one) makes the whole call do nothing.
                if (ContraventionWizard.ClassifiedContraventions.Count - 1 >= currentcontravention)
                {
                    // Only a Visible grid is set to Hidden, so a Collapsed grid stays Collapsed.
                    if (grdContraventionWizzard.Visibility == System.Windows.Visibility.Visible)
                        grdContraventionWizzard.Visibility = System.Windows.Visibility.Hidden;

                    switch (ContraventionWizard.Mode)
                    {
                        // Classify (the classification came back) and View (the viewer's Next)
                        // open the form of the current contravention.
                        case mitedex.WizardMode.Classify:
                        case mitedex.WizardMode.View:
                        case mitedex.WizardMode.DisplayDocument:

                            // OffenceID 3 goes to the repudiation control whatever its penalty
                            // level. Every other offence is routed by PenaltyLevel below.
                            switch (ContraventionWizard.ClassifiedContraventions[currentcontravention].OffenceID)
                            {
                                case 3:
                                    //Repudiation
                                    this.clickads = false;
                                
                                    // The control is built from the current contravention's
                                    // employee, employer and contravention IDs, with a status of
                                    // "Created".
                                    Repudiation newrep = new Repudiation(null, ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID, ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployerID, ContraventionWizard.ClassifiedContraventions[currentcontravention].ContraventionID, "", "", "", "Created");
                                    newrep.Visibility = System.Windows.Visibility.Visible;
                                    // The Closed handler removes the control and advances
                                    // currentcontravention only when the repudiation was saved.
                                    // Next (which then saves it and shows its letter) removes it
                                    // and goes on as the viewer's Next does; Back removes it
                                    // and steps back as the viewer's Back does.
                                    newrep.Closed += new RoutedEventHandler(newrep_Closed);
                                    newrep.NextClicked += (s, a) => { this.Middle.Children.Remove(newrep); btnViewNext_Click(null, null); };
                                    newrep.BackClicked += (s, a) => { this.Middle.Children.Remove(newrep); btnViewEditBack_Click(null, null); };
                                    showhide();
                                    this.Middle.Children.Add(newrep);


                                    // EmployeeID must hold a value and must be a key of
                                    // Session.CurrentEmployees, or this lookup throws before the
                                    // control is drawn.
                                    newrep.Draw(saveemployer, Session.CurrentEmployees[ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID.Value], ContraventionWizard.ClassifiedContraventions[currentcontravention]);
                                    break;
                                default:

                                    switch (ContraventionWizard.ClassifiedContraventions[currentcontravention].PenaltyLevel)
                                    {
                                        // Level 0 opens no form. Because the wizard grid was
                                        // hidden above, nothing new is shown for this
                                        // contravention, and the same holds for a level outside 0
                                        // to 4.
                                        case 0:

                                            break;
                                        case 1:
                                            populateVerbalWarning();
                                            this.grdVerbalWarning.Visibility = System.Windows.Visibility.Visible;
                                            break;
                                        case 2:
                                            populateWrittenWarning();
                                            this.grdWrittenWarning.Visibility = System.Windows.Visibility.Visible;
                                            break;
                                        case 3:
                                            populateFinalWrittenWarning();
                                            this.grdFinalWrittenWarning.Visibility = System.Windows.Visibility.Visible;
                                            break;
                                        case 4:
                                            populateDisciplinaryNotification();
                                            grdDisciplinaryEnquiry.Visibility = System.Windows.Visibility.Visible;
                                            break;
                                    }
                                    break;
                            }



                            break;
                        // Reached after a successful save, from either save handler, or from
                        // DisplayContravention. It writes the PDF for currentcontravention and
                        // then swaps the wizard grid for the view/edit grid.
                        case mitedex.WizardMode.CreateAndViewEditDocument :

                            this.createAnnexures();
                            this.grdContraventionWizzard.Visibility = System.Windows.Visibility.Hidden;
                            this.grdViewEditDocument.Visibility = System.Windows.Visibility.Visible;
                            break;
                        // NextSelected is set by the forms' Next buttons.
                        case mitedex.WizardMode.NextSelected:
                        case mitedex.WizardMode.SaveAndDisplayDocument:

                            // The save window setup is queued on the grid's dispatcher instead of
                            // running inline.
                            this.grdSaveWindow.Dispatcher.BeginInvoke(new SaveWindowDelegate(initSaveWindow), "Saving Contraventions...", false);

                            grdContraventionWizzard.Visibility = System.Windows.Visibility.Hidden;
                            // A fresh Contravention per save means only this save's completion
                            // handler is attached. savecontravention_RequestCompleted reads its
                            // Result through this same field, so the field must not be replaced
                            // until that handler has run.
                            this.savecontravention = new Contravention();
                            this.savecontravention.RequestCompleted += new UploadStringCompletedEventHandler(savecontravention_RequestCompleted);
                            List<Contravention> saves = new List<Contravention>();
                            // The current user's full name is stamped on the contravention before
                            // it is sent.
                            ContraventionWizard.ClassifiedContraventions[currentcontravention].UserFullname = Session.CurrentUser.FullName;
                            // Only the current contravention is saved, as a one-item list.
                            saves.Add(ContraventionWizard.ClassifiedContraventions[currentcontravention]);
                            this.savecontravention.Save(saves);

                            grdContraventionWizzard.Visibility = System.Windows.Visibility.Hidden;
                            // The forms are hidden right after the save is started, because the
                            // save finishes asynchronously in savecontravention_RequestCompleted.
                            grdVerbalWarning.Visibility = System.Windows.Visibility.Hidden;
                            grdWrittenWarning.Visibility = System.Windows.Visibility.Hidden;
                            grdFinalWrittenWarning.Visibility = System.Windows.Visibility.Hidden;
                            grdDisciplinaryEnquiry.Visibility = System.Windows.Visibility.Hidden;
                            // Reset to false at the start of each new save.
                            saveenquirycomplete = false;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the repudiation control's Closed event.
        /// </summary>
        private void newrep_Closed(object sender, RoutedEventArgs e)
        {
            // The control is removed whether or not it saved. Only a save that inserted or updated
            // a row moves on to the next contravention.
            this.Middle.Children.Remove((Repudiation)sender);
            Repudiation b = (Repudiation)sender;

            if (b.Result.RowsInserted > 0 || b.Result.RowsUpdated > 0)
            {
                currentcontravention++;
            }
        }
        /// <summary>
        /// Both date pickers and the report date default to Session.CurrentSession.LastActive,
        /// which must parse as a date.
        /// </summary>
        private void clearSuspension()
        {
            this.txbSuspensionEmployerDetail.Text = "";
            this.txbSuspensionEmployeeDetail.Text = "";
            DateTime today = DateTime.Parse(Session.CurrentSession.LastActive);
            this.dtpSuspensionStart.SelectedDate = today;
            this.dtpSuspensionEnd.SelectedDate = today;
            this.rtbSuspensionDetails.Document = new FlowDocument();
            this.txtSuspensionReprotTo.Text = "";
            this.dtpSuspensionReport.SelectedDate = today;
        }
        private void populateSuspension()
        {
            this.txbSuspensionEmployerDetail.Text = this.saveemployer.TradingName;
            this.txbSuspensionEmployeeDetail.Text = Session.CurrentEmployees[enquirysuspension.EmployeeID.Value].FullName;
            // An empty StartDate or EndDate falls back to LastActive. ReportDate also falls back
            // when it is null.
            DateTime start = (enquirysuspension.StartDate != "") ? DateTime.Parse(enquirysuspension.StartDate) : DateTime.Parse(Session.CurrentSession.LastActive);
            DateTime end = (enquirysuspension.EndDate != "") ? DateTime.Parse(enquirysuspension.EndDate) : DateTime.Parse(Session.CurrentSession.LastActive);

            DateTime report = (enquirysuspension.ReportDate != "" && enquirysuspension.ReportDate != null) ? DateTime.Parse(enquirysuspension.ReportDate) : DateTime.Parse(Session.CurrentSession.LastActive);

            this.dtpSuspensionStart.SelectedDate = start;
            this.dtpSuspensionEnd.SelectedDate = end;
            this.rtbSuspensionDetails.Document = new FlowDocument();
            // The details are appended as plain text to a fresh document, so earlier text is
            // discarded.
            this.rtbSuspensionDetails.AppendText(enquirysuspension.Details);
            this.txtSuspensionReprotTo.Text = enquirysuspension.ReportPerson;
            this.dtpSuspensionReport.SelectedDate = report;
        }
        private void saveenquirycontraventionlink_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
        }
        /// <summary>
        /// Completion of the enquiry save started in savecontravention_RequestCompleted for penalty
        /// level 4.
        /// </summary>
        private void saveenquiry_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // The new ID is stored on the enquiry only when a row was inserted. An update keeps
            // the enquiry's existing EnquiryID.
            if (this.saveenquiry.Result.RowsInserted > 0)
            {
                mitedex.ContraventionWizard.NewEnquiries[currentenquiry].EnquiryID = this.saveenquiry.Result.InsertID;

            }

            if (this.saveenquiry.Result.RowsInserted > 0 || this.saveenquiry.Result.RowsUpdated > 0)
            {
                // Removing and then re-adding the handler leaves exactly one PDFSharp_Saved
                // subscription, however many times this success path runs.
                PDFSharp.Saved -= new EventHandler(PDFSharp_Saved);
                PDFSharp.Saved += new EventHandler(PDFSharp_Saved);
              this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Completed.");
                // The close timer is started on success and on failure alike.
                saveclosetimer.Start();
                ContraventionWizard.Mode = mitedex.WizardMode.CreateAndViewEditDocument;
                // Re-enters the dispatcher with the new mode, so createAnnexures builds the
                // document for the same currentcontravention and the view/edit grid is shown.
                ContraventionWizard_RequestCompleted(null, null);
            }
            else
            {
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Failure.");
                saveclosetimer.Start();
            }
        }
        /// <summary>
        /// An alternative completion for saveenquiry. On success, it does not open a document but
        /// reloads the enquiries of saveemployee.
        /// </summary>
        private void saveenquiry_RequestCompleted2(object sender, UploadStringCompletedEventArgs e)
        {

            if (this.saveenquiry.Result.RowsInserted > 0 || this.saveenquiry.Result.RowsUpdated > 0)
            {

                // A new Enquiry keyed by saveemployee.EmployeeID is selected, and its result
                // arrives in getenquiry_RequestCompleted.
                this.getenquiry = new Enquiry(null, this.saveemployee.EmployeeID);
                getenquiry.RequestCompleted += new UploadStringCompletedEventHandler(getenquiry_RequestCompleted);
                getenquiry.Select();
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Completed.");
            }
            else
            {
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Failure.");

            }
            // The close timer starts after either outcome.
            saveclosetimer.Start();
        }
        /// <summary>
        /// First step of the save chain started by the NextSelected and SaveAndDisplayDocument
        /// cases. It must run before the enquiry save, because the enquiry's Reference is taken
        /// from the contravention's ID.
        /// </summary>
        private void savecontravention_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {

            if (savecontravention.Result.RowsInserted > 0)
            {
                // InsertID must hold a value whenever a row was inserted. It is written back so
                // the enquiry Reference and the document use the new ID.
                ulong InsertID = savecontravention.Result.InsertID.Value;
                ContraventionWizard.ClassifiedContraventions[currentcontravention].ContraventionID = InsertID;

                // The pending suspension is linked only to a newly inserted contravention, and
                // only if its employee is in CurrentPrecautionarySuspensions. No completion
                // handler is attached to that save here.
                if (Session.CurrentPrecautionarySuspensions != null &&
                    Session.CurrentPrecautionarySuspensions.ContainsKey(ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID.Value))
                {
                    enquirysuspension.ContraventionID = InsertID;
                    enquirysuspension.Save();
                }

            }

            //Save enquiry here
            if (ContraventionWizard.ClassifiedContraventions[currentcontravention].PenaltyLevel == 4)
            {
                // After an update and no insert, ContraventionID still holds its existing value,
                // so Reference points at that record. TypeReference 2 and EnquiryType 1 are fixed
                // codes set on every such enquiry.
                ContraventionWizard.NewEnquiries[currentenquiry].Reference = ContraventionWizard.ClassifiedContraventions[currentcontravention].ContraventionID;
                ContraventionWizard.NewEnquiries[currentenquiry].TypeReference = 2;
                ContraventionWizard.NewEnquiries[currentenquiry].EnquiryType = 1;
                // A fresh Enquiry per save means only this handler is attached to it.
                this.saveenquiry = new Enquiry();
                this.saveenquiry.RequestCompleted += new UploadStringCompletedEventHandler(saveenquiry_RequestCompleted);
                List<Enquiry> save = new List<Enquiry>();
                save.Add(ContraventionWizard.NewEnquiries[currentenquiry]);
                this.saveenquiry.Save(save);
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Saving Enquiry...");
            }
            else
            {

                // Same success test and follow-up as the enquiry path: inserted or updated counts
                // as success.
                if (savecontravention.Result.RowsInserted > 0 || savecontravention.Result.RowsUpdated > 0)
                {
                    PDFSharp.Saved -= new EventHandler(PDFSharp_Saved);
                    PDFSharp.Saved += new EventHandler(PDFSharp_Saved);

                    this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Completed.");
                    saveclosetimer.Start();
                    ContraventionWizard.Mode = mitedex.WizardMode.CreateAndViewEditDocument;
                    ContraventionWizard_RequestCompleted(null, null);
                }
                else
                {
                    this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Failure.");
                    saveclosetimer.Start();
                }


            }
        }
        /// <summary>
        /// The employer's logo as the letters and reports take it: written once into the
        /// temporary images folder from Session.CurrentLogoBytes. With no logo the path is empty
        /// and the document has none.
        /// </summary>
        private string temporaryLogoPath()
        {
            if (Session.CurrentLogo == null)
                return "";
            // With ImageID 7 and an Extension of ".png", the file name is "7_temp.png" inside the
            // DataConnection temporary images folder.
            string path = System.IO.Path.Combine(new DataConnection().temporaryimages, Session.CurrentLogo.ImageID + "_temp" + Session.CurrentLogo.Extension);
            // An existing file is left as it is.
            if (!System.IO.File.Exists(path))
                System.IO.File.WriteAllBytes(path, Session.CurrentLogoBytes);
            return path;
        }

        /// <summary>
        /// The logo comes from temporaryLogoPath, written once per ImageID and extension, so the
        /// file keeps the bytes from its first write.
        /// </summary>
        private void createAnnexures()
        {
            // An empty path means the document has no logo.
            string tmpimagepath = temporaryLogoPath();


            // Needs EmployeeID to hold a value and that employee to be loaded in
            // Session.CurrentEmployees.
            Employee emp = Session.CurrentEmployees[ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID.Value];

            // Every document is written to the same fixed file under the user's application data
            // folder.
            PDFSharp.filepath = System.IO.Path.Combine(
                   Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                   "BeltaroDisciplinary\\tmpDocs\\" + "temp_display.pdf");

            // The PDF takes its font from this window's Font.
            PDFSharp.fontS = this.Font;
            // Penalty level 4 gets an enquiry document built from NewEnquiries[currentenquiry].
            // Every other level gets a warning document.
            if (ContraventionWizard.ClassifiedContraventions[currentcontravention].PenaltyLevel == 4)
            {


                // Department and Position are passed as new, empty instances, and the document
                // date is the current time.
                PDFSharp.CreatePDFEnquiry(ContraventionWizard.NewEnquiries[currentenquiry], ContraventionWizard.ClassifiedContraventions[currentcontravention], this.saveemployer, emp,
                  tmpimagepath, this.saveemployeraddress, this.saveemployercontact, new Department(), new Position(),
                    DateTime.Now);

            }
            else
            {
                PDFSharp.CreatePDFWarning(ContraventionWizard.ClassifiedContraventions[currentcontravention], this.saveemployer, tmpimagepath, this.saveemployeraddress, this.saveemployercontact,
                    new Department(), new Position(), Session.CurrentEmployees[ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID.Value]);
            }



        }

        private void clearVerbalWarning()
        {
            this.txbVerbalWEmployerDetail.Text = "";
            this.txbVerbalWEmployeeDetail.Text = "";

            // Fresh FlowDocuments discard all text in the two boxes.
            this.rtbVerbalWaningDetails.Document = new System.Windows.Documents.FlowDocument();
            this.rtbVerbalWarningRecActions.Document = new System.Windows.Documents.FlowDocument();
            this.txbVerbalWarningDate.Text = "";
        }
        private void populateVerbalWarning()
        {
            this.txbVerbalWarningDate.Text = ContraventionWizard.ClassifiedContraventions[currentcontravention].ContraventionDate;
            this.txbVerbalWEmployerDetail.Text = this.saveemployer.TradingName;
            this.txbVerbalWEmployeeDetail.Text = Session.CurrentEmployees[ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID.Value].FullName;
            // The progress counter is 1-based: index 0 of 3 contraventions shows "1 of 3".
            this.txbVerbalProgress.Text = (currentcontravention + 1).ToString() + " of " + ContraventionWizard.ClassifiedContraventions.Count.ToString();

            // The boxes get fresh documents first, so the text from a previous contravention is
            // not kept.
            this.rtbVerbalWaningDetails.Document = new System.Windows.Documents.FlowDocument();
            this.rtbVerbalWarningRecActions.Document = new System.Windows.Documents.FlowDocument();

            // When Details is not empty, DetailStrings must hold at least two entries here. Entry
            // 0 fills the details box and entry 1 the recommended actions box.
            if (ContraventionWizard.ClassifiedContraventions[currentcontravention].Details != string.Empty)
            {
                this.rtbVerbalWaningDetails.Document.Blocks.Add(new Paragraph(new Run(ContraventionWizard.ClassifiedContraventions[currentcontravention].DetailStrings[0])));
                this.rtbVerbalWarningRecActions.Document.Blocks.Add(new Paragraph(new Run(ContraventionWizard.ClassifiedContraventions[currentcontravention].DetailStrings[1])));
            }


        }

        /// <summary>
        /// Clears the written-warning form's date, employer, employee and three text boxes.
        /// </summary>
        private void clearWrittenWarning()
        {
            this.txbWrittenWarningDate.Text = "";
            this.txbWrittenWEmployerDetail.Text = "";
            this.txbWrittenWEmployeeDetail.Text = "";

            this.rtbWrittenWarningRecAction.Document = new System.Windows.Documents.FlowDocument();
            this.rtbWrittenWarningRecConsequence.Document = new System.Windows.Documents.FlowDocument();
            this.rtbWrittenWarningOtherComments.Document = new System.Windows.Documents.FlowDocument();
        }
        /// <summary>
        /// Fills the written-warning form from the current contravention.
        /// </summary>
        private void populateWrittenWarning()
        {
            this.txbWrittenWarningDate.Text = ContraventionWizard.ClassifiedContraventions[currentcontravention].ContraventionDate;
            this.txbWrittenWEmployerDetail.Text = this.saveemployer.TradingName;
            this.txbWrittenWEmployeeDetail.Text = Session.CurrentEmployees[ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID.Value].FullName;
            this.txbWrittenProgress.Text = (currentcontravention + 1).ToString() + " of " + ContraventionWizard.ClassifiedContraventions.Count.ToString();
            this.rtbWrittenWarningRecAction.Document = new System.Windows.Documents.FlowDocument();
            this.rtbWrittenWarningRecConsequence.Document = new System.Windows.Documents.FlowDocument();
            this.rtbWrittenWarningOtherComments.Document = new System.Windows.Documents.FlowDocument();
            // This form needs at least three DetailStrings entries: action, consequence and other
            // comments, in that order.
            if (ContraventionWizard.ClassifiedContraventions[currentcontravention].Details != string.Empty)
            {
                this.rtbWrittenWarningRecAction.Document.Blocks.Add(new Paragraph(new Run(ContraventionWizard.ClassifiedContraventions[currentcontravention].DetailStrings[0])));
                this.rtbWrittenWarningRecConsequence.Document.Blocks.Add(new Paragraph(new Run(ContraventionWizard.ClassifiedContraventions[currentcontravention].DetailStrings[1])));
                this.rtbWrittenWarningOtherComments.Document.Blocks.Add(new Paragraph(new Run(ContraventionWizard.ClassifiedContraventions[currentcontravention].DetailStrings[2])));
            }
        }

        /// <summary>
        /// Clears the final written-warning form's date, employer, employee and three text boxes.
        /// </summary>
        private void clearFinalWrittenWarning()
        {
            this.txbFinalWarningDate.Text = "";
            this.txbFinalWEmployerDetail.Text = "";
            this.txbFinalWEmployeeDetail.Text = "";
            this.rtbFinalWarningRecAction.Document = new System.Windows.Documents.FlowDocument();
            this.rtbFinalWarningRecConsequence.Document = new System.Windows.Documents.FlowDocument();
            this.rtbFinalWarningOtherComments.Document = new System.Windows.Documents.FlowDocument();
        }
        /// <summary>
        /// Fills the final written-warning form from the current contravention.
        /// </summary>
        private void populateFinalWrittenWarning()
        {
            this.txbFinalWarningDate.Text = ContraventionWizard.ClassifiedContraventions[currentcontravention].ContraventionDate;
            this.txbFinalWEmployerDetail.Text = this.saveemployer.TradingName;
            this.txbFinalWEmployeeDetail.Text = Session.CurrentEmployees[ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID.Value].FullName;
            this.txbFinalProgress.Text = (currentcontravention + 1).ToString() + " of " + ContraventionWizard.ClassifiedContraventions.Count.ToString();

            // Unlike the other populate methods, this one gives the boxes no fresh documents.
            // Paragraphs are appended to whatever the boxes already hold, so
            // clearFinalWrittenWarning is what empties them.
            if (ContraventionWizard.ClassifiedContraventions[currentcontravention].Details != string.Empty)
            {
                this.rtbFinalWarningRecAction.Document.Blocks.Add(new Paragraph(new Run(ContraventionWizard.ClassifiedContraventions[currentcontravention].DetailStrings[0])));
                this.rtbFinalWarningRecConsequence.Document.Blocks.Add(new Paragraph(new Run(ContraventionWizard.ClassifiedContraventions[currentcontravention].DetailStrings[1])));
                this.rtbFinalWarningOtherComments.Document.Blocks.Add(new Paragraph(new Run(ContraventionWizard.ClassifiedContraventions[currentcontravention].DetailStrings[2])));
            }
        
        }

        /// <summary>
        /// Clears the notification date, the alleged offence, the suspension choice and all
        /// arrangement fields.
        /// </summary>
        private void clearDisciplinaryNotification()
        {
            this.txbDisciplinaryNotificationDate.Text = "";
            this.rtbAllegedOffence.Document = new System.Windows.Documents.FlowDocument();
            this.cboSuspend.SelectedIndex = -1;
            this.txbSuspensionDetails.Text = "";


            this.dtpArrDate.SelectedDate = null;
            this.txtArrTime.Text = "";
            this.txtArrPlace.Text = "";
            this.txtArrChairperson.Text = "";
            this.txtArrComplainant.Text = "";

        }
        /// <summary>
        /// Fills the disciplinary notification form from the current contravention and, if present,
        /// from the matching new enquiry.
        /// </summary>
        private void populateDisciplinaryNotification()
        {

            this.txbDisciplinaryNotificationDate.Text = ContraventionWizard.ClassifiedContraventions[currentcontravention].ContraventionDate;

            this.txbEnquiryEmployerDetails.Text = this.saveemployer.TradingName;

            this.txbEnquiryEmployeeDetails.Text = Session.CurrentEmployees[ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID.Value].FullName;

            this.txbDNProgress.Text = (currentcontravention + 1).ToString() + " of " + ContraventionWizard.ClassifiedContraventions.Count.ToString();

            // OffenceID must hold a value and must be a key of ContraventionWizard.Offences.
            this.txbDisciplinaryOffence.Text = ContraventionWizard.Offences[ContraventionWizard.ClassifiedContraventions[currentcontravention].OffenceID.Value].Description;
            // The net effect of these lines is a cleared date, no suspension choice and empty
            // arrangement fields before the enquiry check.
            dtpArrDate.SelectedDate = DateTime.Now;
            cboSuspend.SelectedIndex = -1;
            txbSuspensionDetails.Text = "";

            dtpArrDate.SelectedDate = null;
            txtArrTime.Text = "";
            txtArrPlace.Text = "";
            txtArrChairperson.Text = "";
            txtArrComplainant.Text = "";

            if (ContraventionWizard.NewEnquiries != null)
            {
                // Arrangement fields are filled only when NewEnquiries has an entry at
                // currentenquiry. That entry's EnquiryDate must then parse as a date.
                if (ContraventionWizard.NewEnquiries.Count > currentenquiry)
                {
                    Enquiry display = ContraventionWizard.NewEnquiries[currentenquiry];
                    dtpArrDate.SelectedDate = DateTime.Now;
                    dtpArrDate.SelectedDate = DateTime.Parse(display.EnquiryDate);
                    txtArrTime.Text = display.EnquiryTime;
                    txtArrPlace.Text = display.Place;
                    txtArrChairperson.Text = display.Chairperson;
                    txtArrComplainant.Text = display.Complainant;
                }
            }

            // The listed offence IDs show the suspension picker at index 0. Index 1 is chosen, and
            // the suspension details are filled, when the employee is already in
            // CurrentPrecautionarySuspensions. Every other offence hides the picker and clears its
            // selection.
            switch (ContraventionWizard.ClassifiedContraventions[currentcontravention].OffenceID)
            {
                case 4:
                case 15:
                case 20:
                case 22:
                case 28:
                case 31:
                case 42:
                    this.txbSuspended.Visibility = System.Windows.Visibility.Visible;
                    this.cboSuspend.Visibility = System.Windows.Visibility.Visible;
                    this.cboSuspend.SelectedIndex = 0;
                    this.txbSuspensionDetails.Visibility = System.Windows.Visibility.Visible;


                    if (Session.CurrentPrecautionarySuspensions != null &&
                        Session.CurrentPrecautionarySuspensions.ContainsKey(ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID.Value))
                    {
                        this.cboSuspend.SelectedIndex = 1;
                        populateSuspensionDetails();
                    }

                    break;
                default:
                    this.txbSuspended.Visibility = System.Windows.Visibility.Hidden;
                    this.cboSuspend.Visibility = System.Windows.Visibility.Hidden;
                    this.cboSuspend.SelectedIndex = -1;
                    this.txbSuspensionDetails.Visibility = System.Windows.Visibility.Hidden;
                    break;
            }
        }
        /// <summary>
        /// Target of a ChangeText delegate, so the category caption can be set through the
        /// dispatcher.
        /// </summary>
        private void txbCWSelectedCategorychange(string Text)
        {
            this.txbCWSelectedCategory.Text = Text;
        }
        /// <summary>
        /// Target of an AssignDelegate that shows the wizard's button through the dispatcher.
        /// </summary>
        private void enablecontraventionshow()
        {
            this.btnShowContraventionWizard.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Only the Completed state acts. The OffenceCategory, NewEnquiry and NewContravention
        /// states are accepted and ignored.
        /// </summary>
        private void ContraventionWizard_ContraventionWizardRequestCompleted(object sender, ContraventionRequestArgs e)
        {
            switch (e.RequestState)
            {
                case ContraRequestState.Completed:

                        // The category list is populated with 0, the caption reads "No Category
                        // Selected" and the wizard button is shown. All three are queued on the UI
                        // dispatcher instead of run inline.
                        this.stpCWOffences.Dispatcher.BeginInvoke(new AssignToListElementInteger(this.populateCategory), 0UL);
                        this.txbCWSelectedCategory.Dispatcher.BeginInvoke(new ChangeText(this.txbCWSelectedCategorychange), "No Category Selected");
                        this.btnShowContraventionWizard.Dispatcher.BeginInvoke(new AssignDelegate(this.enablecontraventionshow));
                    break;
                case ContraRequestState.OffenceCategory:
                    break;
                case ContraRequestState.NewEnquiry:
                    break;
                case ContraRequestState.NewContravention:
                    break;
                
            }

        }
        /// <summary>
        /// Starts the save chain for the current contravention.
        /// </summary>
        private void SaveContravention()
        {
            // Guards the index: with a Count of 2 and currentcontravention at 2, nothing is saved.
            if (currentcontravention < ContraventionWizard.ClassifiedContraventions.Count)
            {
                ContraventionWizard.Mode = mitedex.WizardMode.SaveAndDisplayDocument;
                ContraventionWizard_RequestCompleted(this, null);
            }
        }
        /// <summary>
        /// Builds and shows the document for the current contravention without saving, under the
        /// same index guard.
        /// </summary>
        private void DisplayContravention()
        {
            if (currentcontravention < ContraventionWizard.ClassifiedContraventions.Count)
            {
                ContraventionWizard.Mode = mitedex.WizardMode.CreateAndViewEditDocument;
                ContraventionWizard_RequestCompleted(this, null);
            }
        }
        /// <summary>
        /// Returns from the issue-document grid to the employee history grid.
        /// </summary>
        private void btnCloseIssueDocument_Click(object sender, RoutedEventArgs e)
        {
            this.grdIssueDocument.Visibility = Visibility.Hidden;
            this.grdEmployeeHistory.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Marks a contravention "Issued", taking its ID from the clicked button's name.
        /// </summary>
        private void btnIssueDocument_Click(object sender, RoutedEventArgs e)
        {
            Button btnSender = (Button)sender; 
            StringBuilder srtid = new StringBuilder();
            // Every character from index 15 on is taken as the ID. With a 15-character prefix
            // followed by "123", the ID is 123. A name of 15 or fewer characters gives an empty
            // string, and Convert.ToUInt64 then throws a FormatException, as it does for any
            // non-digit suffix.
            int start = 15;
            while (start < btnSender.Name.Length)
            {
                srtid.Append(btnSender.Name[start]);
                start++;
            }

            ulong id = Convert.ToUInt64(srtid.ToString());
            // An ID not in Session.CurrentContraventions is ignored and the grid stays open.
            if (Session.CurrentContraventions.ContainsKey(id))
            {
                // The cached Contravention itself becomes the saver, so its status changes in the
                // session cache before the save is sent.
                this.savecontravention = Session.CurrentContraventions[id];

                this.savecontravention.ContraventionStatus = "Issued";
                this.savecontravention.RequestCompleted +=new UploadStringCompletedEventHandler(savestatuscontravention_RequestCompleted);
                this.savecontravention.Save();
                // The grid is hidden as soon as the save starts. Its result arrives in
                // savestatuscontravention_RequestCompleted.
                this.grdIssueDocument.Visibility = Visibility.Hidden;
            }
        }
    }
}
