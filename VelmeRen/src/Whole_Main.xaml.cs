#pragma warning disable 1591

namespace VelmeRen {
    

    /// <summary>
    /// Main
    /// </summary>
    public partial class Main : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        private Login L;
        
        /// <summary>
        /// Private and typed as the concrete mitedex.OutcomeWindow, unlike the next field. No code
        /// here links the two, so assigning one leaves the other unchanged.
        /// </summary>
        private mitedex.OutcomeWindow outcomewi;
        
        /// <summary>
        /// Typed as the mitedex.IOutcome interface, so it can hold any implementation of it. It is
        /// null until assigned, like every reference field in this class.
        /// </summary>
        private mitedex.IOutcome outcome;
        
        /// <summary>
        /// Holds a single mitedex.Message, so the window keeps at most one current message at a
        /// time. Assigning a new one replaces the reference rather than adding to a list, and it
        /// reads as null before the first assignment.
        /// </summary>
        private mitedex.Message CurrentMessage;
        
        /// <summary>
        /// A mitedex.SaveWindow kept privately, so only Main's own members can read or replace it.
        /// </summary>
        private mitedex.SaveWindow gendoc;
        
        /// <summary>
        /// This is the first of the internal control fields. Any code in the same assembly can
        /// reach them, not just Main. They are plain fields, so assigning one only swaps the
        /// reference held here and leaves the element that is actually on screen unchanged.
        /// </summary>
        internal System.Windows.Controls.Grid gridBack;
        
        internal System.Windows.Controls.Button btnAdvert1;
        
        /// <summary>
        /// A TranslateTransform, not a control. It shifts an element by its X and Y offsets without
        /// changing layout, so moving something through it never resizes or reflows its neighbours.
        /// </summary>
        internal System.Windows.Media.TranslateTransform MyAnimatedTranslateTransform;
        
        /// <summary>
        /// The prefix aside, this is a BeginStoryboard, a trigger action that starts a Storyboard,
        /// not a Button. Code must treat it through BeginStoryboard members such as its Storyboard
        /// property.
        /// </summary>
        internal System.Windows.Media.Animation.BeginStoryboard btnAdver1Begin;
        
        internal System.Windows.Controls.Image imgAd1;
        
        /// <summary>
        /// A Label rather than a TextBlock, so it shows any Content object, not only text.
        /// </summary>
        internal System.Windows.Controls.Label lblAd1;
        
        /// <summary>
        /// A DockPanel arranges its children against its edges in the order they are added, so
        /// where each child lands depends on that order.
        /// </summary>
        internal System.Windows.Controls.DockPanel dockFront;
        
        internal System.Windows.Controls.Grid grdMenu;
        
        internal System.Windows.Controls.StackPanel stpMenu;
        
        internal System.Windows.Controls.TextBlock txbMenu;
        
        internal System.Windows.Controls.Grid grdMenuContent;
        
        /// <summary>
        /// The TextBlock fields from here through txbNExit share one type. A TextBlock has no Click
        /// event, so any reaction to a click on one of them has to come from mouse events or an
        /// input binding.
        /// </summary>
        internal System.Windows.Controls.TextBlock txbNEmployerSelect;
        
        internal System.Windows.Controls.TextBlock txbNUserManagement;
        
        internal System.Windows.Controls.TextBlock txbNSettings;
        
        internal System.Windows.Controls.TextBlock txbNLogout;
        
        internal System.Windows.Controls.TextBlock txbNExit;
        
        internal System.Windows.Controls.Grid grdSettings;
        
        /// <summary>
        /// The three sliders share the Slider type. Each Value is a double that is kept within
        /// Minimum and Maximum, so code reading it gets a coerced number and not whatever was last
        /// assigned.
        /// </summary>
        internal System.Windows.Controls.Slider sldMessages;
        
        internal System.Windows.Controls.Slider sldEnquiries;
        
        internal System.Windows.Controls.Slider sldContraventions;

        internal System.Windows.Controls.Button btnSaveSettings;
        
        /// <summary>
        /// Despite the stp prefix that several StackPanel fields use, this is a DockPanel, so its
        /// children follow dock rules rather than a single stack.
        /// </summary>
        internal System.Windows.Controls.DockPanel stpNotifications;
        
        /// <summary>
        /// A TextBlock under this exact name, kept as written.
        /// </summary>
        internal System.Windows.Controls.TextBlock taxbNotification;
        
        internal System.Windows.Controls.Grid gNotification;
        
        internal System.Windows.Controls.StackPanel stpNotificationOption;
        
        internal System.Windows.Controls.TextBlock txbNotification;
        
        internal System.Windows.Controls.TextBlock txbNUser;
        
        internal System.Windows.Controls.TextBlock txbNRefresh;
        
        internal System.Windows.Controls.TextBlock txbNInbox;
        
        internal System.Windows.Controls.TextBlock txbNSent;
        
        internal System.Windows.Controls.TextBlock txbAdvertManager;
        
        internal System.Windows.Controls.StackPanel stpNotificationAdverts;
        
        internal System.Windows.Controls.Grid grdMessage;
        
        /// <summary>
        /// Despite the txb prefix that elsewhere marks a TextBlock, this is a Label, so its text
        /// sits in Content and not in Text.
        /// </summary>
        internal System.Windows.Controls.Label txbTo;
        
        internal System.Windows.Controls.StackPanel stpToRecipients;
        
        internal System.Windows.Controls.TextBox txtNewMessageSubject;
        
        /// <summary>
        /// A RichTextBox keeps its text in a FlowDocument reached through Document and has no Text
        /// property. Reading or clearing it means walking or replacing that document.
        /// </summary>
        internal System.Windows.Controls.RichTextBox rtbxNewMessageContent;
        
        internal System.Windows.Controls.Button btnCancelMessage;
        
        internal System.Windows.Controls.Button btnSendMessage;
        
        internal System.Windows.Controls.Grid grdInbox;
        
        internal System.Windows.Controls.Button btnNewMessage;
        
        internal System.Windows.Controls.Button btnFoward;
        
        internal System.Windows.Controls.Button btnDeleteInbox;
        
