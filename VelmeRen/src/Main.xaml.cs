/*
 * Code-behind for the main window: the constructor sets panel widths, slide animations and the
 * letter font, subscribes this window to events raised by NotificationManager, ContraventionWizard
 * and AdvertManager, starts the advert and system-message requests, and then hides controls by
 * user level. When the advert request completes, adverts already on disk are registered and the
 * first one starts the rotation, while the rest are downloaded. AdvertManager_LoadNextAdvert moves
 * the shared currentadvert index and queues the image, label and panel refreshes through the
 * dispatcher. Completed notification requests queue inbox or sent-box rebinding. A sent message
 * clears the composer, shows the save window and starts saveclosetimer, which clears that window
 * 2.5 seconds later.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Net;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Shapes;

using System.Threading;
using System.Net.NetworkInformation;

using System.IO;
using System.Windows.Markup;

using mitedex;

using PdfSharpCore.Pdf.IO;
using System.Windows.Interop;
#endregion

namespace VelmeRen
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : Window
    {
        #region Variables
        #region Private Variables
        /// <summary>
        /// Login window passed to the constructor; it is stored once the constructor's other setup
        /// has run.
        /// </summary>
        private Login L;

        private mitedex.OutcomeWindow outcomewi;

        private mitedex.IOutcome outcome;

        private mitedex.Message CurrentMessage;

        private mitedex.SaveWindow gendoc;

        #region Animation Variables
        /// <summary>
        /// Only the targets and durations of these animations are set, in the constructor: menu 25
        /// in and 195 out, notifications 25 in and screen width minus 50 out, image from 0 to
        /// screen width minus 150.
        /// </summary>
        private DoubleAnimation menuslidein = new DoubleAnimation();
        private DoubleAnimation menuslideout = new DoubleAnimation();
        private DoubleAnimation notislidein = new DoubleAnimation();
        private DoubleAnimation notislideout = new DoubleAnimation();
        private DoubleAnimation imageslide = new DoubleAnimation();
        #endregion

        #region Report Variables
        private OffenceTimeFrame offencetimeframereport = new OffenceTimeFrame();
        private MonthReport monthreport = new MonthReport();
        private DisciplinaryProcesses disciplinaryprocesses = new DisciplinaryProcesses();
        #endregion

        #region Other Variables
        /// <summary>
        /// Placeholders only; the constructor replaces both with the "listbutton" and
        /// "selectedlistbutton" resources.
        /// </summary>
        private Style listbuttonstyle = new Style();
        private Style listbuttonselected = new Style();
        #endregion

        #region Save Variables
        /// <summary>
        /// Every slot starts false; the array lengths of 4, 3 and 2 fix how many flags each group
        /// holds.
        /// </summary>
        private bool[] employersaveparts = new bool[4] { false, false, false, false };
        private bool[] employeesaveparts = new bool[3] { false, false, false };
        private bool[] outcomesaveparts = new bool[2] { false, false };
        private bool usersaveparts = false;
        private string outcomesavemessage = "";
        #endregion

        #region SaveCloseTimer
        /// <summary>
        /// Set up in the constructor with a 2.5 second interval; its Tick handler stops it, so each
        /// Start produces a single tick.
        /// </summary>
        private DispatcherTimer saveclosetimer = new DispatcherTimer();
        private DispatcherTimer savefadetimer = new DispatcherTimer();
        #endregion

        #region Temporary Document Variables
        private List<String> temporarydocuments = new List<string>();
        #endregion
        #endregion

        #region Public Variables
        #region Audit Variables
        #region Annexure Variables
        private Annexure getannexure = new Annexure();
        private Annexure saveannexure = new Annexure();
        #endregion

        #region Audit Log Variables
        private AuditLog getAuditLog = new AuditLog();
        #endregion

        #region Bank Variables
        private Bank getbank = new Bank();
        private Bank savebank = new Bank();
        #endregion

        #region Blacklist Variables
        private BlackList getblacklist = new BlackList();
        private BlackList saveblacklist = new BlackList();
        #endregion

        #region Category Variables
        private Category getcategory = new Category();
        private Category savecategory = new Category();
        #endregion

        #region Chart of Account Variables
        private ChartOfAccount getchartofaccount = new ChartOfAccount();
        private ChartOfAccount savechartofaccount = new ChartOfAccount();
        #endregion

        #region Contravention Variables
        private Contravention getcontravention = new Contravention();
        private int currentcontravention = 0;
        private Contravention savecontravention = new Contravention();
        #endregion

        #region Contravention Document Link Variables
        private ContraventionDocumentLink getcontraventiondocumentlink = new ContraventionDocumentLink();
        private ContraventionDocumentLink savecontraventiondocumentlinkd = new ContraventionDocumentLink();
        #endregion

        #region Debit Control Varibales
        private DebitControl getdebitcontrol = new DebitControl();
        private DebitControl savedebitcontrol = new DebitControl();
        #endregion

        #region Department Variables
        private Department getdepartment = new Department();
        private Department savedepartment = new Department();
        #endregion

        #region Document Variables
        private Document getdocument = new Document();
        private Document savedocument = new Document();
        #endregion

        #region Employee Variables
        private Employee getemployee = new Employee();
        private Employee saveemployee = new Employee();
        #endregion

        #region EmployeeAddress Variables
        private EmployeeAddress getemployeeaddress = new EmployeeAddress();
        private Dictionary<ulong, EmployeeContact> employeecontacts = new Dictionary<ulong, EmployeeContact>();
        private EmployeeAddress saveemployeeaddress = new EmployeeAddress();
        private Dictionary<ulong, EmployeeAddress> employeeaddresses = new Dictionary<ulong, EmployeeAddress>();
        #endregion

        #region EmployeeContact Variables
        private EmployeeContact getemployeecontact = new EmployeeContact();
        private EmployeeContact saveemployeecontact = new EmployeeContact();
        #endregion

        #region Employer Variables
        private Employer getemployer = new Employer();
        private Employer saveemployer = new Employer();
        #endregion

        #region EmployerAddress Variables
        private EmployerAddress getemployeraddress = new EmployerAddress();
        private EmployerAddress saveemployeraddress = new EmployerAddress();
        #endregion

        #region EmployerContact Variables
        private EmployerContact getemployercontact = new EmployerContact();
        private EmployerContact saveemployercontact = new EmployerContact();
        #endregion

        #region Enquiry Variables
        private Enquiry getenquiry = new Enquiry();
        private Enquiry saveenquiry = new Enquiry();
        private int currentenquiry = 0;
        #endregion

        #region Enquiry Contravention Link Variables
        private EnquiryContraventionLink getenquirycontraventionlink = new EnquiryContraventionLink();
        private EnquiryContraventionLink saveenquirycontraventionlink = new EnquiryContraventionLink();
        #endregion

        #region Enquiry Document Link Variables
        private EnquiryDocumentLink getenquirydocumentlink = new EnquiryDocumentLink();
        private EnquiryDocumentLink saveenquirydocumentlink = new EnquiryDocumentLink();
        #endregion

        #region GeneralLedger Variables
        private GeneralLedger getgeneralledger = new GeneralLedger();
        private GeneralLedger savegeneralledger = new GeneralLedger();
        #endregion

        #region Image Variables
        private mitedex.Image getimage = new mitedex.Image();
        private mitedex.Image saveimage = new mitedex.Image();
        #endregion

        #region Advertisement Variables
        private Advertisement getadvert = new Advertisement();
        private Advertisement saveadvert = new Advertisement();
        #endregion

        #region Invoice Variables
        private Invoice getinvoice = new Invoice();
        private Invoice saveinvoice = new Invoice();
        #endregion

        #region Offence Variables
        private Offence getoffence = new Offence();
        private Offence saveoffence = new Offence();
        #endregion

        #region Penalty Variables
        private Penalty getpenalty = new Penalty();
        private Penalty savepenalty = new Penalty();
        #endregion

        #region Position Variables
        private Position getposition = new Position();
        private Position saveposition = new Position();
        #endregion

        #region Unit Variables
        private Unit getunit = new Unit();
        private Unit saveunit = new Unit();
        #endregion

        #region User Variables
        private User getuser = new User();
        private User saveuser = new User();
        #endregion

        #region UserAccess Variables
        private UserAccess getuseraccess = new UserAccess();
        private UserAccess getuseraccessself = new UserAccess();
        Dictionary<ulong, List<UserAccess>> UserAccessDictionary = new Dictionary<ulong, List<UserAccess>>();
        Dictionary<ulong, List<UserAccess>> UserAccessDictionarySelf = new Dictionary<ulong, List<UserAccess>>();
        private UserAccess saveuseraccess = new UserAccess();
        #endregion
        #endregion

        #region Disciplinary Cases Variables
        #region Suspension Variables
        private Suspension getsuspension = new Suspension();
        private Suspension savesuspension = new Suspension();
        private PrecautionarySuspension enquirysuspension = new PrecautionarySuspension();
        #endregion

        #region Precautinary Suspension Variables
        /// <summary>
        /// Starts with an empty message list so the field is never null before system messages
        /// arrive; NotificationManager_SystemMessageRequestComplete replaces it.
        /// </summary>
        private SystemNotifications sysnotifications = new SystemNotifications(new List<SystemMessage>());
        private PrecautionarySuspension getprecautionary = new PrecautionarySuspension();
        private PrecautionarySuspension saveprecautionary = new PrecautionarySuspension();
        #endregion

        #region Repudiation Variables
        private Repudiation getrepudiation = new Repudiation();
        private Repudiation saverepudiation = new Repudiation();
        #endregion

        #region Termination Variables
        private TerminationOfService gettermination = new TerminationOfService();
        private TerminationOfService savetermination = new TerminationOfService();
        #endregion
        #endregion

        #region Notification Manager Variables
        Dictionary<ulong, UserContact> recipients = new Dictionary<ulong, UserContact>();
        #endregion
        #endregion


        #region Other Variables
        private Storyboard myStoryboard = new Storyboard();
        /// <summary>
        /// Reset to true at the start of each advert request and cleared after the first advert in
        /// the loop, so only the first listed advert can start the rotation.
        /// </summary>
        private bool firstimage = true;
        bool adobereader = false;
        string tempimage = "";
        string tempadvert = "";
        bool register = false;
        bool saveenquirycomplete = false;
        bool clickads = true;
        bool menuleft = false;
        bool menuright = false;
        /// <summary>
        /// Index into AdvertManager.Advertisements; AdvertManager_LoadNextAdvert increments it and
        /// wraps it back to 0 at the list count.
        /// </summary>
        int currentadvert = 0;
        /// <summary>
        /// Copied into mitedex.PDFSharp.fontS by the constructor; this field is what this.Font
        /// refers to there.
        /// </summary>
        string Font = "Droid Sans";
        #endregion
        #endregion

        /// <summary>
        /// Builds the window for the current Session user. Named controls are touched only after
        /// InitializeComponent, and each event handler is removed before it is added so this
        /// instance holds one subscription per event. Advert and system-message requests are
        /// started only after their completion handlers are attached, and HideInterface runs last,
        /// once every control exists.
        /// </summary>
        public Main(Login l)
        {
            #region Initilization
            try
            {
                // Creates the XAML-named controls used below; a failure is shown in a message box
                // and construction carries on.
                InitializeComponent();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            // The starting widths match the slide-in target of 25, so the panels begin in their
            // collapsed state.
            grdMenu.Width = 25;
            stpNotifications.Width = 25;
            stpNotificationOption.Visibility = Visibility.Collapsed;


            // Chained assignment gives both slide-in animations the same 25 pixel target. Targets
            // depend on the primary screen: at 1920 wide, notifications slide out to 1870 and the
            // image slides to 1770.
            menuslidein.To = notislidein.To = 25;
            menuslideout.To = 195;
            notislideout.To = SystemParameters.PrimaryScreenWidth - 50;
            imageslide.From = 0;
            imageslide.To = SystemParameters.PrimaryScreenWidth - 150;

            menuslidein.Duration = new Duration(TimeSpan.FromSeconds(0.25));
            menuslideout.Duration = new Duration(TimeSpan.FromSeconds(0.25));
            notislidein.Duration = new Duration(TimeSpan.FromSeconds(0.25));
            notislideout.Duration = new Duration(TimeSpan.FromSeconds(0.25));
            imageslide.Duration = new Duration(TimeSpan.FromSeconds(5));

            // Puts each space-separated part of the user's full name on its own line, for example
            // "First Last" becomes "First\nLast".
            txbNUser.Text = replace(Session.CurrentUser.FullName, ' ', "\n");
            // The letters that mitedex's own controls write (repudiation, termination,
            // precautionary suspension) use the window's font too.
            mitedex.PDFSharp.fontS = this.Font;


            #region Notification Manager Binds/Generation/Assignment
            grdvInbox.FontFamily = new System.Windows.Media.FontFamily("Exo 2.0");
            grdvInbox.Background = System.Windows.Media.Brushes.Transparent;
            grdvInbox.Foreground = System.Windows.Media.Brushes.White;

            // Delegate equality compares target and method, so this removal only drops a handler
            // already bound to this same window before it is added again.
            grdvInbox.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(stpInbox_SelectionChanged);
            grdvInbox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(stpInbox_SelectionChanged);


            NotificationManager.RequestComplete -= new RequestCompleteDelegate(NotificationManager_requestcomplete);
            NotificationManager.RequestComplete += new RequestCompleteDelegate(NotificationManager_requestcomplete);

            NotificationManager.MessageSentComplete -= new MessageNotificationDelegate(NotificationManager_MessageSentComplete);
            NotificationManager.MessageSentComplete += new MessageNotificationDelegate(NotificationManager_MessageSentComplete);
            NotificationManager.MessageSaveComplete -= new MessageNotificationDelegate(NotificationManager_MessageSaveComplete);
            NotificationManager.MessageSaveComplete += new MessageNotificationDelegate(NotificationManager_MessageSaveComplete);

            NotificationManager.MessageSaveAndSend -= new MessageNotificationDelegate(NotificationManager_MessageSaveAndSend);
            NotificationManager.MessageSaveAndSend += new MessageNotificationDelegate(NotificationManager_MessageSaveAndSend);
            #endregion

            #region ContraventionWizard Bind/Generation/Assignment
            ContraventionWizard.ContraventionWizardRequestCompleted -= new ContraventionRequest(ContraventionWizard_ContraventionWizardRequestCompleted);
            ContraventionWizard.ContraventionWizardRequestCompleted += new ContraventionRequest(ContraventionWizard_ContraventionWizardRequestCompleted);

            ContraventionWizard.RequestCompleted -= new UploadStringCompletedEventHandler(ContraventionWizard_RequestCompleted);
            ContraventionWizard.RequestCompleted += new UploadStringCompletedEventHandler(ContraventionWizard_RequestCompleted);
            #endregion

            #region MouseMove
            this.dockFront.MouseMove -= new System.Windows.Input.MouseEventHandler(dockFront_MouseMove);
            this.dockFront.MouseMove += new System.Windows.Input.MouseEventHandler(dockFront_MouseMove);

            this.gridBack.MouseMove -= new System.Windows.Input.MouseEventHandler(gridBack_MouseMove);
            this.gridBack.MouseMove += new System.Windows.Input.MouseEventHandler(gridBack_MouseMove);
            #endregion

            #region Advertisement
            // Both handlers are attached before getAdvertisements is called, so a completion
            // raised during that call is not missed.
            AdvertManager.RequestCompleted -= new UploadStringCompletedEventHandler(AdvertManager_RequestCompleted);
            AdvertManager.RequestCompleted += new UploadStringCompletedEventHandler(AdvertManager_RequestCompleted);

            AdvertManager.AdvertDownloaded -= new AdvertRegisterDelegate(AdvertManager_AdvertDownloaded);
            AdvertManager.AdvertDownloaded += new AdvertRegisterDelegate(AdvertManager_AdvertDownloaded);

            AdvertManager.getAdvertisements();
            #endregion

            #region Timer
            // The TimeSpan arguments are days, hours, minutes, seconds and milliseconds, giving
            // 2.5 seconds. Tick is attached once, here.
            saveclosetimer.Interval = new TimeSpan(0, 0, 0, 2, 500);
            saveclosetimer.Tick += new EventHandler(saveclosetimer_Tick);
            #endregion
            #region SecurityGroups


            #region ListButtons
            // FindResource throws when the key is missing; the "as" cast yields null if the
            // resource is not a Style.
            this.listbuttonstyle = (this.FindResource("listbutton") as Style);
            this.listbuttonselected = (this.FindResource("selectedlistbutton") as Style);

            #endregion
            #endregion
            L = l;
            #region InternetStatus

            // Connection indicator pinned to the bottom right of gridBack, 40 pixels in from the
            // right edge.
            ConnectionStatus c = new ConnectionStatus();
            c.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            c.Margin = new Thickness(0, 0, 40, 0);
            c.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            gridBack.Children.Add(c);
            #endregion

            #region SystemMessage
            // Subscribed before GetSystemMessages so the reply reaches this window.
            NotificationManager.SystemMessageRequestComplete -= new MessageNotificationDelegate(NotificationManager_SystemMessageRequestComplete);
            NotificationManager.SystemMessageRequestComplete += new MessageNotificationDelegate(NotificationManager_SystemMessageRequestComplete);

            NotificationManager.GetSystemMessages();
            #endregion

            HideInterface();
            #endregion
        }


        #region Event Handler Methods
        #region Advert Event Handler Methods
        /// <summary>
        /// Rebuilds the notifications from the manager's current SystemMessages and displays them,
        /// replacing the object created at construction.
        /// </summary>
        private void NotificationManager_SystemMessageRequestComplete(object sender, MessageNotificationEventArgs e)
        {
            this.sysnotifications = new SystemNotifications(NotificationManager.SystemMessages);
            this.sysnotifications.Display();
        }

        /// <summary>
        /// Clears the advert panel and walks the advert list. Adverts missing from the temporary
        /// folder get download handlers and a download. Adverts already on disk are registered as
        /// downloaded, and if the first listed advert is cached it starts the rotation. If the
        /// first advert is not cached, this handler does not start the rotation. LoadNextAdvert is
        /// removed before it is added so repeated requests do not stack handlers.
        /// </summary>
        private void AdvertManager_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            this.firstimage = true;
            this.stpNotificationAdverts.Children.Clear();

            // An empty list leaves the panel cleared and does nothing more.
            if (AdvertManager.Advertisements.Count > 0)
            {
                AdvertManager.LoadNextAdvert -= new AdvertDelegate(AdvertManager_LoadNextAdvert);
                AdvertManager.LoadNextAdvert += new AdvertDelegate(AdvertManager_LoadNextAdvert);
                foreach (Advertisement a in AdvertManager.Advertisements)
                {
                    // Cached file name is the advert ID, an underscore, the file name and the
                    // extension, inside the temporary advert folder.
                    string file = System.IO.Path.Combine(
                        new DataConnection().temporaryadvert,
                        a.AdvertisementID + "_" + a.Filename + a.Extension);

                    if (!File.Exists(file))
                    {
                        a.DownloadCompleted += new System.ComponentModel.AsyncCompletedEventHandler(getadvert_DownloadCompleted);
                        a.DownloadProgress += new System.Net.DownloadProgressChangedEventHandler(getadvert_DownloadProgress);
                        a.Download();
                    }
                    else
                    {
                        AdvertManager.RegisterDownloaded(a);

                        if (firstimage)
                        {
                            // Set to -1 so the increment inside AdvertManager_LoadNextAdvert lands
                            // on index 0.
                            this.currentadvert = -1;
                            this.AdvertManager_LoadNextAdvert();
                        }
                    }
                    // Cleared after the first element whether it was cached or downloaded.
                    firstimage = false;
                }

            }
        }

        private void AdvertManager_AdvertDownloaded(Advertisement Advertisement)
        {

        }

        /// <summary>
        /// Recovers the advert ID from the button name that populateAdvertNoti builds as
        /// "viewadvertisement_" plus the ID. That prefix is 18 characters, so copying from index 18
        /// leaves only the ID: "viewadvertisement_42" gives "42", then 42. The matching advert
        /// fills the view panel; if none matches, the panel keeps its earlier content but is still
        /// shown. The front dock is then blurred and clickads is cleared.
        /// </summary>
        private void viewad_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;
            StringBuilder s = new StringBuilder();

            for (int i = 18; i < b.Name.Length; i++)
            {
                s.Append(b.Name[i]);
            }

            ulong number = Convert.ToUInt64(s.ToString());
            foreach (Advertisement a in AdvertManager.Advertisements)
            {
                if (a.AdvertisementID == number)
                {
                    lblViewAdvert.Content = a.AdName;
                    txbViewAdvert.Text = a.Details;
                    // The path is built by plain concatenation here rather than Path.Combine, so
                    // it matches the cached file only when temporaryadvert ends with a separator.
                    imgViewAdvert.Source = new BitmapImage(
                        new Uri(
                            new DataConnection().temporaryadvert + a.AdvertisementID + "_" +
                            a.Filename + a.Extension));
                    break;
                }
            }

            // A radius-6 blur on the front dock sets the advert view apart from the rest of the
            // window.
            BlurEffect be = new BlurEffect();
            be.Radius = 6;
            dockFront.Effect = be;
            grdViewAdvert.Visibility = Visibility.Visible;
            clickads = false;
        }
        #endregion

        #region Repudiation Event Handler Methods
        #region SaveRepudiation Methods
        /// <summary>
        /// Shows one message box per returned repudiation, or "No Results" when the list is empty.
        /// </summary>
        private void saverepudiation_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (saverepudiation.Repudiations.Count > 0)
            {
                foreach (Repudiation repudiations in saverepudiation.Repudiations)
                {
                    MessageBox.Show(repudiations.ToString());
                }
            }
            else
            {
                MessageBox.Show("No Results");
            }
        }
        #endregion
        #endregion

        #endregion
        /// <summary>
        /// Rebuilds the advert panel with one 110-pixel-wide button per advert marked true in
        /// DownloadedAdvertisements. The dictionary indexer needs an entry for every listed ID; a
        /// missing key throws KeyNotFoundException.
        /// </summary>
        private void populateAdvertNoti()
        {
            this.stpNotificationAdverts.Children.Clear();

            foreach (Advertisement a in AdvertManager.Advertisements)
            {
                if (AdvertManager.DownloadedAdvertisements[(ulong)a.AdvertisementID] == true)
                {
                    Button b = new Button();
                    // This name is decoded in viewad_Click, which reads everything after the
                    // 18-character prefix as the ID.
                    b.Name = "viewadvertisement_" + a.AdvertisementID;
                    b.Click += new RoutedEventHandler(viewad_Click);

                    StackPanel s = new StackPanel();

                    System.Windows.Controls.Image i = new System.Windows.Controls.Image();
                    // An IOException while loading the image queues makeadverthidden and writes
                    // the message to the console; the button is still added, without a picture.
                    try
                    {
                        string filename = new DataConnection().temporaryadvert + a.AdvertisementID + "_" + a.Filename + a.Extension;
                        i.Source = new BitmapImage(new Uri(filename));
                    }
                    catch (IOException ex)
                    {
                        this.btnAddAdvert.Dispatcher.BeginInvoke((Delegate)new AssignDelegate(makeadverthidden), new object[] { });

                        Console.WriteLine(ex.Message);
                    }
                    Label l = new Label();
                    l.Content = a.AdName;
                    l.FontSize = 12;

                    s.Children.Add(i);
                    s.Children.Add(l);

                    b.Content = s;
                    b.Width = 110;

                    this.stpNotificationAdverts.Children.Add(b);
                }
            }
        }

        /// <summary>
        /// Advances the rotation with wrap-around: with 3 adverts, index 2 becomes 3, which equals
        /// the count, so it resets to 0. The four UI updates are queued through BeginInvoke so they
        /// run on the UI thread in the order queued. The queued methods read currentadvert when
        /// they run, not when queued.
        /// </summary>
        private void AdvertManager_LoadNextAdvert()
        {
            currentadvert++;

            if (currentadvert == AdvertManager.Advertisements.Count)
            {
                currentadvert = 0;
            }

            this.btnAdvert1.Dispatcher.BeginInvoke((Delegate)new AssignDelegate(makeadvertvisible), new object[] { });
            this.imgAd1.Dispatcher.BeginInvoke((Delegate)new AssignDelegate(ChangeAdvertisementImage), new object[] { });
            this.lblAd1.Dispatcher.BeginInvoke((Delegate)new AssignDelegate(ChangeAdvertisementName), new object[] { });
            this.stpNotificationAdverts.Dispatcher.BeginInvoke((Delegate)new AssignDelegate(populateAdvertNoti), new object[] { });
        }

        /// <summary>
        /// Shows the current advert's cached file. Only IOException is caught; it queues
        /// makeadverthidden and logs the message, and other exceptions propagate.
        /// </summary>
        private void ChangeAdvertisementImage()
        {
            try
            {
                string filename = new DataConnection().temporaryadvert + AdvertManager.Advertisements[currentadvert].AdvertisementID + "_" +
                    AdvertManager.Advertisements[currentadvert].Filename + AdvertManager.Advertisements[currentadvert].Extension;

                imgAd1.Source = new BitmapImage(new Uri(filename));
            }
            catch (IOException ex)
            {
                this.btnAddAdvert.Dispatcher.BeginInvoke((Delegate)new AssignDelegate(makeadverthidden), new object[] { });

                Console.WriteLine(ex.Message);
            }
        }

        private void ChangeAdvertisementName()
        {
            lblAd1.Content = AdvertManager.Advertisements[currentadvert].AdName;
        }

        #region Save Loop
        /// <summary>
        /// Stopping first keeps this a single delayed action per Start; the save window is then
        /// cleared through the dispatcher.
        /// </summary>
        private void saveclosetimer_Tick(object sender, EventArgs e)
        {
            this.saveclosetimer.Stop();

            grdSaveWindow.Dispatcher.BeginInvoke((Delegate)new AssignDelegate(clearSaveWindow), new object[] { });
        }

        #endregion

        #region MouseMove
        /// <summary>
        /// Measures the pointer against dockFront. Above the screen height minus 245 (835 on a 1080
        /// screen), it queues re-enabling hit testing on dockFront and removes the effects on the
        /// menu, notifications and employer selector; lower positions change nothing.
        /// </summary>
        void gridBack_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Point p = System.Windows.Input.Mouse.GetPosition(this.dockFront);

            if (p.Y < SystemParameters.PrimaryScreenHeight - 245)
            {
                this.dockFront.Dispatcher.BeginInvoke((Delegate)new EnableElement(leSwitcheroo), new object[] { true });
                this.grdMenu.Effect = this.stpNotifications.Effect = this.grdEmployerSelect.Effect = null;
            }
        }

        void dockFront_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Runs through the EnableElement delegate so the hit-test change happens on dockFront's
        /// dispatcher.
        /// </summary>
        void leSwitcheroo(bool HitTest)
        {
            this.dockFront.IsHitTestVisible = HitTest;
        }

        void ClearNewSubject()
        {
            this.txtNewMessageSubject.Clear();
        }

        void ClearNewContent()
        {
            // A fresh FlowDocument discards all earlier content, formatting included.
            this.rtbxNewMessageContent.Document = new FlowDocument();
        }

        void ClearToRecipient()
        {
            this.stpToRecipients.Children.Clear();
        }
        #endregion

        #region Notification Manager
        /// <summary>
        /// After a save-and-send, queues clearing of the subject, body and recipients, shows the
        /// save window with "Message Sent." and false, then starts the 2.5 second timer that clears
        /// it.
        /// </summary>
        void NotificationManager_MessageSaveAndSend(object sender, MessageNotificationEventArgs e)
        {
            this.txtNewMessageSubject.Dispatcher.BeginInvoke((Delegate)new AssignDelegate(ClearNewSubject), new object[] { });
            this.rtbxNewMessageContent.Dispatcher.BeginInvoke((Delegate)new AssignDelegate(ClearNewContent), new object[] { });
            this.stpToRecipients.Dispatcher.BeginInvoke((Delegate)new AssignDelegate(ClearToRecipient), new object[] { });

            this.grdSaveWindow.Dispatcher.BeginInvoke((Delegate)new SaveWindowDelegate(initSaveWindow), new object[] { "Message Sent.", false });
            saveclosetimer.Start();
        }

        void NotificationManager_MessageSaveComplete(object sender, MessageNotificationEventArgs e)
        {

        }

        void NotificationManager_MessageSentComplete(object sender, MessageNotificationEventArgs e)
        {

        }

        /// <summary>
        /// Every completed request first resets the refresh text to "Refresh". Inbox rebinds the
        /// inbox, Sentbox rebinds both grids, Outbox rebinds the sent box, and every other mailbox
        /// only gets the text reset.
        /// </summary>
        void NotificationManager_requestcomplete(object sender, NotificationEventArgs e)
        {
            this.txbNRefresh.Dispatcher.BeginInvoke((Delegate)new ChangeText(txbRefreshText), new object[] { "Refresh" });

            switch (e.MailBox)
            {
                case MailBox.NewUserBox:

                    break;
                case MailBox.ReplyBox:

                    break;
                case MailBox.ToPartnerBox:

                    break;
                case MailBox.FromPartnerBox:

                    break;
                case MailBox.Inbox:
                    this.grdvInbox.Dispatcher.BeginInvoke((Delegate)new AssignDelegate(InboxPopulate), new object[] { });
                    break;
                case MailBox.Sentbox:
                    this.grdvInbox.Dispatcher.BeginInvoke((Delegate)new AssignDelegate(InboxPopulate), new object[] { });
                    this.grdvSentbox.Dispatcher.BeginInvoke((Delegate)new AssignDelegate(SentboxPopulate), new object[] { });
                    break;
                case MailBox.SaveBox:

                    break;
                case MailBox.Outbox:
                    this.grdvSentbox.Dispatcher.BeginInvoke((Delegate)new AssignDelegate(SentboxPopulate), new object[] { });
                    break;
            }
        }

        /// <summary>
        /// Binds and shows notifications only when the inbox has items; an empty inbox keeps the
        /// previous ItemsSource and skips DisplayNotifications.
        /// </summary>
        private void InboxPopulate()
        {
            if (NotificationManager.Inbox.Count > 0)
            {
                this.grdvInbox.ItemsSource = NotificationManager.InboxMessages;
                DisplayNotifications();
            }
        }

        /// <summary>
        /// An empty sent box leaves the grid's previous ItemsSource in place.
        /// </summary>
        private void SentboxPopulate()
        {
            if (NotificationManager.Sentbox.Count > 0)
            {
                this.grdvSentbox.ItemsSource = NotificationManager.SentboxMessages;
            }
        }

        /// <summary>
        /// Binds the address book's value collection; an empty book leaves the list unchanged.
        /// </summary>
        private void AddressBookPopulate()
        {
            if (NotificationManager.AddressBook.Count > 0)
            {
                this.stpAddressBook.ItemsSource = NotificationManager.AddressBook.Values;
            }
        }
        #endregion

        #region General Methods
        /// <summary>
        /// Case-insensitive prefix test over the shorter string's length: it returns true when the
        /// shorter string starts the longer one. For example "Sm" against "smith" compares 2
        /// characters and returns true, and "smithers" against "smi" compares 3 and also returns
        /// true. An empty needle or haystack returns true. The first mismatch sets false and stops
        /// the loop.
        /// </summary>
        private bool search(string needle, string haystack)
        {
            bool found = false;

            if (needle.Length > 0 && haystack.Length > 0)
            {
                if (haystack.Length < needle.Length)
                {
                    for (int i = 0; i < haystack.Length; i++)
                    {
                        // Each character is lowered through the current culture after conversion
                        // to a string.
                        if (needle[i].ToString().ToLower() == haystack[i].ToString().ToLower())
                        {
                            found = true;
                        }
                        else
                        {
                            found = false;
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < needle.Length; i++)
                    {
                        if (needle[i].ToString().ToLower() == haystack[i].ToString().ToLower())
                        {
                            found = true;
                        }
                        else
                        {
                            found = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                found = true;
            }

            return found;
        }

        /// <summary>
        /// Primary screen height times the percentage over 100, rounded by Convert.ToInt32 to the
        /// nearest integer with ties to even; 1080 at 75 gives 810.
        /// </summary>
        private int getPDFViewerHeight(double Percentage)
        {
            return Convert.ToInt32(rectangle.Height * Percentage / 100);
        }

        /// <summary>
        /// Swaps every occurrence of one character for a string and leaves the rest as they are; an
        /// empty source gives an empty result, and an empty "with" removes the character.
        /// </summary>
        string replace(string source, char replace, string with)
        {
            StringBuilder sb = new StringBuilder();
            char source_char;

            for (int i = 0; i < source.Length; i++)
            {
                source_char = source[i];

                if (source_char == replace)
                    sb.Append(with);
                else
                    sb.Append(source_char);
            }

            return sb.ToString();
        }


        #endregion

        #region Getting Variables for Reports
        #region PDF Viewer
        /// <summary>
        /// Read once from the Windows Forms primary screen, in pixels, when the window is created;
        /// later resolution changes are not reflected.
        /// </summary>
        System.Drawing.Rectangle rectangle = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
        #endregion
        #endregion

        #region Thread Safe Methods

        /// <summary>
        /// Called through the ChangeText delegate so the text change runs on the text block's
        /// dispatcher.
        /// </summary>
        private void txbRefreshText(string Text)
        {
            this.txbNRefresh.Text = Text;
        }
        #endregion

        /// <summary>
        /// Levels below 3 lose the create-employer button, and levels below 2 also lose user
        /// management: level 2 hides one, level 1 hides both, and level 3 or above hides nothing.
        /// </summary>
        private void HideInterface()
        {
            if (Session.CurrentUser.UserLevel < 3)
            {
                this.btnCreateEmployer.Visibility = Visibility.Collapsed;

                if (Session.CurrentUser.UserLevel < 2)
                {
                    this.txbNUserManagement.Visibility = Visibility.Collapsed;
                }
            }
        }


    }
}
