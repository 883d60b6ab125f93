/*
 * Builds the employee-history detail panel for one selected record and sends its action buttons to
 * the document and outcome screens. displayContraventionDetails clears stpEHdetails and fills it
 * with labelled text blocks for a contravention, precautionary suspension, suspension, repudiation
 * or termination, then adds only the buttons that the record's status allows. Each button's Name
 * carries the record ID after a fixed prefix, and the click handlers strip that prefix and parse
 * the ID back. The outcome handlers swap visibility between grdEmployeeHistory and the outcome
 * grids or forms placed in Middle, and the outcome, outcomewi and savesuspension fields carry the
 * open form from one handler to the next. The precautionary outcome path runs from a choice grid
 * to a suspension form to an asynchronous save, whose completion calls createTempDoc and starts
 * the save window's close timer.
 */
using System.Windows;
using mitedex;

namespace VelmeRen
{
    public partial class Main
    {
        /// <summary>
        /// Rebuilds the detail panel from scratch for the record keyed by ObjectID in the Session
        /// dictionary that HistoryDetails selects. The four non-contravention branches index their
        /// dictionary directly, so the key must exist there or the lookup throws. The contravention
        /// branch checks first and leaves the panel empty when the key is missing. A HistoryDetails
        /// value with no case also leaves the panel cleared.
        /// </summary>
        private void displayContraventionDetails(ulong ObjectID, HistoryDetails HistoryDetails)
        {
            // Every call builds new buttons, so the click handlers added below never pile up on
            // one button across calls. Clearing drops the previous record's blocks and buttons
            // together.
            this.stpEHdetails.Children.Clear();

            // All six buttons are built for every kind of record, but each branch adds only the
            // ones its status allows. A button that is never added cannot be clicked.
            System.Windows.Controls.Button btnViewOutcome = new System.Windows.Controls.Button();
            System.Windows.Controls.Button btnViewDocument = new System.Windows.Controls.Button();
            System.Windows.Controls.Button btnUploadDocument = new System.Windows.Controls.Button();
            System.Windows.Controls.Button btnIssuedDocument = new System.Windows.Controls.Button();
            System.Windows.Controls.Button btnVerifyDocument = new System.Windows.Controls.Button();
            System.Windows.Controls.Button btnEnquiryOutcome = new System.Windows.Controls.Button();

            // The suffix after the underscore is the record ID that the click handlers parse back.
            // For ObjectID 42, "btnViewOutcome_42" loses its first 15 characters and
            // "btnViewDocument_42" its first 16, leaving "42" in both cases.
            btnViewDocument.Name = "btnViewDocument_" + ObjectID;
            btnUploadDocument.Name = "btnUploadDocument_" + ObjectID;
            btnVerifyDocument.Name = "btnVerifyDocument_" + ObjectID;
            btnIssuedDocument.Name = "btnIssuedDocument_" + ObjectID;
            btnEnquiryOutcome.Name = "btnEnquiryOutcome_" + ObjectID;
            btnViewOutcome.Name = "btnViewOutcome_" + ObjectID;
            
            // The chained assignments give all six buttons one transparent, white-text look.
            btnViewOutcome.Background = btnViewDocument.Background = btnUploadDocument.Background = btnIssuedDocument.Background = btnVerifyDocument.Background = btnEnquiryOutcome.Background = System.Windows.Media.Brushes.Transparent;
            btnViewOutcome.Foreground = btnViewDocument.Foreground = btnUploadDocument.Foreground = btnIssuedDocument.Foreground = btnVerifyDocument.Foreground = btnEnquiryOutcome.Foreground = System.Windows.Media.Brushes.White;
            // A fixed width of 150 keeps the stacked buttons the same size whatever their caption.
            btnViewOutcome.Width = btnViewDocument.Width = btnUploadDocument.Width = btnIssuedDocument.Width = btnVerifyDocument.Width = btnEnquiryOutcome.Width = 150;

            btnViewDocument.Content = "View Document";
            btnIssuedDocument.Content = "Issue Document";
            btnUploadDocument.Content = "Upload Document";
            btnVerifyDocument.Content = "Verify Document";
            btnEnquiryOutcome.Content = "Enquiry Outcome";
            btnViewOutcome.Content = "View Outcome";

            // txtOffence, Date and Offence are declared outside the switch, but only the
            // contravention branch fills them and adds them to the panel.
            System.Windows.Controls.TextBlock txtOffence = new System.Windows.Controls.TextBlock();
            System.Windows.Controls.TextBlock Date = new System.Windows.Controls.TextBlock();
            System.Windows.Controls.TextBlock Offence = new System.Windows.Controls.TextBlock();

            btnViewOutcome.HorizontalAlignment = btnViewDocument.HorizontalAlignment = btnVerifyDocument.HorizontalAlignment = btnUploadDocument.HorizontalAlignment = btnIssuedDocument.HorizontalAlignment = btnEnquiryOutcome.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

            // Each case fills its own text blocks, wires the button handlers for that kind of
            // record and then adds buttons by status. The same button objects get different
            // handlers depending on the case.
            switch (HistoryDetails)
            {
                case HistoryDetails.Contravention:

                    // These blocks pair a bold label with a value block below it. Which pairs
                    // appear depends on PenaltyLevel.
                    System.Windows.Controls.TextBlock Reason = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock RDA = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock PossibleCons = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock Comments = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock RADetails = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock PosConsDetails = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock CommentDetails = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock discEnquiry = new System.Windows.Controls.TextBlock();

                    // Contravention buttons go to the general handlers. btnViewOutcome_Click
                    // relies on the 15-character "btnViewOutcome_" name set above.
                    btnViewDocument.Click += new System.Windows.RoutedEventHandler(this.btnViewDocument_Click);
                    btnIssuedDocument.Click += new System.Windows.RoutedEventHandler(this.btnIssuedDocument_Click);
                    btnVerifyDocument.Click += new System.Windows.RoutedEventHandler(this.btnVerifyDocument_Click);
                    btnUploadDocument.Click += new System.Windows.RoutedEventHandler(this.btnUploadDocument_Click);
                    btnEnquiryOutcome.Click += new System.Windows.RoutedEventHandler(this.btnEnquiryOutcome_Click);
                    btnViewOutcome.Click += new System.Windows.RoutedEventHandler(this.btnViewOutcome_Click);

                    // A Height of NaN lets WPF size these blocks to their content, so wrapped text
                    // pushes later rows down instead of being clipped.
                    Offence.Height = RADetails.Height = PosConsDetails.Height = CommentDetails.Height = double.NaN;
                    // Labels are demi-bold. The value blocks under them keep normal weight.
                    discEnquiry.FontWeight = Comments.FontWeight = PossibleCons.FontWeight = RDA.FontWeight = Reason.FontWeight = Date.FontWeight = txtOffence.FontWeight = FontWeights.DemiBold;
                    txtOffence.Text = "Offence:";

                    // A bottom margin of 5 separates each value from the label that follows it.
                    Date.Margin = Offence.Margin = RADetails.Margin = PosConsDetails.Margin = CommentDetails.Margin = new System.Windows.Thickness(0, 0, 0, 5);
                    // WrapWithOverflow breaks lines at word boundaries within the panel's width. A
                    // single word longer than the width runs past the edge.
                    RADetails.TextWrapping = PosConsDetails.TextWrapping = CommentDetails.TextWrapping = Comments.TextWrapping = Offence.TextWrapping = System.Windows.TextWrapping.WrapWithOverflow;

                    // Without this entry nothing is added to the panel, and the status line keeps
                    // its previous text.
                    if (Session.CurrentContraventions.ContainsKey(ObjectID))
                    {
                        Date.Text = "Date:\t" + Session.CurrentContraventions[ObjectID].ContraventionDate;

                        // Both request fields are overwritten on every call. Each completion
                        // handler is attached before Select starts its request, so the result is
                        // not missed.
                        this.getcontraventiondocumentlink = new ContraventionDocumentLink(null, ObjectID);
                        this.getcontraventiondocumentlink.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(this.getcontraventiondocumentlink_RequestCompleted);
                        this.getcontraventiondocumentlink.Select();

                        // The document request passes null for its first two arguments and is
                        // scoped only by saveemployer's EmployerID.
                        this.getdocument = new Document(null, null, this.saveemployer.EmployerID);
                        this.getdocument.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(this.getdocument_RequestCompleted);
                        this.getdocument.Select();

                        // OffenceID.Value throws InvalidOperationException when the contravention
                        // has no offence set.
                        Offence.Text = ContraventionWizard.Offences[Session.CurrentContraventions[ObjectID].OffenceID.Value].Description;
                        
                        // PenaltyLevel picks the heading in txbContraventionStatus and which
                        // detail strings are read. Level 1 reads DetailStrings[0] and [1], levels
                        // 2 and 3 read [0] to [2], and level 4 reads [0] plus the enquiry's place
                        // and time. DetailStrings must hold that many entries. Any other level
                        // adds no detail rows and leaves the status line unchanged, though the
                        // buttons below are still added.
                        switch (Session.CurrentContraventions[ObjectID].PenaltyLevel)
                        {
                            case 1:
                                // Level 1 reuses RDA as its second label, with PosConsDetails
                                // holding the value. PossibleCons, Comments and CommentDetails
                                // stay out of the panel.
                                this.txbContraventionStatus.Text = "Verbal Warning\tStatus: " + Session.CurrentContraventions[ObjectID].ContraventionStatus;
                                Reason.Text = "Reason:";
                                RADetails.Text = Session.CurrentContraventions[ObjectID].DetailStrings[0];
                                RDA.Text = "Recommended Disciplinary Action:";
                                PosConsDetails.Text = Session.CurrentContraventions[ObjectID].DetailStrings[1];
                                // The order of these Add calls is the top-to-bottom order in the
                                // panel.
                                this.stpEHdetails.Children.Add(Date);
                                this.stpEHdetails.Children.Add(txtOffence);
                                this.stpEHdetails.Children.Add(Offence);
                                this.stpEHdetails.Children.Add(Reason);
                                this.stpEHdetails.Children.Add(RADetails);
                                this.stpEHdetails.Children.Add(RDA);
                                this.stpEHdetails.Children.Add(PosConsDetails);
                                break;
                            // Levels 2 and 3 differ only in the heading text. Both place the
                            // recommended action under the Reason label.
                            case 2:
                                this.txbContraventionStatus.Text = "Written Warning\tStatus: " + Session.CurrentContraventions[ObjectID].ContraventionStatus;
                                Reason.Text = "Recommended Disciplinary Action:";
                                RADetails.Text = Session.CurrentContraventions[ObjectID].DetailStrings[0];
                                PossibleCons.Text = "Possible Consequences:";
                                PosConsDetails.Text = Session.CurrentContraventions[ObjectID].DetailStrings[1];
                                Comments.Text = "Comments:";
                                CommentDetails.Text = Session.CurrentContraventions[ObjectID].DetailStrings[2];
                                this.stpEHdetails.Children.Add(Date);
                                this.stpEHdetails.Children.Add(txtOffence);
                                this.stpEHdetails.Children.Add(Offence);
                                this.stpEHdetails.Children.Add(Reason);
                                this.stpEHdetails.Children.Add(RADetails);
                                this.stpEHdetails.Children.Add(PossibleCons);
                                this.stpEHdetails.Children.Add(PosConsDetails);
                                this.stpEHdetails.Children.Add(Comments);
                                this.stpEHdetails.Children.Add(CommentDetails);
                                break;
                            case 3:
                                this.txbContraventionStatus.Text = "Final Written Warning\tStatus: " + Session.CurrentContraventions[ObjectID].ContraventionStatus;
                                Reason.Text = "Recommended Disciplinary Action:";
                                RADetails.Text = Session.CurrentContraventions[ObjectID].DetailStrings[0];
                                PossibleCons.Text = "Possible Consequences:";
                                PosConsDetails.Text = Session.CurrentContraventions[ObjectID].DetailStrings[1];
                                Comments.Text = "Comments:";
                                CommentDetails.Text = Session.CurrentContraventions[ObjectID].DetailStrings[2];
                                this.stpEHdetails.Children.Add(Date);
                                this.stpEHdetails.Children.Add(txtOffence);
                                this.stpEHdetails.Children.Add(Offence);
                                this.stpEHdetails.Children.Add(Reason);
                                this.stpEHdetails.Children.Add(RADetails);
                                this.stpEHdetails.Children.Add(PossibleCons);
                                this.stpEHdetails.Children.Add(PosConsDetails);
                                this.stpEHdetails.Children.Add(Comments);
                                this.stpEHdetails.Children.Add(CommentDetails);
                                break;
                            case 4:
                                // For level 4, RDA and Comments are relabelled as Place and Time
                                // And Date, and their value blocks hold enquiry data rather than
                                // detail strings.
                                this.txbContraventionStatus.Text = "Disciplinary Enquiry\tStatus: " + Session.CurrentContraventions[ObjectID].ContraventionStatus;
                                Reason.Text = "Details:";
                                RADetails.Text = Session.CurrentContraventions[ObjectID].DetailStrings[0];
                                // Stores this contravention as the session's current one.
                                // Session.CurrentEnquiry is then read as it stands and is not
                                // looked up by ObjectID here.
                                Session.CurrentContravention = Session.CurrentContraventions[ObjectID];
                                // With no current enquiry, the four enquiry blocks are still added
                                // to the panel but stay empty.
                                if (Session.CurrentEnquiry != null)
                                {
                                    discEnquiry.Text = "Disciplinary Enquiry Details:";
                                    RDA.Text = "Place:";
                                    PosConsDetails.Text = Session.CurrentEnquiry.Place;
                                    Comments.Text = "Time And Date:";
                                    CommentDetails.Text = Session.CurrentEnquiry.EnquiryDate + " at " + Session.CurrentEnquiry.EnquiryTime;
                                }
                                this.stpEHdetails.Children.Add(Date);
                                this.stpEHdetails.Children.Add(txtOffence);
                                this.stpEHdetails.Children.Add(Offence);
                                this.stpEHdetails.Children.Add(Reason);
                                this.stpEHdetails.Children.Add(RADetails);
                                this.stpEHdetails.Children.Add(discEnquiry);
                                this.stpEHdetails.Children.Add(RDA);
                                this.stpEHdetails.Children.Add(PosConsDetails);
                                this.stpEHdetails.Children.Add(Comments);
                                this.stpEHdetails.Children.Add(CommentDetails);
                                break;
                        }

                        // View Document is added for every contravention found in the session,
                        // whatever its status.
                        this.stpEHdetails.Children.Add(btnViewDocument);

                        // Status decides the next step offered. Created or Postponed can be
                        // issued, Issued can be uploaded or verified, Verified at level 4 can
                        // record the enquiry outcome, and Held in absentia or Dismissal can view
                        // the outcome. Any other status shows View Document alone. The string
                        // match is exact and case-sensitive.
                        switch (Session.CurrentContraventions[ObjectID].ContraventionStatus)
                        {
                            case "Created":
                            case "Postponed":
                                this.stpEHdetails.Children.Add(btnIssuedDocument);
                                break;

                            case "Issued":
                                this.stpEHdetails.Children.Add(btnUploadDocument);
                                this.stpEHdetails.Children.Add(btnVerifyDocument);
                                break;

                            case "Verified":
                                if (Session.CurrentContraventions[ObjectID].PenaltyLevel == 4)
                                {
                                    this.stpEHdetails.Children.Add(btnEnquiryOutcome);
                                }
                                break;

                            case "Held in absentia":
                            case "Dismissal":
                                this.stpEHdetails.Children.Add(btnViewOutcome);
                                break;
                        }
                    }

                    break;

                case HistoryDetails.PrecautionarySuspension:

                    // CurrentPrecautionarySuspensions is indexed directly, so ObjectID must be a
                    // key there.
                    this.txbContraventionStatus.Text = "Precautionary Suspension: " + Session.CurrentPrecautionarySuspensions[ObjectID].Status;
                    System.Windows.Controls.TextBlock From = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock To = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock ReportDate = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock ReportPerson = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock Details = new System.Windows.Controls.TextBlock();
                    // Only Details gets automatic height. From, To, Report and Person each stay on
                    // one line.
                    Details.Height = double.NaN;

                    From.Text = "From:\t" + Session.CurrentPrecautionarySuspensions[ObjectID].StartDate;
                    To.Text = "To:  \t" + Session.CurrentPrecautionarySuspensions[ObjectID].EndDate;
                    ReportDate.Text = "Report:\t" + Session.CurrentPrecautionarySuspensions[ObjectID].ReportDate;
                    ReportPerson.Text = "Person: \t" + Session.CurrentPrecautionarySuspensions[ObjectID].ReportPerson;
                    Details.Text = "Details: " + Session.CurrentPrecautionarySuspensions[ObjectID].Details;

                    this.stpEHdetails.Children.Add(From);
                    this.stpEHdetails.Children.Add(To);
                    this.stpEHdetails.Children.Add(ReportDate);
                    this.stpEHdetails.Children.Add(ReportPerson);
                    this.stpEHdetails.Children.Add(Details);

                    btnViewDocument.Click += new System.Windows.RoutedEventHandler(this.btnViewSuspensionDocument_Click);
                    btnIssuedDocument.Click += new System.Windows.RoutedEventHandler(this.btnIssuedPrecautionaryDocument_Click);
                    btnVerifyDocument.Click += new System.Windows.RoutedEventHandler(this.btnVerifyPrecautionDocument_Click);
                    btnUploadDocument.Click += new System.Windows.RoutedEventHandler(this.btnUploadPrecautionDocument_Click);
                    // The enquiry button is relabelled Outcome. btnPrecautionaryOutcome_Click
                    // reads Session.CurrentPrecautionarySuspension rather than this button's ID.
                    btnEnquiryOutcome.Content = "Outcome";
                    btnEnquiryOutcome.Click += new System.Windows.RoutedEventHandler(this.btnPrecautionaryOutcome_Click);

                    // Created offers View and Issue, Issued offers View, Upload and Verify, and
                    // Verified offers View and Outcome. Cancelled and any unlisted status add no
                    // buttons.
                    switch (Session.CurrentPrecautionarySuspensions[ObjectID].Status)
                    {
                        case "Created":
                            this.stpEHdetails.Children.Add(btnViewDocument);
                            this.stpEHdetails.Children.Add(btnIssuedDocument);
                            break;
                        case "Issued":
                            this.stpEHdetails.Children.Add(btnViewDocument);
                            this.stpEHdetails.Children.Add(btnUploadDocument);
                            this.stpEHdetails.Children.Add(btnVerifyDocument);
                            break;
                        case "Verified":
                            this.stpEHdetails.Children.Add(btnViewDocument);
                            this.stpEHdetails.Children.Add(btnEnquiryOutcome);
                            break;
                        case "Cancelled":
                            break;
                    }
                    break;

                case HistoryDetails.Suspension:
                    // This branch follows the precautionary one but reads SusStatus and Person
                    // from Session.CurrentSuspensions.
                    this.txbContraventionStatus.Text = "Suspension: " + Session.CurrentSuspensions[ObjectID].SusStatus;
                    System.Windows.Controls.TextBlock SuspensionFrom = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock SuspensionTo = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock SuspensionReportDate = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock SuspensionReportPerson = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock SuspensionDetails = new System.Windows.Controls.TextBlock();
                    SuspensionDetails.Height = double.NaN;

                    SuspensionFrom.Text = "From:\t" + Session.CurrentSuspensions[ObjectID].StartDate;
                    SuspensionTo.Text = "To:  \t" + Session.CurrentSuspensions[ObjectID].EndDate;
                    SuspensionReportDate.Text = "Report:\t" + Session.CurrentSuspensions[ObjectID].ReportDate;
                    SuspensionReportPerson.Text = "Person: \t" + Session.CurrentSuspensions[ObjectID].Person;
                    SuspensionDetails.Text = "Details: " + Session.CurrentSuspensions[ObjectID].Details;

                    this.stpEHdetails.Children.Add(SuspensionFrom);
                    this.stpEHdetails.Children.Add(SuspensionTo);
                    this.stpEHdetails.Children.Add(SuspensionReportDate);
                    this.stpEHdetails.Children.Add(SuspensionReportPerson);
                    this.stpEHdetails.Children.Add(SuspensionDetails);

                    btnViewDocument.Click += new System.Windows.RoutedEventHandler(this.btnViewOutcomeSuspensionDocument_Click);
                    btnIssuedDocument.Click += new System.Windows.RoutedEventHandler(this.btnIssuedPrecautionaryDocument_Click);
                    btnVerifyDocument.Click += new System.Windows.RoutedEventHandler(this.btnVerifyPrecautionDocument_Click);
                    btnEnquiryOutcome.Content = "Outcome";
                    btnEnquiryOutcome.Click += new System.Windows.RoutedEventHandler(this.btnPrecautionaryOutcome_Click);

                    // Only View Document is ever added in this branch, and only while the status
                    // is Created. Every other status leaves the panel without buttons.
                    switch (Session.CurrentSuspensions[ObjectID].SusStatus)
                    {
                        case "Created":
                            this.stpEHdetails.Children.Add(btnViewDocument);
                            break;
                        case "Issued":
                            break;
                        case "Verified":
                            break;
                        case "Cancelled":
                            break;
                    }
                    break;

                case HistoryDetails.Repudiation:
                    this.txbContraventionStatus.Text = "Repudiation: " + Session.CurrentRepudiations[ObjectID].RepStatus;
                    // RepFrom shows RepDate under "Report Date", and RepReportDate shows FinalDate
                    // under "Final Date".
                    System.Windows.Controls.TextBlock RepFrom = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock RepReportDate = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock RepDetails = new System.Windows.Controls.TextBlock();
                    RepDetails.Height = double.NaN;

                    RepFrom.Text = "Report Date:\t" + Session.CurrentRepudiations[ObjectID].RepDate;
                    RepReportDate.Text = "Final Date:\t" + Session.CurrentRepudiations[ObjectID].FinalDate;
                    RepDetails.Text = "Details: " + Session.CurrentRepudiations[ObjectID].Detail;

                    this.stpEHdetails.Children.Add(RepFrom);
                    this.stpEHdetails.Children.Add(RepReportDate);
                    this.stpEHdetails.Children.Add(RepDetails);

                    btnViewDocument.Click += new System.Windows.RoutedEventHandler(this.btnViewOutcomeRepudiationDocument_Click);
                    btnIssuedDocument.Click += new System.Windows.RoutedEventHandler(this.btnIssuedRepudiationDocument_Click);
                    btnVerifyDocument.Click += new System.Windows.RoutedEventHandler(this.btnVerifyRepudiationDocument_Click);
                    btnUploadDocument.Click += new System.Windows.RoutedEventHandler(this.btnUploadRepudiationDocument_Click);
                    btnEnquiryOutcome.Content = "Outcome";
                    // The rename matters because btnRepudiationOutcome_Click strips exactly 8
                    // characters, the length of "outcome_". For ObjectID 7, "outcome_7" yields 7.
                    // The default "btnEnquiryOutcome_" name would leave letters behind and fail to
                    // parse.
                    btnEnquiryOutcome.Name = "outcome_" + ObjectID;
                    btnEnquiryOutcome.Click += new System.Windows.RoutedEventHandler(this.btnRepudiationOutcome_Click);

                    // The same three-step button set as the precautionary branch, with repudiation
                    // handlers.
                    switch (Session.CurrentRepudiations[ObjectID].RepStatus)
                    {
                        case "Created":
                            this.stpEHdetails.Children.Add(btnViewDocument);
                            this.stpEHdetails.Children.Add(btnIssuedDocument);
                            break;
                        case "Issued":
                            this.stpEHdetails.Children.Add(btnViewDocument);
                            this.stpEHdetails.Children.Add(btnUploadDocument);
                            this.stpEHdetails.Children.Add(btnVerifyDocument);
                            break;
                        case "Verified":
                            this.stpEHdetails.Children.Add(btnViewDocument);
                            this.stpEHdetails.Children.Add(btnEnquiryOutcome);
                            break;
                        case "Cancelled":
                            break;
                    }
                    break;
                case HistoryDetails.Termination:
                    this.txbContraventionStatus.Text = "Termination: " + Session.CurrentTerminations[ObjectID].Status;
                    // Termination shows NotificationDate, and shows ReportDate under the "Final
                    // Date" label.
                    System.Windows.Controls.TextBlock TermFrom = new System.Windows.Controls.TextBlock();
                    System.Windows.Controls.TextBlock TermTo = new System.Windows.Controls.TextBlock();
                    TermTo.Height = double.NaN;

                    TermFrom.Text = "Notification Date:\t" + Session.CurrentTerminations[ObjectID].NotificationDate;
                    TermTo.Text = "Final Date:\t" + Session.CurrentTerminations[ObjectID].ReportDate;

                    this.stpEHdetails.Children.Add(TermFrom);
                    this.stpEHdetails.Children.Add(TermTo);

                    // View Document goes to btnViewOutcomeTerminationDocument_Click, which strips
                    // the 16-character "btnViewDocument_" prefix.
                    btnViewDocument.Click += new System.Windows.RoutedEventHandler(this.btnViewOutcomeTerminationDocument_Click);
                    btnEnquiryOutcome.Content = "Outcome";
                    // This uses the same 8-character "outcome_" naming as the repudiation branch,
                    // because this button goes to the same handler.
                    btnEnquiryOutcome.Name = "outcome_" + ObjectID;
                    btnEnquiryOutcome.Click += new System.Windows.RoutedEventHandler(this.btnRepudiationOutcome_Click);

                    // Created offers View only, Issued adds Upload and Verify, and Verified adds
                    // Outcome. Cancelled and any unlisted status add none.
                    switch (Session.CurrentTerminations[ObjectID].Status)
                    {
                        case "Created":
                            this.stpEHdetails.Children.Add(btnViewDocument);
                            break;
                        case "Issued":
                            this.stpEHdetails.Children.Add(btnViewDocument);
                            this.stpEHdetails.Children.Add(btnUploadDocument);
                            this.stpEHdetails.Children.Add(btnVerifyDocument);
                            break;
                        case "Verified":
                            this.stpEHdetails.Children.Add(btnViewDocument);
                            this.stpEHdetails.Children.Add(btnEnquiryOutcome);
                            break;
                        case "Cancelled":
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the outcome for a contravention whose status is Held in absentia or Dismissal. The
        /// ID is parsed by skipping the 15 characters of "btnViewOutcome_".
        /// </summary>
        private void btnViewOutcome_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.Button btn = (System.Windows.Controls.Button)sender;
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            // For "btnViewOutcome_305", the characters from index 15 onward give "305".
            for (int i = 15; i < btn.Name.Length; i++)
            {
                temp.Append(btn.Name[i]);
            }

            // Convert.ToUInt64 throws FormatException if anything other than digits is left, so
            // the name's prefix must stay exactly 15 characters.
            ulong id = System.Convert.ToUInt64(temp.ToString());

            // CurrentContraventions is indexed directly, so the ID must still be a key when the
            // button is clicked.
            createTempDoc(Session.CurrentContraventions[id], false);
        }

        /// <summary>
        /// Shows a termination's stored document, or makes the termination create its PDF when none
        /// is stored.
        /// </summary>
        private void btnViewOutcomeTerminationDocument_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.Button btn = (System.Windows.Controls.Button)sender;
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            // 16 is the length of "btnViewDocument_", the name given in
            // displayContraventionDetails, so "btnViewDocument_9" yields "9".
            for (int i = 16; i < btn.Name.Length; i++)
            {
                temp.Append(btn.Name[i]);
            }

            ulong id = System.Convert.ToUInt64(temp.ToString());

            TerminationOfService tos = new TerminationOfService();
            string doc = "";
            // An ID not in CurrentTerminations does nothing, and the history grid stays visible.
            if (Session.CurrentTerminations.ContainsKey(id))
            {
                tos = Session.CurrentTerminations[id];

                DataConnection d = new DataConnection();
                // The returned Document must not be null, because its fields are read straight
                // away.
                Document document = this.getDocument(id, 6);

                // A null DocumentID means nothing is stored. Otherwise the file name joins the ID,
                // an underscore, the version and the extension, so DocumentID 12, Version 3 and
                // Extension ".pdf" give "12_3.pdf".
                doc = document.DocumentID == null ? "" : document.DocumentID + "_" + document.Version + document.Extension;

                if (doc == "")
                {
                    // With no stored document, the termination generates its own PDF and the
                    // history grid stays visible.
                    Session.CurrentTerminations[id].CreatePDF();
                }
                else
                {
                    // The viewer's height comes from getPDFViewerHeight before any document is
                    // loaded into it.
                    this.pdfViewDocument.Height = this.getPDFViewerHeight(80);
                    // The file is loaded by URL under the server's Document path, and then the
                    // history grid is swapped for the viewer grid.
                    this.pdfViewDocument.Source = new System.Uri(Server.Connection + "Document/" + doc);
                    this.grdEmployeeHistory.Visibility = Visibility.Hidden;
                    this.grdViewDocument.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Opens the outcome window for the repudiation whose ID follows "outcome_" in the button
        /// name. Parsing starts at index 8, the length of that prefix.
        /// </summary>
        private void btnRepudiationOutcome_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.Button btn = (System.Windows.Controls.Button)sender;
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            for (int i = 8; i < btn.Name.Length; i++)
            {
                temp.Append(btn.Name[i]);
            }

            ulong id = System.Convert.ToUInt64(temp.ToString());

            // Unknown IDs are ignored, and the history grid stays visible.
            if (Session.CurrentRepudiations.ContainsKey(id))
            {
                // The completion handler is attached before CreateOutcome so that the outcome's
                // completion reaches Main_OutcomeComplete. Removing it first keeps it attached once
                // when the outcome is opened again for the same repudiation.
                Session.CurrentRepudiations[id].OutcomeComplete -= new System.Windows.RoutedEventHandler(Main_OutcomeComplete);
                Session.CurrentRepudiations[id].OutcomeComplete += new System.Windows.RoutedEventHandler(Main_OutcomeComplete);
                Session.CurrentRepudiations[id].CreateOutcome();
                // outcomewi is a field so that outcomewi_Closed and Main_OutcomeComplete can later
                // remove this same window from Middle.
                outcomewi = Session.CurrentRepudiations[id].OutcomeWindow;
                // Both Close and Cancel route to outcomewi_Closed.
                outcomewi.Closed += new System.Windows.RoutedEventHandler(outcomewi_Closed);
                outcomewi.CancelClicked += new System.Windows.RoutedEventHandler(outcomewi_Closed);


                // The window goes into Middle while the history grid is hidden. The grid stays
                // hidden until one of the close handlers shows it again.
                this.Middle.Children.Add(outcomewi);
                this.grdEmployeeHistory.Visibility = Visibility.Hidden;
            }

        }

        /// <summary>
        /// Cancel or close on the outcome window takes it off Middle and brings the history back.
        /// </summary>
        private void outcomewi_Closed(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Middle.Children.Remove(outcomewi);
            this.grdEmployeeHistory.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Runs when a repudiation's outcome is complete: it removes the outcome window and puts
        /// the chosen outcome form into Middle. The sender must be a Repudiation, or the cast
        /// throws InvalidCastException.
        /// </summary>
        void Main_OutcomeComplete(object sender, System.Windows.RoutedEventArgs e)
        {
            // outcomewi still refers to the window added in btnRepudiationOutcome_Click, so that
            // window comes off Middle before the next form goes in.
            this.Middle.Children.Remove(outcomewi);

            Repudiation rep = (Repudiation)sender;
            // Kept in a field so the form's close, back and next handlers can remove it from Middle.
            outcome = rep.Outcome;

            // The two type checks are separate ifs. An outcome of neither type adds no form and
            // leaves the history grid hidden.
            if (rep.Outcome is TerminationOfService)
            {
                TerminationOfService tos = (TerminationOfService)rep.Outcome;


                // The employee must be a key in CurrentEmployees, or the lookup throws. The
                // repudiation is passed so the form can draw from it.
                tos.Draw(Session.CurrentEmployer, Session.CurrentEmployees[(ulong)tos.EmployeeID], rep);
                // Removing each handler before adding it keeps exactly one subscription when the
                // same outcome object is shown again. Close, Next and Back all end in
                // terminate_Closed.
                tos.Closed -= new System.Windows.RoutedEventHandler(terminate_Closed);
                tos.NextClicked -= new System.Windows.RoutedEventHandler(terminate_Closed);
                tos.BackClicked -= new System.Windows.RoutedEventHandler(terminate_Closed);
                tos.Closed += new System.Windows.RoutedEventHandler(terminate_Closed);
                tos.NextClicked += new System.Windows.RoutedEventHandler(terminate_Closed);
                tos.BackClicked += new System.Windows.RoutedEventHandler(terminate_Closed);

                this.Middle.Children.Add(tos);
            }

            if (rep.Outcome is Enquiry)
            {
                Enquiry enq = (Enquiry)rep.Outcome;

                // The enquiry is drawn against a new Contravention built from the enquiry's
                // employee and employer and the repudiation's date. The other constructor values
                // are fixed.
                enq.Draw(new Contravention(null, enq.EmployeeID, enq.EmployerID, null, 3, 1, 4, rep.RepDate));
                enq.Closed -= new System.Windows.RoutedEventHandler(terminate_Closed);
                enq.NextClicked -= new System.Windows.RoutedEventHandler(enquiry_Closed);
                enq.BackClicked -= new System.Windows.RoutedEventHandler(enquiry_Closed);
                // Close, Next and Back on the enquiry all end in enquiry_Closed.
                enq.Closed += new System.Windows.RoutedEventHandler(enquiry_Closed);
                enq.NextClicked += new System.Windows.RoutedEventHandler(enquiry_Closed);
                enq.BackClicked += new System.Windows.RoutedEventHandler(enquiry_Closed);
                this.Middle.Children.Add(enq);
            }
        }

        /// <summary>
        /// Closing, next or back on the enquiry form removes the form from Middle and brings the
        /// history grid back.
        /// </summary>
        private void enquiry_Closed(object sender, System.Windows.RoutedEventArgs e)
        {
            // outcome must still hold the form added in Main_OutcomeComplete, and it must be a
            // UIElement for the cast.
            this.Middle.Children.Remove((UIElement)outcome);
            this.grdEmployeeHistory.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Removes the termination form held in outcome from Middle and shows the history grid
        /// again.
        /// </summary>
        private void terminate_Closed(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Middle.Children.Remove((UIElement)outcome);
            this.grdEmployeeHistory.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Swaps the history grid for the enquiry outcome grid. No record ID is read from the
        /// sender.
        /// </summary>
        private void btnEnquiryOutcome_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.grdEmployeeHistory.Visibility = Visibility.Hidden;
            this.grdEnquiryOutcome.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the precaution outcome grid for Session.CurrentPrecautionarySuspension, which must
        /// already be set, because the button's ID is not read.
        /// </summary>
        private void btnPrecautionaryOutcome_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.grdEmployeeHistory.Visibility = Visibility.Hidden;
            this.grdPrecautionOutcome.Visibility = Visibility.Visible;
            this.populateOutcomeSuspension();
        }

        /// <summary>
        /// Shows the precautionary suspension whose outcome is to be decided; no choice is made yet.
        /// </summary>
        private void populateOutcomeSuspension()
        {
            // The suspension comes from the session, not from the clicked button. A null current
            // suspension makes the property reads below throw NullReferenceException.
            PrecautionarySuspension suspension = Session.CurrentPrecautionarySuspension;
            this.txbprecautionoutcomemessage.Text = "Precautionary suspension from " + suspension.StartDate + " to " + suspension.EndDate + ", report to " + suspension.ReportPerson + " on " + suspension.ReportDate + ". " + suspension.Details;
            // An index of -1 clears the choice, so Accept takes the default branch back to history
            // unless an outcome is picked.
            this.cboPrecautionOutcome.SelectedIndex = -1;
        }

        /// <summary>
        /// Close and Cancel on the precaution outcome grid bring the history grid back.
        /// </summary>
        private void btnClosePrecautionOutcome_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Collapsed takes the grid out of layout entirely, rather than leaving its space
            // reserved.
            this.grdPrecautionOutcome.Visibility = Visibility.Collapsed;
            this.grdEmployeeHistory.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The choices follow the Suspend enum: 0 not suspended, 1 with pay, 2 without pay. Only a
        /// suspension opens the suspension form; any other choice returns to the history grid.
        /// </summary>
        private void btnPrecautionOutcomeAccept_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.grdPrecautionOutcome.Visibility = Visibility.Collapsed;
            // An index of 0, -1 or anything above 2 takes the default branch.
            switch (this.cboPrecautionOutcome.SelectedIndex)
            {
                case 1:
                case 2:
                    // The form is refilled before it is shown, so it never opens with the values
                    // from an earlier suspension.
                    this.populateOutcomeSuspensionForm();
                    this.grdOutcomeSuspensionForm.Visibility = Visibility.Visible;
                    break;
                default:
                    this.grdEmployeeHistory.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Starts a new suspension for the precautionary suspension's employee, employer and
        /// contravention. The pay choice (0 with pay, 1 without) follows the outcome chosen.
        /// </summary>
        private void populateOutcomeSuspensionForm()
        {
            PrecautionarySuspension suspension = Session.CurrentPrecautionarySuspension;
            // A fresh Suspension with a null ID replaces any earlier unsaved one each time the
            // form opens. Its ID is set in savesuspension_RequestCompleted after the save.
            this.savesuspension = new Suspension(null, suspension.EmployeeID, suspension.EmployerID, suspension.ContraventionID);
            this.txbOutcomeSuspensionEmployerDetail.Text = this.saveemployer.TradingName;
            // EmployeeID.Value throws if the precautionary suspension has no employee, and that
            // employee must be a key in CurrentEmployees.
            this.txbOutcomeSuspensionEmployeeDetail.Text = Session.CurrentEmployees[suspension.EmployeeID.Value].FullName;
            // All three date pickers start at the current date, so Next can read them without the
            // user choosing a date.
            this.dtpOutcomeSuspensionStart.SelectedDate = System.DateTime.Now;
            this.dtpOutcomeSuspensionEnd.SelectedDate = System.DateTime.Now;
            this.rtbOutcomeSuspensionDetails.Document = new System.Windows.Documents.FlowDocument();
            // Outcome index 1 (with pay) maps to pay index 0, and outcome index 2 (without pay)
            // maps to pay index 1.
            this.cboOutcomeSuspensionPay.SelectedIndex = this.cboPrecautionOutcome.SelectedIndex - 1;
            this.txtOutcomeSuspensionReprotTo.Text = "";
            this.dtpOutcomeSuspensionReport.SelectedDate = System.DateTime.Now;
        }

        private void btnCloseOutcomeSuspension_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Close goes back to the outcome choice grid. The outcome choice is kept, and Accept
            // refills the form with a new Suspension.
            this.grdOutcomeSuspensionForm.Visibility = Visibility.Collapsed;
            this.grdPrecautionOutcome.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Saves the suspension; savesuspension_RequestCompleted then makes and shows its letter.
        /// SelectedDate.Value throws if a picker has no date, so all three dates must be chosen.
        /// </summary>
        private void btnOutcomeSuspensionNext_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.grdOutcomeSuspensionForm.Visibility = Visibility.Collapsed;
            // Dates are stored as a four-digit year, month and day joined by hyphens.
            this.savesuspension.StartDate = this.dtpOutcomeSuspensionStart.SelectedDate.Value.ToString("yyyy-MM-dd");
            this.savesuspension.EndDate = this.dtpOutcomeSuspensionEnd.SelectedDate.Value.ToString("yyyy-MM-dd");
            this.savesuspension.ReportDate = this.dtpOutcomeSuspensionReport.SelectedDate.Value.ToString("yyyy-MM-dd");
            // 'P' is the only pay code the letters and reports read as with pay.
            this.savesuspension.Pay = (this.cboOutcomeSuspensionPay.SelectedIndex == 0) ? 'P' : 'N';
            // The report-to person is stored exactly as typed. An empty box stores an empty
            // string.
            this.savesuspension.Person = this.txtOutcomeSuspensionReprotTo.Text;
            // A TextRange spanning the whole document gives the rich text box's plain text,
            // without its formatting.
            this.savesuspension.Details = new System.Windows.Documents.TextRange(this.rtbOutcomeSuspensionDetails.Document.ContentStart, this.rtbOutcomeSuspensionDetails.Document.ContentEnd).Text;
            // New suspensions always start as Created, which displayContraventionDetails later
            // shows with View Document only.
            this.savesuspension.SusStatus = "Created";
            // The handler is attached before Save starts the request, so the completion is not
            // missed.
            this.savesuspension.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(this.savesuspension_RequestCompleted);
            // The save window opens before the request starts. saveclosetimer closes it after
            // completion.
            this.initSaveWindow("Saving Suspension...", false);
            this.savesuspension.Save();
        }

        private void savesuspension_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            // RowsInserted above zero counts as success. Zero means nothing was stored, and
            // OperationState is shown as the reason.
            if (this.savesuspension.Result.RowsInserted > 0)
            {
                // The new ID names the letter's file and goes on its reference number.
                this.savesuspension.SuspendID = this.savesuspension.Result.InsertID;
                // The save window's text is changed through its Dispatcher with BeginInvoke, which
                // queues the change rather than setting it directly.
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Suspension Saved.");
                // SuspendID is set first, so the letter is made from the saved suspension with its
                // new ID.
                this.createTempDoc(this.savesuspension);
            }
            else
            {
                // On failure no letter is made, and the history grid comes back behind the save
                // window.
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Failure: " + this.savesuspension.Result.OperationState);
                this.grdEmployeeHistory.Visibility = Visibility.Visible;
            }
            // The close timer starts after both outcomes, so the save window is closed whether the
            // save succeeded or failed.
            this.saveclosetimer.Start();
        }
    }
}