        /// <summary>
        /// A ListView, so it shows the items in Items or ItemsSource, and SelectedItem is null when
        /// nothing is selected.
        /// </summary>
        internal System.Windows.Controls.ListView grdvInbox;
        
        internal System.Windows.Controls.Grid grdReply;
        
        internal System.Windows.Controls.TextBlock txtReplyName;
        
        internal System.Windows.Controls.TextBlock txtReplySubject;
        
        internal System.Windows.Controls.TextBlock txtReplyDate;
        
        internal System.Windows.Controls.Button btnReplyCancel;
        
        internal System.Windows.Controls.Button btnReplySend;
        
        internal System.Windows.Controls.TextBlock txtReplyHistory;
        
        /// <summary>
        /// Unlike the RichTextBox fields, a plain TextBox exposes its content directly through
        /// Text.
        /// </summary>
        internal System.Windows.Controls.TextBox txtReply;
        
        internal System.Windows.Controls.Grid grdRead;
        
        /// <summary>
        /// The grdRead fields are TextBlocks and a RichTextBox despite the grd prefix that marks
        /// Grid fields elsewhere, so code must use the members of those types.
        /// </summary>
        internal System.Windows.Controls.TextBlock grdReadSender;
        
        internal System.Windows.Controls.TextBlock grdReadSubject;
        
        internal System.Windows.Controls.TextBlock grdReadSentDateTime;
        
        /// <summary>
        /// The same RichTextBox type as the new-message editor, so its content is also a
        /// FlowDocument.
        /// </summary>
        internal System.Windows.Controls.RichTextBox grdReadMessageContent;
        
        internal System.Windows.Controls.Button btnMarkRecievedmsgRead;
        
        internal System.Windows.Controls.Button btnRecievedmgsCancel;
        
        internal System.Windows.Controls.Button btnReply;
        
        internal System.Windows.Controls.Grid grdDeleteRecieved;
        
        internal System.Windows.Controls.Button btnDeleteRecieved;
        
        internal System.Windows.Controls.Grid grdSentMain;
        
        /// <summary>
        /// A second ListView, separate from grdvInbox, so selection in one does not change
        /// selection in the other.
        /// </summary>
        internal System.Windows.Controls.ListView grdvSentbox;

        internal System.Windows.Controls.Button btnDeleteSent;
        
        internal System.Windows.Controls.Grid grdSentView;
        
        /// <summary>
        /// These are TextBlocks and a RichTextBox, matching the grdRead fields above in type and
        /// order, although the prefix here is grdSent.
        /// </summary>
        internal System.Windows.Controls.TextBlock grdSentRecievers;
        
        internal System.Windows.Controls.TextBlock grdSentSubject;
        
        internal System.Windows.Controls.TextBlock grdSentSentDateTime;
        
        internal System.Windows.Controls.RichTextBox grdSentMessageContent;
        
        internal System.Windows.Controls.Button btnSentViewClose;
        
        internal System.Windows.Controls.Grid grdFoward;
        
        internal System.Windows.Controls.Button btnCancelFoward;
        
        internal System.Windows.Controls.Grid grdContraventions;
        
        internal System.Windows.Controls.Grid grdEnquiries;
        
        internal System.Windows.Controls.Grid grdSystem;
        
        internal System.Windows.Controls.Grid grdAddressBook;
        
        /// <summary>
        /// Despite the stp prefix this is a ListView, not a StackPanel, so it offers item
        /// selection, which a StackPanel lacks.
        /// </summary>
        internal System.Windows.Controls.ListView stpAddressBook;
        
        internal System.Windows.Controls.StackPanel stpAddressSentList;
        
        internal System.Windows.Controls.Button btnAddressBookAccept;
        
        /// <summary>
        /// Middle and Beltaro are Grids kept under these names as written.
        /// </summary>
        internal System.Windows.Controls.Grid Middle;
        
        internal System.Windows.Controls.Grid Beltaro;
        
        internal System.Windows.Controls.Grid grdEmployerSelect;
        
        internal System.Windows.Controls.Button btnCreateEmployer;
        
        internal System.Windows.Controls.StackPanel stpEmployers;
        
        /// <summary>
        /// A TextBox with its search text in Text, which is an empty string rather than null when
        /// the box has not been typed in.
        /// </summary>
        internal System.Windows.Controls.TextBox txtEmployerSearch;
        
        internal System.Windows.Controls.Grid grdUserManagement;
        
        internal System.Windows.Controls.Button btnCloseUM;
        
        internal System.Windows.Controls.StackPanel stpUsers;
        
        internal System.Windows.Controls.Button btnAddUser;
        
        internal System.Windows.Controls.TextBox txtSearchUsers;
        
        internal System.Windows.Controls.StackPanel stpAccessLevels;
        
        internal System.Windows.Controls.Button btnAddAccess;
        
        internal System.Windows.Controls.TextBox txtSearchEmployers;
        
        internal System.Windows.Controls.Grid grdAddAccess;
        
        internal System.Windows.Controls.Button btnCloseAddAccess;
        
        internal System.Windows.Controls.StackPanel stpAddAccessUsers;
        
        internal System.Windows.Controls.StackPanel stpAddAccessEmployers;
        
        internal System.Windows.Controls.TextBox txtSearchEmployersAccess;
        
        internal System.Windows.Controls.Button btnSaveAccess;
        
        internal System.Windows.Controls.Button btnAccessCancel;
        
        /// <summary>
        /// These add-user fields are mirrored one for one, in the same order and types, by the
        /// edit-user fields that follow: two ComboBoxes, three TextBoxes, a PasswordBox, a ComboBox
        /// and two Buttons.
        /// </summary>
        internal System.Windows.Controls.Grid grdAddUser;
        
        internal System.Windows.Controls.Button btnCloseAddUser;

        /// <summary>
        /// For a ComboBox, SelectedItem is null and SelectedIndex is -1 while nothing is chosen, so
        /// reading the choice has to allow for that case.
        /// </summary>
        internal System.Windows.Controls.ComboBox cboUserEmployer;

