/*
 * Shows an employee's disciplinary documents and loads the history data behind that screen. Each
 * history button carries a record ID in its name. The handlers look that record up in the
 * mitedex.Session dictionaries and ask getDocument for a stored document of a given kind. If one
 * exists, pdfViewDocument is pointed at its server URL. Otherwise a createTempDoc overload builds
 * a local PDF through PDFSharp, and its Saved event navigates the viewer to the new file.
 * btnDisciplinaryHistory_Click starts the record requests, and their completion handlers refill
 * the session dictionaries, some of them in a fixed chain.
 */
#pragma warning disable 1591

namespace VelmeRen {
    
    
    /// <summary>
    /// Main
    /// </summary>
    public partial class Main : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Opens the document for one contravention. The stored document of the linked enquiry is
        /// shown first, then the contravention's own, and a local PDF is generated when neither is
        /// on file.
        /// </summary>
        private void btnViewDocument_Click(object sender, System.Windows.RoutedEventArgs e) {
            System.Windows.Controls.Button b = ((System.Windows.Controls.Button)(sender));
            System.Text.StringBuilder c = new System.Text.StringBuilder();
            // The record ID is everything from index 16 of the button name onward. For example, a
            // 16-character prefix followed by "42" gives id 42. A shorter name leaves an empty
            // string, and any non-digit remainder also makes Convert.ToUInt64 throw a
            // FormatException.
            for (int i = 16; i < b.Name.Length; i++) {
                c.Append(b.Name[i]);
            }
            ulong id = System.Convert.ToUInt64(c.ToString());
            // The ID is used directly as a key of CurrentContraventions, so the button must belong
            // to a contravention loaded for the current employee.
            mitedex.Enquiry en = this.getCurrentLinkEnquiry(mitedex.Session.CurrentContraventions[id]);
            string doc = "";
            // A contravention linked to an enquiry shows the enquiry's document, looked up by the
            // EnquiryID with kind 2, as the upload files it. Only an unlinked contravention falls
            // back to its own document, kind 1.
            if (en.EnquiryID.HasValue) {
                mitedex.DataConnection con = new mitedex.DataConnection();
                mitedex.Document document = this.getDocument(en.EnquiryID.Value, 2);
                // The stored file name is DocumentID, an underscore, Version, then Extension. For
                // example, DocumentID 17, Version 3 and ".pdf" give "17_3.pdf". A null DocumentID
                // yields "", which the next check reads as "nothing stored".
                doc = ((document.DocumentID == null) ? "" : string.Concat(document.DocumentID, "_", document.Version, document.Extension));
                if ((doc == "")) {
                    // With no stored enquiry document, the letter is generated locally from the
                    // contravention. For penalty level 4, createTempDoc builds it from the linked
                    // enquiry.
                    this.createTempDoc(mitedex.Session.CurrentContraventions[id]);
                }
                else {
                    this.pdfViewDocument.Height = this.getPDFViewerHeight(80);
                    // Server.Connection is concatenated without a separator, so it must end with
                    // "/" for "Document/" to form its own path segment.
                    this.pdfViewDocument.Source = new System.Uri(((string)(string.Concat(mitedex.Server.Connection, "Document/", doc))));
                    // Hiding the history grid and showing the document grid is the same swap that
                    // btnCloseViewDocument_Click reverses.
                    this.grdEmployeeHistory.Visibility = System.Windows.Visibility.Hidden;
                    this.grdViewDocument.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else {
                // An unlinked contravention without a ContraventionID has no key to look up, so
                // the click does nothing.
                if (mitedex.Session.CurrentContraventions[id].ContraventionID.HasValue) {
                    mitedex.DataConnection con = new mitedex.DataConnection();
                    mitedex.Document document = this.getDocument(mitedex.Session.CurrentContraventions[id].ContraventionID.Value, 1);
                    doc = ((document.DocumentID == null) ? "" : string.Concat(document.DocumentID, "_", document.Version, document.Extension));
                    if ((doc == "")) {
                        this.createTempDoc(mitedex.Session.CurrentContraventions[id], false);
                    }
                    else {
                        this.pdfViewDocument.Height = this.getPDFViewerHeight(80);
                        this.pdfViewDocument.Source = new System.Uri(((string)(string.Concat(mitedex.Server.Connection, "Document/", doc))));
                        this.grdEmployeeHistory.Visibility = System.Windows.Visibility.Hidden;
                        this.grdViewDocument.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
        }
        
        /// <summary>
        /// The button ID here is a PrecautionID. The handler prefers the full suspension's document
        /// (kind 4) when one follows from the precautionary suspension, and otherwise uses the
        /// precautionary suspension's own document (kind 3).
        /// </summary>
        private void btnViewSuspensionDocument_Click(object sender, System.Windows.RoutedEventArgs e) {
            System.Windows.Controls.Button b = ((System.Windows.Controls.Button)(sender));
            System.Text.StringBuilder c = new System.Text.StringBuilder();
            for (int i = 16; i < b.Name.Length; i++) {
                c.Append(b.Name[i]);
            }
            ulong id = System.Convert.ToUInt64(c.ToString());
            mitedex.PrecautionarySuspension pd = new mitedex.PrecautionarySuspension();
            mitedex.Suspension s = new mitedex.Suspension();
            // Follows the chain: precautionary suspension, then its contravention, then
            // CurrentContraventionSuspensionLink, then the suspension. If any step misses, s stays
            // the freshly constructed Suspension, and the kind 4 or kind 3 choice below rests on
            // that object's SuspendID. A precautionary suspension found here must carry a
            // ContraventionID, because .Value is read unchecked.
            if (mitedex.Session.CurrentPrecautionarySuspensions.ContainsKey(id)) {
                pd = mitedex.Session.CurrentPrecautionarySuspensions[id];
                if (mitedex.Session.CurrentContraventions.ContainsKey(pd.ContraventionID.Value)) {
                    // The link dictionary is only created by
                    // getcurrentsuspension_RequestCompleted, so it can still be null before that
                    // response arrives.
                    if ((mitedex.Session.CurrentContraventionSuspensionLink != null)) {
                        if (mitedex.Session.CurrentContraventionSuspensionLink.ContainsKey(pd.ContraventionID.Value)) {
                            if (mitedex.Session.CurrentSuspensions.ContainsKey(mitedex.Session.CurrentContraventionSuspensionLink[pd.ContraventionID.Value])) {
                                s = mitedex.Session.CurrentSuspensions[mitedex.Session.CurrentContraventionSuspensionLink[pd.ContraventionID.Value]];
                            }
                        }
                    }
                }
            }
            string doc = "";
            if (s.SuspendID.HasValue) {
                mitedex.DataConnection con = new mitedex.DataConnection();
                mitedex.Document document = this.getDocument(s.SuspendID.Value, 4);
                doc = ((document.DocumentID == null) ? "" : string.Concat(document.DocumentID, "_", document.Version, document.Extension));
                if ((doc == "")) {
                    // This is the same object held in s, fetched again by its SuspendID.
                    this.createTempDoc(mitedex.Session.CurrentSuspensions[s.SuspendID.Value]);
                }
                else {
                    this.pdfViewDocument.Height = this.getPDFViewerHeight(80);
                    this.pdfViewDocument.Source = new System.Uri(((string)(string.Concat(mitedex.Server.Connection, "Document/", doc))));
                    this.grdEmployeeHistory.Visibility = System.Windows.Visibility.Hidden;
                    this.grdViewDocument.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else {
                // Reached when no full suspension was found. Nothing happens when the
                // precautionary record has no PrecautionID either.
                if (pd.PrecautionID.HasValue) {
                    mitedex.DataConnection con = new mitedex.DataConnection();
                    mitedex.Document document = this.getDocument(pd.PrecautionID.Value, 3);
                    doc = ((document.DocumentID == null) ? "" : string.Concat(document.DocumentID, "_", document.Version, document.Extension));
                    if ((doc == "")) {
                        // The precautionary letter also needs the contravention it belongs to,
                        // which that overload reads from CurrentContraventions.
                        this.createTempDoc(pd);
                    }
                    else {
                        this.pdfViewDocument.Height = this.getPDFViewerHeight(80);
                        this.pdfViewDocument.Source = new System.Uri(((string)(string.Concat(mitedex.Server.Connection, "Document/", doc))));
                        this.grdEmployeeHistory.Visibility = System.Windows.Visibility.Hidden;
                        this.grdViewDocument.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
        }
        
        /// <summary>
        /// The button ID here is a SuspendID itself. An ID that is not in CurrentSuspensions leaves
        /// the click without effect.
        /// </summary>
        private void btnViewOutcomeSuspensionDocument_Click(object sender, System.Windows.RoutedEventArgs e) {
            System.Windows.Controls.Button b = ((System.Windows.Controls.Button)(sender));
            System.Text.StringBuilder c = new System.Text.StringBuilder();
            for (int i = 16; i < b.Name.Length; i++) {
                c.Append(b.Name[i]);
            }
            ulong id = System.Convert.ToUInt64(c.ToString());
            mitedex.Suspension s = new mitedex.Suspension();
            string doc = "";
            if (mitedex.Session.CurrentSuspensions.ContainsKey(id)) {
                s = mitedex.Session.CurrentSuspensions[id];
                mitedex.DataConnection con = new mitedex.DataConnection();
                // Uses kind 4 with the same SuspendID as the precautionary path above, so both
                // buttons reach the same stored document for a suspension.
                mitedex.Document document = this.getDocument(id, 4);
                doc = ((document.DocumentID == null) ? "" : string.Concat(document.DocumentID, "_", document.Version, document.Extension));
                if ((doc == "")) {
                    this.createTempDoc(mitedex.Session.CurrentSuspensions[id]);
                }
                else {
                    this.pdfViewDocument.Height = this.getPDFViewerHeight(80);
                    this.pdfViewDocument.Source = new System.Uri(((string)(string.Concat(mitedex.Server.Connection, "Document/", doc))));
                    this.grdEmployeeHistory.Visibility = System.Windows.Visibility.Hidden;
                    this.grdViewDocument.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }
        
        /// <summary>
        /// Repudiation documents are stored as kind 5 under the RepudiationID. An unknown ID does
        /// nothing.
        /// </summary>
        private void btnViewOutcomeRepudiationDocument_Click(object sender, System.Windows.RoutedEventArgs e) {
            System.Windows.Controls.Button b = ((System.Windows.Controls.Button)(sender));
            System.Text.StringBuilder c = new System.Text.StringBuilder();
            for (int i = 16; i < b.Name.Length; i++) {
                c.Append(b.Name[i]);
            }
            ulong id = System.Convert.ToUInt64(c.ToString());
            mitedex.Repudiation s = new mitedex.Repudiation();
            string doc = "";
            if (mitedex.Session.CurrentRepudiations.ContainsKey(id)) {
                s = mitedex.Session.CurrentRepudiations[id];
                mitedex.DataConnection con = new mitedex.DataConnection();
                mitedex.Document document = this.getDocument(id, 5);
                doc = ((document.DocumentID == null) ? "" : string.Concat(document.DocumentID, "_", document.Version, document.Extension));
                if ((doc == "")) {
                    // With no stored document, the repudiation creates its own PDF. Unlike the
                    // other handlers, this branch does not switch the grids itself.
                    mitedex.Session.CurrentRepudiations[id].CreatePDF();
                }
                else {
                    this.pdfViewDocument.Height = this.getPDFViewerHeight(80);
                    this.pdfViewDocument.Source = new System.Uri(((string)(string.Concat(mitedex.Server.Connection, "Document/", doc))));
                    this.grdEmployeeHistory.Visibility = System.Windows.Visibility.Hidden;
                    this.grdViewDocument.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }
        
        /// <summary>
        /// The document view is only refreshed for the wizard's letters (CreateAndViewEditDocument).
        /// </summary>
        private void PDFSharp_Saved(object sender, System.EventArgs e) {
            // The document view is repopulated with false only in this wizard mode. Saves in other
            // modes leave it untouched.
            if ((mitedex.ContraventionWizard.Mode == mitedex.WizardMode.CreateAndViewEditDocument)) {
                this.populateDocumentView(false);
            }
        }
        
        /// <summary>
        /// Builds a suspension letter as a temporary PDF. The viewer is updated later, when
        /// PDFSharp raises Saved and PDFSharp_Saved_Temp navigates to filepath.
        /// </summary>
        private void createTempDoc(mitedex.Suspension Suspension) {
            string logoPath = "";
            // The logo bytes are cached as a file named ImageID, "_temp" and Extension in the
            // temporary images folder. Without a current logo, an empty logoPath is passed on.
            if ((mitedex.Session.CurrentLogo != null)) {
                logoPath = System.IO.Path.Combine(new mitedex.DataConnection().temporaryimages, string.Concat(mitedex.Session.CurrentLogo.ImageID, "_temp", mitedex.Session.CurrentLogo.Extension));
                System.IO.MemoryStream ms = new System.IO.MemoryStream(mitedex.Session.CurrentLogoBytes);
                System.IO.FileStream fs;
                // An existing file is opened read-only and closed without being read or written.
                // This means the first copy written for an ImageID and extension is the one that
                // stays.
                if (System.IO.File.Exists(logoPath)) {
                    fs = new System.IO.FileStream(logoPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                }
                else {
                    fs = new System.IO.FileStream(logoPath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    ms.WriteTo(fs);
                }
                fs.Close();
                ms.Close();
            }
            // The suspension must carry an EmployeeID whose employee is loaded in
            // CurrentEmployees, or the indexer throws.
            mitedex.Employee emp = mitedex.Session.CurrentEmployees[Suspension.EmployeeID.Value];
            // The file is named surname, underscore, SuspendID. For example, SuspendID 12 gives
            // "Surname_12.pdf" in the temporary documents folder. A later call for the same record
            // reuses the same path.
            PDFSharp.filepath = System.IO.Path.Combine(new mitedex.DataConnection().temporarydocumt, ((string)(string.Concat(emp.Surname, "_", Suspension.SuspendID, ".pdf"))));
            PDFSharp.fontS = this.Font;
            // Removing the handler before adding it keeps exactly one subscription however many
            // letters are generated. Removing a handler that was never added is a no-op.
            PDFSharp.Saved -= new System.EventHandler(this.PDFSharp_Saved_Temp);
            PDFSharp.Saved += new System.EventHandler(this.PDFSharp_Saved_Temp);
            mitedex.Department dpt = new mitedex.Department();
            if ((mitedex.Session.CurrentDepartments != null)) {
                // When departments are loaded, the employee must carry a DepartmentID, because
                // .Value is read unchecked.
                if (mitedex.Session.CurrentDepartments.ContainsKey(mitedex.Session.CurrentEmployees[Suspension.EmployeeID.Value].DepartmentID.Value)) {
                    dpt = mitedex.Session.CurrentDepartments[mitedex.Session.CurrentEmployees[Suspension.EmployeeID.Value].DepartmentID.Value];
                }
            }
            PDFSharp.CreateSuspension(this.saveemployer, this.saveemployeraddress, this.saveemployercontact, logoPath, mitedex.Session.CurrentEmployees[Suspension.EmployeeID.Value], Suspension);
        }
        
        /// <summary>
        /// Builds a precautionary suspension letter the same way as the suspension overload, naming
        /// the file after the PrecautionID instead.
        /// </summary>
        private void createTempDoc(mitedex.PrecautionarySuspension PrecautionarySuspension) {
            string logoPath = "";
            if ((mitedex.Session.CurrentLogo != null)) {
                logoPath = System.IO.Path.Combine(new mitedex.DataConnection().temporaryimages, string.Concat(mitedex.Session.CurrentLogo.ImageID, "_temp", mitedex.Session.CurrentLogo.Extension));
                System.IO.MemoryStream ms = new System.IO.MemoryStream(mitedex.Session.CurrentLogoBytes);
                System.IO.FileStream fs;
                if (System.IO.File.Exists(logoPath)) {
                    fs = new System.IO.FileStream(logoPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                }
                else {
                    fs = new System.IO.FileStream(logoPath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    ms.WriteTo(fs);
                }
                fs.Close();
                ms.Close();
            }
            mitedex.Employee emp = mitedex.Session.CurrentEmployees[PrecautionarySuspension.EmployeeID.Value];
            PDFSharp.filepath = System.IO.Path.Combine(new mitedex.DataConnection().temporarydocumt, ((string)(string.Concat(emp.Surname, "_", PrecautionarySuspension.PrecautionID, ".pdf"))));
            PDFSharp.fontS = this.Font;
            PDFSharp.Saved -= new System.EventHandler(this.PDFSharp_Saved_Temp);
            PDFSharp.Saved += new System.EventHandler(this.PDFSharp_Saved_Temp);
            mitedex.Department dpt = new mitedex.Department();
            if ((mitedex.Session.CurrentDepartments != null)) {
                if (mitedex.Session.CurrentDepartments.ContainsKey(mitedex.Session.CurrentEmployees[PrecautionarySuspension.EmployeeID.Value].DepartmentID.Value)) {
                    dpt = mitedex.Session.CurrentDepartments[mitedex.Session.CurrentEmployees[PrecautionarySuspension.EmployeeID.Value].DepartmentID.Value];
                }
            }
            // The letter includes the linked contravention, so ContraventionID must be set and
            // that contravention loaded in CurrentContraventions.
            PDFSharp.CreatePrecautionarySuspension(this.saveemployer, this.saveemployeraddress, this.saveemployercontact, logoPath, mitedex.Session.CurrentEmployees[PrecautionarySuspension.EmployeeID.Value], PrecautionarySuspension, mitedex.Session.CurrentContraventions[PrecautionarySuspension.ContraventionID.Value]);
        }
        
        /// <summary>
        /// Builds the letter for a contravention. The document type follows PenaltyLevel: levels 1
        /// to 3 give a warning, and level 4 gives an enquiry document built from the enquiry that
        /// getCurrentLinkEnquiry links to the contravention.
        /// </summary>
        private void createTempDoc(mitedex.Contravention Contravention, bool viewOriginal = false) {
            string logoPath = "";
            if ((mitedex.Session.CurrentLogo != null)) {
                logoPath = System.IO.Path.Combine(new mitedex.DataConnection().temporaryimages, string.Concat(mitedex.Session.CurrentLogo.ImageID, "_temp", mitedex.Session.CurrentLogo.Extension));
                System.IO.MemoryStream ms = new System.IO.MemoryStream(mitedex.Session.CurrentLogoBytes);
                System.IO.FileStream fs;
                if (System.IO.File.Exists(logoPath)) {
                    fs = new System.IO.FileStream(logoPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                }
                else {
                    fs = new System.IO.FileStream(logoPath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    ms.WriteTo(fs);
                }
                fs.Close();
                ms.Close();
            }
            mitedex.Employee emp = mitedex.Session.CurrentEmployees[Contravention.EmployeeID.Value];
            PDFSharp.filepath = System.IO.Path.Combine(new mitedex.DataConnection().temporarydocumt, string.Concat(emp.Surname, "_", Contravention.ContraventionID, ".pdf"));
            PDFSharp.fontS = this.Font;
            PDFSharp.Saved -= new System.EventHandler(this.PDFSharp_Saved_Temp);
            PDFSharp.Saved += new System.EventHandler(this.PDFSharp_Saved_Temp);
            // Only this overload records its file path in temporarydocuments.
            this.temporarydocuments.Add(PDFSharp.filepath);
            mitedex.Department dpt = new mitedex.Department();
            if ((mitedex.Session.CurrentDepartments != null)) {
                if (mitedex.Session.CurrentDepartments.ContainsKey(mitedex.Session.CurrentEmployees[Contravention.EmployeeID.Value].DepartmentID.Value)) {
                    dpt = mitedex.Session.CurrentDepartments[mitedex.Session.CurrentEmployees[Contravention.EmployeeID.Value].DepartmentID.Value];
                }
            }
            // PenaltyLevel is compared for exact equality with 1.0, 2.0 and 3.0. Any other level,
            // apart from 4.0 below, requests no document.
            if ((Contravention.PenaltyLevel == 1.0) 
                        || ((Contravention.PenaltyLevel == 2.0) 
                        || (Contravention.PenaltyLevel == 3.0))) {
                PDFSharp.CreatePDFWarning(Contravention, this.saveemployer, logoPath, this.saveemployeraddress, this.saveemployercontact, dpt, new mitedex.Position(), mitedex.Session.CurrentEmployees[Contravention.EmployeeID.Value]);
            }
            else {
                if ((Contravention.PenaltyLevel == 4.0)) {
                    mitedex.Enquiry tblenq = this.getCurrentLinkEnquiry(Contravention);
                    // A missing EnquiryID becomes 0, which stands for "no linked enquiry" and
                    // leads to the message below.
                    ulong id = (tblenq.EnquiryID.HasValue ? tblenq.EnquiryID.Value : ((ulong)(0)));
                    if ((id != 0)) {
                        // A linked enquiry that is not in CurrentEnquiries produces no document
                        // and no message.
                        if (mitedex.Session.CurrentEnquiries.ContainsKey(id)) {
                            // With TypeReference 2, the enquiry document is built against the
                            // contravention itself.
                            if ((tblenq.TypeReference == 2)) {
                                try {
                                    PDFSharp.CreatePDFEnquiry(tblenq, Contravention, this.saveemployer, emp, logoPath, this.saveemployeraddress, this.saveemployercontact, dpt, new mitedex.Position(), System.DateTime.Now);
                                }
                                catch (System.IO.IOException ex) {
                                    // An IOException during generation is reported as a
                                    // synchronization error, and no document is produced for that
                                    // call.
                                    System.Windows.MessageBox.Show("Press OK to reload.", "Synchronization Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                                }
                            }
                            else {
                                // Only a reference that points to another loaded enquiry changes
                                // the second argument. A missing or unloaded reference falls
                                // through to the contravention case below.
                                if ((tblenq.Reference.HasValue 
                                            && mitedex.Session.CurrentEnquiries.ContainsKey(tblenq.Reference.Value))) {
                                    // Enquiry types 4 and 5 still use the contravention and the
                                    // employee's department, even when a reference exists.
                                    if (((tblenq.EnquiryType == 4) 
                                                || (tblenq.EnquiryType == 5))) {
                                        try {
                                            PDFSharp.CreatePDFEnquiry(tblenq, Contravention, this.saveemployer, emp, logoPath, this.saveemployeraddress, this.saveemployercontact, dpt, new mitedex.Position(), System.DateTime.Now);
                                        }
                                        catch (System.IO.IOException ex) {
                                            System.Windows.MessageBox.Show("Press OK to reload.", "Synchronization Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                                        }
                                    }
                                    else {
                                        try {
                                            // Other referenced types build the document against
                                            // the referenced enquiry instead of the contravention,
                                            // and use an empty Department in place of the
                                            // employee's.
                                            PDFSharp.CreatePDFEnquiry(tblenq, mitedex.Session.CurrentEnquiries[tblenq.Reference.Value], this.saveemployer, emp, logoPath, this.saveemployeraddress, this.saveemployercontact, new mitedex.Department(), new mitedex.Position(), System.DateTime.Now);
                                        }
                                        catch (System.IO.IOException ex) {
                                            System.Windows.MessageBox.Show("Press OK to reload.", "Synchronization Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                                        }
                                    }
                                }
                                else {
                                    try {
                                        PDFSharp.CreatePDFEnquiry(tblenq, Contravention, this.saveemployer, emp, logoPath, this.saveemployeraddress, this.saveemployercontact, dpt, new mitedex.Position(), System.DateTime.Now);
                                    }
                                    catch (System.IO.IOException ex) {
                                        System.Windows.MessageBox.Show("Press OK to reload.", "Synchronization Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                                    }
                                }
                            }
                        }
                    }
                    else {
                        System.Windows.MessageBox.Show("Enquiry not linked to contravention");
                    }
                }
            }
            // The grids switch on every path, including the message and the no-document cases. The
            // viewer's new source is only set once PDFSharp raises Saved.
            this.grdEmployeeHistory.Visibility = System.Windows.Visibility.Hidden;
            this.grdViewDocument.Visibility = System.Windows.Visibility.Visible;
        }
        
        /// <summary>
        /// Runs on PDFSharp's Saved event for the temporary letters and shows the file that was
        /// just written at PDFSharp.filepath.
        /// </summary>
        private void PDFSharp_Saved_Temp(object sender, System.EventArgs e) {
            this.pdfViewDocument.Height = this.getPDFViewerHeight(80);
            try {
                // Navigates to the local file path rather than a server URL. An IOException while
                // loading it is reported, and the grids still switch afterwards.
                this.pdfViewDocument.Navigate(PDFSharp.filepath.ToString());
            }
            catch (System.IO.IOException ex) {
                System.Windows.MessageBox.Show("Press OK to reload.", "Synchronization Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
            }
            this.grdEmployeeHistory.Visibility = System.Windows.Visibility.Hidden;
            this.grdViewDocument.Visibility = System.Windows.Visibility.Visible;
        }
        
        private void btnCloseViewDocument_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.grdEmployeeHistory.Visibility = System.Windows.Visibility.Visible;
            this.grdViewDocument.Visibility = System.Windows.Visibility.Hidden;
            // Clearing Source drops the shown document, so the next open always sets a fresh one.
            this.pdfViewDocument.Source = null;
        }
        
        private void btnDisciplinaryHistory_Click(object sender, System.Windows.RoutedEventArgs e) {
            // A fresh Employee means none is selected; its empty ID would match every employee's records.
            if (((this.saveemployee != null) && this.saveemployee.EmployeeID.HasValue)) {
                // Each request gets its completion handler before Select is called, so a fast
                // response is not missed. The contravention, enquiry, document, precautionary and
                // repudiation requests start here in parallel.
                this.getcontravention = new mitedex.Contravention(null, this.saveemployee.EmployeeID);
                this.getcontravention.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(this.getcontravention_RequestCompleted);
                this.getcontravention.Select();
                this.getenquiry = new mitedex.Enquiry(null, this.saveemployee.EmployeeID);
                this.getenquiry.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(this.getenquiry_RequestCompleted);
                this.getenquiry.Select();
                // Documents are requested by the employer's ID rather than the employee's.
                this.getdocument = new mitedex.Document(null, null, this.saveemployer.EmployerID);
                this.getdocument.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(this.getdocument_RequestCompleted);
                this.getdocument.Select();
                this.getprecautionary = new mitedex.PrecautionarySuspension(null, this.saveemployee.EmployeeID);
                this.getprecautionary.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(this.getprecautionary_RequestCompleted);
                this.getprecautionary.Select();
                // The suspension request is not started here. getprecautionary_RequestCompleted
                // starts it, so precautionary suspensions are in the session before the suspension
                // history is populated.
                this.getsuspension = new mitedex.Suspension(null, this.saveemployee.EmployeeID);
                this.getsuspension.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(this.getcurrentsuspension_RequestCompleted);
                this.getrepudiation = new mitedex.Repudiation(null, this.saveemployee.EmployeeID);
                this.getrepudiation.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(this.getrepudiation_RequestCompleted);
                this.getrepudiation.Select();
                // The termination request likewise waits for getrepudiation_RequestCompleted, so
                // repudiations are loaded before populateEmployeeRepudiationHistory runs.
                this.gettermination = new mitedex.TerminationOfService(null, this.saveemployee.EmployeeID);
                this.gettermination.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(this.gettermination_RequestCompleted);
            }
        }
        
        private void gettermination_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e) {
            // Each completion replaces its session dictionary outright, so records from a
            // previously selected employee are dropped.
            mitedex.Session.CurrentTerminations = new System.Collections.Generic.Dictionary<ulong, mitedex.TerminationOfService>();
            foreach (mitedex.TerminationOfService tr in this.gettermination.TerminationsOfService) {
                // Add throws on a duplicate TerminationID, and a record without an ID throws on
                // .Value. The same rule holds for the other dictionaries filled below.
                mitedex.Session.CurrentTerminations.Add(tr.TerminationID.Value, tr);
            }
            this.populateEmployeeRepudiationHistory();
        }
        
        private void getrepudiation_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e) {
            mitedex.Session.CurrentRepudiations = new System.Collections.Generic.Dictionary<ulong, mitedex.Repudiation>();
            foreach (mitedex.Repudiation pre in this.getrepudiation.Repudiations) {
                mitedex.Session.CurrentRepudiations.Add(pre.RepudiationID.Value, pre);
            }
            // Starts the second step of the repudiation and termination chain.
            this.gettermination.Select();
        }
        
        private void getcurrentsuspension_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e) {
            mitedex.Session.CurrentSuspensions = new System.Collections.Generic.Dictionary<ulong, mitedex.Suspension>();
            mitedex.Session.CurrentContraventionSuspensionLink = new System.Collections.Generic.Dictionary<ulong, ulong>();
            foreach (mitedex.Suspension enq in this.getsuspension.Suspensions) {
                mitedex.Session.CurrentSuspensions.Add(enq.SuspendID.Value, enq);
                // The link is keyed by ContraventionID and assigned through the indexer, so the
                // last suspension wins. For example, suspensions 7 then 9, both for contravention
                // 3, leave link[3] = 9.
                mitedex.Session.CurrentContraventionSuspensionLink[enq.ContraventionID.Value] = enq.SuspendID.Value;
            }
            this.populateEmployeeSuspensionHistory();
        }
        
        private void getprecautionary_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e) {
            mitedex.Session.CurrentPrecautionarySuspensions = new System.Collections.Generic.Dictionary<ulong, mitedex.PrecautionarySuspension>();
            foreach (mitedex.PrecautionarySuspension pre in this.getprecautionary.PrecautionarySuspensions) {
                mitedex.Session.CurrentPrecautionarySuspensions.Add(pre.PrecautionID.Value, pre);
            }
            // Starts the second step of the precautionary and suspension chain.
            this.getsuspension.Select();
        }
        
        private void getenquiry_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e) {
            // Enquiries only fill the session here and trigger no redraw. Contravention views read
            // them later through getCurrentLinkEnquiry and CurrentEnquiries.
            mitedex.Session.CurrentEnquiries = new System.Collections.Generic.Dictionary<ulong, mitedex.Enquiry>();
            foreach (mitedex.Enquiry enq in this.getenquiry.Enquiries) {
                mitedex.Session.CurrentEnquiries.Add(enq.EnquiryID.Value, enq);
            }
        }
        
        /// <summary>
        /// The history grid is shown when the contravention request finishes. The detail panel and
        /// status text are cleared after populating, so no earlier selection is left on screen.
        /// </summary>
        private void getcontravention_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e) {
            this.grdEmployeeHistory.Visibility = System.Windows.Visibility.Visible;
            this.grdEmployerManager.Visibility = System.Windows.Visibility.Hidden;
            this.populateEmployeeHistory();
            this.stpEHdetails.Children.Clear();
            this.txbContraventionStatus.Text = "";
        }
        
        /// <summary>
        /// Switches to the inbox. Deselect and showhide run before the inbox label is highlighted,
        /// so the new highlight is not cleared by them.
        /// </summary>
        private void txbNInbox_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.menuslideout.From = new System.Nullable<double>(this.stpNotifications.Width);
            this.stpNotifications.BeginAnimation(System.Windows.FrameworkElement.WidthProperty, this.notislideout);
            this.Deselect();
            this.showhide();
            // Fixed grey highlight for the selected inbox entry.
            this.txbNInbox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 147, 144, 144));
            this.grdInbox.Visibility = System.Windows.Visibility.Visible;
            this.clickads = false;
        }
        
        private void stpInbox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
        }
    }
}

#pragma warning restore 1591
