/*
 * Keeps application-wide state in static fields: the logged-in user and session, the employer and
 * its records, dictionaries of case records and their documents, and update status. Login drives a
 * chain of asynchronous requests. First, a DataConnection login whose reply is parsed into the
 * current user. Next, a UserSession select that must return exactly one matching session. Last, an
 * Updater query that sets UpdateAvailable. Each stage starts the next only from its own completion
 * handler. LoginRequest, UpdateRequest, DownloadCompleted and DownloadProgress let callers hear of
 * those steps, and Update and InstallUpdate act on what the check loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Net;

namespace mitedex
{
    public static class Session
    {
        #region Events
        /// <summary>
        /// Each public event wraps a private delegate through explicit add and remove accessors;
        /// the class raises it through that field, because an event with custom accessors cannot be
        /// invoked by its name.
        /// </summary>
        private static System.Net.UploadStringCompletedEventHandler LoginCompletedEventHandler;
        public static event System.Net.UploadStringCompletedEventHandler LoginRequest
        {
            add { LoginCompletedEventHandler += value; }
            remove { LoginCompletedEventHandler -= value; }
        }

        private static System.Net.UploadStringCompletedEventHandler UpdateCompletedEventHandler;
        public static event System.Net.UploadStringCompletedEventHandler UpdateRequest
        {
            add { UpdateCompletedEventHandler += value; }
            remove { UpdateCompletedEventHandler -= value; }
        }

        private static System.ComponentModel.AsyncCompletedEventHandler DownloadCompletedEventHandler;
        public static event System.ComponentModel.AsyncCompletedEventHandler DownloadCompleted
        {
            add { DownloadCompletedEventHandler += value; }
            remove { DownloadCompletedEventHandler -= value; }
        }

        private static System.Net.DownloadProgressChangedEventHandler DownloadCounterEventHandler;
        public static event System.Net.DownloadProgressChangedEventHandler DownloadProgress
        {
            add { DownloadCounterEventHandler += value; }
            remove { DownloadCounterEventHandler -= value; }
        }
        #endregion

        #region Variables
        private static Employer employer;
        private static EmployerAddress employeraddress;
        private static EmployerContact employercontact;
        private static byte[] logobytes;
        private static Image logoimage;
        private static byte[] advertbytes;
        private static Advertisement advertisement;
        private static Dictionary<ulong, Employee> employees;
        private static Dictionary<ulong, Department> departments;
        private static Contravention contravention;
        private static Enquiry enquiry;
        private static PrecautionarySuspension precautionarysuspenion;
        private static Suspension suspension;
        private static Repudiation repudiation;
        private static TerminationOfService termination;
        private static Dictionary<ulong, ulong> suspensionlink;
        private static EnquiryContraventionLink enquirycontraventionlink;
        private static EnquiryDocumentLink enquirydocumentlink;
        private static Dictionary<ulong, Contravention> contraventions;
        private static Dictionary<ulong, Suspension> suspensions;
        private static Dictionary<ulong, PrecautionarySuspension> precautionarysuspensions;
        private static Dictionary<ulong, Repudiation> repudiations;
        private static Dictionary<ulong, TerminationOfService> terminations;
        /// <summary>
        /// The running build's version; updater_RequestCompleted compares the server's version
        /// against it.
        /// </summary>
        private static Version currentversion = new Version("0.0.0.8");
        /// <summary>
        /// Login fills it with the given credentials, then it is replaced by the parsed server
        /// user; Logout swaps in a blank one.
        /// </summary>
        private static User currentuser = new User();
        private static UserSession currentsession = new UserSession();
        /// <summary>
        /// Separate from currentsession: it receives the session lookup, and only a single matching
        /// result is copied across.
        /// </summary>
        private static UserSession requestsession = new UserSession();
        private static Updater updater = new Updater();
        /// <summary>
        /// Empty until setTemporaryStorage accepts an existing directory.
        /// </summary>
        private static string tempstorage = "";
        /// <summary>
        /// Holds the last login failure text; nothing here clears it when a later login succeeds.
        /// </summary>
        private static string error = "";
        public static Document CurrentDocument = new Document();
        /// <summary>
        /// Replaced on each Login, with the login completion handler attached to each new
        /// connection.
        /// </summary>
        private static DataConnection dataconnection = new DataConnection();
        /// <summary>
        /// Set only by updater_RequestCompleted, so it stays false until an update check completes.
        /// </summary>
        private static bool updateavailable = false;
        private static Dictionary<ulong, ContraventionDocumentLink> links;
        private static Dictionary<ulong, Document> contraventiondocuments;
        private static Dictionary<ulong, Document> enquirydocuments;
        private static Dictionary<ulong, Document> precautionarydocuments;
        private static Dictionary<ulong, Document> suspensiondocuments;
        private static Dictionary<ulong, Document> repudiationdocuments;
        private static Dictionary<ulong, Document> terminationdocuments;
        private static Dictionary<ulong, Enquiry> enquiries;
        private static Dictionary<ulong, EnquiryContraventionLink> enquirylinks;
        #endregion

        #region Properties
        public static User CurrentUser
        {
            get
            {
                return currentuser;
            }
        }

        public static UserSession CurrentSession
        {
            get
            {
                return currentsession;
            }
        }

        public static string TemporaryStorage
        {
            get
            {
                return tempstorage;
            }
        }

        public static string Error
        {
            get
            {
                return error;
            }
        }

        public static Employer CurrentEmployer
        {
            get { return employer; }
            set { employer = value; }
        }

        public static EmployerAddress CurrentEmployerAddress
        {
            get
            {
                return employeraddress;
            }
            set { employeraddress = value; }
        }

        public static EmployerContact CurrentEmployerContact
        {
            get
            {
                return employercontact;
            }
            set { employercontact = value; }
        }

        public static byte[] CurrentLogoBytes
        {
            get { return logobytes; }
            set { logobytes = value; }
        }

        public static Image CurrentLogo
        {
            get { return logoimage; }
            set { logoimage = value; }
        }

        public static byte[] CurrentAdvertBytes
        {
            get { return advertbytes; }
            set { advertbytes = value; }
        }

        public static Advertisement CurrentAdvert
        {
            get { return advertisement; }
            set { advertisement = value; }
        }

        public static Dictionary<ulong, Employee> CurrentEmployees
        {
            get { return employees; }
            set { employees = value; }
        }

        public static Dictionary<ulong, Department> CurrentDepartments
        {
            get { return departments; }
            set { departments = value; }
        }

        public static Contravention CurrentContravention
        {
            get { return contravention; }
            set { contravention = value; }
        }

        public static Enquiry CurrentEnquiry
        {
            get { return enquiry; }
            set { enquiry = value; }
        }

        public static PrecautionarySuspension CurrentPrecautionarySuspension
        {
            get { return precautionarysuspenion; }
            set { precautionarysuspenion = value; }
        }

        public static Suspension CurrentSuspension
        {
            get { return suspension; }
            set { suspension = value; }
        }

        public static Repudiation CurrentRepudiation
        {
            get { return repudiation; }
            set { repudiation = value; }
        }

        public static TerminationOfService CurrentTermination
        {
            get { return termination; }
            set { termination = value; }
        }

        public static Dictionary<ulong, ulong> CurrentContraventionSuspensionLink
        {
            get { return suspensionlink; }
            set { suspensionlink = value; }
        }

        public static EnquiryContraventionLink CurrentEnquiryContraventionLink
        {
            get { return enquirycontraventionlink; }
            set { enquirycontraventionlink = value; }
        }

        public static EnquiryDocumentLink CurrentEnquiryDocumentLink
        {
            get { return enquirydocumentlink; }
            set { enquirydocumentlink = value; }
        }

        public static Dictionary<ulong, Contravention> CurrentContraventions
        {
            get { return contraventions; }
            set { contraventions = value; }
        }

        public static Dictionary<ulong, Suspension> CurrentSuspensions
        {
            get { return suspensions; }
            set { suspensions = value; }
        }

        public static Dictionary<ulong, PrecautionarySuspension> CurrentPrecautionarySuspensions
        {
            get { return precautionarysuspensions; }
            set { precautionarysuspensions = value; }
        }

        public static Dictionary<ulong, Repudiation> CurrentRepudiations
        {
            get { return repudiations; }
            set { repudiations = value; }
        }

        public static Dictionary<ulong, TerminationOfService> CurrentTerminations
        {
            get { return terminations; }
            set { terminations = value; }
        }

        public static Dictionary<ulong, ContraventionDocumentLink> ContraventionLinks
        {
            get { return links; }
            set { links = value; }
        }

        public static Dictionary<ulong, Document> CurrentContraventionDocuments
        {
            get { return contraventiondocuments; }
            set { contraventiondocuments = value; }
        }

        public static Dictionary<ulong, Document> CurrentEnquiryDocuments
        {
            get { return enquirydocuments; }
            set { enquirydocuments = value; }
        }

        public static Dictionary<ulong, Document> CurrentPrecautionaryDocuments
        {
            get { return precautionarydocuments; }
            set { precautionarydocuments = value; }
        }

        public static Dictionary<ulong, Document> CurrentSuspensionDocuments
        {
            get { return suspensiondocuments; }
            set { suspensiondocuments = value; }
        }

        public static Dictionary<ulong, Document> CurrentRepudiationDocuments
        {
            get { return repudiationdocuments; }
            set { repudiationdocuments = value; }
        }

        public static Dictionary<ulong, Document> CurrentTerminationDocuments
        {
            get { return terminationdocuments; }
            set { terminationdocuments = value; }
        }

        public static Dictionary<ulong, Enquiry> CurrentEnquiries
        {
            get { return enquiries; }
            set { enquiries = value; }
        }

        public static Dictionary<ulong, EnquiryContraventionLink> CurrentEnquiryContraventionLinks
        {
            get { return enquirylinks; }
            set { enquirylinks = value; }
        }

        public static string Version
        {
            get
            {
                return currentversion.ToString();
            }
        }

        public static bool UpdateAvailable
        {
            get
            {
                return updateavailable;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Stores the given credentials on currentuser before the request, because the reply
        /// handler matches the returned username against them and copies the password back; the
        /// outcome arrives later through LoginRequest.
        /// </summary>
        public static void Login(string Fullname, string UserName, string Password)
        {
            currentuser.FullName = Fullname;
            currentuser.UserName = UserName;
            currentuser.Password = Password;

            dataconnection = new DataConnection();
            // A fresh UserSession attaches the session handler once for this login; it is selected
            // only after the user reply matches.
            requestsession = new UserSession();
            dataconnection.UploadStringCompleted += LoginContento_UploadStringCompleted;
            requestsession.RequestCompleted += requestsession_RequestCompleted;

            dataconnection.Login();
        }

        /// <summary>
        /// Second stage, run when the session lookup started by LoginContento_UploadStringCompleted
        /// finishes. It adopts the returned session only if there is exactly one and both its
        /// UserID and username match the current user. Otherwise currentsession stays as it was and
        /// no update check starts.
        /// </summary>
        static void requestsession_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            if (requestsession.Sessions.Count == 1)
            {
                if (requestsession.Sessions[0].UserID == currentuser.UserID && CurrentUser.UserName == requestsession.Sessions[0].Username)
                {
                    currentsession = requestsession.Sessions[0];
                    Console.WriteLine("Session validated.");

                    // The update check starts only after a validated session.
                    checkForUpdate();
                }
            }
        }

        /// <summary>
        /// Returns true and stores the path only if the directory exists. Otherwise it returns
        /// false and keeps the previous value, so a missing path on first use leaves
        /// TemporaryStorage empty.
        /// </summary>
        public static bool setTemporaryStorage(string DirectoryPath)
        {
            bool result = false;

            if (Directory.Exists(DirectoryPath))
            {
                tempstorage = DirectoryPath;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Replaces only the user; the current session, employer data and update state stay in
        /// place.
        /// </summary>
        public static void Logout()
        {
            currentuser = new User();
        }
        #endregion

        #region Methods
        /// <summary>
        /// First stage of Login. With no transport error and exactly one parsed user, it raises
        /// LoginRequest whether or not the username matched. Zero or several users, or a transport
        /// error, raise nothing; the error case only sets Error.
        /// </summary>
        static void LoginContento_UploadStringCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                Console.WriteLine(e.Result);

                // Converter turns the reply text into users; only a single entry is acted on.
                List<User> temp = Converter.ParseToUser(e.Result);

                if (temp.Count == 1)
                {
                    // A matching username counts as success, and the server's record becomes the
                    // current user.
                    if (temp[0].UserName == currentuser.UserName)
                    {
                        // Copies the password given to Login onto the parsed user so CurrentUser
                        // keeps it after the swap.
                        temp[0].Password = currentuser.Password;
                        currentuser = temp[0];

                        // Starts the session lookup handled by requestsession_RequestCompleted.
                        requestsession.Select();
                    }
                    else
                    {
                        // A reply holding --error1-- in either the username or password field is
                        // treated as bad credentials, and only then is Error set.
                        if (temp[0].UserName == "--error1--" || temp[0].Password == "--error1--")
                        {
                            error = "Username or password incorrect.";
                        }
                    }

                    if (LoginCompletedEventHandler != null)
                    {
                        // Raised with a null sender and null args; listeners read CurrentUser or
                        // Error instead.
                        LoginCompletedEventHandler(null, null);
                    }
                }
                else
                {
                    Console.WriteLine(e.Result);
                }
            }
            else
            {
                // A transport failure only records the message; LoginRequest is not raised.
                error = e.Error.Message;
            }
        }

        /// <summary>
        /// A new Updater per check attaches its handler once; the result arrives in
        /// updater_RequestCompleted.
        /// </summary>
        static void checkForUpdate()
        {
            updater = new Updater();
            updater.RequestCompleted += updater_RequestCompleted;
            updater.Select();
        }

        /// <summary>
        /// Rebuilds the updater from the ID, version and file path the last check loaded, so it
        /// relies on checkForUpdate having completed. Progress and completion are relayed through
        /// DownloadProgress and DownloadCompleted.
        /// </summary>
        public static void Update(bool overwrite)
        {
            updater = new Updater(updater.UpdateID, updater.Version.ToString(), updater.FilePath);
            updater.DownloadCompleted += updater_DownloadCompleted;
            updater.DownloadProgress += updater_DownloadProgress;
            updater.Download(overwrite);
        }

        /// <summary>
        /// Acts on the updater built by the latest Update or update check.
        /// </summary>
        public static void InstallUpdate()
        {
            updater.InstallUpdate();
        }

        /// <summary>
        /// Forwards the updater's event unchanged, sender included.
        /// </summary>
        static void updater_DownloadProgress(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            if (DownloadCounterEventHandler != null) DownloadCounterEventHandler(sender, e);
        }

        static void updater_DownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (DownloadCompletedEventHandler != null) DownloadCompletedEventHandler(sender, e);
        }

        static void updater_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            if (updater.Version > currentversion)
            {
                updateavailable = true;
            }
            else if (updater.Version == currentversion)
            {
                updateavailable = false;
            }

            if (UpdateCompletedEventHandler != null) UpdateCompletedEventHandler(sender, e);
        }
        #endregion
    }
}