        internal System.Windows.Controls.ComboBox cboUserEmployee;
        
        internal System.Windows.Controls.TextBox txtUserFullname;

        internal System.Windows.Controls.TextBox txtUserIDNumber;
        
        internal System.Windows.Controls.TextBox txtUserUsername;
        
        /// <summary>
        /// A PasswordBox exposes its text through Password, which is a plain property and not a
        /// dependency property, so its value cannot be bound and has to be read in code.
        /// </summary>
        internal System.Windows.Controls.PasswordBox pwbUserPassword;

        internal System.Windows.Controls.ComboBox cboUserLevel;

        internal System.Windows.Controls.Button btnSaveUser;

		internal System.Windows.Controls.Button btnUserCancel;
        
        /// <summary>
        /// Mirrors the add-user group above type for type. A change to one field set leaves the
        /// matching field in the other set as it was.
        /// </summary>
        internal System.Windows.Controls.Grid grdEditUser;
        
        internal System.Windows.Controls.Button btnCloseEditUser;

        internal System.Windows.Controls.ComboBox cboUserEditEmployer;

        internal System.Windows.Controls.ComboBox cboUserEditEmployee;
        
        internal System.Windows.Controls.TextBox txtUserEditFullname;

        internal System.Windows.Controls.TextBox txtUserEditIDNumber;
        
        internal System.Windows.Controls.TextBox txtUserEditUsername;
        
        /// <summary>
        /// The same PasswordBox behaviour as pwbUserPassword applies here, so the edited password
        /// is also read through Password in code.
        /// </summary>
        internal System.Windows.Controls.PasswordBox pwbUserEditPassword;

        internal System.Windows.Controls.ComboBox cboUserEditLevel;

        internal System.Windows.Controls.Button btnSaveEditUser;

		internal System.Windows.Controls.Button btnUserEditCancel;
        
        /// <summary>
        /// The edit-employer fields match the new-employer fields further down in order and type: a
        /// logo Image, five TextBoxes, a logo Button, then eleven TextBoxes. The one difference in
        /// naming is that this set has txtWorkNumberEdit where the other has txtTelNumber.
        /// </summary>
        internal System.Windows.Controls.Grid grdEmployerEdit;
        
        internal System.Windows.Controls.Button btnEditEmployerSave;
        
        /// <summary>
        /// An Image shows whatever ImageSource its Source holds, and it is blank while Source is
        /// null.
        /// </summary>
        internal System.Windows.Controls.Image imgEmployerEditLogo;
        
        internal System.Windows.Controls.TextBox txtTradingNameEdit;
        
        internal System.Windows.Controls.TextBox txtRegisterNumberEdit;
        
        internal System.Windows.Controls.TextBox txtPAYeNumberEdit;
        
        internal System.Windows.Controls.TextBox txtReferenceEdit;
        
        internal System.Windows.Controls.TextBox txtRateEdit;
        
        internal System.Windows.Controls.Button btnChooseLogo;
        
        internal System.Windows.Controls.TextBox txtUnitNumberEdit;
        
        internal System.Windows.Controls.TextBox txtComplexNameEdit;
        
        internal System.Windows.Controls.TextBox txtStreetNumberEdit;
        
        internal System.Windows.Controls.TextBox txtStreetNameEdit;
        
        internal System.Windows.Controls.TextBox txtSuburbEdit;
        
        internal System.Windows.Controls.TextBox txtCityEdit;
        
        internal System.Windows.Controls.TextBox txtPostalAddressEdit;
        
        internal System.Windows.Controls.TextBox txtEmailEdit;
        
        internal System.Windows.Controls.TextBox txtWorkNumberEdit;
        
        internal System.Windows.Controls.TextBox txtCellNumberEdit;
        
        internal System.Windows.Controls.TextBox txtFaxNumberEdit;
        
        /// <summary>
        /// A separate Grid from grdEmployerEdit. The fields declared after it belong to the
        /// new-employer set.
        /// </summary>
        internal System.Windows.Controls.Grid grdEmployerEdit2;
        
        internal System.Windows.Controls.Button EECancel;
        
        internal System.Windows.Controls.Button btnNewEmployerSave;
        
        /// <summary>
        /// The new-employer inputs follow the same order and types as the edit set, with
        /// txtTelNumber in the place of txtWorkNumberEdit.
        /// </summary>
        internal System.Windows.Controls.Grid grdNewEmployerFields;
        
        internal System.Windows.Controls.Image imgEmployerEditLogo2;
        
        internal System.Windows.Controls.TextBox txtTradingName;
        
        internal System.Windows.Controls.TextBox txtRegisterNumber;
        
        internal System.Windows.Controls.TextBox txtPAYeNumber;
        
        internal System.Windows.Controls.TextBox txtReference;
        
        internal System.Windows.Controls.TextBox txtRate;
        
        internal System.Windows.Controls.Button btnChooseLogo2;
        
        internal System.Windows.Controls.TextBox txtUnitNumber;
        
        internal System.Windows.Controls.TextBox txtComplexName;
        
        internal System.Windows.Controls.TextBox txtStreetNumber;
        
        internal System.Windows.Controls.TextBox txtStreetName;
        
        internal System.Windows.Controls.TextBox txtSuburb;
        
        internal System.Windows.Controls.TextBox txtCity;
        
        internal System.Windows.Controls.TextBox txtPostalAddress;
        
        internal System.Windows.Controls.TextBox txtEmail;
        
        internal System.Windows.Controls.TextBox txtTelNumber;
        
        internal System.Windows.Controls.TextBox txtCellNumber;
        
        internal System.Windows.Controls.TextBox txtFaxNumber;
        
        /// <summary>
        /// This group is read-only: an Image and five Labels, set through Content and Source
        /// instead of being typed into.
        /// </summary>
        internal System.Windows.Controls.Grid grdEmployerManager;
        
        internal System.Windows.Controls.Button btnCloseEM;
        
        internal System.Windows.Controls.Image imgEmployerManagerLogo;
        
        internal System.Windows.Controls.Label lblTradingName;
        
        internal System.Windows.Controls.Label lblRegisterNumber;
        
