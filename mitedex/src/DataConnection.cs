/*
 * Sends form-encoded requests and multipart file uploads to a set of server endpoints and passes
 * the results back through events. The constructor builds one Uri per endpoint from
 * Server.Connection. Most public Request, Save and Delete methods turn an entity's ToString text
 * into one form field, escape it with cleanString, add the current user and session, and hand the
 * body to sendRequest. sendRequest posts the body on a new WebClient and returns at once, and the
 * reply comes later through UploadStringCompleted, so handlers should be attached before a call is
 * made. File saves for advertisements, images and documents go through UploadFiles instead, which
 * blocks until the server answers and parses the reply into an OperationResult. Downloads start an
 * asynchronous file transfer whose progress and completion are re-raised as
 * DownloadProgressChanged and DownloadCompleted.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.IO;
using System.Net;



namespace mitedex
{
    /// <summary>
    /// Keeps no per-request state beyond the connection field, so one instance can issue many
    /// requests in a row. Every call reads Session.CurrentUser and Session.CurrentSession at the
    /// moment it runs, so a request carries whatever user and session are current then. If either
    /// is null, ToString on it throws NullReferenceException before anything is sent.
    /// </summary>
    public class DataConnection
    {


        /// <summary>
        /// Built once per instance from the folder that holds the executing assembly. For an
        /// assembly in C:\App, this gives C:\App\temp_files\tmpAds\. The trailing backslash lets a
        /// file name be joined by plain string concatenation. Nothing here creates the folder.
        /// </summary>
        public string temporaryadvert = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "temp_files\\tmpAds\\");
        /// <summary>
        /// Same construction as temporaryadvert, ending in temp_files\tmpLogo\ under the assembly's
        /// folder. Because it ends in a backslash, a file name can be added with plain string
        /// concatenation.
        /// </summary>
        public string temporaryimages = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "temp_files\\tmpLogo\\");
        /// <summary>
        /// Same construction, ending in temp_files\tmpDocs\. The backslash separators make this a
        /// Windows-style path whatever the host, since Path.Combine keeps the second argument as
        /// written.
        /// </summary>
        public string temporarydocumt = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "temp_files\\tmpDocs\\");
        /// <summary>
        /// Same construction, ending in temp_files\_setup\ under the assembly's folder. It is
        /// rebuilt for every DataConnection instance rather than shared.
        /// </summary>
        public string temporary_setup = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "temp_files\\_setup\\");
        /// <summary>
        /// Unlike the folder paths above, this one points to an executable file,
        /// casebuilder\CaseBuilder.exe, relative to the assembly's folder, so it has no trailing
        /// separator.
        /// </summary>
        public string casebuilerpath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "casebuilder\\CaseBuilder.exe");

        const int buffer_size = 1024;

        /// <summary>
        /// Replaced by a new WebClient on every sendRequest, sendFile and download call, so it
        /// refers only to the most recently started operation. Earlier clients keep running, and
        /// their handlers still fire, because each handler was attached to its own instance.
        /// </summary>
        WebClient connection;

        #region Data Connection URIs

        /// <summary>
        /// Each endpoint Uri is assigned once in the constructor and only read afterwards. The
        /// methods of each region post to the field named after it.
        /// </summary>
        Uri uriAdvertisement;
        Uri uriAnnexure;
        Uri uriAuditLog;
        Uri uriBlackList;
        Uri uriReport;
        Uri uriCategory;
        Uri uriChartOfAccount;
        Uri uriContravention;
        Uri uriConDocLink;
        Uri uriDepartment;
        Uri uriEmployee;
        Uri uriEmployeeAddress;
        Uri uriEmployeeContact;
        Uri uriEmployer;
        Uri uriEmployerAddress;
        Uri uriEmployerContact;
        Uri uriEnquiry;
        Uri uriEnqConLink;
        Uri uriEnqDocLink;
        Uri uriImage;
        Uri uriNotification;
        Uri uriNotificationLink;
        Uri uriOffence;
        Uri uriPenalty;
        Uri uriPosition;
        Uri uriUser;
        Uri uriUserAccess;
        Uri uriUserSession;
        Uri uriAddressBook;
        Uri uriBank;
        Uri uriDebitControl;
        Uri uriUnit;
        Uri uriInvoice;
        Uri uriDocument;
        Uri uriLogin;
        Uri uriGeneralLedger;
        Uri uriContraventionWizard;
        /// <summary>
        /// The four download bases end in a slash and name folders rather than scripts. The
        /// download methods append a file name to their AbsoluteUri to address one file.
        /// </summary>
        Uri uriDownloadAdvertisement;
        Uri uriDownloadImage;
        Uri uriDownloadDocument;
        Uri uriDownloadUpdate;
        Uri uriOutcome;
        Uri uriUpdater;
        Uri uriSuspension;
        Uri uriRepudiation;
        Uri uriTerminations;
        Uri uriPrecautionarySuspensions;
        Uri uriSystemMessage;
        /// <summary>
        /// Used only by RequestConnectionTest, which posts an empty body here.
        /// </summary>
        Uri uriConnectionTest;

        #endregion

        #region Event Handlers

        public event UploadProgressChangedEventHandler UploadProgressChanged;
        public event UploadFileCompletedEventHandler UploadFileCompleted;
        /// <summary>
        /// Raised once for every reply to sendRequest that was not cancelled. The event arguments
        /// carry the reply text in Result. If the request failed, Error is set, and reading Result
        /// then throws, so subscribers should check Error first.
        /// </summary>
        public event UploadStringCompletedEventHandler UploadStringCompleted;
        /// <summary>
        /// Re-raised from whichever download WebClient reports progress. The sender is that
        /// WebClient, not this object.
        /// </summary>
        public event DownloadProgressChangedEventHandler DownloadProgressChanged;
        /// <summary>
        /// Raised when a download started by DownloadAdvertisement, DownloadDocument, DownloadImage
        /// or DownloadUpdate ends. Transfer failures arrive here in the Error property, not as
        /// exceptions from the download methods.
        /// </summary>
        public event System.ComponentModel.AsyncCompletedEventHandler DownloadCompleted;

        #endregion

        #region Constructor

        /// <summary>
        /// Set up the Server URIs.
        /// </summary>
        public DataConnection()
        {
            // Server.Connection is joined to the script name with no separator, so it must end in
            // a slash: a base ending in a slash gives base/Advertisements.php. If the joined text
            // is not an absolute URI, new Uri throws UriFormatException and the constructor fails.
            this.uriAdvertisement = new Uri(Server.Connection + "Advertisements.php");
            // Every endpoint follows the same pattern, so a new one needs a field, a line here,
            // and methods that pass that field to sendRequest.
            this.uriAnnexure = new Uri(Server.Connection + "Annexures.php");
            this.uriAuditLog = new Uri(Server.Connection + "Audits.php");
            this.uriBlackList = new Uri(Server.Connection + "BlackLists.php");
            this.uriReport = new Uri(Server.Connection + "Reports.php");
            this.uriCategory = new Uri(Server.Connection + "Categories.php");
            this.uriChartOfAccount = new Uri(Server.Connection + "ChartOfAccounts.php");
            this.uriContravention = new Uri(Server.Connection + "Contraventions.php");
            this.uriConDocLink = new Uri(Server.Connection + "ContraventionDocumentLinks.php");
            this.uriDepartment = new Uri(Server.Connection + "Departments.php");
            this.uriEmployee = new Uri(Server.Connection + "Employees.php");
            this.uriEmployeeAddress = new Uri(Server.Connection + "EmployeeAddresses.php");
            this.uriEmployeeContact = new Uri(Server.Connection + "EmployeeContacts.php");
            this.uriEmployer = new Uri(Server.Connection + "Employers.php");
            this.uriEmployerAddress = new Uri(Server.Connection + "EmployerAddresses.php");
            this.uriEmployerContact = new Uri(Server.Connection + "EmployerContacts.php");
            this.uriEnquiry = new Uri(Server.Connection + "Enquiries.php");
            this.uriEnqConLink = new Uri(Server.Connection + "EnquiryContraventionLinks.php");
            this.uriEnqDocLink = new Uri(Server.Connection + "EnquiryDocumentLinks.php");
            this.uriImage = new Uri(Server.Connection + "Images.php");
            this.uriNotification = new Uri(Server.Connection + "Notifications.php");
            this.uriNotificationLink = new Uri(Server.Connection + "NotificationLinks.php");
            this.uriOffence = new Uri(Server.Connection + "Offences.php");
            this.uriPenalty = new Uri(Server.Connection + "Penalties.php");
            this.uriPosition = new Uri(Server.Connection + "Positions.php");
            // Users.php serves searches, saves and deletes for users. Which action runs is chosen
            // by the first form field name, not by the URI.
            this.uriUser = new Uri(Server.Connection + "Users.php");
            this.uriUserAccess = new Uri(Server.Connection + "UserAccesses.php");
            this.uriUserSession = new Uri(Server.Connection + "UserSessions.php");
            this.uriAddressBook = new Uri(Server.Connection + "AddressBook.php");
            this.uriBank = new Uri(Server.Connection + "Banks.php");
            this.uriDebitControl = new Uri(Server.Connection + "DebitControls.php");
            this.uriUnit = new Uri(Server.Connection + "Units.php");
            this.uriInvoice = new Uri(Server.Connection + "Invoices.php");
            this.uriDocument = new Uri(Server.Connection + "Documents.php");
            // Login.php is the only endpoint here that is sent a body without a CurrentSession
            // field.
            this.uriLogin = new Uri(Server.Connection + "Login.php");
            this.uriGeneralLedger = new Uri(Server.Connection + "GeneralLedgers.php");
            this.uriContraventionWizard = new Uri(Server.Connection + "ContraventionWizard.php");
            // The download bases end in a slash, so Advertisement/ plus a file name such as
            // ad1.png gives Advertisement/ad1.png under the server base.
            this.uriDownloadAdvertisement = new Uri(Server.Connection + "Advertisement/");
            this.uriDownloadImage = new Uri(Server.Connection + "Logo/");
            this.uriDownloadDocument = new Uri(Server.Connection + "Document/");
            // Updates/ serves files that DownloadUpdate fetches by name.
            this.uriDownloadUpdate = new Uri(Server.Connection + "Updates/");
            this.uriOutcome = new Uri(Server.Connection + "Outcomes.php");
            this.uriUpdater = new Uri(Server.Connection + "Updaters.php");
            this.uriSuspension = new Uri(Server.Connection + "Suspensions.php");
            this.uriRepudiation = new Uri(Server.Connection + "Repudiations.php");
            this.uriTerminations = new Uri(Server.Connection + "TerminationsOfService.php");
            this.uriPrecautionarySuspensions = new Uri(Server.Connection + "PrecautionarySuspensions.php");
            this.uriSystemMessage = new Uri(Server.Connection + "SystemMessages.php");
            // ConnectionTest.php is posted an empty body, so it can answer before any user or
            // session exists.
            this.uriConnectionTest = new Uri(Server.Connection + "ConnectionTest.php");
        }

        #endregion

        #region User

        /// <summary>
        /// Request Users from the Server.
        /// </summary>
        /// <param name="User">Current User.</param>
        public void RequestUsers(User User)
        {
            // The body sent is SearchUser=<escaped user text>&CurrentUser=<escaped current
            // user>&CurrentSession=<escaped session>. The User argument works as search criteria.
            // Matching users come back only in the UploadStringCompleted reply, since this method
            // returns before the server answers.
            this.sendRequest(this.uriUser, "SearchUser=" + cleanString(User.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Users on the Server.
        /// </summary>
        /// <param name="User">Users to be Saved.</param>
        public void SaveUsers(User User)
        {
            // Posts the single user under the SaveUser field. Whether the server inserts or
            // updates depends on the serialized user text, which this method passes through
            // without reading it.
            sendRequest(this.uriUser, "SaveUser=" + cleanString(User.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Sends all users in one request rather than one request per user, so the caller gets a
        /// single UploadStringCompleted reply for the whole batch.
        /// </summary>
        public void SaveUsers(List<User> Users)
        {
            StringBuilder SendStr = new StringBuilder();
            // An empty list sends nothing, so no UploadStringCompleted event follows. A null list
            // throws NullReferenceException here.
            if (Users.Count > 0)
            {
                // Items are appended back to back with no separator, in list order. Any boundary
                // the server uses to split the batch must come from each User's own ToString text.
                foreach (User o in Users)
                {
                    SendStr.Append(o.ToString());
                }
                // The whole concatenation is escaped at once, which matches escaping each item
                // separately because cleanString works one character at a time.
                sendRequest(this.uriUser, "SaveUser=" + cleanString(SendStr.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Users on the Server.
        /// </summary>
        /// <param name="User">Users to be Deleted.</param>
        public void DeleteUsers(User User)
        {
            // Posts DeleteUser with the user's text. The server chooses which record to remove
            // from that text.
            this.sendRequest(this.uriUser, "DeleteUser=" + cleanString(User.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Same batching as the list overload of SaveUsers, but under the DeleteUser field. An
        /// empty list sends no request.
        /// </summary>
        public void DeleteUsers(List<User> Users)
        {
            StringBuilder DelStr = new StringBuilder();
            if (Users.Count > 0)
            {
                foreach (User o in Users)
                {
                    DelStr.Append(o.ToString());
                }
                // One request carries every user to delete, so the server receives them together.
                this.sendRequest(this.uriUser, "DeleteUser=" + cleanString(DelStr.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region UserSession

        /// <summary>
        /// Unlike most requests, this body has only RequestSession and CurrentUser and no
        /// CurrentSession, so it can run before a session exists. The user's UserID goes in
        /// RequestSession as text.
        /// </summary>
        public void RequestUserSession()
        {
            // If UserID is a number, cleanString leaves its digits unchanged. It is still passed
            // through cleanString like every other field.
            this.sendRequest(this.uriUserSession, "RequestSession=" + cleanString(Session.CurrentUser.UserID.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()));
        }

        /// <summary>
        /// Save User Sessions on the Server.
        /// </summary>
        /// <param name="UserSession">UserSession to be Saved.</param>
        public void SaveUserSession(UserSession UserSession)
        {
            // Posts SaveUserSession with the session's text, plus the user and session that are
            // current at the moment of the call.
            sendRequest(this.uriUserSession, "SaveUserSession=" + cleanString(UserSession.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        #endregion

        #region Suspensions

        /// <summary>
        /// Request Suspensions from the Server.
        /// </summary>
        /// <param name="Suspension">Suspension Details.</param>
        public void RequestSuspensions(Suspension Suspension)
        {
            // The Suspension argument's text is sent as search criteria under SearchSuspension.
            // Results arrive in the UploadStringCompleted reply.
            sendRequest(this.uriSuspension, "SearchSuspension=" + cleanString(Suspension.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Suspensions on the Server.
        /// </summary>
        /// <param name="Suspension">Suspension to be Saved.</param>
        public void SaveSuspensions(Suspension Suspension)
        {
            // Posts one suspension under SaveSuspension. This single-item overload sends even when
            // the suspension's text is empty.
            this.sendRequest(this.uriSuspension, "SaveSuspension=" + cleanString(Suspension.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Builds one SaveSuspension request from every suspension in the list.
        /// </summary>
        public void SaveSuspensions(List<Suspension> Suspensions)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list skips the request entirely, and a null list throws before anything is
            // built.
            if (Suspensions.Count > 0)
            {
                // Each suspension's ToString text is appended directly after the previous one.
                foreach (Suspension o in Suspensions)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriSuspension, "SaveSuspension=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Suspensions on the Server.
        /// </summary>
        /// <param name="Suspension">Suspension to be Save.</param>
        public void DeleteSuspensions(Suspension Suspension)
        {
            // Posts DeleteSuspension with the one suspension's text.
            this.sendRequest(this.uriSuspension, "DeleteSuspension=" + cleanString(Suspension.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete. All suspensions travel in one request under DeleteSuspension.
        /// </summary>
        public void DeleteSuspensions(List<Suspension> Suspensions)
        {
            StringBuilder PostData = new StringBuilder();
            // No request and no completion event for an empty list.
            if (Suspensions.Count > 0)
            {
                foreach (Suspension o in Suspensions)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriSuspension, "DeleteSuspension=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Repudiations

        /// <summary>
        /// Request Repudiations from the Server.
        /// </summary>
        /// <param name="Repudiation">Repudiation Details.</param>
        public void RequestRepudiations(Repudiation Repudiation)
        {
            // Sends SearchRepudiation with the repudiation's text as criteria to Repudiations.php.
            sendRequest(this.uriRepudiation, "SearchRepudiation=" + cleanString(Repudiation.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Repudiations on the Server.
        /// </summary>
        /// <param name="Repudiation">Repudiation to be Saved.</param>
        public void SaveRepudiations(Repudiation Repudiation)
        {
            // Posts a single repudiation under SaveRepudiation.
            this.sendRequest(this.uriRepudiation, "SaveRepudiation=" + cleanString(Repudiation.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Concatenates every repudiation's text into one SaveRepudiation field and posts it once.
        /// </summary>
        public void SaveRepudiations(List<Repudiation> Repudiations)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list sends nothing, and a null list throws NullReferenceException at Count.
            if (Repudiations.Count > 0)
            {
                foreach (Repudiation o in Repudiations)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriRepudiation, "SaveRepudiation=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Repudiations on the Server.
        /// </summary>
        /// <param name="Repudiation">Repudiation to be Save.</param>
        public void DeleteRepudiations(Repudiation Repudiation)
        {
            // Posts DeleteRepudiation with the repudiation's serialized text.
            this.sendRequest(this.uriRepudiation, "DeleteRepudiation=" + cleanString(Repudiation.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Sends all repudiations to delete in one request.
        /// </summary>
        public void DeleteRepudiations(List<Repudiation> Repudiations)
        {
            StringBuilder PostData = new StringBuilder();
            if (Repudiations.Count > 0)
            {
                foreach (Repudiation o in Repudiations)
                {
                    PostData.Append(o.ToString());
                }
                // The field name stays DeleteRepudiation whether one item or many are sent, so the
                // server handles both the same way.
                this.sendRequest(this.uriRepudiation, "DeleteRepudiation=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }
        #endregion

        #region Employers

        /// <summary>
        /// Request Employers from the Server.
        /// </summary>
        /// <param name="Employer">Employer Details.</param>
        public void RequestEmployers(Employer Employer)
        {
            // Sends SearchEmployer with the employer's text. For example, text containing an
            // ampersand is sent escaped as %26, so it cannot start a new form field.
            sendRequest(this.uriEmployer, "SearchEmployer=" + cleanString(Employer.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Employers on the Server.
        /// </summary>
        /// <param name="Employer">Employer to be Saved.</param>
        public void SaveEmployers(Employer Employer)
        {
            // Posts one employer under SaveEmployer to Employers.php.
            this.sendRequest(this.uriEmployer, "SaveEmployer=" + cleanString(Employer.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batches every employer into a single SaveEmployer field.
        /// </summary>
        public void SaveEmployers(List<Employer> Employers)
        {
            StringBuilder PostData = new StringBuilder();
            // The guard means an empty list produces no network call and no UploadStringCompleted
            // event.
            if (Employers.Count > 0)
            {
                // Employers are joined in list order with nothing between them.
                foreach (Employer o in Employers)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriEmployer, "SaveEmployer=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Employers on the Server.
        /// </summary>
        /// <param name="Employer">Employer to be Save.</param>
        public void DeleteEmployers(Employer Employer)
        {
            // Posts DeleteEmployer for a single employer.
            this.sendRequest(this.uriEmployer, "DeleteEmployer=" + cleanString(Employer.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Deletes several employers in one request.
        /// </summary>
        public void DeleteEmployers(List<Employer> Employers)
        {
            StringBuilder PostData = new StringBuilder();
            if (Employers.Count > 0)
            {
                foreach (Employer o in Employers)
                {
                    PostData.Append(o.ToString());
                }
                // The current user and session are appended after the batch, so the server sees
                // them once per request, not once per item.
                this.sendRequest(this.uriEmployer, "DeleteEmployer=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Categories

        /// <summary>
        /// Request Categories from the Server.
        /// </summary>
        /// <param name="Category">Category Details.</param>
        public void RequestCategories(Category Category)
        {
            // Sends SearchCategory to Categories.php with the category's text as criteria.
            sendRequest(this.uriCategory, "SearchCategory=" + cleanString(Category.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Categories on the Server.
        /// </summary>
        /// <param name="Category">Category to be Saved.</param>
        public void SaveCategories(Category Category)
        {
            // Posts a single category under SaveCategory.
            this.sendRequest(this.uriCategory, "SaveCategory=" + cleanString(Category.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of categories in one request.
        /// </summary>
        public void SaveCategories(List<Category> Categories)
        {
            StringBuilder PostData = new StringBuilder();
            // Empty input sends nothing, and null input throws NullReferenceException.
            if (Categories.Count > 0)
            {
                foreach (Category o in Categories)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriCategory, "SaveCategory=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Categories on the Server.
        /// </summary>
        /// <param name="Category">Category to be Save.</param>
        public void DeleteCategories(Category Category)
        {
            this.sendRequest(this.uriCategory, "DeleteCategory=" + cleanString(Category.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of categories under DeleteCategory.
        /// </summary>
        public void DeleteCategories(List<Category> Categories)
        {
            StringBuilder PostData = new StringBuilder();
            if (Categories.Count > 0)
            {
                foreach (Category o in Categories)
                {
                    PostData.Append(o.ToString());
                }
                // One DeleteCategory field holds the concatenated text of every category in the
                // list.
                this.sendRequest(this.uriCategory, "DeleteCategory=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region ContraventionDocumentLinks

        /// <summary>
        /// Request ContraventionDocumentLinks from the Server.
        /// </summary>
        /// <param name="ContraventionDocumentLink">ContraventionDocumentLink Details.</param>
        public void RequestContraventionDocumentLinks(ContraventionDocumentLink ContraventionDocumentLink)
        {
            // Sends SearchContraventionDocumentLink to ContraventionDocumentLinks.php. The field
            // name must match the name the endpoint reads.
            sendRequest(this.uriConDocLink, "SearchContraventionDocumentLink=" + cleanString(ContraventionDocumentLink.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save ContraventionDocumentLinks on the Server.
        /// </summary>
        /// <param name="ContraventionDocumentLink">ContraventionDocumentLink to be Saved.</param>
        public void SaveContraventionDocumentLinks(ContraventionDocumentLink ContraventionDocumentLink)
        {
            // Posts one link record under SaveContraventionDocumentLink.
            this.sendRequest(this.uriConDocLink, "SaveContraventionDocumentLink=" + cleanString(ContraventionDocumentLink.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Sends all contravention-document links in one save request.
        /// </summary>
        public void SaveContraventionDocumentLinks(List<ContraventionDocumentLink> ContraventionDocumentLinks)
        {
            StringBuilder PostData = new StringBuilder();
            // A list with no entries makes no request.
            if (ContraventionDocumentLinks.Count > 0)
            {
                foreach (ContraventionDocumentLink o in ContraventionDocumentLinks)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriConDocLink, "SaveContraventionDocumentLink=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete ContraventionDocumentLinks on the Server.
        /// </summary>
        /// <param name="ContraventionDocumentLink">ContraventionDocumentLink to be Save.</param>
        public void DeleteContraventionDocumentLinks(ContraventionDocumentLink ContraventionDocumentLink)
        {
            // Posts DeleteContraventionDocumentLink for one link.
            this.sendRequest(this.uriConDocLink, "DeleteContraventionDocumentLink=" + cleanString(ContraventionDocumentLink.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of contravention-document links.
        /// </summary>
        public void DeleteContraventionDocumentLinks(List<ContraventionDocumentLink> ContraventionDocumentLinks)
        {
            StringBuilder PostData = new StringBuilder();
            if (ContraventionDocumentLinks.Count > 0)
            {
                foreach (ContraventionDocumentLink o in ContraventionDocumentLinks)
                {
                    PostData.Append(o.ToString());
                }
                // The joined text is escaped once, so characters such as = inside any item become
                // %3D.
                this.sendRequest(this.uriConDocLink, "DeleteContraventionDocumentLink=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region EnquiryDocumentLinks

        /// <summary>
        /// Request EnquiryDocumentLinks from the Server.
        /// </summary>
        /// <param name="EnquiryDocumentLink">EnquiryDocumentLink Details.</param>
        public void RequestEnquiryDocumentLinks(EnquiryDocumentLink EnquiryDocumentLink)
        {
            // Sends SearchEnquiryDocumentLink to EnquiryDocumentLinks.php.
            sendRequest(this.uriEnqDocLink, "SearchEnquiryDocumentLink=" + cleanString(EnquiryDocumentLink.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save EnquiryDocumentLinks on the Server.
        /// </summary>
        /// <param name="EnquiryDocumentLink">EnquiryDocumentLink to be Saved.</param>
        public void SaveEnquiryDocumentLinks(EnquiryDocumentLink EnquiryDocumentLink)
        {
            // Posts one enquiry-document link under SaveEnquiryDocumentLink.
            this.sendRequest(this.uriEnqDocLink, "SaveEnquiryDocumentLink=" + cleanString(EnquiryDocumentLink.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of enquiry-document links.
        /// </summary>
        public void SaveEnquiryDocumentLinks(List<EnquiryDocumentLink> EnquiryDocumentLinks)
        {
            StringBuilder PostData = new StringBuilder();
            // Skips the request for an empty list.
            if (EnquiryDocumentLinks.Count > 0)
            {
                foreach (EnquiryDocumentLink o in EnquiryDocumentLinks)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriEnqDocLink, "SaveEnquiryDocumentLink=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete EnquiryDocumentLinks on the Server.
        /// </summary>
        /// <param name="EnquiryDocumentLinks">EnquiryDocumentLinks to be Deleted.</param>
        public void DeleteEnquiryDocumentLinks(List<EnquiryDocumentLink> EnquiryDocumentLinks)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list produces no request and so no completion event.
            if (EnquiryDocumentLinks.Count > 0)
            {
                foreach (EnquiryDocumentLink o in EnquiryDocumentLinks)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriEnqDocLink, "DeleteEnquiryDocumentLink=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }

        }

        /// <summary>
        /// Single-item delete, posting DeleteEnquiryDocumentLink with one link's text.
        /// </summary>
        public void DeleteEnquiryDocumentLinks(EnquiryDocumentLink EnquiryDocumentLink)
        {
            this.sendRequest(this.uriEnqDocLink, "DeleteEnquiryDocumentLink=" + cleanString(EnquiryDocumentLink.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        #endregion

        #region EnquiryContraventionLinks

        /// <summary>
        /// Request EnquiryContraventionLinks from the Server.
        /// </summary>
        /// <param name="EnquiryContraventionLink">EnquiryContraventionLink Details.</param>
        public void RequestEnquiryContraventionLinks(EnquiryContraventionLink EnquiryContraventionLink)
        {
            // Sends SearchEnquiryContraventionLink to EnquiryContraventionLinks.php.
            sendRequest(this.uriEnqConLink, "SearchEnquiryContraventionLink=" + cleanString(EnquiryContraventionLink.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save EnquiryContraventionLinks on the Server.
        /// </summary>
        /// <param name="EnquiryContraventionLink">EnquiryContraventionLink to be Saved.</param>
        public void SaveEnquiryContraventionLinks(EnquiryContraventionLink EnquiryContraventionLink)
        {
            // Posts one enquiry-contravention link under SaveEnquiryContraventionLink.
            sendRequest(this.uriEnqConLink, "SaveEnquiryContraventionLink=" + cleanString(EnquiryContraventionLink.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of enquiry-contravention links in one request.
        /// </summary>
        public void SaveEnquiryContraventionLinks(List<EnquiryContraventionLink> EnquiryContraventionLinks)
        {
            StringBuilder PostData = new StringBuilder();
            // Empty list, no request. Null list, NullReferenceException.
            if (EnquiryContraventionLinks.Count > 0)
            {
                foreach (EnquiryContraventionLink o in EnquiryContraventionLinks)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriEnqConLink, "SaveEnquiryContraventionLink=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete EnquiryContraventionLinks from the Server.
        /// </summary>
        /// <param name="EnquiryContraventionLink">EnquiryContraventionLink to be Deleted.</param>
        public void DeleteEnquiryContraventionLinks(EnquiryContraventionLink EnquiryContraventionLink)
        {
            // Posts DeleteEnquiryContraventionLink for one link.
            this.sendRequest(this.uriEnqConLink, "DeleteEnquiryContraventionLink=" + cleanString(EnquiryContraventionLink.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of enquiry-contravention links.
        /// </summary>
        public void DeleteEnquiryContraventionLinks(List<EnquiryContraventionLink> EnquiryContraventionLinks)
        {
            StringBuilder PostData = new StringBuilder();
            if (EnquiryContraventionLinks.Count > 0)
            {
                foreach (EnquiryContraventionLink o in EnquiryContraventionLinks)
                {
                    PostData.Append(o.ToString());
                }
                // All links go in one field, so the server receives them as one request.
                this.sendRequest(this.uriEnqConLink, "DeleteEnquiryContraventionLink=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Advertisements

        /// <summary>
        /// Request Advertisements from the Server.
        /// </summary>
        /// <param name="Advertisement">Advertisement Search Details.</param>
        public void RequestAdvertisements(Advertisement Advertisement)
        {
            // Sends SearchAdvertisement without the WriteFile flag, which gives the same body as
            // calling the two-argument overload with CreateFile set to false.
            sendRequest(this.uriAdvertisement, "SearchAdvertisement=" + cleanString(Advertisement.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Request Advertisements from the Server.
        /// </summary>
        /// <param name="Advertisement">Advertisement Search Details.</param>
        /// <param name="CreateFile">Create File If Set to True.</param>
        public void RequestAdvertisements(Advertisement Advertisement, bool CreateFile)
        {
            if (CreateFile)
            {
                // WriteFile=true goes right after the search field and before CurrentUser, giving
                // SearchAdvertisement=...&WriteFile=true&CurrentUser=...&CurrentSession=....
                this.sendRequest(this.uriAdvertisement, "SearchAdvertisement=" + cleanString(Advertisement.ToString()) + "&WriteFile=true&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
            else
            {
                // Without the flag the body is the same as in the one-argument overload.
                this.sendRequest(this.uriAdvertisement, "SearchAdvertisement=" + cleanString(Advertisement.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Save Advertisements on the Server.
        /// </summary>
        /// <param name="Advertisement">Advertisement to be Saved.</param>
        public OperationResult SaveAdvertisements(Advertisement Advertisement, string FilePath)
        {
            // FilePath is the local file to upload. Its name and extension are also written onto
            // the Advertisement before it is serialized.
            return (this.uploadAdvertisement(FilePath, Advertisement));
        }

        /// <summary>
        /// Save Advertisements on the Server.
        /// </summary>
        /// <param name="Advertisements">Advertisements to be Saved.</param>
        public void SaveAdvertisements(List<Advertisement> Advertisements)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list sends nothing.
            if (Advertisements.Count > 0)
            {
                foreach (Advertisement o in Advertisements)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriAdvertisement, "SaveAdvertisement=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Advertisements on the Server.
        /// </summary>
        /// <param name="Advertisement">Advertisement to be Save.</param>
        public void DeleteAdvertisements(Advertisement Advertisement)
        {
            // Posts DeleteAdvertisement with the advertisement's text. Any file stored for it on
            // the server is handled by the server, not here.
            this.sendRequest(this.uriAdvertisement, "DeleteAdvertisement=" + cleanString(Advertisement.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of advertisements in one request.
        /// </summary>
        public void DeleteAdvertisements(List<Advertisement> Advertisements)
        {
            StringBuilder PostData = new StringBuilder();
            if (Advertisements.Count > 0)
            {
                foreach (Advertisement o in Advertisements)
                {
                    PostData.Append(o.ToString());
                }
                // One DeleteAdvertisement field holds every advertisement's text.
                this.sendRequest(this.uriAdvertisement, "DeleteAdvertisement=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Download an Advertisement from the Server.
        /// </summary>
        /// <param name="FileName">File Name.</param>
        /// <param name="LocalFileName">Local File Name.</param>
        public void DownloadAdvertisement(string FileName, string LocalFileName)
        {
            // A fresh WebClient per download means overlapping downloads don't share one client,
            // which WebClient would refuse for a second concurrent operation.
            connection = new WebClient();
            try
            {
                // The handlers are attached before the transfer starts, so no early progress or
                // completion is lost.
                connection.DownloadProgressChanged += connection_DownloadProgress;
                connection.DownloadFileCompleted += connection_DownloadFileCompleted;

                // FileName is appended to the base as given. With a base ending in Advertisement/,
                // a FileName of ad1.png addresses Advertisement/ad1.png.
                Uri u = new Uri(this.uriDownloadAdvertisement.AbsoluteUri + FileName);
                Console.WriteLine(u.ToString());
                // LocalFileName is where the client writes the file. A failure during the transfer
                // is reported through DownloadCompleted's Error, not through the catch below.
                connection.DownloadFileAsync(u, LocalFileName);
            }
            catch (Exception e)
            {
                // Only exceptions raised before the transfer starts reach this catch. They are
                // written to the console and not passed to the caller.
                Console.WriteLine(e.Message);
            }
        }

        #endregion

        #region Audit Logs

        /// <summary>
        /// Request Audit Logs from the Server.
        /// </summary>
        /// <param name="AuditLog">Audit Log Details.</param>
        public void RequestAuditLogs(AuditLog AuditLog)
        {
            // Audit logs can only be searched from this class, and the body is SearchAuditLog with
            // the audit log's text as criteria.
            sendRequest(this.uriAuditLog, "SearchAuditLog=" + cleanString(AuditLog.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        #endregion

        #region Black Lists

        /// <summary>
        /// Request Black Lists from the Server.
        /// </summary>
        /// <param name="BlackList">Black List Details.</param>
        public void RequestBlackLists(BlackList BlackList)
        {
            // Sends SearchBlackList to BlackLists.php.
            sendRequest(this.uriBlackList, "SearchBlackList=" + cleanString(BlackList.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Black Lists on the Server.
        /// </summary>
        /// <param name="BlackList">Black Lists to be Saved.</param>
        public void SaveBlackLists(BlackList BlackList)
        {
            // Posts one black list record under SaveBlackList.
            this.sendRequest(this.uriBlackList, "SaveBlackList=" + cleanString(BlackList.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of black list records.
        /// </summary>
        public void SaveBlackLists(List<BlackList> BlackLists)
        {
            StringBuilder PostData = new StringBuilder();
            // No request for an empty list.
            if (BlackLists.Count > 0)
            {
                foreach (BlackList o in BlackLists)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriBlackList, "SaveBlackList=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Black Lists on the Server.
        /// </summary>
        /// <param name="BlackList">Black Lists to be Save.</param>
        public void DeleteBlackLists(BlackList BlackList)
        {
            // Posts DeleteBlackList for one record.
            this.sendRequest(this.uriBlackList, "DeleteBlackList=" + cleanString(BlackList.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of black list records.
        /// </summary>
        public void DeleteBlackLists(List<BlackList> BlackLists)
        {
            StringBuilder PostData = new StringBuilder();
            if (BlackLists.Count > 0)
            {
                foreach (BlackList o in BlackLists)
                {
                    PostData.Append(o.ToString());
                }
                // All records travel together under DeleteBlackList.
                this.sendRequest(this.uriBlackList, "DeleteBlackList=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Chart Of Accounts

        /// <summary>
        /// Request Chart Of Accounts from the Server.
        /// </summary>
        /// <param name="ChartOfAccount">Chart Of Account Details.</param>
        public void RequestChartOfAccounts(ChartOfAccount ChartOfAccount)
        {
            // Sends SearchChartOfAccount to ChartOfAccounts.php.
            sendRequest(this.uriChartOfAccount, "SearchChartOfAccount=" + cleanString(ChartOfAccount.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Chart Of Accounts on the Server.
        /// </summary>
        /// <param name="ChartOfAccount">Chart Of Accounts to be Saved.</param>
        public void SaveChartOfAccounts(ChartOfAccount ChartOfAccount)
        {
            // Posts one chart of account entry under SaveChartOfAccount.
            this.sendRequest(this.uriChartOfAccount, "SaveChartOfAccount=" + cleanString(ChartOfAccount.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of chart of account entries in one request.
        /// </summary>
        public void SaveChartOfAccounts(List<ChartOfAccount> ChartOfAccounts)
        {
            StringBuilder PostData = new StringBuilder();
            // The request is skipped when the list has no entries.
            if (ChartOfAccounts.Count > 0)
            {
                foreach (ChartOfAccount o in ChartOfAccounts)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriChartOfAccount, "SaveChartOfAccount=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Chart Of Accounts on the Server.
        /// </summary>
        /// <param name="ChartOfAccount">Chart Of Accounts to be Save.</param>
        public void DeleteChartOfAccounts(ChartOfAccount ChartOfAccount)
        {
            // Posts DeleteChartOfAccount for one entry.
            this.sendRequest(this.uriChartOfAccount, "DeleteChartOfAccount=" + cleanString(ChartOfAccount.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of chart of account entries.
        /// </summary>
        public void DeleteChartOfAccounts(List<ChartOfAccount> ChartOfAccounts)
        {
            StringBuilder PostData = new StringBuilder();
            if (ChartOfAccounts.Count > 0)
            {
                foreach (ChartOfAccount o in ChartOfAccounts)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriChartOfAccount, "DeleteChartOfAccount=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Departments

        /// <summary>
        /// Request Departments from the Server.
        /// </summary>
        /// <param name="Department">Department Details.</param>
        public void RequestDepartments(Department Department)
        {
            // Sends SearchDepartment to Departments.php.
            sendRequest(this.uriDepartment, "SearchDepartment=" + cleanString(Department.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Departments on the Server.
        /// </summary>
        /// <param name="Department">Department to be Saved.</param>
        public void SaveDepartments(Department Department)
        {
            // Posts one department under SaveDepartment.
            this.sendRequest(this.uriDepartment, "SaveDepartment=" + cleanString(Department.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of departments.
        /// </summary>
        public void SaveDepartments(List<Department> Departments)
        {
            StringBuilder PostData = new StringBuilder();
            // Empty list, no request and no event.
            if (Departments.Count > 0)
            {
                foreach (Department o in Departments)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriDepartment, "SaveDepartment=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Departments on the Server.
        /// </summary>
        /// <param name="Department">Department to be Save.</param>
        public void DeleteDepartments(Department Department)
        {
            // Posts DeleteDepartment for one department.
            this.sendRequest(this.uriDepartment, "DeleteDepartment=" + cleanString(Department.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of departments under a single DeleteDepartment field.
        /// </summary>
        public void DeleteDepartments(List<Department> Departments)
        {
            StringBuilder PostData = new StringBuilder();
            if (Departments.Count > 0)
            {
                foreach (Department o in Departments)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriDepartment, "DeleteDepartment=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Positions

        /// <summary>
        /// Request Positions from the Server.
        /// </summary>
        /// <param name="Position">Position Details.</param>
        public void RequestPositions(Position Position)
        {
            // Sends SearchPosition to Positions.php with the position's text.
            this.sendRequest(this.uriPosition, "SearchPosition=" + cleanString(Position.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Positions on the Server.
        /// </summary>
        /// <param name="Position">Position to be Saved.</param>
        public void SavePositions(Position Position)
        {
            // Posts one position under SavePosition.
            this.sendRequest(this.uriPosition, "SavePosition=" + cleanString(Position.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of positions.
        /// </summary>
        public void SavePositions(List<Position> Positions)
        {
            StringBuilder PostData = new StringBuilder();
            // No request is made for an empty list.
            if (Positions.Count > 0)
            {
                foreach (Position o in Positions)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriPosition, "SavePosition=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Positions on the Server.
        /// </summary>
        /// <param name="Position">Position to be Save.</param>
        public void DeletePositions(Position Position)
        {
            // Posts DeletePosition for one position.
            this.sendRequest(this.uriPosition, "DeletePosition=" + cleanString(Position.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of positions in one request.
        /// </summary>
        public void DeletePositions(List<Position> Positions)
        {
            StringBuilder PostData = new StringBuilder();
            if (Positions.Count > 0)
            {
                foreach (Position o in Positions)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriPosition, "DeletePosition=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Employer Addresses

        /// <summary>
        /// Request Employer Addresses from the Server.
        /// </summary>
        /// <param name="EmployerAddress">Employer Address Details.</param>
        public void RequestEmployerAddresses(EmployerAddress EmployerAddress)
        {
            // Sends SearchEmployerAddress to EmployerAddresses.php.
            sendRequest(this.uriEmployerAddress, "SearchEmployerAddress=" + cleanString(EmployerAddress.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Employer Addresses on the Server.
        /// </summary>
        /// <param name="EmployerAddress">Employer Address to be Saved.</param>
        public void SaveEmployerAddresses(EmployerAddress EmployerAddress)
        {
            // Posts one employer address under SaveEmployerAddress.
            this.sendRequest(this.uriEmployerAddress, "SaveEmployerAddress=" + cleanString(EmployerAddress.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of employer addresses.
        /// </summary>
        public void SaveEmployerAddresses(List<EmployerAddress> EmployerAddresses)
        {
            StringBuilder PostData = new StringBuilder();
            // The guard prevents a request whose field would hold only an empty string.
            if (EmployerAddresses.Count > 0)
            {
                foreach (EmployerAddress o in EmployerAddresses)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriEmployerAddress, "SaveEmployerAddress=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Employer Addresses on the Server.
        /// </summary>
        /// <param name="EmployerAddress">Employer Addresses to be Save.</param>
        public void DeleteEmployerAddresses(EmployerAddress EmployerAddress)
        {
            // Posts DeleteEmployerAddress for one address.
            this.sendRequest(this.uriEmployerAddress, "DeleteEmployerAddress=" + cleanString(EmployerAddress.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of employer addresses.
        /// </summary>
        public void DeleteEmployerAddresses(List<EmployerAddress> EmployerAddresses)
        {
            StringBuilder PostData = new StringBuilder();
            if (EmployerAddresses.Count > 0)
            {
                foreach (EmployerAddress o in EmployerAddresses)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriEmployerAddress, "DeleteEmployerAddress=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Employer Contacts

        /// <summary>
        /// Request Employer Contacts from the Server.
        /// </summary>
        /// <param name="EmployerContact">Employer Contact Details.</param>
        public void RequestEmployerContacts(EmployerContact EmployerContact)
        {
            // Sends SearchEmployerContact to EmployerContacts.php.
            sendRequest(this.uriEmployerContact, "SearchEmployerContact=" + cleanString(EmployerContact.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Employer Contacts on the Server.
        /// </summary>
        /// <param name="EmployerContact">Employer Contact to be Saved.</param>
        public void SaveEmployerContacts(EmployerContact EmployerContact)
        {
            // Posts one employer contact under SaveEmployerContact.
            this.sendRequest(this.uriEmployerContact, "SaveEmployerContact=" + cleanString(EmployerContact.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of employer contacts in one request.
        /// </summary>
        public void SaveEmployerContacts(List<EmployerContact> EmployerContacts)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list sends nothing.
            if (EmployerContacts.Count > 0)
            {
                foreach (EmployerContact o in EmployerContacts)
                {
                    PostData.Append(o.ToString());
                }
                sendRequest(this.uriEmployerContact, "SaveEmployerContact=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Employer Contacts on the Server.
        /// </summary>
        /// <param name="EmployerContact">Employer Contacts to be Save.</param>
        public void DeleteEmployerContacts(EmployerContact EmployerContact)
        {
            // Posts DeleteEmployerContact for one contact.
            this.sendRequest(this.uriEmployerContact, "DeleteEmployerContact=" + cleanString(EmployerContact.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of employer contacts.
        /// </summary>
        public void DeleteEmployerContacts(List<EmployerContact> EmployerContacts)
        {
            StringBuilder PostData = new StringBuilder();
            if (EmployerContacts.Count > 0)
            {
                foreach (EmployerContact o in EmployerContacts)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriEmployerContact, "DeleteEmployerContact=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Employees

        /// <summary>
        /// Request Employees from the Server.
        /// </summary>
        /// <param name="Employee">Employee Details.</param>
        public void RequestEmployees(Employee Employee)
        {
            // Sends SearchEmployee to Employees.php with the employee's text as criteria.
            this.sendRequest(this.uriEmployee, "SearchEmployee=" + cleanString(Employee.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Employees on the Server.
        /// </summary>
        /// <param name="Employee">Employee to be Saved.</param>
        public void SaveEmployees(Employee Employee)
        {
            // Posts one employee under SaveEmployee.
            this.sendRequest(this.uriEmployee, "SaveEmployee=" + cleanString(Employee.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of employees.
        /// </summary>
        public void SaveEmployees(List<Employee> Employees)
        {
            StringBuilder PostData = new StringBuilder();
            // Skips the request for an empty list, so callers waiting for UploadStringCompleted
            // get nothing.
            if (Employees.Count > 0)
            {
                foreach (Employee o in Employees)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriEmployee, "SaveEmployee=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Employees on the Server.
        /// </summary>
        /// <param name="Employee">Employee to be Save.</param>
        public void DeleteEmployees(Employee Employee)
        {
            // Posts DeleteEmployee for one employee.
            this.sendRequest(this.uriEmployee, "DeleteEmployee=" + cleanString(Employee.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of employees.
        /// </summary>
        public void DeleteEmployees(List<Employee> Employees)
        {
            StringBuilder PostData = new StringBuilder();
            if (Employees.Count > 0)
            {
                foreach (Employee o in Employees)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriEmployee, "DeleteEmployee=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }


        #endregion

        #region Employee Addresses

        /// <summary>
        /// Request Employee Addresses from the Server.
        /// </summary>
        /// <param name="EmployeeAddress">Employee Address Details.</param>
        public void RequestEmployeeAddresses(EmployeeAddress EmployeeAddress)
        {
            // Sends SearchEmployeeAddress to EmployeeAddresses.php.
            sendRequest(this.uriEmployeeAddress, "SearchEmployeeAddress=" + cleanString(EmployeeAddress.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Employee Addresses on the Server.
        /// </summary>
        /// <param name="EmployeeAddress">Employee Address to be Saved.</param>
        public void SaveEmployeeAddresses(EmployeeAddress EmployeeAddress)
        {
            // Posts one employee address under SaveEmployeeAddress.
            this.sendRequest(this.uriEmployeeAddress, "SaveEmployeeAddress=" + cleanString(EmployeeAddress.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of employee addresses.
        /// </summary>
        public void SaveEmployeeAddresses(List<EmployeeAddress> EmployeeAddresses)
        {
            StringBuilder PostData = new StringBuilder();
            // No request for an empty list.
            if (EmployeeAddresses.Count > 0)
            {
                foreach (EmployeeAddress o in EmployeeAddresses)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriEmployeeAddress, "SaveEmployeeAddress=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Employees Addresses on the Server.
        /// </summary>
        /// <param name="EmployeeAddress">Employee Addresses to be Save.</param>
        public void DeleteEmployeeAddresses(EmployeeAddress EmployeeAddress)
        {
            // Posts DeleteEmployeeAddress for one address.
            this.sendRequest(this.uriEmployeeAddress, "DeleteEmployeeAddress=" + cleanString(EmployeeAddress.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of employee addresses.
        /// </summary>
        public void DeleteEmployeeAddresses(List<EmployeeAddress> EmployeeAddresses)
        {
            StringBuilder PostData = new StringBuilder();
            if (EmployeeAddresses.Count > 0)
            {
                foreach (EmployeeAddress o in EmployeeAddresses)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriEmployeeAddress, "DeleteEmployeeAddress=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }
        #endregion

        #region Employee Contacts

        /// <summary>
        /// Request Employee Contacts from the Server.
        /// </summary>
        /// <param name="EmployeeContact">Employee Contact Details.</param>
        public void RequestEmployeeContacts(EmployeeContact EmployeeContact)
        {
            // Sends SearchEmployeeContact to EmployeeContacts.php.
            sendRequest(this.uriEmployeeContact, "SearchEmployeeContact=" + cleanString(EmployeeContact.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Employee Contacts on the Server.
        /// </summary>
        /// <param name="EmployeeContact">Employee Contact to be Saved.</param>
        public void SaveEmployeeContacts(EmployeeContact EmployeeContact)
        {
            // Posts one employee contact under SaveEmployeeContact.
            this.sendRequest(this.uriEmployeeContact, "SaveEmployeeContact=" + cleanString(EmployeeContact.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of employee contacts.
        /// </summary>
        public void SaveEmployeeContacts(List<EmployeeContact> EmployeeContacts)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list produces no request.
            if (EmployeeContacts.Count > 0)
            {
                foreach (EmployeeContact o in EmployeeContacts)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriEmployeeContact, "SaveEmployeeContact=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Employee Contacts on the Server.
        /// </summary>
        /// <param name="EmployeeContact">Employee Contacts to be Save.</param>
        public void DeleteEmployeeContacts(EmployeeContact EmployeeContact)
        {
            // Posts DeleteEmployeeContact for one contact.
            this.sendRequest(this.uriEmployeeContact, "DeleteEmployeeContact=" + cleanString(EmployeeContact.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of employee contacts.
        /// </summary>
        public void DeleteEmployeeContacts(List<EmployeeContact> EmployeeContacts)
        {
            StringBuilder PostData = new StringBuilder();
            if (EmployeeContacts.Count > 0)
            {
                foreach (EmployeeContact o in EmployeeContacts)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriEmployeeContact, "DeleteEmployeeContact=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Annexure

        /// <summary>
        /// Request Annexures from the Server.
        /// </summary>
        /// <param name="Annexure">Annexure Details.</param>
        public void RequestAnnexures(Annexure Annexure)
        {
            // Sends SearchAnnexure to Annexures.php.
            sendRequest(this.uriAnnexure, "SearchAnnexure=" + cleanString(Annexure.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Annexures on the Server.
        /// </summary>
        /// <param name="Annexure">Annexure to be Saved.</param>
        public void SaveAnnexures(Annexure Annexure)
        {
            // Posts one annexure under SaveAnnexure. Only the record text is sent, with no file
            // upload.
            this.sendRequest(this.uriAnnexure, "SaveAnnexure=" + cleanString(Annexure.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of annexures.
        /// </summary>
        public void SaveAnnexures(List<Annexure> Annexures)
        {
            StringBuilder PostData = new StringBuilder();
            // No request when the list is empty.
            if (Annexures.Count > 0)
            {
                foreach (Annexure o in Annexures)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriAnnexure, "SaveAnnexure=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Annexures on the Server.
        /// </summary>
        /// <param name="Annexure">Annexure to be Save.</param>
        public void DeleteAnnexures(Annexure Annexure)
        {
            // Posts DeleteAnnexure for one annexure.
            this.sendRequest(this.uriAnnexure, "DeleteAnnexure=" + cleanString(Annexure.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of annexures.
        /// </summary>
        public void DeleteAnnexures(List<Annexure> Annexures)
        {
            StringBuilder PostData = new StringBuilder();
            if (Annexures.Count > 0)
            {
                foreach (Annexure o in Annexures)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriAnnexure, "DeleteAnnexure=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }


        #endregion

        #region System Messages

        /// <summary>
        /// Request System Message from the Server.
        /// </summary>
        /// <param name="SystemMessage">System Message Details.</param>
        public void RequestSystemMessages(SystemMessage SystemMessage)
        {
            // Sends SearchSystemMessage to SystemMessages.php. RequestSystemMessage further down
            // sends the same body.
            this.sendRequest(this.uriSystemMessage, "SearchSystemMessage=" + cleanString(SystemMessage.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save System Messages on the Server.
        /// </summary>
        /// <param name="SystemMessage">System Message to be Saved.</param>
        public void SaveSystemMessages(SystemMessage SystemMessage)
        {
            // Posts one system message under SaveSystemMessage. SaveSystemMessage further down
            // builds the same request.
            this.sendRequest(this.uriSystemMessage, "SaveSystemMessage=" + cleanString(SystemMessage.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of system messages.
        /// </summary>
        public void SaveSystemMessages(List<SystemMessage> SystemMessages)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list sends nothing.
            if (SystemMessages.Count > 0)
            {
                foreach (SystemMessage o in SystemMessages)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriSystemMessage, "SaveSystemMessage=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete SystemMessage on the Server.
        /// </summary>
        /// <param name="SystemMessage">System Message to be Deleted.</param>
        public void DeleteSystemMessages(SystemMessage SystemMessage)
        {
            // Posts DeleteSystemMessage for one message.
            this.sendRequest(this.uriSystemMessage, "DeleteSystemMessage=" + cleanString(SystemMessage.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Delete SystemMessages on the Server.
        /// </summary>
        /// <param name="SystemMessages">SystemMessages to be Deleted.</param>
        public void DeleteSystemMessages(List<SystemMessage> SystemMessages)
        {
            StringBuilder PostData = new StringBuilder();
            if (SystemMessages.Count > 0)
            {
                foreach (SystemMessage o in SystemMessages)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriSystemMessage, "DeleteSystemMessage=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Bank

        /// <summary>
        /// Request Banks from the Server.
        /// </summary>
        /// <param name="Bank">Bank Details.</param>
        public void RequestBanks(Bank Bank)
        {
            // Sends SearchBank to Banks.php.
            this.sendRequest(this.uriBank, "SearchBank=" + cleanString(Bank.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Banks on the Server.
        /// </summary>
        /// <param name="Bank">Bank to be Saved.</param>
        public void SaveBanks(Bank Bank)
        {
            // Posts one bank under SaveBank.
            this.sendRequest(this.uriBank, "SaveBank=" + cleanString(Bank.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of banks.
        /// </summary>
        public void SaveBanks(List<Bank> Banks)
        {
            StringBuilder PostData = new StringBuilder();
            // No request for an empty list.
            if (Banks.Count > 0)
            {
                foreach (Bank o in Banks)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriBank, "SaveBank=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Banks on the Server.
        /// </summary>
        /// <param name="Bank">Bank to be Save.</param>
        public void DeleteBanks(Bank Bank)
        {
            // Posts DeleteBank for one bank.
            this.sendRequest(this.uriBank, "DeleteBank=" + cleanString(Bank.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of banks.
        /// </summary>
        public void DeleteBanks(List<Bank> Banks)
        {
            StringBuilder PostData = new StringBuilder();
            if (Banks.Count > 0)
            {
                foreach (Bank o in Banks)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriBank, "DeleteBank=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }


        #endregion

        #region DebitControl

        /// <summary>
        /// Request Debit Controls from the Server.
        /// </summary>
        /// <param name="DebitControl">Debit Control Details.</param>
        public void RequestDebitControls(DebitControl DebitControl)
        {
            // Sends SearchDebitControl to DebitControls.php.
            sendRequest(this.uriDebitControl, "SearchDebitControl=" + cleanString(DebitControl.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Debit Controls on the Server.
        /// </summary>
        /// <param name="DebitControl">Debit Control to be Saved.</param>
        public void SaveDebitControls(DebitControl DebitControl)
        {
            // Posts one debit control under SaveDebitControl.
            this.sendRequest(this.uriDebitControl, "SaveDebitControl=" + cleanString(DebitControl.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of debit controls.
        /// </summary>
        public void SaveDebitControls(List<DebitControl> DebitControls)
        {
            StringBuilder PostData = new StringBuilder();
            if (DebitControls.Count > 0)
            {
                foreach (DebitControl o in DebitControls)
                {
                    // StringBuilder.Append(object) calls the item's ToString, so this gives the
                    // same text as the explicit ToString used in the other regions. A null item
                    // appends nothing.
                    PostData.Append(o);
                }
                this.sendRequest(this.uriDebitControl, "SaveDebitControl=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Debit Controls on the Server.
        /// </summary>
        /// <param name="DebitControl">Debit Control to be Save.</param>
        public void DeleteDebitControls(DebitControl DebitControl)
        {
            // Posts DeleteDebitControl for one debit control.
            this.sendRequest(this.uriDebitControl, "DeleteDebitControl=" + cleanString(DebitControl.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of debit controls.
        /// </summary>
        public void DeleteDebitControls(List<DebitControl> DebitControls)
        {
            StringBuilder PostData = new StringBuilder();
            if (DebitControls.Count > 0)
            {
                foreach (DebitControl o in DebitControls)
                {
                    // Append(object) calls ToString as above, and null entries add nothing to the
                    // batch.
                    PostData.Append(o);
                }
                this.sendRequest(this.uriDebitControl, "DeleteDebitControl=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Contravention

        /// <summary>
        /// Request Contraventions from the Server.
        /// </summary>
        /// <param name="Contravention">Contravention Details.</param>
        public void RequestContraventions(Contravention Contravention)
        {
            // Sends SearchContravention to Contraventions.php.
            sendRequest(this.uriContravention, "SearchContravention=" + cleanString(Contravention.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Contraventions on the Server.
        /// </summary>
        /// <param name="Contravention">Contravention to be Saved.</param>
        public void SaveContraventions(Contravention Contravention)
        {
            // Posts one contravention under SaveContravention.
            this.sendRequest(this.uriContravention, "SaveContravention=" + cleanString(Contravention.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of contraventions, separate from ClassifyContravention, which posts to the
        /// wizard endpoint.
        /// </summary>
        public void SaveContraventions(List<Contravention> Contraventions)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list sends nothing.
            if (Contraventions.Count > 0)
            {
                foreach (Contravention o in Contraventions)
                {
                    PostData.Append(o.ToString());
                }

                this.sendRequest(this.uriContravention, "SaveContravention=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Contraventions on the Server.
        /// </summary>
        /// <param name="Contravention">Contravention to be Save.</param>
        public void DeleteContraventions(Contravention Contravention)
        {
            // Posts DeleteContravention for one contravention.
            this.sendRequest(this.uriContravention, "DeleteContravention=" + cleanString(Contravention.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of contraventions.
        /// </summary>
        public void DeleteContraventions(List<Contravention> Contraventions)
        {
            StringBuilder PostData = new StringBuilder();
            if (Contraventions.Count > 0)
            {
                foreach (Contravention o in Contraventions)
                {
                    PostData.Append(o.ToString());
                }

                this.sendRequest(this.uriContravention, "DeleteContravention=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Enquiry

        /// <summary>
        /// Request Enquiries from the Server.
        /// </summary>
        /// <param name="Enquiry">Enquiry Details.</param>
        public void RequestEnquiries(Enquiry Enquiry)
        {
            // Sends SearchEnquiry to Enquiries.php.
            sendRequest(this.uriEnquiry, "SearchEnquiry=" + cleanString(Enquiry.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Enquiries on the Server.
        /// </summary>
        /// <param name="Enquiry">Enquiry to be Saved.</param>
        public void SaveEnquiries(Enquiry Enquiry)
        {
            // Posts one enquiry under SaveEnquiry.
            this.sendRequest(this.uriEnquiry, "SaveEnquiry=" + cleanString(Enquiry.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of enquiries.
        /// </summary>
        public void SaveEnquiries(List<Enquiry> Enquiries)
        {
            StringBuilder PostData = new StringBuilder();
            // No request for an empty list.
            if (Enquiries.Count > 0)
            {
                foreach (Enquiry o in Enquiries)
                {
                    PostData.Append(o.ToString());
                }

                this.sendRequest(this.uriEnquiry, "SaveEnquiry=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Enquiries on the Server.
        /// </summary>
        /// <param name="Enquiry">Enquiry to be Save.</param>
        public void DeleteEnquiries(Enquiry Enquiry)
        {
            // Posts DeleteEnquiry for one enquiry.
            this.sendRequest(this.uriEnquiry, "DeleteEnquiry=" + cleanString(Enquiry.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of enquiries.
        /// </summary>
        public void DeleteEnquiries(List<Enquiry> Enquiries)
        {
            StringBuilder PostData = new StringBuilder();
            if (Enquiries.Count > 0)
            {
                foreach (Enquiry o in Enquiries)
                {
                    PostData.Append(o.ToString());
                }

                this.sendRequest(this.uriEnquiry, "DeleteEnquiry=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Outcome

        /// <summary>
        /// Request Outcomes from the Server.
        /// </summary>
        /// <param name="Outcome">Outcome Details.</param>
        public void RequestOutcomes(Outcome Outcome)
        {
            // Sends SearchOutcome to Outcomes.php.
            sendRequest(this.uriOutcome, "SearchOutcome=" + cleanString(Outcome.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Outcomes on the Server.
        /// </summary>
        /// <param name="Outcome">Outcome to be Saved.</param>
        public void SaveOutcomes(Outcome Outcome)
        {
            // Posts one outcome under SaveOutcome.
            this.sendRequest(this.uriOutcome, "SaveOutcome=" + cleanString(Outcome.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of outcomes.
        /// </summary>
        public void SaveOutcomes(List<Outcome> Outcomes)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list produces no request.
            if (Outcomes.Count > 0)
            {
                foreach (Outcome o in Outcomes)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriOutcome, "SaveOutcome=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Outcomes on the Server.
        /// </summary>
        /// <param name="Outcome">Outcome to be Save.</param>
        public void DeleteOutcomes(Outcome Outcome)
        {
            // Posts DeleteOutcome for one outcome.
            this.sendRequest(this.uriOutcome, "DeleteOutcome=" + cleanString(Outcome.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of outcomes.
        /// </summary>
        public void DeleteOutcomes(List<Outcome> Outcomes)
        {
            StringBuilder PostData = new StringBuilder();
            if (Outcomes.Count > 0)
            {
                foreach (Outcome o in Outcomes)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriOutcome, "DeleteOutcome=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Documents

        /// <summary>
        /// Request Documents from the Server.
        /// </summary>
        /// <param name="Document">Document Details.</param>
        public void RequestDocuments(Document Document)
        {
            // Sends SearchDocument without the WriteFile flag.
            sendRequest(this.uriDocument, "SearchDocument=" + cleanString(Document.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Request Documents from the Server.
        /// </summary>
        /// <param name="Document">Document Details.</param>
        /// <param name="CreateFile">Create File If Set to True.</param>
        public void RequestDocuments(Document Document, bool CreateFile)
        {
            if (CreateFile)
            {
                // Body shape:
                // SearchDocument=...&WriteFile=true&CurrentUser=...&CurrentSession=....
                this.sendRequest(this.uriDocument, "SearchDocument=" + cleanString(Document.ToString()) + "&WriteFile=true&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
            else
            {
                this.sendRequest(this.uriDocument, "SearchDocument=" + cleanString(Document.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Save Documents on the Server.
        /// </summary>
        /// <param name="Document">Document to be Saved.</param>
        public OperationResult SaveDocuments(Document Document, string FilePath)
        {
            // The Document is changed by uploadDocument, which sets its FileName and Extension
            // from FilePath before serializing it.
            return (this.uploadDocument(FilePath, Document));
        }

        /// <summary>
        /// Save Documents on the Server.
        /// </summary>
        /// <param name="Documents">Documents to be Saved.</param>
        public void SaveDocuments(List<Document> Documents)
        {
            StringBuilder PostData = new StringBuilder();
            // No request for an empty list.
            if (Documents.Count > 0)
            {
                foreach (Document o in Documents)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriDocument, "SaveDocument=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Documents on the Server.
        /// </summary>
        /// <param name="Document">Document to be Save.</param>
        public void DeleteDocuments(Document Document)
        {
            // Posts DeleteDocument with the document's text.
            this.sendRequest(this.uriDocument, "DeleteDocument=" + cleanString(Document.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of documents.
        /// </summary>
        public void DeleteDocuments(List<Document> Documents)
        {
            StringBuilder PostData = new StringBuilder();
            if (Documents.Count > 0)
            {
                foreach (Document o in Documents)
                {
                    PostData.Append(o.ToString());
                }
                sendRequest(this.uriDocument, "DeleteDocument=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Download a Document from the Server.
        /// </summary>
        /// <param name="FileName">File Name.</param>
        /// <param name="LocalFileName">Local File Name.</param>
        public void DownloadDocument(string FileName, string LocalFileName)
        {
            // A new client for each download, so downloads can overlap.
            connection = new WebClient();
            try
            {
                // Attaching progress and completion handlers before starting means every event
                // reaches the public events.
                connection.DownloadProgressChanged += connection_DownloadProgress;
                connection.DownloadFileCompleted += connection_DownloadFileCompleted;

                // FileName is appended to the Document/ base as given, so it must be the
                // server-side file name, extension included.
                Uri u = new Uri(this.uriDownloadDocument.AbsoluteUri + FileName);
                // Unlike the other download methods, this one does not write the URI to the
                // console before starting.
                connection.DownloadFileAsync(u, LocalFileName);

            }
            catch (Exception e)
            {
                // Only exceptions thrown before the transfer starts land here. Transfer errors go
                // to DownloadCompleted.
                Console.WriteLine(e.Message);
            }
        }
        #endregion

        #region GeneralLedger

        /// <summary>
        /// Request General Ledger from the Server.
        /// </summary>
        /// <param name="GeneralLedger">General Ledger Details.</param>
        public void RequestGeneralLedger(GeneralLedger GeneralLedger)
        {
            // Sends SearchGeneralLedger to GeneralLedgers.php. The method name is singular, unlike
            // most Request methods.
            this.sendRequest(this.uriGeneralLedger, "SearchGeneralLedger=" + cleanString(GeneralLedger.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save General Ledger on the Server.
        /// </summary>
        /// <param name="GeneralLedger">General Ledger to be Saved.</param>
        public void SaveGeneralLedgers(GeneralLedger GeneralLedger)
        {
            // Posts one general ledger entry under SaveGeneralLedger.
            this.sendRequest(this.uriGeneralLedger, "SaveGeneralLedger=" + cleanString(GeneralLedger.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save General Ledgers on the Server.
        /// </summary>
        /// <param name="GeneralLedgers">General Ledgers to be Saved.</param>
        public void SaveGeneralLedgers(List<GeneralLedger> GeneralLedgers)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list sends nothing.
            if (GeneralLedgers.Count > 0)
            {
                foreach (GeneralLedger o in GeneralLedgers)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriGeneralLedger, "SaveGeneralLedger=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete General Ledger on the Server.
        /// </summary>
        /// <param name="GeneralLedger">General Ledger to be Save.</param>
        public void DeleteGeneralLedgers(GeneralLedger GeneralLedger)
        {
            // Posts DeleteGeneralLedger for one entry.
            this.sendRequest(this.uriGeneralLedger, "DeleteGeneralLedger=" + cleanString(GeneralLedger.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of general ledger entries.
        /// </summary>
        public void DeleteGeneralLedgers(List<GeneralLedger> GeneralLedgers)
        {
            StringBuilder PostData = new StringBuilder();
            if (GeneralLedgers.Count > 0)
            {
                foreach (GeneralLedger o in GeneralLedgers)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriGeneralLedger, "DeleteGeneralLedger=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Images

        /// <summary>
        /// Request Images from the Server.
        /// </summary>
        /// <param name="Image">Image Details.</param>
        public void RequestImages(Image Image)
        {
            // Sends SearchImage to Images.php without WriteFile.
            sendRequest(this.uriImage, "SearchImage=" + cleanString(Image.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Request Images from the Server.
        /// </summary>
        /// <param name="Image">Image Details.</param>
        /// <param name="CreateFile">Create File If Set to True.</param>
        public void RequestImages(Image Image, bool CreateFile)
        {
            if (CreateFile)
            {
                this.sendRequest(this.uriImage, "SearchImage=" + cleanString(Image.ToString()) + "&WriteFile=true&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
            else
            {
                this.sendRequest(this.uriImage, "SearchImage=" + cleanString(Image.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Save Images on the Server.
        /// </summary>
        /// <param name="Image">Image to be Saved.</param>
        public OperationResult SaveImages(Image Image, string FilePath)
        {
            // uploadImage writes the file name and extension from FilePath onto the Image before
            // serializing it.
            return (this.uploadImage(FilePath, Image));
        }

        /// <summary>
        /// Save Images on the Server.
        /// </summary>
        /// <param name="Images">Images to be Saved.</param>
        public void SaveImages(List<Image> Images)
        {
            StringBuilder PostData = new StringBuilder();
            // No request for an empty list.
            if (Images.Count > 0)
            {
                foreach (Image o in Images)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriImage, "SaveImage=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Images on the Server.
        /// </summary>
        /// <param name="Image">Image to be Save.</param>
        public void DeleteImages(Image Image)
        {
            // Posts DeleteImage for one image.
            this.sendRequest(this.uriImage, "DeleteImage=" + cleanString(Image.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of images.
        /// </summary>
        public void DeleteImages(List<Image> Images)
        {
            StringBuilder PostData = new StringBuilder();
            if (Images.Count > 0)
            {
                foreach (Image o in Images)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriImage, "DeleteImage=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Download an Image from the Server.
        /// </summary>
        /// <param name="FileName">File Name.</param>
        /// <param name="LocalFileName">Local File Name.</param>
        public void DownloadImage(string FileName, string LocalFileName)
        {
            // A new WebClient per download keeps concurrent downloads apart.
            connection = new WebClient();
            try
            {
                connection.DownloadProgressChanged += connection_DownloadProgress;
                connection.DownloadFileCompleted += connection_DownloadFileCompleted;

                // For example, a FileName of logo.png gives Logo/logo.png under the server base.
                Uri u = new Uri(this.uriDownloadImage.AbsoluteUri + FileName);
                // The full URI is written to the console before the transfer starts.
                Console.WriteLine(u.ToString());
                connection.DownloadFileAsync(u, LocalFileName);
            }
            catch (Exception e)
            {
                // Only exceptions raised before the transfer starts reach here. Transfer failures
                // surface through DownloadCompleted.
                Console.WriteLine(e.Message);
            }
        }

        #endregion

        #region Invoices

        /// <summary>
        /// Request Invoices from the Server.
        /// </summary>
        /// <param name="Invoice">Invoice Details.</param>
        public void RequestInvoices(Invoice Invoice)
        {
            // Sends SearchInvoice to Invoices.php.
            sendRequest(this.uriInvoice, "SearchInvoice=" + cleanString(Invoice.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Invoices on the Server.
        /// </summary>
        /// <param name="Invoice">Invoice to be Saved.</param>
        public void SaveInvoices(Invoice Invoice)
        {
            // Posts one invoice under SaveInvoice.
            this.sendRequest(this.uriInvoice, "SaveInvoice=" + cleanString(Invoice.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of invoices.
        /// </summary>
        public void SaveInvoices(List<Invoice> Invoices)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list sends nothing.
            if (Invoices.Count > 0)
            {
                foreach (Invoice o in Invoices)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriInvoice, "SaveInvoice=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Invoices on the Server.
        /// </summary>
        /// <param name="Invoice">Invoice to be Save.</param>
        public void DeleteInvoices(Invoice Invoice)
        {
            // Posts DeleteInvoice for one invoice.
            this.sendRequest(this.uriInvoice, "DeleteInvoice=" + cleanString(Invoice.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of invoices.
        /// </summary>
        public void DeleteInvoices(List<Invoice> Invoices)
        {
            StringBuilder PostData = new StringBuilder();
            if (Invoices.Count > 0)
            {
                foreach (Invoice o in Invoices)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriInvoice, "DeleteInvoice=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }


        #endregion

        #region Notifications

        /// <summary>
        /// Request Notifications from the Server.
        /// </summary>
        /// <param name="Notification">Notification Details.</param>
        public void RequestNotifications(Notification Notification)
        {
            // Sends SearchNotification to Notifications.php.
            sendRequest(this.uriNotification, "SearchNotification=" + cleanString(Notification.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Notifications on the Server.
        /// </summary>
        /// <param name="Notification">Notification to be Saved.</param>
        public void SaveNotifications(Notification Notification)
        {
            // Posts one notification under SaveNotification.
            this.sendRequest(this.uriNotification, "SaveNotification=" + cleanString(Notification.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of notifications.
        /// </summary>
        public void SaveNotifications(List<Notification> Notifications)
        {
            StringBuilder PostData = new StringBuilder();
            // No request for an empty list.
            if (Notifications.Count > 0)
            {
                foreach (Notification o in Notifications)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriNotification, "SaveNotification=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Notifications on the Server.
        /// </summary>
        /// <param name="Notification">Notification to be Save.</param>
        public void DeleteNotifications(Notification Notification)
        {
            // Posts DeleteNotification for one notification.
            this.sendRequest(this.uriNotification, "DeleteNotification=" + cleanString(Notification.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of notifications.
        /// </summary>
        public void DeleteNotifications(List<Notification> Notifications)
        {
            StringBuilder PostData = new StringBuilder();
            if (Notifications.Count > 0)
            {
                foreach (Notification o in Notifications)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriNotification, "DeleteNotification=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }


        #endregion

        #region Offences

        /// <summary>
        /// Request Offences from the Server.
        /// </summary>
        /// <param name="Offence">Offence Details.</param>
        public void RequestOffences(Offence Offence)
        {
            // Sends SearchOffence to Offences.php.
            sendRequest(this.uriOffence, "SearchOffence=" + cleanString(Offence.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Offences on the Server.
        /// </summary>
        /// <param name="Offence">Offence to be Saved.</param>
        public void SaveOffences(Offence Offence)
        {
            // Posts one offence under SaveOffence.
            this.sendRequest(this.uriOffence, "SaveOffence=" + cleanString(Offence.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of offences.
        /// </summary>
        public void SaveOffences(List<Offence> Offences)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list produces no request.
            if (Offences.Count > 0)
            {
                foreach (Offence o in Offences)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriOffence, "SaveOffence=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Offences on the Server.
        /// </summary>
        /// <param name="Offence">Offence to be Save.</param>
        public void DeleteOffences(Offence Offence)
        {
            // Posts DeleteOffence for one offence.
            this.sendRequest(this.uriOffence, "DeleteOffence=" + cleanString(Offence.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of offences.
        /// </summary>
        public void DeleteOffences(List<Offence> Offences)
        {
            StringBuilder PostData = new StringBuilder();
            if (Offences.Count > 0)
            {
                foreach (Offence o in Offences)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriOffence, "DeleteOffence=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }


        #endregion

        #region Penalties

        /// <summary>
        /// Request Penalties from the Server.
        /// </summary>
        /// <param name="Penalty">Penalty Details.</param>
        public void RequestPenalties(Penalty Penalty)
        {
            // Sends SearchPenalty to Penalties.php.
            sendRequest(this.uriPenalty, "SearchPenalty=" + cleanString(Penalty.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Penalties on the Server.
        /// </summary>
        /// <param name="Penalty">Penalty to be Saved.</param>
        public void SavePenalties(Penalty Penalty)
        {
            // Posts one penalty under SavePenalty.
            this.sendRequest(this.uriPenalty, "SavePenalty=" + cleanString(Penalty.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of penalties.
        /// </summary>
        public void SavePenalties(List<Penalty> Penalties)
        {
            StringBuilder PostData = new StringBuilder();
            // No request for an empty list.
            if (Penalties.Count > 0)
            {
                foreach (Penalty o in Penalties)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriPenalty, "SavePenalty=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Penalties on the Server.
        /// </summary>
        /// <param name="Penalty">Penalty to be Save.</param>
        public void DeletePenalties(Penalty Penalty)
        {
            // Posts DeletePenalty for one penalty.
            this.sendRequest(this.uriPenalty, "DeletePenalty=" + cleanString(Penalty.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of penalties.
        /// </summary>
        public void DeletePenalties(List<Penalty> Penalties)
        {
            StringBuilder PostData = new StringBuilder();
            if (Penalties.Count > 0)
            {
                foreach (Penalty o in Penalties)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriPenalty, "DeletePenalty=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }



        #endregion

        #region Units

        /// <summary>
        /// Request Units from the Server.
        /// </summary>
        /// <param name="Unit">Unit Details.</param>
        public void RequestUnits(Unit Unit)
        {
            // Sends SearchUnit to Units.php.
            sendRequest(this.uriUnit, "SearchUnit=" + cleanString(Unit.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save Units on the Server.
        /// </summary>
        /// <param name="Unit">Unit to be Saved.</param>
        public void SaveUnits(Unit Unit)
        {
            // Posts one unit under SaveUnit.
            this.sendRequest(this.uriUnit, "SaveUnit=" + cleanString(Unit.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of units.
        /// </summary>
        public void SaveUnits(List<Unit> Units)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list sends nothing.
            if (Units.Count > 0)
            {
                foreach (Unit o in Units)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriUnit, "SaveUnit=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Units on the Server.
        /// </summary>
        /// <param name="Unit">Unit to be Save.</param>
        public void DeleteUnits(Unit Unit)
        {
            // Posts DeleteUnit for one unit.
            this.sendRequest(this.uriUnit, "DeleteUnit=" + cleanString(Unit.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of units.
        /// </summary>
        public void DeleteUnits(List<Unit> Units)
        {
            StringBuilder PostData = new StringBuilder();
            if (Units.Count > 0)
            {
                foreach (Unit o in Units)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriUnit, "DeleteUnit=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }


        #endregion

        #region UserAccesses

        /// <summary>
        /// Request User Accesses from the Server.
        /// </summary>
        /// <param name="UserAccess">User Details.</param>
        public void RequestUserAccesses(UserAccess UserAccess, bool Superior)
        {
            if (Superior)
            {
                // Body with the flag:
                // SearchUserAccess=...&CurrentUser=...&Superior=yes&CurrentSession=....
                sendRequest(this.uriUserAccess, "SearchUserAccess=" + cleanString(UserAccess.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&Superior=yes&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
            else
            {
                // Without the flag, the body has the usual three fields.
                sendRequest(this.uriUserAccess, "SearchUserAccess=" + cleanString(UserAccess.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Save User Accesses on the Server.
        /// </summary>
        /// <param name="UserAccess">User to be Saved.</param>
        public void SaveUserAccesses(UserAccess UserAccess)
        {
            // Posts one user access record under SaveUserAccess.
            this.sendRequest(this.uriUserAccess, "SaveUserAccess=" + cleanString(UserAccess.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of user access records.
        /// </summary>
        public void SaveUserAccesses(List<UserAccess> UserAccesses)
        {
            StringBuilder PostData = new StringBuilder();
            // No request for an empty list.
            if (UserAccesses.Count > 0)
            {
                foreach (UserAccess o in UserAccesses)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriUserAccess, "SaveUserAccess=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete UserAccesses on the Server.
        /// </summary>
        /// <param name="UserAccess">UserAccess to be Save.</param>
        public void DeleteUserAccesses(UserAccess UserAccess)
        {
            // Posts DeleteUserAccess for one record.
            this.sendRequest(this.uriUserAccess, "DeleteUserAccess=" + cleanString(UserAccess.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of user access records.
        /// </summary>
        public void DeleteUserAccesses(List<UserAccess> UserAccesses)
        {
            StringBuilder PostData = new StringBuilder();
            if (UserAccesses.Count > 0)
            {
                foreach (UserAccess o in UserAccesses)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriUserAccess, "DeleteUserAccess=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }


        #endregion

        #region AddressBooks

        /// <summary>
        /// Takes no criteria. The body holds only CurrentUser and CurrentSession, so the server
        /// picks the entries from those alone.
        /// </summary>
        public void RequestAddressBook()
        {
            // With no leading entity field, the body starts directly with CurrentUser=.
            sendRequest(this.uriAddressBook, "CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        #endregion

        #region UserNotificationLinks

        /// <summary>
        /// Request User Notification Links from the Server.
        /// </summary>
        /// <param name="UserNotificationLink">UserNotificationLink Details.</param>
        public void RequestUserNotificationLinks(UserNotificationLink UserNotificationLink)
        {
            // Sends the search to NotificationLinks.php under the field name spelled exactly as
            // here. It must match the name the endpoint reads, so change it only together with the
            // server.
            sendRequest(this.uriNotificationLink, "SearchUserNotifcationLink=" + cleanString(UserNotificationLink.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save NotificationLinks on the Server.
        /// </summary>
        /// <param name="UserNotificationLink">UserNotificationLink to be Saved.</param>
        public void SaveUserNotificationLinks(UserNotificationLink UserNotificationLink)
        {
            // Posts one user notification link under SaveUserNotificationLink.
            this.sendRequest(this.uriNotificationLink, "SaveUserNotificationLink=" + cleanString(UserNotificationLink.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of user notification links.
        /// </summary>
        public void SaveUserNotificationLinks(List<UserNotificationLink> UserNotificationLinks)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list sends nothing.
            if (UserNotificationLinks.Count > 0)
            {
                foreach (UserNotificationLink o in UserNotificationLinks)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriNotificationLink, "SaveUserNotificationLink=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete Notification Links on the Server.
        /// </summary>
        /// <param name="UserNotificationLink">UserNotificationLinks to be Save.</param>
        public void DeleteUserNotificationLinks(UserNotificationLink UserNotificationLink)
        {
            // Posts DeleteUserNotificationLink for one link.
            this.sendRequest(this.uriNotificationLink, "DeleteUserNotificationLink=" + cleanString(UserNotificationLink.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of user notification links.
        /// </summary>
        public void DeleteUserNotificationLinks(List<UserNotificationLink> UserNotificationLinks)
        {
            StringBuilder PostData = new StringBuilder();
            if (UserNotificationLinks.Count > 0)
            {
                foreach (UserNotificationLink o in UserNotificationLinks)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriNotificationLink, "DeleteUserNotificationLink=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region Contravention Wizard

        /// <summary>
        /// Sends the listed contraventions with the chosen employer to ContraventionWizard.php in
        /// one request. The classification comes back only in the UploadStringCompleted reply.
        /// </summary>
        public void ClassifyContravention(ulong EmployerID, List<Contravention> Contraventions)
        {
            StringBuilder PostData = new StringBuilder();
            // With no contraventions, it only logs to the console and makes no request, so no
            // completion event follows.
            if (Contraventions.Count > 0)
            {
                // Contraventions are joined in list order with no separator, as in the batch save
                // methods.
                foreach (Contravention o in Contraventions)
                {
                    PostData.Append(o.ToString());
                }
                // EmployerID is a ulong, so its text is digits only and is added without
                // cleanString. For example, 42 gives &ChosenEmployer=42.
                sendRequest(this.uriContraventionWizard, "ClassifyContravention=" + cleanString(PostData.ToString()) + "&ChosenEmployer=" + EmployerID + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
            else
            {
                // The console message is the only trace of an empty call.
                Console.WriteLine("No Contraventions to send.");
            }
        }

        #endregion

        #region Login

        /// <summary>
        /// The body is only User=&lt;escaped current user&gt;. No session is sent, since logging in
        /// is what provides one.
        /// </summary>
        public void Login()
        {
            // Session.CurrentUser must be set before calling, or ToString throws
            // NullReferenceException before any request.
            sendRequest(this.uriLogin, "User=" + cleanString(Session.CurrentUser.ToString()));
        }

        #endregion

        #region Updaters

        /// <summary>
        /// Request Updaters from the Server.
        /// </summary>
        /// <param name="Updater">Updater Details.</param>
        public void RequestUpdaters(Updater Updater)
        {
            // Sends SearchUpdater to Updaters.php. The reply, not this method, tells the caller
            // which update files exist.
            sendRequest(this.uriUpdater, "SearchUpdater=" + cleanString(Updater.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Download an Update from the Server.
        /// </summary>
        /// <param name="FileName">File Name.</param>
        /// <param name="LocalFileName">Local File Name.</param>
        public void DownloadUpdate(string FileName, string LocalFileName)
        {
            // A new WebClient per download, so an update download can overlap with a document or
            // image download.
            connection = new WebClient();
            try
            {
                connection.DownloadProgressChanged += connection_DownloadProgress;
                connection.DownloadFileCompleted += connection_DownloadFileCompleted;

                // For example, a FileName of setup.zip gives Updates/setup.zip under the server
                // base.
                Uri u = new Uri(this.uriDownloadUpdate.AbsoluteUri + FileName);
                Console.WriteLine(u.ToString());
                // Returns right after starting. Completion, including any error, comes through
                // DownloadCompleted.
                connection.DownloadFileAsync(u, LocalFileName);
            }
            catch (Exception e)
            {
                // Only exceptions thrown before the transfer starts are caught and written to the
                // console.
                Console.WriteLine(e.Message);
            }
        }

        #endregion

        #region Termination of Service

        /// <summary>
        /// Request Terminations of Service from the Server.
        /// </summary>
        /// <param name="TerminationOfService">Termination of Service Details.</param>
        public void RequestTerminationsOfService(TerminationOfService TerminationOfService)
        {
            // Field names in this region use Terminations rather than the type name, for example
            // SearchTerminations. They must match what TerminationsOfService.php reads.
            sendRequest(this.uriTerminations, "SearchTerminations=" + cleanString(TerminationOfService.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save TerminationsOfService on the Server
        /// </summary>
        /// <param name="TerminationOfService">Termination of Service to be Saved.</param>
        public void SaveTerminationsOfService(TerminationOfService TerminationOfService)
        {

            // Posts one termination under SaveTerminations.
            this.sendRequest(this.uriTerminations, "SaveTerminations=" + cleanString(TerminationOfService.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of terminations in one request.
        /// </summary>
        public void SaveTerminationsOfService(List<TerminationOfService> Terminations)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list sends nothing.
            if (Terminations.Count > 0)
            {
                foreach (TerminationOfService o in Terminations)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriTerminations, "SaveTerminations=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete TerminationOfService on the Server.
        /// </summary>
        /// <param name="TerminationOfService">Termination of Service to be Delete.</param>
        public void DeleteTerminationsOfService(TerminationOfService TerminationOfService)
        {
            // Posts DeleteTerminations for one termination.
            this.sendRequest(this.uriTerminations, "DeleteTerminations=" + cleanString(TerminationOfService.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of terminations.
        /// </summary>
        public void DeleteTerminationsOfService(List<TerminationOfService> Terminations)
        {
            StringBuilder PostData = new StringBuilder();
            if (Terminations.Count > 0)
            {
                foreach (TerminationOfService o in Terminations)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriTerminations, "DeleteTerminations=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }


        #endregion

        #region PrecautionarySuspensions

        /// <summary>
        /// Request Precautionary Suspension from the Server.
        /// </summary>
        /// <param name="PrecautionarySuspension">Precautionary Suspension Details.</param>
        public void RequestPrecautionarySuspension(PrecautionarySuspension PrecautionarySuspension)
        {
            // Field names in this region use Precautionary rather than the type name, for example
            // SearchPrecautionary, posted to PrecautionarySuspensions.php.
            this.sendRequest(this.uriPrecautionarySuspensions, "SearchPrecautionary=" + cleanString(PrecautionarySuspension.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save PrecautionarySuspension on the Server
        /// </summary>
        /// <param name="PrecautionarySuspension">Precautionary Suspension to be Saved.</param>
        public void SavePrecautionarySuspension(PrecautionarySuspension PrecautionarySuspension)
        {
            // Posts one precautionary suspension under SavePrecautionary.
            this.sendRequest(this.uriPrecautionarySuspensions, "SavePrecautionary=" + cleanString(PrecautionarySuspension.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch save of precautionary suspensions.
        /// </summary>
        public void SavePrecautionarySuspension(List<PrecautionarySuspension> PrecautionarySuspensions)
        {
            StringBuilder PostData = new StringBuilder();
            // No request for an empty list.
            if (PrecautionarySuspensions.Count > 0)
            {
                foreach (PrecautionarySuspension o in PrecautionarySuspensions)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriPrecautionarySuspensions, "SavePrecautionary=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete PrecautionarySuspension on the Server.
        /// </summary>
        /// <param name="PrecautionarySuspension">Precautionary Suspension to be Delete.</param>
        public void DeletePrecautionarySuspension(PrecautionarySuspension PrecautionarySuspension)
        {
            // Posts DeletePrecautionary for one precautionary suspension.
            this.sendRequest(this.uriPrecautionarySuspensions, "DeletePrecautionary=" + cleanString(PrecautionarySuspension.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Batch delete of precautionary suspensions.
        /// </summary>
        public void DeletePrecautionarySuspension(List<PrecautionarySuspension> PrecautionarySuspensions)
        {
            StringBuilder PostData = new StringBuilder();
            if (PrecautionarySuspensions.Count > 0)
            {
                foreach (PrecautionarySuspension o in PrecautionarySuspensions)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriPrecautionarySuspensions, "DeletePrecautionary=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        #region TestConnection

        /// <summary>
        /// Posts an empty body, so it works without a logged-in user or session. Success or failure
        /// shows up in the UploadStringCompleted arguments.
        /// </summary>
        public void RequestConnectionTest()
        {
            // An empty string is still posted, with the form Content-Type header added in
            // sendRequest.
            sendRequest(this.uriConnectionTest, "");
        }

        #endregion

        #region SystemMessage

        /// <summary>
        /// Request System Message from the Server.
        /// </summary>
        /// <param name="SystemMessage">System Message Details.</param>
        public void RequestSystemMessage(SystemMessage SystemMessage)
        {
            // Builds the same request as RequestSystemMessages, SearchSystemMessage to
            // SystemMessages.php, under a singular name.
            this.sendRequest(this.uriSystemMessage, "SearchSystemMessage=" + cleanString(SystemMessage.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Save System Messages on the Server.
        /// </summary>
        /// <param name="SystemMessage">System Message to be Saved.</param>
        public void SaveSystemMessage(SystemMessage SystemMessage)
        {
            // Same body as SaveSystemMessages with one message.
            this.sendRequest(this.uriSystemMessage, "SaveSystemMessage=" + cleanString(SystemMessage.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Same batching as the list overload of SaveSystemMessages.
        /// </summary>
        public void SaveSystemMessage(List<SystemMessage> SystemMessages)
        {
            StringBuilder PostData = new StringBuilder();
            // An empty list sends nothing.
            if (SystemMessages.Count > 0)
            {
                foreach (SystemMessage o in SystemMessages)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriSystemMessage, "SaveSystemMessage=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        /// <summary>
        /// Delete SystemMessage on the Server.
        /// </summary>
        /// <param name="SystemMessage">System Message to be Deleted.</param>
        public void DeleteSystemMessage(SystemMessage SystemMessage)
        {
            // Same body as DeleteSystemMessages with one message.
            this.sendRequest(this.uriSystemMessage, "DeleteSystemMessage=" + cleanString(SystemMessage.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
        }

        /// <summary>
        /// Same batching as the list overload of DeleteSystemMessages.
        /// </summary>
        public void DeleteSystemMessage(List<SystemMessage> SystemMessages)
        {
            StringBuilder PostData = new StringBuilder();
            if (SystemMessages.Count > 0)
            {
                foreach (SystemMessage o in SystemMessages)
                {
                    PostData.Append(o.ToString());
                }
                this.sendRequest(this.uriSystemMessage, "DeleteSystemMessage=" + cleanString(PostData.ToString()) + "&CurrentUser=" + this.cleanString(Session.CurrentUser.ToString()) + "&CurrentSession=" + this.cleanString(Session.CurrentSession.ToString()));
            }
        }

        #endregion

        /// <summary>
        /// Send Request String To Server.
        /// </summary>
        /// <param name="Uri">Server URI.</param>
        /// <param name="Post_Data">Server Request Message.</param>
        private void sendRequest(Uri Uri, string Post_Data)
        {
            // A new client per request lets requests overlap, since one WebClient will not run two
            // operations at once. It also means the handler below belongs to this request only.
            connection = new WebClient();
            // The handler is attached before the upload starts so the completion can't fire first
            // and be missed.
            connection.UploadStringCompleted += connection_UploadStringCompleted;
            // Tells the server to read the body as form fields, matching the key=value&key=value
            // shape that callers build and cleanString protects.
            connection.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            try
            {
                // Returns as soon as the request is queued. Connection and server errors are
                // reported later in the completion arguments' Error.
                connection.UploadStringAsync(Uri, "POST", Post_Data);
                // Logged after the request is started, not after a connection is made, so the
                // message alone does not show that the server was reached.
                Console.WriteLine("\n-------------\nConnecting to {0} ...\n-------------\n", Uri);
            }
            catch (Exception e)
            {
                Console.WriteLine("An error has occured: {0}\n{1}", e.Message, e.InnerException.Message);

                if (e.InnerException.InnerException != null)
                {
                    Console.WriteLine("Inner Exception Details: {0}\n{1}", e.InnerException.Message, e.InnerException.InnerException.Message);
                }
            }
        }

        private void connection_UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            if (UploadProgressChanged != null) UploadProgressChanged(sender, e);
        }

        /// <summary>
        /// Send File
        /// </summary>
        /// <param name="Uri">Server URI.</param>
        /// <param name="FileName">File Name.</param>
        private void sendFile(Uri Uri, string FileName)
        {
            connection = new WebClient();
            connection.Headers.Add("Content-Type", "binary/octet-stream");

            connection.UploadProgressChanged += connection_UploadFileProgress;
            connection.UploadFileCompleted += connection_UploadFileCompleted;
            connection.UploadFileAsync(Uri, FileName);
        }

        /// <summary>
        /// To upload an advertisement file from the Client to the Server
        /// </summary>
        /// <param name="FilePath">Path of the File.</param>
        /// <param name="Advertisement">Advertisement Details.</param>
        private OperationResult uploadAdvertisement(string FilePath, Advertisement Advertisement)
        {
            // GetExtension keeps the leading dot: for C:\ads\banner.png, Ext is .png and FileName
            // is banner.
            string Ext = Path.GetExtension(FilePath);
            string FileName = Path.GetFileNameWithoutExtension(FilePath);

            StringBuilder st = new StringBuilder();
            // Drops every dot from the extension to build the MIME subtype, so .png becomes png.
            // An empty extension gives an empty subtype.
            foreach (char a in Ext)
            {
                if (a != '.')
                {
                    st.Append(a);
                }
            }

            // The advertisement is updated before the existence check, so it carries the new name
            // and extension even when the file is missing and nothing is sent.
            Advertisement.Filename = FileName;
            // The stored Extension keeps its dot, while the content type below uses the dotless
            // form.
            Advertisement.Extension = Ext;
            if (File.Exists(FilePath))
            {
                try
                {
                    // FileShare.ReadWrite lets the file be read while another program has it open
                    // for writing. The using block keeps the stream open until the upload
                    // finishes.
                    using (FileStream fs = File.Open(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // The part is named file and carries the name without extension. The
                        // content type is image/ plus the extension, for example image/png.
                        var files = new[] { new UploadFile { Name = "file", Filename = FileName, ContentType = "image/" + st.ToString(), Stream = fs } };
                        // These values are not passed through cleanString, because multipart parts
                        // carry their text raw instead of as key=value pairs.
                        var values = new NameValueCollection{
                           {"SaveAdvertisement", Advertisement.ToString()},
                           {"CurrentUser", Session.CurrentUser.ToString()},
                           {"CurrentSession", Session.CurrentSession.ToString()}
                       };
                        // Blocks until the server responds. HTTP error statuses and network
                        // failures throw here and are turned into an error result by the catch
                        // below.
                        byte[] response = UploadFiles(uriAdvertisement.AbsoluteUri.ToString(), files, values);
                        StringBuilder sb = new StringBuilder();
                        // Each byte becomes one char with the same numeric value. ASCII replies
                        // come through unchanged, while a multi-byte UTF-8 character turns into
                        // one char per byte.
                        foreach (byte a in response)
                        {
                            sb.Append((char)a);
                        }
                        // The reply text is handed to Converter.ParseToOperationResult, which
                        // builds the returned result.
                        return (Converter.ParseToOperationResult(sb.ToString()));
                    }
                }

                catch (Exception e)
                {
                    // Any exception from opening, sending or parsing ends here. Its message is
                    // carried in the returned result's text, prefixed with Error.
                    return (new OperationResult(0, 0, 0, null, "Error " + e.Message));
                }
            }
            else
            {
                // No request is sent when the path doesn't exist. The caller gets an error result
                // instead.
                return (new OperationResult(0, 0, 0, null, "Error: File Not Found."));
            }
        }

        /// <summary>
        /// Same steps as uploadAdvertisement, but it saves under the SaveImage field to Images.php.
        /// It blocks until the server answers.
        /// </summary>
        private OperationResult uploadImage(string FilePath, Image Image)
        {
            // For C:\logos\crest.jpg, Ext is .jpg and FileName is crest.
            string Ext = Path.GetExtension(FilePath);
            string FileName = Path.GetFileNameWithoutExtension(FilePath);

            StringBuilder st = new StringBuilder();
            // Removes the dot so the content type becomes image/jpg for that example.
            foreach (char a in Ext)
            {
                if (a != '.')
                {
                    st.Append(a);
                }
            }

            // Sets the image's name and extension before checking that the file exists, so the
            // Image is changed even when nothing is sent.
            Image.Filename = FileName;
            Image.Extension = Ext;
            if (File.Exists(FilePath))
            {
                try
                {
                    // Opened read-only with ReadWrite sharing, so a file that is open elsewhere
                    // can still be read.
                    using (FileStream fs = File.Open(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // Field name file, name without extension, content type image/ plus the
                        // dotless extension.
                        var files = new[] { new UploadFile { Name = "file", Filename = FileName, ContentType = "image/" + st.ToString(), Stream = fs } };
                        // Raw values for the multipart body. Escaping is not needed here.
                        var values = new NameValueCollection{
                           {"SaveImage", Image.ToString()},
                           {"CurrentUser", Session.CurrentUser.ToString()},
                           {"CurrentSession", Session.CurrentSession.ToString()}
                       };
                        // Synchronous multipart POST to Images.php. It throws on network or HTTP
                        // failure, which the catch turns into an error result.
                        byte[] response = UploadFiles(uriImage.AbsoluteUri.ToString(), files, values);
                        StringBuilder sb = new StringBuilder();
                        // Byte-to-char conversion as in uploadAdvertisement: one char per byte,
                        // with the same value.
                        foreach (byte a in response)
                        {
                            sb.Append((char)a);
                        }
                        // The parsed server reply is returned as the result of SaveImages.
                        return (Converter.ParseToOperationResult(sb.ToString()));
                    }
                }

                catch (Exception e)
                {
                    // Any failure becomes an OperationResult whose text begins with Error and the
                    // exception message.
                    return (new OperationResult(0, 0, 0, null, "Error " + e.Message));
                }
            }
            else
            {
                // A missing file short-circuits without any network call.
                return (new OperationResult(0, 0, 0, null, "Error: File Not Found."));
            }
        }

        /// <summary>
        /// To upload an Document file from the Client to the Server
        /// </summary>
        /// <param name="FilePath">Path of the File.</param>
        /// <param name="Document">Document Details.</param>
        private OperationResult uploadDocument(string FilePath, Document Document)
        {
            // For C:\docs\report.pdf, Ext is .pdf and FileName is report.
            string Ext = Path.GetExtension(FilePath);
            string FileName = Path.GetFileNameWithoutExtension(FilePath);

            StringBuilder st = new StringBuilder();
            // The dotless subtype becomes part of application/pdf in that example.
            foreach (char a in Ext)
            {
                if (a != '.')
                {
                    st.Append(a);
                }
            }

            // Extension is set before FileName here, the reverse of the other uploads. Both are
            // set before the existence check.
            Document.Extension = Ext;
            Document.FileName = FileName;

            if (File.Exists(FilePath))
            {
                try
                {
                    // File.Open with only a mode opens for read and write with no sharing. A file
                    // that is read-only, or already open in another program, throws here and
                    // becomes an error result.
                    using (FileStream fs = File.Open(FilePath, FileMode.Open))
                    {
                        // The content type is application/ plus the extension, for example
                        // application/pdf. The part name file matches the other uploads.
                        var files = new[] { new UploadFile { Name = "file", Filename = FileName, ContentType = "application/" + st.ToString(), Stream = fs } };
                        // Values are sent raw in their own parts, so they are not escaped.
                        var values = new NameValueCollection{
                           {"SaveDocument", Document.ToString()},
                           {"CurrentUser", Session.CurrentUser.ToString()},
                           {"CurrentSession", Session.CurrentSession.ToString()}
                       };
                        // Blocks until Documents.php answers. Failures throw and are caught below.
                        byte[] response = UploadFiles(uriDocument.AbsoluteUri.ToString(), files, values);

                        StringBuilder sb = new StringBuilder();
                        // One char per response byte, with the same numeric value.
                        foreach (byte a in response)
                        {
                            sb.Append((char)a);
                        }
                        // The parsed reply becomes the return value of SaveDocuments.
                        return (Converter.ParseToOperationResult(sb.ToString()));
                    }
                }

                catch (Exception e)
                {
                    // Exceptions from opening, sending or parsing become an error result carrying
                    // the message.
                    return (new OperationResult(0, 0, 0, null, "Error " + e.Message));
                }
            }
            else
            {
                // No upload happens for a path that doesn't exist.
                return (new OperationResult(0, 0, 0, null, "Error: File Not Found."));
            }
        }

        /// <summary>
        /// Builds a multipart/form-data POST by hand: one part per value, then one part per file,
        /// then a closing delimiter. It waits for the full response and returns its raw bytes.
        /// Callers own the file streams and must keep them open until this returns.
        /// </summary>
        private byte[] UploadFiles(string address, IEnumerable<UploadFile> files, NameValueCollection values)
        {
            // WebRequest.Create picks the request type from the address's scheme, so the http or
            // https URIs built in the constructor yield an HTTP request.
            WebRequest request = WebRequest.Create(address);
            request.Method = "POST";
            // The boundary is dashes followed by the current tick count in lowercase hex. Using
            // the invariant culture keeps the digits independent of locale, and the changing value
            // keeps the marker unlikely to appear inside the content.
            string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x", NumberFormatInfo.InvariantInfo);
            // The header gives the boundary without the leading pair of dashes that the body's
            // delimiter lines use.
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            // From here on, boundary holds the delimiter form, two dashes plus the boundary, which
            // starts each part in the body.
            boundary = "--" + boundary;

            // Everything written inside this block becomes the request body. Disposing the stream
            // ends the body before the response is requested.
            using (Stream requestStream = request.GetRequestStream())
            {
                // Write the values
                foreach (string name in values.Keys)
                {
                    // Each value part begins with the delimiter on its own line. The delimiter is
                    // ASCII, so ASCII encoding is exact.
                    byte[] stuff = Encoding.ASCII.GetBytes(boundary + Environment.NewLine);
                    requestStream.Write(stuff, 0, stuff.Length);
                    // The header line is followed by an empty line, made by the doubled newline,
                    // which separates part headers from part content.
                    stuff = Encoding.ASCII.GetBytes(string.Format("Content-Disposition: form-data; name=\"{0}\"{1}{1}", name, Environment.NewLine));
                    requestStream.Write(stuff, 0, stuff.Length);
                    // Values are UTF-8 encoded, so non-ASCII text in an entity's ToString output
                    // keeps its characters.
                    stuff = Encoding.UTF8.GetBytes(values[name] + Environment.NewLine);
                    requestStream.Write(stuff, 0, stuff.Length);
                }

                // Write the files
                foreach (UploadFile file in files)
                {
                    // Each file part also starts with the delimiter line.
                    byte[] stuff = Encoding.ASCII.GetBytes(boundary + Environment.NewLine);
                    requestStream.Write(stuff, 0, stuff.Length);
                    // UTF-8 here allows non-ASCII file names. A single newline ends this header
                    // because the Content-Type header follows.
                    stuff = Encoding.UTF8.GetBytes(string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"{2}", file.Name, file.Filename, Environment.NewLine));
                    requestStream.Write(stuff, 0, stuff.Length);
                    // The doubled newline ends the file part's headers, so the file bytes come
                    // next.
                    stuff = Encoding.ASCII.GetBytes(string.Format("Content-Type: {0}{1}{1}", file.ContentType, Environment.NewLine));
                    requestStream.Write(stuff, 0, stuff.Length);
                    // Copies the stream from its current position to its end. A stream that was
                    // already read would send nothing.
                    file.Stream.CopyTo(requestStream);
                    // Ends the file content with a newline so the next delimiter starts on its own
                    // line.
                    stuff = Encoding.ASCII.GetBytes(Environment.NewLine);
                    requestStream.Write(stuff, 0, stuff.Length);
                }

                // The closing delimiter is the delimiter plus two dashes, which ends the multipart
                // body.
                var tail = Encoding.ASCII.GetBytes(boundary + "--");
                requestStream.Write(tail, 0, tail.Length);
            }

            // GetResponse blocks until the server replies. For HTTP error statuses it throws
            // WebException, which the upload methods catch.
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (MemoryStream ms = new MemoryStream())
            {
                // The whole reply is read into memory before it is returned as a byte array.
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Only six characters are escaped here. '&amp;' and '=' would otherwise split or rename
        /// form fields, '%' would start an escape, '+' would be read as a space, and '?' and '$'
        /// are escaped too. Every other character, spaces included, goes out unchanged. For
        /// example, "a=b&amp;c" becomes "a%3Db%26c". An empty string returns an empty string. A
        /// null argument throws NullReferenceException in the foreach.
        /// </summary>
        private string cleanString(string DirtyString)
        {
            StringBuilder sb = new StringBuilder();
            char a;
            foreach (char c in DirtyString)
            {
                a = c;
                switch (a)
                {
                    case '&':
                        sb.Append("%26");
                        break;
                    case '$':
                        sb.Append("%24");
                        break;
                    case '=':
                        sb.Append("%3D");
                        break;
                    case '%':
                        sb.Append("%25");
                        break;
                    case '?':
                        sb.Append("%3F");
                        break;
                    case '+':
                        sb.Append("%2B");
                        break;
                    default:
                        sb.Append(a);
                        break;
                }
            }
            return (sb.ToString());
        }

        /// <summary>
        /// Handles replies to every sendRequest call. Cancelled requests are dropped, while failed
        /// ones are still forwarded, so subscribers see errors through e.Error.
        /// </summary>
        private void connection_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                // The sender passed on is the WebClient that made the request, not this
                // DataConnection.
                if (UploadStringCompleted != null) UploadStringCompleted(sender, e);
            }
        }

        private void connection_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
        {
            if (UploadFileCompleted != null) UploadFileCompleted(sender, e);
        }

        private void connection_UploadFileProgress(object sender, UploadProgressChangedEventArgs e)
        {
            if (UploadProgressChanged != null) UploadProgressChanged(sender, e);
        }

        /// <summary>
        /// Forwards download progress from whichever download client is reporting.
        /// </summary>
        private void connection_DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
        {
            if (DownloadProgressChanged != null) DownloadProgressChanged(sender, e);
        }

        /// <summary>
        /// Forwards download completion, including failures, which arrive in e.Error rather than as
        /// exceptions.
        /// </summary>
        private void connection_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (DownloadCompleted != null) DownloadCompleted(sender, e);
        }
    }
}
