/*
 * Handles issuing, verifying and uploading documents for disciplinary records held in Session:
 * contraventions, precautionary suspensions and repudiations. Each row button carries its record
 * id as the tail of its Name. The first handler in each flow parses that id and builds a Yes/No
 * prompt whose accept button carries the same id under a new prefix. The accept handler sets a
 * status on the cached record in Session and saves it. Uploads pick a file, reuse or create a
 * Document through getDocument, and save it. When the save completes, every document for the
 * employer is reloaded and sorted into the six Session dictionaries that getDocument searches.
 */
using System;
using System.Text;
using System.Windows.Media;
using mitedex;
using System.Windows;
using System.Net;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Controls;


namespace VelmeRen
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : Window
    {
        /// <summary>
        /// event for issue document upon clicking on the issue button    
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnIssuedDocument_Click(object sender, RoutedEventArgs e)
        {
            // The history grid is hidden so the issue prompt can be shown in its place.
            grdEmployeeHistory.Visibility = Visibility.Collapsed;
            Button issuedbutton = (Button)sender;
            StringBuilder issueddate = new StringBuilder();

            // The first 18 characters of the button name are a fixed prefix, and everything after
            // them is the record id. For example, an 18-character prefix followed by "42" yields
            // "42". A name of 18 characters or fewer leaves the builder empty, and the conversion
            // below then throws.
            for (int i = 18; i < issuedbutton.Name.Length; i++)
            {
                issueddate.Append(issuedbutton.Name[i]);
            }

            // Two lookups run in turn: the id finds the contravention, and that contravention's
            // EmployeeID finds the employee. Either dictionary indexer throws if its key is
            // absent.
            Employee employee = Session.CurrentEmployees[Session.CurrentContraventions[(ulong)Convert.ToInt64(issueddate.ToString())].EmployeeID.Value];

            txbissuemessage.Text = "I " + Session.CurrentUser.FullName + " verify that I have issued the document to " + employee.FullName + " with employee number " + employee.EmployeeNumber + ".\n\nContinue?";
            // The panel is cleared so that buttons from an earlier prompt do not remain next to
            // the new Yes/No pair.
            stpIssueDocument.Children.Clear();

            System.Windows.Controls.Button issueaccept = new System.Windows.Controls.Button();
            System.Windows.Controls.Button issuedecline = new System.Windows.Controls.Button();

            issueaccept.Background = issuedecline.Background = Brushes.Transparent;
            issueaccept.Foreground = issuedecline.Foreground = Brushes.White;

            issueaccept.Margin = issuedecline.Margin = new Thickness(5, 0, 5, 0);
            issueaccept.Width = issuedecline.Width = 70;

            issueaccept.Content = "Yes";
            // The id travels to the confirm step inside the accept button's Name.
            // "btnacceptissue_" is 15 characters long, so a handler that reads this name must skip
            // 15 characters rather than 18.
            issueaccept.Name = "btnacceptissue_" + issueddate.ToString();
            issueaccept.Click += new RoutedEventHandler(btnIssueDocument_Click);
            issuedecline.Content = "No";
            issuedecline.Click += new RoutedEventHandler(btnCloseIssueDocument_Click);
            stpIssueDocument.Children.Add(issueaccept);
            stpIssueDocument.Children.Add(issuedecline);

            grdEmployeeHistory.Visibility = Visibility.Collapsed;
            grdIssueDocument.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Repudiation version of the issue prompt. It reads the record from
        /// Session.CurrentRepudiations and sends the accept click to
        /// btnIssueAcceptRepudiationDocument_Click.
        /// </summary>
        private void btnIssuedRepudiationDocument_Click(object sender, RoutedEventArgs e)
        {
            grdEmployeeHistory.Visibility = Visibility.Collapsed;
            Button issuedbutton = (Button)sender;
            StringBuilder issueddate = new StringBuilder();

            for (int i = 18; i < issuedbutton.Name.Length; i++)
            {
                issueddate.Append(issuedbutton.Name[i]);
            }

            // The lookup goes through CurrentRepudiations instead of CurrentContraventions. If the
            // id is missing there, or the employee is not loaded, the indexers throw.
            Employee employee = Session.CurrentEmployees[Session.CurrentRepudiations[(ulong)Convert.ToInt64(issueddate.ToString())].EmployeeID.Value];

            txbissuemessage.Text = "I " + Session.CurrentUser.FullName + " verify that I have issued the document to " + employee.FullName + " with employee number " + employee.EmployeeNumber + ".\n\nContinue?";
            stpIssueDocument.Children.Clear();

            System.Windows.Controls.Button issueaccept = new System.Windows.Controls.Button();
            System.Windows.Controls.Button issuedecline = new System.Windows.Controls.Button();

            issueaccept.Background = issuedecline.Background = Brushes.Transparent;
            issueaccept.Foreground = issuedecline.Foreground = Brushes.White;

            issueaccept.Margin = issuedecline.Margin = new Thickness(5, 0, 5, 0);
            issueaccept.Width = issuedecline.Width = 70;

            issueaccept.Content = "Yes";
            // Uses the same "btnacceptissue_" prefix as the other issue prompts, so
            // btnIssueAcceptRepudiationDocument_Click skips 15 characters. For example,
            // "btnacceptissue_42" becomes 42.
            issueaccept.Name = "btnacceptissue_" + issueddate.ToString();
            issueaccept.Click += new RoutedEventHandler(btnIssueAcceptRepudiationDocument_Click);
            issuedecline.Content = "No";
            issuedecline.Click += new RoutedEventHandler(btnCloseIssueDocument_Click);
            stpIssueDocument.Children.Add(issueaccept);
            stpIssueDocument.Children.Add(issuedecline);

            grdEmployeeHistory.Visibility = Visibility.Collapsed;
            grdIssueDocument.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Precautionary-suspension version of the issue prompt. It reads the record from
        /// Session.CurrentPrecautionarySuspensions and sends the accept click to
        /// btnIssuePrecautionaryDocument_Click.
        /// </summary>
        private void btnIssuedPrecautionaryDocument_Click(object sender, RoutedEventArgs e)
        {
            grdEmployeeHistory.Visibility = Visibility.Collapsed;
            Button issuedbutton = (Button)sender;
            StringBuilder issueddate = new StringBuilder();

            for (int i = 18; i < issuedbutton.Name.Length; i++)
            {
                issueddate.Append(issuedbutton.Name[i]);
            }

            Employee employee = Session.CurrentEmployees[Session.CurrentPrecautionarySuspensions[(ulong)Convert.ToInt64(issueddate.ToString())].EmployeeID.Value];

            txbissuemessage.Text = "I " + Session.CurrentUser.FullName + " verify that I have issued the document to " + employee.FullName + " with employee number " + employee.EmployeeNumber + ".\n\nContinue?";
            stpIssueDocument.Children.Clear();

            System.Windows.Controls.Button issueaccept = new System.Windows.Controls.Button();
            System.Windows.Controls.Button issuedecline = new System.Windows.Controls.Button();

            issueaccept.Background = issuedecline.Background = Brushes.Transparent;
            issueaccept.Foreground = issuedecline.Foreground = Brushes.White;

            issueaccept.Margin = issuedecline.Margin = new Thickness(5, 0, 5, 0);
            issueaccept.Width = issuedecline.Width = 70;

            issueaccept.Content = "Yes";
            issueaccept.Name = "btnacceptissue_" + issueddate.ToString();
            issueaccept.Click += new RoutedEventHandler(btnIssuePrecautionaryDocument_Click);
            issuedecline.Content = "No";
            issuedecline.Click += new RoutedEventHandler(btnCloseIssueDocument_Click);
            stpIssueDocument.Children.Add(issueaccept);
            stpIssueDocument.Children.Add(issuedecline);

            grdEmployeeHistory.Visibility = Visibility.Collapsed;
            grdIssueDocument.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Confirms that a repudiation was issued: it recovers the id from the accept button built
        /// by btnIssuedRepudiationDocument_Click and saves the new status.
        /// </summary>
        private void btnIssueAcceptRepudiationDocument_Click(object sender, RoutedEventArgs e)
        {
            grdEmployeeHistory.Visibility = Visibility.Collapsed;
            Button issuedbutton = (Button)sender;
            StringBuilder issueddate = new StringBuilder();

            // The offset is 15, the length of "btnacceptissue_". For example, "btnacceptissue_7"
            // gives "7".
            for (int i = 15; i < issuedbutton.Name.Length; i++)
            {
                issueddate.Append(issuedbutton.Name[i]);
            }
            ulong id = Convert.ToUInt64(issueddate.ToString());
            // If the id is not a current repudiation, nothing is saved and the issue prompt stays
            // open.
            if (Session.CurrentRepudiations.ContainsKey(id)) {
                // The status is changed on the cached object in Session, so the local copy reads
                // "Issued" before the server request completes.
                Session.CurrentRepudiations[id].RepStatus = "Issued";
                List<Repudiation> repudiations = new List<Repudiation> ();
                repudiations.Add(Session.CurrentRepudiations[id]);
                // Repudiation.Save takes a list, so a fresh saver instance is sent a one-element
                // list. Completion is reported to saverepudiationstatus_RequestCompleted.
                saverepudiation = new Repudiation();
                saverepudiation.RequestCompleted += new UploadStringCompletedEventHandler(saverepudiationstatus_RequestCompleted);
                saverepudiation.Save(repudiations);
                // The prompt closes as soon as the request has started, without waiting for the
                // save result.
                grdIssueDocument.Visibility = Visibility.Collapsed;
            }
           
        }

        /// <summary>
        /// event for issuedocument upon clicking on verify document button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnVerifyDocument_Click(object sender, RoutedEventArgs e)
        {
            // Opens the verification prompt for a contravention. The id comes from the row
            // button's name using the same 18-character offset as the issue buttons.
            System.Windows.Controls.Button verifybutton = (System.Windows.Controls.Button)sender;
            StringBuilder verifydate = new StringBuilder();

            for (int i = 18; i < verifybutton.Name.Length; i++)
            {
                verifydate.Append(verifybutton.Name[i]);
            }
            // The result is not read later. The conversion still throws before any prompt is built
            // if the suffix is not a number.
            ulong number = Convert.ToUInt64(verifydate.ToString());

            txbverimessage.Text = "I " + Session.CurrentUser.FullName + " hereby declare that the uploaded document agrees to the issued document. \n\nContinue Verification?";
            // NaN is WPF's automatic size, so the text block grows to fit the wrapped declaration
            // instead of keeping a fixed height.
            txbverimessage.Height = double.NaN;
            txbverimessage.TextWrapping = TextWrapping.Wrap;
            stpVerifyDocument.Children.Clear();

            System.Windows.Controls.Button verifyaccept = new System.Windows.Controls.Button();
            System.Windows.Controls.Button verifydecline = new System.Windows.Controls.Button();

            verifyaccept.Background = verifydecline.Background = Brushes.Transparent;
            verifyaccept.Foreground = verifydecline.Foreground = Brushes.White;

            verifyaccept.Content = "Yes";
            verifydecline.Content = "No";
            verifydecline.Click += new RoutedEventHandler(btnCloseVerifyDocument_Click);

            verifyaccept.Margin = verifydecline.Margin = new Thickness(5, 0, 5, 0);
            verifyaccept.Width = verifydecline.Width = 70;

            verifyaccept.Click += new RoutedEventHandler(btnAcceptVerify_Click);
            // "btnverifyacceptdocument_" is 24 characters long, which matches the offset used by
            // btnAcceptVerify_Click. For example, "btnverifyacceptdocument_42" becomes 42.
            verifyaccept.Name = "btnverifyacceptdocument_" + verifydate.ToString();
            stpVerifyDocument.Children.Add(verifyaccept);
            stpVerifyDocument.Children.Add(verifydecline);

            grdVerifywDocument.Visibility = Visibility.Visible;
            grdEmployeeHistory.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Precautionary-suspension version of the verification prompt. It differs only in sending
        /// the accept click to btnAcceptPrecautionVerify_Click.
        /// </summary>
        private void btnVerifyPrecautionDocument_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button verifybutton = (System.Windows.Controls.Button)sender;
            StringBuilder verifydate = new StringBuilder();

            for (int i = 18; i < verifybutton.Name.Length; i++)
            {
                verifydate.Append(verifybutton.Name[i]);
            }
            ulong number = Convert.ToUInt64(verifydate.ToString());

            txbverimessage.Text = "I " + Session.CurrentUser.FullName + " hereby declare that the uploaded document agrees to the issued document. \n\nContinue Verification?";
            txbverimessage.Height = double.NaN;
            txbverimessage.TextWrapping = TextWrapping.Wrap;
            stpVerifyDocument.Children.Clear();

            System.Windows.Controls.Button verifyaccept = new System.Windows.Controls.Button();
            System.Windows.Controls.Button verifydecline = new System.Windows.Controls.Button();

            verifyaccept.Background = verifydecline.Background = Brushes.Transparent;
            verifyaccept.Foreground = verifydecline.Foreground = Brushes.White;

            verifyaccept.Content = "Yes";
            verifydecline.Content = "No";
            verifydecline.Click += new RoutedEventHandler(btnCloseVerifyDocument_Click);

            verifyaccept.Margin = verifydecline.Margin = new Thickness(5, 0, 5, 0);
            verifyaccept.Width = verifydecline.Width = 70;

            // The 24-character prefix set on the next line is the one
            // btnAcceptPrecautionVerify_Click skips.
            verifyaccept.Click += new RoutedEventHandler(btnAcceptPrecautionVerify_Click);
            verifyaccept.Name = "btnverifyacceptdocument_" + verifydate.ToString();
            stpVerifyDocument.Children.Add(verifyaccept);
            stpVerifyDocument.Children.Add(verifydecline);

            grdVerifywDocument.Visibility = Visibility.Visible;
            grdEmployeeHistory.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Repudiation version of the verification prompt. It differs only in sending the accept
        /// click to btnAcceptRepudiationVerify_Click.
        /// </summary>
        private void btnVerifyRepudiationDocument_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button verifybutton = (System.Windows.Controls.Button)sender;
            StringBuilder verifydate = new StringBuilder();

            for (int i = 18; i < verifybutton.Name.Length; i++)
            {
                verifydate.Append(verifybutton.Name[i]);
            }
            ulong number = Convert.ToUInt64(verifydate.ToString());

            txbverimessage.Text = "I " + Session.CurrentUser.FullName + " hereby declare that the uploaded document agrees to the issued document. \n\nContinue Verification?";
            txbverimessage.Height = double.NaN;
            txbverimessage.TextWrapping = TextWrapping.Wrap;
            stpVerifyDocument.Children.Clear();

            System.Windows.Controls.Button verifyaccept = new System.Windows.Controls.Button();
            System.Windows.Controls.Button verifydecline = new System.Windows.Controls.Button();

            verifyaccept.Background = verifydecline.Background = Brushes.Transparent;
            verifyaccept.Foreground = verifydecline.Foreground = Brushes.White;

            verifyaccept.Content = "Yes";
            verifydecline.Content = "No";
            verifydecline.Click += new RoutedEventHandler(btnCloseVerifyDocument_Click);

            verifyaccept.Margin = verifydecline.Margin = new Thickness(5, 0, 5, 0);
            verifyaccept.Width = verifydecline.Width = 70;

            // The 24-character prefix set on the next line is the one
            // btnAcceptRepudiationVerify_Click skips.
            verifyaccept.Click += new RoutedEventHandler(btnAcceptRepudiationVerify_Click);
            verifyaccept.Name = "btnverifyacceptdocument_" + verifydate.ToString();
            stpVerifyDocument.Children.Add(verifyaccept);
            stpVerifyDocument.Children.Add(verifydecline);

            grdVerifywDocument.Visibility = Visibility.Visible;
            grdEmployeeHistory.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// event is used to verify if document was uploaded correctly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAcceptVerify_Click(object sender, RoutedEventArgs e)
        {
            StringBuilder id = new StringBuilder();
            Button accept = (Button)sender;
            // Skips the 24 characters of "btnverifyacceptdocument_" to recover the id placed there
            // by btnVerifyDocument_Click.
            for (int i = 24; i < accept.Name.Length; i++)
            {
                id.Append(accept.Name[i]);

            }
            ulong Linevalue = Convert.ToUInt64(id.ToString());
            // An id that is not a current contravention leaves everything unchanged, and the
            // verify prompt stays visible.
            if (Session.CurrentContraventions.ContainsKey(Linevalue))
            {
                // savecontravention refers to the cached contravention itself, so the status
                // change below is also visible through Session.CurrentContraventions.
                savecontravention = Session.CurrentContraventions[Linevalue];
                savecontravention.ContraventionStatus = "Verified";
                // The handler is attached to the cached record each time this runs. That object is
                // then saved on its own, unlike repudiations, which go through a list.
                savecontravention.RequestCompleted += new UploadStringCompletedEventHandler(savestatuscontravention_RequestCompleted);
                savecontravention.Save();
                grdVerifywDocument.Visibility = Visibility.Collapsed;
                // The history view is redrawn straight away with null arguments. This happens
                // before the save request has reported back.
                btnDisciplinaryHistory_Click(null, null);
            }

        }

        /// <summary>
        /// event for precautionarysuspension when accepting verified documents uploaded by the employee on the view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAcceptPrecautionVerify_Click(object sender, RoutedEventArgs e)
        {
            StringBuilder id = new StringBuilder();
            Button accept = (Button)sender;
            // Skips 24 characters, the length of "btnverifyacceptdocument_", to recover the
            // suspension id.
            for (int i = 24; i < accept.Name.Length; i++)
            {
                id.Append(accept.Name[i]);
            }
            ulong Linevalue = Convert.ToUInt64(id.ToString());
            if (Session.CurrentPrecautionarySuspensions.ContainsKey(Linevalue))
            {
                // Works on the cached suspension object, so Session reflects "Verified"
                // immediately.
                saveprecautionary = Session.CurrentPrecautionarySuspensions[Linevalue];
                saveprecautionary.Status = "Verified";
                saveprecautionary.RequestCompleted += new UploadStringCompletedEventHandler(saveprecautionarystatus_RequestCompleted);
                saveprecautionary.Save();
                grdVerifywDocument.Visibility = Visibility.Collapsed;
                btnDisciplinaryHistory_Click(null, null);
            }
            
        }

        /// <summary>
        /// event for repudiation when accepting verified documents uploaded by the employee on the view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAcceptRepudiationVerify_Click(object sender, RoutedEventArgs e)
        {
            StringBuilder id = new StringBuilder();
            Button accept = (Button)sender;
            // Skips 24 characters, the length of "btnverifyacceptdocument_", to recover the
            // repudiation id.
            for (int i = 24; i < accept.Name.Length; i++)
            {
                id.Append(accept.Name[i]);
            }
            ulong Linevalue = Convert.ToUInt64(id.ToString());
            if ( Session.CurrentRepudiations.ContainsKey(Linevalue))
            {
                // Repudiations are saved through a fresh Repudiation instance that receives a
                // list. The status is set on the cached record before it is added to that list.
                saverepudiation = new Repudiation ();
                List<Repudiation> repud = new List<Repudiation>();
                Session.CurrentRepudiations[Linevalue].RepStatus = "Verified";
                repud.Add(Session.CurrentRepudiations[Linevalue]);
                saverepudiation.RequestCompleted += new UploadStringCompletedEventHandler(saverepudiationstatus_RequestCompleted);
                saverepudiation.Save(repud);
                grdVerifywDocument.Visibility = Visibility.Collapsed;
                // Redraws the history right away, before the save completes.
                btnDisciplinaryHistory_Click(null, null);
            }
            
        }
     
        /// <summary>
        /// event to populate from memory the downloads from online service()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void getdocument_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // All six caches are replaced with empty dictionaries before filling, so documents
            // from the previous load do not remain.
            Session.CurrentContraventionDocuments = new Dictionary<ulong, Document>();
            Session.CurrentEnquiryDocuments = new Dictionary<ulong, Document>();
            Session.CurrentPrecautionaryDocuments = new Dictionary<ulong, Document>();
            Session.CurrentSuspensionDocuments = new Dictionary<ulong, Document>();
            Session.CurrentRepudiationDocuments = new Dictionary<ulong, Document>();
            Session.CurrentTerminationDocuments = new Dictionary<ulong, Document>();
            // Reads the results from the getdocument field set up in
            // savedocument_RequestCompleted, not from sender or e.
            foreach (Document doc in getdocument.Documents)
            {
                // ReferenceType selects the cache: 1 contravention, 2 enquiry, 3 precautionary, 4
                // suspension, 5 repudiation, 6 termination. Any other value is not stored
                // anywhere. The entries are keyed by DocumentID, so a repeated DocumentID makes
                // Add throw.
                switch (doc.ReferenceType)
                {
                    case 1:
                        Session.CurrentContraventionDocuments.Add((ulong)doc.DocumentID, doc);
                        break;
                    case 2:
                        Session.CurrentEnquiryDocuments.Add((ulong)doc.DocumentID, doc);
                        break;
                    case 3:
                        Session.CurrentPrecautionaryDocuments.Add((ulong)doc.DocumentID, doc);
                        break;
                    case 4:
                        Session.CurrentSuspensionDocuments.Add((ulong)doc.DocumentID, doc);
                        break;
                    case 5:
                        Session.CurrentRepudiationDocuments.Add((ulong)doc.DocumentID, doc);
                        break;
                    case 6:
                        Session.CurrentTerminationDocuments.Add((ulong)doc.DocumentID, doc);
                        break;
                   
                }
            }
        }
        /// <summary>
        /// event to populate when downloads where successful(contraventionlinks)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void getcontraventiondocumentlink_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Rebuilds the contravention link cache from scratch, keyed by LinkID. A repeated
            // LinkID makes Add throw.
            Session.ContraventionLinks = new Dictionary<ulong, ContraventionDocumentLink>();
            foreach (ContraventionDocumentLink link in getcontraventiondocumentlink.ContraventionDocumentLinks)
            {
                Session.ContraventionLinks.Add((ulong)link.LinkID, link);
            }
        }

        /// <summary>
        /// event for uploading documents on the system for record keeping
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void btnUploadDocument_Click(object sender, RoutedEventArgs e)
        {
            // Uploads a file for a contravention. The id comes from the button name after 18
            // characters.
            System.Windows.Controls.Button upbutton = (System.Windows.Controls.Button)sender;
            StringBuilder update = new StringBuilder();

            for (int i = 18; i < upbutton.Name.Length; i++)
            {
                update.Append(upbutton.Name[i]);
            }

            OpenFileDialog dialog = new OpenFileDialog();
            // The id is parsed before the dialog opens, so a bad name throws without showing the
            // dialog.
            ulong id = Convert.ToUInt64(update.ToString());
            dialog.ShowDialog();
            // FileName stays empty when the user cancels the dialog, and in that case nothing is
            // uploaded.
            if (dialog.FileName != "")
            {
                // This new instance is replaced below by the result of getDocument.
                savedocument = new Document();

                // This throws if id is not a current contravention. If an enquiry is linked to it,
                // the file is stored against that enquiry (type 2) rather than against the
                // contravention (type 1).
                Session.CurrentEnquiry = null;
                getCurrentEnquiry(Session.CurrentContraventions[id]);

                if (Session.CurrentEnquiry != null)
                {
                    // getDocument returns the cached Document for the enquiry if there is one, so
                    // the upload goes through that object. Otherwise it returns a new Document.
                    savedocument = getDocument((ulong)Session.CurrentEnquiry.EnquiryID, 2);
                    savedocument.Reference = Session.CurrentEnquiry.EnquiryID;
                    savedocument.ReferenceType = 2;
                }
                else
                {
                    savedocument = getDocument(id, 1);
                    savedocument.Reference = id;
                    savedocument.ReferenceType = 1;
                }
                // Opens the progress window before the upload starts.
                // savedocument_RequestCompleted later changes its text and starts the close timer.
                this.initSaveWindow("Uploading Document...", false);

                // The employer and employee ids come from the saveemployer and saveemployee
                // fields, not from the contravention or enquiry record.
                savedocument.EmployerID = saveemployer.EmployerID;
                savedocument.EmployeeID = saveemployee.EmployeeID;
                // Request completion triggers the document reload. File-upload completion goes to
                // an empty handler.
                savedocument.RequestCompleted += new UploadStringCompletedEventHandler(savedocument_RequestCompleted);
                savedocument.UploadCompleted += new UploadFileCompletedEventHandler(savedocument_UploadCompleted);
                savedocument.Save(dialog.FileName);
            }
        }
        /// <summary>
        /// event to use when uploading documents for precautionary suspension
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUploadPrecautionDocument_Click(object sender, RoutedEventArgs e)
        {
            // Uploads a file for a precautionary suspension, using the same 18-character name
            // offset.
            System.Windows.Controls.Button upbutton = (System.Windows.Controls.Button)sender;
            StringBuilder update = new StringBuilder();

            for (int i = 18; i < upbutton.Name.Length; i++)
            {
                update.Append(upbutton.Name[i]);
            }

            OpenFileDialog dialog = new OpenFileDialog();
            ulong id = Convert.ToUInt64(update.ToString());
            dialog.ShowDialog();
            if (dialog.FileName != "")
            {
                savedocument = new Document();

                // If the id is not a current suspension, the blank Document created above is still
                // uploaded, with no Reference or ReferenceType set.
                if (Session.CurrentPrecautionarySuspensions.ContainsKey(id))
                {
                    // Looks for a cached precautionary document (type 3) with this reference and
                    // reuses it if one is found.
                    savedocument = getDocument(id, 3);
                    savedocument.Reference = id;
                    savedocument.ReferenceType = 3;


                }
                this.initSaveWindow("Uploading Document...", false);

                savedocument.EmployerID = saveemployer.EmployerID;
                savedocument.EmployeeID = saveemployee.EmployeeID;
                savedocument.RequestCompleted += new UploadStringCompletedEventHandler(savedocument_RequestCompleted);
                savedocument.UploadCompleted += new UploadFileCompletedEventHandler(savedocument_UploadCompleted);
                savedocument.Save(dialog.FileName);
            }
        }

        /// <summary>
        /// Uploads a file for a repudiation, using the same 18-character name offset.
        /// </summary>
        private void btnUploadRepudiationDocument_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button upbutton = (System.Windows.Controls.Button)sender;
            StringBuilder update = new StringBuilder();

            for (int i = 18; i < upbutton.Name.Length; i++)
            {
                update.Append(upbutton.Name[i]);
            }

            OpenFileDialog dialog = new OpenFileDialog();
            ulong id = Convert.ToUInt64(update.ToString());
            dialog.ShowDialog();
            if (dialog.FileName != "")
            {
                savedocument = new Document();

                // If the id is not a current repudiation, the blank Document is still uploaded,
                // with no Reference or ReferenceType set.
                if (Session.CurrentRepudiations.ContainsKey(id))
                {
                    // Looks for a cached repudiation document (type 5) with this reference and
                    // reuses it if one is found.
                    savedocument = getDocument(id, 5);
                    savedocument.Reference = id;
                    savedocument.ReferenceType = 5;


                }
                this.initSaveWindow("Uploading Document...", false);

                savedocument.EmployerID = saveemployer.EmployerID;
                savedocument.EmployeeID = saveemployee.EmployeeID;
                savedocument.RequestCompleted += new UploadStringCompletedEventHandler(savedocument_RequestCompleted);
                savedocument.UploadCompleted += new UploadFileCompletedEventHandler(savedocument_UploadCompleted);
                savedocument.Save(dialog.FileName);
            }
        }
        private void savecontraventiondocumentlinkd_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
        }
        /// <summary>
        /// Subscribed to file-upload completion in the three upload handlers. Its body is empty, so
        /// the follow-up work runs in savedocument_RequestCompleted.
        /// </summary>
        private void savedocument_UploadCompleted(object sender, UploadFileCompletedEventArgs e)
        {
        }
        /// <summary>
        /// event for saving document after services succesfully completed upload
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void savedocument_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            Document doc = (Document)sender;

            // Starts a fresh query for every document of the current employer.
            // getdocument_RequestCompleted then rebuilds the six caches, so getDocument sees the
            // new upload.
            getdocument = new Document(null, null, Session.CurrentEmployer.EmployerID);
            getdocument.RequestCompleted += new UploadStringCompletedEventHandler(getdocument_RequestCompleted);
            getdocument.Select();

            // The text is changed through the text block's Dispatcher, so the update runs on the
            // thread that owns that control.
            txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(changeSaveWindowDescription), new object[] { "Document Uploaded." });
            // Starts saveclosetimer after the message is queued, leaving the "Document Uploaded."
            // text on screen.
            saveclosetimer.Start();
        }
        /// <summary>
        /// finds the stored document for a reference, or returns a new one
        /// </summary>
        /// <param name="Reference"></param>
        /// <param name="ReferenceType"></param>
        /// <returns></returns>
        private Document getDocument(ulong Reference, int ReferenceType)
        {
            // This new Document is returned when nothing matches, or when ReferenceType is outside
            // 1 to 6.
            Document returndoc = new Document();
            // ReferenceType uses the same numbering as getdocument_RequestCompleted. Each case
            // scans its dictionary by the document's Reference field, not by the DocumentID key,
            // so the search is linear. For example, getDocument(42, 5) returns the first
            // repudiation document whose Reference is 42.
            switch (ReferenceType)
            {
                case 1:
                    foreach (KeyValuePair<ulong, Document> doc in Session.CurrentContraventionDocuments)
                    {

                        if (doc.Value.Reference == Reference)
                        {
                            returndoc = doc.Value;
                            // This break leaves only the foreach. The break after the loop then
                            // leaves the switch, so the first match is the one kept.
                            break;
                        }
                    }
                    break;
                case 2:

                    foreach (KeyValuePair<ulong, Document> doc in Session.CurrentEnquiryDocuments)
                    {
                        if (doc.Value.Reference == Reference)
                        {
                            returndoc = doc.Value;
                            break;
                        }
                    }
                    break;
                case 3:
                    foreach (KeyValuePair<ulong, Document> doc in Session.CurrentPrecautionaryDocuments)
                    {

                        if (doc.Value.Reference == Reference)
                        {
                            returndoc = doc.Value;
                            break;
                        }
                    }
                    break;
                case 4:
                    foreach (KeyValuePair<ulong, Document> doc in Session.CurrentSuspensionDocuments)
                    {

                        if (doc.Value.Reference == Reference)
                        {
                            returndoc = doc.Value;
                            break;
                        }
                    }
                    break;
                case 5:
                    foreach (KeyValuePair<ulong, Document> doc in Session.CurrentRepudiationDocuments)
                    {

                        if (doc.Value.Reference == Reference)
                        {
                            returndoc = doc.Value;
                            break;
                        }
                    }
                    break;
                case 6:
                    foreach (KeyValuePair<ulong, Document> doc in Session.CurrentTerminationDocuments)
                    {

                        if (doc.Value.Reference == Reference)
                        {
                            returndoc = doc.Value;
                            break;
                        }
                    }
                    break;

            }
            return returndoc;
        }


    }
}