        internal System.Windows.Controls.Label lblPAYeNumber;
        
        internal System.Windows.Controls.Label lblReference;
        
        internal System.Windows.Controls.Label lblRate;
        
        internal System.Windows.Controls.TextBox txtSearchEmployee;
        
        /// <summary>
        /// The choice in this ComboBox is read through SelectedItem or SelectedIndex, and these
        /// show null and -1 when nothing is chosen.
        /// </summary>
        internal System.Windows.Controls.ComboBox cboSearchType;
        
        /// <summary>
        /// These 26 Labels match the 26 employee inputs under grdEmployeeEditDetails item for item.
        /// In this set City comes before Suburb, while the edit set has Suburb before City, so code
        /// pairing the two by position needs care.
        /// </summary>
        internal System.Windows.Controls.Grid grdEmployeeDetailShow;
        
        internal System.Windows.Controls.Label lblEmployeeNumber;
        
        internal System.Windows.Controls.Label lblEmployeeSurname;
        
        internal System.Windows.Controls.Label lblEmployeeNames;
        
        internal System.Windows.Controls.Label lblEmployeeTitle;
        
        internal System.Windows.Controls.Label lblEmployeeIDNumber;
        
        internal System.Windows.Controls.Label lblEmployeePassportNumber;
        
        internal System.Windows.Controls.Label lblEmployeeDateOfBirth;
        
        internal System.Windows.Controls.Label lblEmployeeGender;
        
        internal System.Windows.Controls.Label lblEmployeeNatureOfPerson;
        
        internal System.Windows.Controls.Label lblEmployeeDepartment;
        
        internal System.Windows.Controls.Label lblEmployeePosition;
        
        internal System.Windows.Controls.Label lblEmployeeStatus;
        
        internal System.Windows.Controls.Label lblEmployeeDateEmployed;
        
        internal System.Windows.Controls.Label lblEmployeeDateResigned;
        
        internal System.Windows.Controls.Label lblEmployeeAddrUnitNumber;
        
        internal System.Windows.Controls.Label lblEmployeeAddrComplexName;
        
        internal System.Windows.Controls.Label lblEmployeeAddrStreetNumber;
        
        internal System.Windows.Controls.Label lblEmployeeAddrStreetName;
        
        internal System.Windows.Controls.Label lblEmployeeAddrCity;
        
        internal System.Windows.Controls.Label lblEmployeeAddrSuburb;
        
        internal System.Windows.Controls.Label lblEmployeeAddrPostalCode;
        
        internal System.Windows.Controls.Label lblEmployeeContactEmail;
        
        internal System.Windows.Controls.Label lblEmployeeContactTelNumber;
        
        internal System.Windows.Controls.Label lblEmployeeContactWorkNumber;
        
        internal System.Windows.Controls.Label lblEmployeeContactCellphone;
        
        internal System.Windows.Controls.Label lblEmployeeContactFaxNumber;
        
        internal System.Windows.Controls.Button btnDisciplinaryHistory;
        
        internal System.Windows.Controls.Button btnEditEmployee;
        
        /// <summary>
        /// This Button is named without the btn prefix, and that name is kept as written.
        /// </summary>
        internal System.Windows.Controls.Button DeleteEmployee;
        
        internal System.Windows.Controls.Button btnCreateEmployee;
        
        internal System.Windows.Controls.Button btnCreatePosition;
        
        internal System.Windows.Controls.Button btnCreateDepartment;
        
        internal System.Windows.Controls.Button btnEditEmployer;
        
        internal System.Windows.Controls.Button btnShowContraventionWizard;
        
        internal System.Windows.Controls.Button btnShowReports;
        
        /// <summary>
        /// A TabControl shows one TabItem at a time. SelectedIndex follows the order of the tabs,
        /// and only tabEmployees is held as a field here.
        /// </summary>
        internal System.Windows.Controls.TabControl tbcEmployerManagement;
        
        internal System.Windows.Controls.TabItem tabEmployees;
        
        /// <summary>
        /// Three StackPanels, one for each list. Each one stacks its children in the order they are
        /// added.
        /// </summary>
        internal System.Windows.Controls.StackPanel stpTabEmployees;
        
        internal System.Windows.Controls.StackPanel stpTabDepartments;
        
        internal System.Windows.Controls.StackPanel stpTabPositions;
        
        internal System.Windows.Controls.Grid grdReports;
        
        internal System.Windows.Controls.Button btnCloseR;
        
        internal System.Windows.Controls.Button btnReportDisciplinaryHistory;
        
        internal System.Windows.Controls.Button btnReportOffenceTimeFrame;
        
        internal System.Windows.Controls.Button btnReportMonth;
        
        internal System.Windows.Controls.Button btnReportResolvedUnresolved;
        
        internal System.Windows.Controls.Button btnReportDisciplinaryProcesses;
        
        internal System.Windows.Controls.Grid grdOffenceTimeFrame;
        
        internal System.Windows.Controls.Button btnCloseOFTO;
        
        /// <summary>
        /// A DatePicker's SelectedDate is a nullable DateTime that is null until a date is picked,
        /// so a from and to pair may have neither, one or both dates set.
        /// </summary>
        internal System.Windows.Controls.DatePicker dtpOTFrom;
        
        internal System.Windows.Controls.DatePicker dtpOTTo;
        
        internal System.Windows.Controls.Button btnOTFAccept;
        
        internal System.Windows.Controls.Grid grdMonthReport;
        
        internal System.Windows.Controls.Button btnCloseMonthReport;
        
        /// <summary>
        /// The report ComboBoxes share the ComboBox type, so an empty selection reads as a null
        /// SelectedItem.
        /// </summary>
        internal System.Windows.Controls.ComboBox cboMonthReport;
        
        internal System.Windows.Controls.Button btnMonthReportAccept;
        
        internal System.Windows.Controls.Grid grdResolved;
        
        internal System.Windows.Controls.Button btnCloseResolved;
        
        internal System.Windows.Controls.ComboBox cboResolved;
        
        internal System.Windows.Controls.Button btnResolvedAccept;
        
        internal System.Windows.Controls.Grid grdProcesses;
        
        internal System.Windows.Controls.Button btnCloseProcesses;
        
        internal System.Windows.Controls.ComboBox cboProcesses;
        
        /// <summary>
        /// IsChecked is a nullable bool, so a comparison such as IsChecked == true treats both
        /// false and null as unchecked.
        /// </summary>
        internal System.Windows.Controls.CheckBox chkProcessesYTD;
        
        internal System.Windows.Controls.Button btnProcessAccept;
        
        internal System.Windows.Controls.Grid grdEmployeeHistory;
        
        internal System.Windows.Controls.Button btnCloseEmployeeHistory;
        
        internal System.Windows.Controls.TextBlock txbEHEmployeeDetails;
        
        /// <summary>
        /// Three ListViews, each with its own Items and selection, that share the stpEmployee
        /// prefix with stpEHdetails, which is a StackPanel.
        /// </summary>
        internal System.Windows.Controls.ListView stpEmployeeContraventions;
        
        internal System.Windows.Controls.ListView stpEmployeeSuspensions;
        
        internal System.Windows.Controls.ListView stpEmployeeRepudiations;
        
        internal System.Windows.Controls.TextBlock txbContraventionStatus;
        
        internal System.Windows.Controls.StackPanel stpEHdetails;
        
        internal System.Windows.Controls.Grid grdnewDepartment;
        
        internal System.Windows.Controls.Button btnCloseNewDepartment;
        
        internal System.Windows.Controls.TextBlock txbNewDepEmployer;
        
        /// <summary>
        /// These department name TextBoxes give their value through Text, which is empty rather
        /// than null when nothing has been entered.
        /// </summary>
        internal System.Windows.Controls.TextBox txtDepnewName;
        
        internal System.Windows.Controls.Button btnSaveNewDepartment;
        
        internal System.Windows.Controls.Grid grdEditDepartment;
        
        internal System.Windows.Controls.Button btnCloseEditDepartment;
        
        internal System.Windows.Controls.TextBlock txbeditDepEmployer;
        
        internal System.Windows.Controls.TextBox txtDepeditName;
        
        internal System.Windows.Controls.Button btnSaveEditDepartment;
        
        /// <summary>
        /// The contravention group holds two StackPanels, six category Buttons, a TextBlock, a
        /// third StackPanel, a second TextBlock, a DatePicker and an accept Button.
        /// </summary>
        internal System.Windows.Controls.Grid grdContraventionWizzard;
        
        internal System.Windows.Controls.Button btnCloseCW;
        
        internal System.Windows.Controls.StackPanel stpContraventionEmployeeList;
        
        internal System.Windows.Controls.StackPanel stpOffenderList;
        
        internal System.Windows.Controls.Button btncwTimeKeeping;
        
        internal System.Windows.Controls.Button btncwWorkOutput;
        
        internal System.Windows.Controls.Button btncwQualityWork;
        
        internal System.Windows.Controls.Button btncwSocialOffences;
        
        internal System.Windows.Controls.Button btncwAttitudinalOffences;
        
        internal System.Windows.Controls.Button btncwOtherOffences;
        
        internal System.Windows.Controls.TextBlock txbCWSelectedCategory;
        
        internal System.Windows.Controls.StackPanel stpCWOffences;
        
        internal System.Windows.Controls.TextBlock txbSelectedOffence;
        
        /// <summary>
        /// As with the other DatePickers, SelectedDate stays null until a date is chosen.
        /// </summary>
        internal System.Windows.Controls.DatePicker dtpContravention;
        
        internal System.Windows.Controls.Button btnContraventionAccept;
        
        /// <summary>
        /// The three warning forms share one shape: two detail TextBlocks, a date TextBlock, some
        /// RichTextBoxes, a progress TextBlock and a Next Button. The verbal form has two
        /// RichTextBoxes, while the written and final forms each have three, with matching
        /// RecAction, RecConsequence and OtherComments suffixes.
        /// </summary>
        internal System.Windows.Controls.Grid grdVerbalWarning;
        
        internal System.Windows.Controls.Button btnCloseVW;
        
        internal System.Windows.Controls.TextBlock txbVerbalWEmployerDetail;
        
        internal System.Windows.Controls.TextBlock txbVerbalWEmployeeDetail;
        
        internal System.Windows.Controls.TextBlock txbVerbalWarningDate;
        
        /// <summary>
        /// Its name is spelled Waning, unlike the Warning in its siblings, and it is kept as
        /// written.
        /// </summary>
        internal System.Windows.Controls.RichTextBox rtbVerbalWaningDetails;
        
        internal System.Windows.Controls.RichTextBox rtbVerbalWarningRecActions;
        
        internal System.Windows.Controls.TextBlock txbVerbalProgress;
        
        internal System.Windows.Controls.Button btnVerbalNext;
        
        internal System.Windows.Controls.Grid grdWrittenWarning;
        
        internal System.Windows.Controls.Button btnCloseWW;
        
        internal System.Windows.Controls.TextBlock txbWrittenWEmployerDetail;
        
        internal System.Windows.Controls.TextBlock txbWrittenWEmployeeDetail;
        
        internal System.Windows.Controls.TextBlock txbWrittenWarningDate;
        
        internal System.Windows.Controls.RichTextBox rtbWrittenWarningRecAction;
        
        internal System.Windows.Controls.RichTextBox rtbWrittenWarningRecConsequence;
        
        internal System.Windows.Controls.RichTextBox rtbWrittenWarningOtherComments;
        
        internal System.Windows.Controls.TextBlock txbWrittenProgress;
        
        internal System.Windows.Controls.Button btnWrittenNext;
        
        /// <summary>
        /// Its field set matches grdWrittenWarning in type and order, with Final in place of
        /// Written.
        /// </summary>
        internal System.Windows.Controls.Grid grdFinalWrittenWarning;
        
        internal System.Windows.Controls.Button btnCloseFW;
        
        internal System.Windows.Controls.TextBlock txbFinalWEmployerDetail;
        
        internal System.Windows.Controls.TextBlock txbFinalWEmployeeDetail;
        
        internal System.Windows.Controls.TextBlock txbFinalWarningDate;
        
        internal System.Windows.Controls.RichTextBox rtbFinalWarningRecAction;
        
        internal System.Windows.Controls.RichTextBox rtbFinalWarningRecConsequence;
        
        internal System.Windows.Controls.RichTextBox rtbFinalWarningOtherComments;
        
        internal System.Windows.Controls.TextBlock txbFinalProgress;
        
        internal System.Windows.Controls.Button btnFinalNext;
        
        internal System.Windows.Controls.Grid grdInvestigationForm;
        
        internal System.Windows.Controls.TextBlock txbInvestigationFormEmployerDetails;
        
        internal System.Windows.Controls.TextBlock txbInvestigationFormEmployeeDetails;
        
        internal System.Windows.Controls.RichTextBox rtbInvestigationDetails;
        
        internal System.Windows.Controls.RichTextBox rtbInvestigationRegarding;
        
        internal System.Windows.Controls.Button btnInvestigationFormNext;
        
        internal System.Windows.Controls.Grid grdDisciplinaryEnquiry;
        
        internal System.Windows.Controls.Button btnCloseDN;
        
        internal System.Windows.Controls.TextBlock txbSuspended;
        
        internal System.Windows.Controls.TextBlock txbSuspendFrom;
        
        internal System.Windows.Controls.TextBlock txbenquiryarrangements;
        
        internal System.Windows.Controls.TextBlock txbEnquiryEmployerDetails;
        
        internal System.Windows.Controls.TextBlock txbEnquiryEmployeeDetails;
        
        internal System.Windows.Controls.TextBlock txbDisciplinaryNotificationDate;
        
        internal System.Windows.Controls.TextBlock txbDisciplinaryOffence;
        
        internal System.Windows.Controls.RichTextBox rtbAllegedOffence;
        
        /// <summary>
        /// The suspend choice comes from this ComboBox, so an empty selection is read as null or
        /// -1.
        /// </summary>
        internal System.Windows.Controls.ComboBox cboSuspend;

        internal System.Windows.Controls.Button btnSuspensionForm;
        
        internal System.Windows.Controls.Button btnSuspensionDocument;
        
        internal System.Windows.Controls.TextBlock txbSuspensionDetails;
        
        internal System.Windows.Controls.DatePicker dtpArrDate;
        
        /// <summary>
        /// Time is entered in a TextBox, so it arrives as free text with no built-in format check,
        /// unlike the DatePicker for the date beside it.
        /// </summary>
        internal System.Windows.Controls.TextBox txtArrTime;
        
        internal System.Windows.Controls.TextBox txtArrPlace;
        
        internal System.Windows.Controls.TextBox txtArrChairperson;
        
        internal System.Windows.Controls.TextBox txtArrComplainant;
        
        internal System.Windows.Controls.TextBlock txbDNProgress;
        
        internal System.Windows.Controls.Button btnDNNext;
        
        /// <summary>
        /// The postponement fields repeat the enquiry arrangement inputs, with a date picker, time,
        /// place, chairperson and complainant, and add a RichTextBox for the reason.
        /// </summary>
        internal System.Windows.Controls.Grid grdPostponeEnquiry;
        
        internal System.Windows.Controls.Button btnCloseEnquiryPostpone;
        
        internal System.Windows.Controls.TextBlock txbPostponementSuspended;

        internal System.Windows.Controls.TextBlock txbPostponementSuspendFrom;

        internal System.Windows.Controls.TextBlock txbPostponementEmployerDetails;
        
        internal System.Windows.Controls.TextBlock txbPostponementEmployeeDetails;
        
        internal System.Windows.Controls.TextBlock txbpostponeprevenquirydate;
        
        internal System.Windows.Controls.TextBlock txbpostponeprevenquirytime;
        
        internal System.Windows.Controls.TextBlock txbpostponeprevenquiryplace;
        
        internal System.Windows.Controls.RichTextBox rtbpostponementreason;
        
        internal System.Windows.Controls.DatePicker dtpPostponementDisciplinaryNotificationDate;
        
        /// <summary>
        /// Despite the rtb prefix this is a TextBlock, so it holds plain Text and no FlowDocument.
        /// </summary>
        internal System.Windows.Controls.TextBlock rtbPostponementAllegedOffence;
        
        internal System.Windows.Controls.ComboBox cboPostponementSuspend;

        internal System.Windows.Controls.DatePicker dtpPostponementSuspendFrom;

        internal System.Windows.Controls.TextBlock txbPostponementAllegedOffence;
        
        internal System.Windows.Controls.DatePicker dtpPostponementArrDate;
        
        internal System.Windows.Controls.TextBox txtPostponementArrTime;
        
        internal System.Windows.Controls.TextBox txtPostponementArrPlace;
        
        internal System.Windows.Controls.TextBox txtPostponementArrChairperson;
        
        internal System.Windows.Controls.TextBox txtPostponementArrComplainant;
        
        internal System.Windows.Controls.Button btnPostponeComplete;
        
        internal System.Windows.Controls.Grid grdEmployeeRefusingAttend;
        
        internal System.Windows.Controls.Button btnCloseEnquiryRefuse;
        
        internal System.Windows.Controls.TextBlock txbRefusalEmployerDetails;
        
        internal System.Windows.Controls.TextBlock txbRefusalEmployeeDetails;
        
        internal System.Windows.Controls.TextBlock txbrefusalprevdate;
        
        internal System.Windows.Controls.TextBlock txbrefusalprevtime;
        
        internal System.Windows.Controls.TextBlock txbrefusalprevplace;
        
        internal System.Windows.Controls.RichTextBox rtbrefusaldetails;
        
        internal System.Windows.Controls.DatePicker dtprefusalnewdate;
        
        /// <summary>
        /// A TextBox like the other time inputs, so the new time is unvalidated text.
        /// </summary>
        internal System.Windows.Controls.TextBox txtrefusalnewtime;
        
        internal System.Windows.Controls.TextBox txtrefusalnewplace;
        
        internal System.Windows.Controls.Button btnRefusesalNext;
        
        internal System.Windows.Controls.Grid grdDisciplinaryEnquiryHeldAbsentia;
        
        internal System.Windows.Controls.Button btnCloseEnquiryHeldInAbsentia;
        
        internal System.Windows.Controls.TextBlock txbAbsentiaEmployerDetail;
        
        internal System.Windows.Controls.TextBlock txbAbsentiaEmployeeDetail;
        
        internal System.Windows.Controls.ComboBox cboAbsentiaVerdict;
        
        internal System.Windows.Controls.RichTextBox rtbheldinabsentiaOutcome;
        
        internal System.Windows.Controls.DatePicker dtpheldinabsentiadatemf;
        
        /// <summary>
        /// Despite the txb prefix, this field and the next are TextBoxes that the user edits
        /// through Text.
        /// </summary>
        internal System.Windows.Controls.TextBox txbheldinabsentiatimemf;
        
        internal System.Windows.Controls.TextBox txbhelidinabsentiamf;
        
        internal System.Windows.Controls.Button btnHeldInAbsentiaNext;
        
        internal System.Windows.Controls.Grid grdDismissalForm;
        
        internal System.Windows.Controls.Button btnCloseDismissal;
        
        internal System.Windows.Controls.TextBlock txbDismissalEmployerDetail;
        
        internal System.Windows.Controls.TextBlock txbDismissalEmployeeDetail;
        
        /// <summary>
        /// Despite the txt prefix this is a read-only TextBlock, not a TextBox.
        /// </summary>
        internal System.Windows.Controls.TextBlock txtDismissaloffencedetails;
        
        internal System.Windows.Controls.DatePicker dtpdismissaleffectivefrom;
        
        internal System.Windows.Controls.DatePicker dtpdismissalfinaldate;
        
        internal System.Windows.Controls.TextBox txtdismissalhrmanager;
        
        internal System.Windows.Controls.Button btnDismissalnNext;
        
        /// <summary>
        /// The suspension fields are matched by the outcome-suspension fields that follow, in the
        /// same order and types. The outcome set adds one ComboBox, cboOutcomeSuspensionPay,
        /// between its RichTextBox and its report-to TextBox.
        /// </summary>
        internal System.Windows.Controls.Grid grdSuspensionForm;
        
        internal System.Windows.Controls.Button btnCloseSuspension;
        
        internal System.Windows.Controls.TextBlock txbSuspensionEmployerDetail;
        
        internal System.Windows.Controls.TextBlock txbSuspensionEmployeeDetail;
        
        internal System.Windows.Controls.DatePicker dtpSuspensionStart;
        
        internal System.Windows.Controls.DatePicker dtpSuspensionEnd;
        
        internal System.Windows.Controls.RichTextBox rtbSuspensionDetails;
        
        /// <summary>
        /// Its name is spelled Reprot and is kept as written. It is a TextBox read through Text.
        /// </summary>
        internal System.Windows.Controls.TextBox txtSuspensionReprotTo;
        
        internal System.Windows.Controls.DatePicker dtpSuspensionReport;
        
        internal System.Windows.Controls.Button btnSuspensionNext;
        
        internal System.Windows.Controls.Grid grdOutcomeSuspensionForm;
        
        internal System.Windows.Controls.Button btnCloseOutcomeSuspension;
        
        internal System.Windows.Controls.TextBlock txbOutcomeSuspensionEmployerDetail;
        
        internal System.Windows.Controls.TextBlock txbOutcomeSuspensionEmployeeDetail;
        
        internal System.Windows.Controls.DatePicker dtpOutcomeSuspensionStart;
        
        internal System.Windows.Controls.DatePicker dtpOutcomeSuspensionEnd;
        
        internal System.Windows.Controls.RichTextBox rtbOutcomeSuspensionDetails;
        
        internal System.Windows.Controls.ComboBox cboOutcomeSuspensionPay;
        
        internal System.Windows.Controls.TextBox txtOutcomeSuspensionReprotTo;
        
        internal System.Windows.Controls.DatePicker dtpOutcomeSuspensionReport;
        
        internal System.Windows.Controls.Button btnOutcomeSuspensionNext;
        
        internal System.Windows.Controls.Grid grdEmployeeManager;
        
        internal System.Windows.Controls.Button btnEmployeeManagerClose;
        
        internal System.Windows.Controls.Button btnCancelSaveEmployee;
        
        internal System.Windows.Controls.Button btnSaveEmployee;
        
        /// <summary>
        /// The 26 employee inputs use TextBoxes for free text, ComboBoxes for title, gender, nature
        /// of person, department, position and status, and DatePickers for the three dates. Reading
        /// them therefore means handling empty Text, null SelectedItem and null SelectedDate.
        /// </summary>
        internal System.Windows.Controls.Grid grdEmployeeEditDetails;

        internal System.Windows.Controls.TextBox txtEmployeeNumber;

        internal System.Windows.Controls.TextBox txtEmployeeSurname;

        internal System.Windows.Controls.TextBox txtEmployeeName;

        internal System.Windows.Controls.ComboBox cboEmployeeTitle;

        internal System.Windows.Controls.TextBox txtIDnumber;

        internal System.Windows.Controls.TextBox txtPassportNumber;

        /// <summary>
        /// The three DatePickers in this set each return a null SelectedDate until the user picks a
        /// date.
        /// </summary>
        internal System.Windows.Controls.DatePicker dtpDateOfBirth;

        internal System.Windows.Controls.ComboBox cboEmployeeGender;

        internal System.Windows.Controls.ComboBox cboNatureOfPerson;

        internal System.Windows.Controls.ComboBox cboDepartment;

        internal System.Windows.Controls.ComboBox cboPosition;

        internal System.Windows.Controls.ComboBox cboEmployeeStatus;

        internal System.Windows.Controls.DatePicker dtpDateEmployed;

        internal System.Windows.Controls.DatePicker dtpDateResigned;

        internal System.Windows.Controls.TextBox txtEmployeeAddr_UnitNumber;

        internal System.Windows.Controls.TextBox txtEmployeeAddr_ComplexName;

        internal System.Windows.Controls.TextBox txtEmployeeAddr_StreetNumber;

        internal System.Windows.Controls.TextBox txtEmployeeAddr_StreetName;

        internal System.Windows.Controls.TextBox txtEmployeeAddr_Suburb;

        internal System.Windows.Controls.TextBox txtEmployeeAddr_City;

        internal System.Windows.Controls.TextBox txtEmployeeAddr_PostalCode;

        internal System.Windows.Controls.TextBox txtEmployeeContact_Email;

        internal System.Windows.Controls.TextBox txtEmployeeContact_Tel;

        internal System.Windows.Controls.TextBox txtEmployeeContact_Work;

        internal System.Windows.Controls.TextBox txtEmployeeContact_Cell;

        internal System.Windows.Controls.TextBox txtEmployeeContact_Fax;

        internal System.Windows.Controls.Grid grdViewEditDocument;
        
        internal System.Windows.Controls.Button btnCloseViewEditDocument;
        
        /// <summary>
        /// Despite the pdf prefix this is a WebBrowser, so it shows a document by being navigated
        /// to a location, and what it can render depends on the browser host.
        /// </summary>
        internal System.Windows.Controls.WebBrowser pdfViewEditDocument;
        
        internal System.Windows.Controls.TextBlock txbViewEditProgress;
        
        internal System.Windows.Controls.Button btnViewEditBack;
        
        internal System.Windows.Controls.Button btnViewEditNext;
        
        internal System.Windows.Controls.Grid grdViewDocument;
        
        internal System.Windows.Controls.Button btnCloseViewDocument;
        
        /// <summary>
        /// A second WebBrowser, separate from pdfViewEditDocument, so navigating one leaves the
        /// other unchanged.
        /// </summary>
        internal System.Windows.Controls.WebBrowser pdfViewDocument;
        
        internal System.Windows.Controls.TextBlock txbViewProgress;
        
        internal System.Windows.Controls.Grid grdVerifywDocument;
        
        internal System.Windows.Controls.Button btnCloseVerifyDocument;
        
        internal System.Windows.Controls.TextBlock txbverimessage;
        
        /// <summary>
        /// Like stpIssueDocument below, a StackPanel that stacks its children in the order they are
        /// added.
        /// </summary>
        internal System.Windows.Controls.StackPanel stpVerifyDocument;
        
        internal System.Windows.Controls.TextBlock txbVerifyProgress;
        
        internal System.Windows.Controls.Grid grdIssueDocument;
        
        internal System.Windows.Controls.Button btnCloseIssueDocument;
        
        internal System.Windows.Controls.TextBlock txbissuemessage;
        
        internal System.Windows.Controls.StackPanel stpIssueDocument;
        
        internal System.Windows.Controls.Grid grdEnquiryOutcome;
        
        internal System.Windows.Controls.Button btnCloseEnquiryOutcome;
        
        internal System.Windows.Controls.TextBlock txbenquiryoutcomemessage;

        /// <summary>
        /// The enquiry-outcome and precaution-outcome groups both use ComboBoxes for their choice,
        /// and each has its own accept and cancel Buttons.
        /// </summary>
        internal System.Windows.Controls.ComboBox cboEnquiryOutcomeVerdict;

        internal System.Windows.Controls.ComboBox cboEnquiryOutcomeOutcome;

        internal System.Windows.Controls.Button btnEnquiryOutcomeAccept;

        internal System.Windows.Controls.Button btnEnquiryOutcomeCancel;

        internal System.Windows.Controls.Grid grdPrecautionOutcome;

        internal System.Windows.Controls.Button btnClosePrecautionOutcome;

        internal System.Windows.Controls.TextBlock txbprecautionoutcomemessage;

        internal System.Windows.Controls.ComboBox cboPrecautionOutcome;

        internal System.Windows.Controls.Button btnPrecautionOutcomeAccept;

        internal System.Windows.Controls.Button btnPrecautionOutcomeCancel;

        internal System.Windows.Controls.Grid grdAdvertManager;
        
        internal System.Windows.Controls.Button btnCloseAdvertManager;
        
        internal System.Windows.Controls.Button btnAddAdvert;
        
        internal System.Windows.Controls.StackPanel stpAdverts;
        
        internal System.Windows.Controls.Grid grdAdvertEdit;
        
        internal System.Windows.Controls.Button btnCloseAdvertEdit;
        
        internal System.Windows.Controls.Button btnChooseAdvertImage;
        
        internal System.Windows.Controls.TextBlock txbAdvertiser;
        
        internal System.Windows.Controls.TextBox txtAdvertname;
        
        /// <summary>
        /// Another RichTextBox, so the description is held as a FlowDocument in Document.
        /// </summary>
        internal System.Windows.Controls.RichTextBox rtbAdvertDescription;
        
        internal System.Windows.Controls.Image imgAdvertSave;
        
        internal System.Windows.Controls.Button btnSaveAdvert;
        
        internal System.Windows.Controls.Grid grdNotifications;
        
        internal System.Windows.Controls.StackPanel stpNotifications1;
        
        internal System.Windows.Controls.Grid grdSaveWindow;
        
        internal System.Windows.Controls.TextBlock txbSaveDescription;
        
        /// <summary>
        /// A ProgressBar's Value is kept within Minimum and Maximum, which default to 0 and 100, so
        /// a value set above 100 shows as full unless Maximum is changed.
        /// </summary>
        internal System.Windows.Controls.ProgressBar prgSaveProgress;
        
        internal System.Windows.Controls.Grid grdViewAdvert;
        
        internal System.Windows.Controls.Button btnCloseviewAdvert;
        
        internal System.Windows.Controls.Image imgViewAdvert;
        
        internal System.Windows.Controls.Label lblViewAdvert;
        
        internal System.Windows.Controls.TextBlock txbViewAdvert;
        
        /// <summary>
        /// A private bool that starts false, as every bool field does, until it is assigned.
        /// </summary>
        private bool _contentLoaded;
    }
}

#pragma warning restore 1591
