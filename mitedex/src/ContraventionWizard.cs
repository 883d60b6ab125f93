/*
 * Loads categories, penalties and offences on a background thread and indexes them into lookup
 * dictionaries. It reports the outcome through ContraventionWizardRequestCompleted. It also sends
 * contraventions away for classification and keeps the parsed reply. Initialize starts the Request
 * thread, which creates one Category, Penalty and Offence and calls Select on each. Request then
 * polls shared flags, which the three completion handlers set, until all are true or the polling
 * loop times out. The handlers and Request can run on different threads, so the flags,
 * dictionaries and requeststate are shared between them.
 */
using System;
using System.Net;
using System.Linq;
using System.Windows;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Collections.Generic;

namespace mitedex
{
    public static class ContraventionWizard
    {
        #region Field Variables
        
        /// <summary>
        /// Backing delegate for ContraventionWizardRequestCompleted; Request copies it to a local
        /// before invoking it.
        /// </summary>
        private static ContraventionRequest contraventionrequested;
        /// <summary>
        /// Backing delegate for RequestCompleted, raised after a classification reply has been
        /// handled.
        /// </summary>
        private static UploadStringCompletedEventHandler requestcompleted;
        private static WizardMode mode;
        /// <summary>
        /// Offences grouped by CategoryID. Request rebuilds it in place only when all three loads
        /// finish before the timeout.
        /// </summary>
        private static Dictionary<ulong, List<Offence>> offencesbycategory = new Dictionary<ulong, List<Offence>>();
        /// <summary>
        /// Request replaces this instance, and penalty, on each load, so Categories and Penalties
        /// read from the most recent instances.
        /// </summary>
        private static Category category = new Category();
        private static Penalty penalty = new Penalty();
        private static Offence offence = new Offence();

        /// <summary>
        /// Offences keyed by OffenceID, cleared in place and refilled when the offence load
        /// completes.
        /// </summary>
        private static Dictionary<ulong, Offence> offences = new Dictionary<ulong, Offence>();
        private static Dictionary<ulong, Category> categorydictionary = new Dictionary<ulong, Category>();

        private static List<Contravention> classifiedcontraventions = new List<Contravention>();
        private static List<Enquiry> newenquiries = new List<Enquiry>();
        private static List<PrecautionarySuspension> presuspensions = new List<PrecautionarySuspension>();
        private static List<Repudiation> repudiations = new List<Repudiation>();

        /// <summary>
        /// Completion flags are indexed by load, not by call order: 0 is offence, 1 is penalty, 2
        /// is category.
        /// </summary>
        private static bool[] requests = new bool[3];
        /// <summary>
        /// Moves from Stopped to Started in Initialize, then to Completed or TimeOut at the end of
        /// Request.
        /// </summary>
        private static ContraRequestState requeststate = ContraRequestState.Stopped;

        private static DataConnection dataconnection = new DataConnection();
        private static OperationResult result = new OperationResult();

        #endregion

        #region Events

        public static event ContraventionRequest ContraventionWizardRequestCompleted
        {
            add
            {
                // Lock-free subscribe: combine with the delegate last read and publish only if the
                // field still holds it. If another thread changed the field meanwhile,
                // CompareExchange returns the newer value and the loop retries with it.
                ContraventionRequest handler = contraventionrequested;
                ContraventionRequest assumption;

                do
                {
                    assumption = handler;
                    ContraventionRequest value2 = (ContraventionRequest)Delegate.Combine(assumption, value);
                    handler = System.Threading.Interlocked.CompareExchange<ContraventionRequest>(ref contraventionrequested, value2, assumption);
                }
                while(handler != assumption);
            }

            remove
            {
                // Same retry loop as add, using Delegate.Remove.
                ContraventionRequest handler = contraventionrequested;
                ContraventionRequest assumption;

                do
                {
                    assumption = handler;
                    ContraventionRequest value2 = (ContraventionRequest)Delegate.Remove(assumption, value);
                    handler = System.Threading.Interlocked.CompareExchange<ContraventionRequest>(ref contraventionrequested, value2, assumption);
                }
                while(handler != assumption);
            }
        }

        public static event UploadStringCompletedEventHandler RequestCompleted
        {
            add
            {
                // Same compare-and-swap loop as the other event, so concurrent subscriptions are
                // not lost.
                UploadStringCompletedEventHandler handler = requestcompleted;
                UploadStringCompletedEventHandler assumption;

                do
                {
                    assumption = handler;
                    UploadStringCompletedEventHandler value2 = (UploadStringCompletedEventHandler)Delegate.Combine(assumption, value);
                    handler = System.Threading.Interlocked.CompareExchange<UploadStringCompletedEventHandler>(ref requestcompleted, value2, assumption);
                }
                while(handler != assumption);
            }
            remove
            {
                UploadStringCompletedEventHandler handler = requestcompleted;
                UploadStringCompletedEventHandler assumption;

                do
                {
                    assumption = handler;
                    UploadStringCompletedEventHandler value2 = (UploadStringCompletedEventHandler)Delegate.Remove(assumption, value);
                    handler = System.Threading.Interlocked.CompareExchange<UploadStringCompletedEventHandler>(ref requestcompleted, value2, assumption);
                }
                while(handler != assumption);
            }
        }

        #endregion
        
        #region Properties
        
        public static WizardMode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;
            }
        }

        public static Dictionary<ulong, List<Offence>> OffencesByCategory
        {
            get
            {
                return offencesbycategory;
            }
        }

        public static List<Category> Categories
        {
            get
            {
                return category.Categories;
            }
        }

        /// <summary>
        /// The category handler assigns a new dictionary on each load, so a reference taken earlier
        /// keeps the old entries; read the property again after a load.
        /// </summary>
        public static Dictionary<ulong, Category> CategoryDictionary
        {
            get
            {
                return categorydictionary;
            }
        }

        public static List<Penalty> Penalties
        {
            get
            {
                return penalty.Penalties;
            }
        }

        public static Dictionary<ulong, Offence> Offences
        {
            get
            {
                return offences;
            }
        }

        /// <summary>
        /// The Clear methods and each classification reply assign a new list, so a list obtained
        /// earlier keeps its old contents.
        /// </summary>
        public static List<Contravention> ClassifiedContraventions
        {
            get
            {
                return classifiedcontraventions;
            }
        }

        public static List<Enquiry> NewEnquiries
        {
            get
            {
                return newenquiries;
            }
        }

        public static List<PrecautionarySuspension> PrecautionarySuspensions
        {
            get
            {
                return presuspensions;
            }
        }

        public static List<Repudiation> Repudiations
        {
            get
            {
                return repudiations;
            }
        }

        #endregion

        #region Methods

        public static void Initialize()
        {
            // Set before the thread starts, because Request indexes offences only if the state is
            // still Started after polling.
            requeststate = ContraRequestState.Started;
            Thread REQUEST = new Thread(new ThreadStart(Request));
            // Marked as a background thread, so a pending load does not keep the process alive at
            // exit.
            REQUEST.IsBackground = true;
            REQUEST.Start();

            // Set after the thread starts, so Mode is Create when Initialize returns even while
            // the load is still running.
            Mode = WizardMode.Create;
        }

        public static void ClassifyContraventions(ulong EmployerID, List<Contravention> Contraventions)
        {
            // Empties the result lists first, so a failed classification leaves
            // ClassifiedContraventions empty rather than holding the previous reply.
            ClearAll();
            // A new connection per call, so this handler is attached once to the connection
            // serving this request.
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(ClassifyContravention_Completed);
            dataconnection.ClassifyContravention(EmployerID, Contraventions);
        }

        private static void ClassifyContravention_Completed(object sender, UploadStringCompletedEventArgs e)
        {
            if(e.Error == null)
            {
                classifiedcontraventions = Converter.ParseToContravention(e.Result);
            }
            else
            {
                // On failure the list stays as ClearAll left it; the error message goes into
                // result and to the console.
                result = new OperationResult(0, 0, 0, null, e.Error.Message);
                Console.WriteLine(result.OperationState);
            }

            // Copied to a local so a concurrent unsubscribe cannot null it between the check and
            // the call. Subscribers get null sender and null args and must read
            // ClassifiedContraventions.
            UploadStringCompletedEventHandler completedhandler = requestcompleted;
            if(completedhandler != null)
            {
                completedhandler.Invoke(null, null);
            }
        }

        public static void ClearContraventions()
        {
            Console.Write("Clearing Classified Contraventions...");
            // Assigns a new list rather than calling Clear, so lists handed out earlier keep their
            // contents.
            classifiedcontraventions = new List<Contravention>();
            Console.WriteLine("Done");
        }

        public static void ClearEnquiries()
        {
            Console.Write("Clearing New Enquiries...");
            newenquiries = new List<Enquiry>();
            Console.WriteLine("Done");
        }

        public static void ClearPrecautionarySuspensions()
        {
            presuspensions = new List<PrecautionarySuspension>();
        }

        public static void ClearRepudiations()
        {
            repudiations = new List<Repudiation>();
        }

        public static void ClearAll()
        {
            ClearContraventions();
            ClearEnquiries();
            ClearPrecautionarySuspensions();
            ClearRepudiations();
        }

        #region Backround Processes

        private static void Request()
        {
            // Resets the flags for this run; each handler sets its own slot when its Select reply
            // arrives.
            requests = new bool[] { false, false, false };
            category = new Category();
            category.RequestCompleted += new UploadStringCompletedEventHandler(category_RequestCompleted);
            penalty = new Penalty();
            penalty.RequestCompleted += new UploadStringCompletedEventHandler(penalty_RequestCompleted);
            offence = new Offence();
            offence.RequestCompleted += new UploadStringCompletedEventHandler(offence_RequestCompleted);

            // The three Selects are issued back to back; their replies may arrive in any order.
            category.Select();
            penalty.Select();
            offence.Select();

            // Polls once per second. The flags are checked before each sleep and i is tested after
            // it, so at most thirty sleeps pass. When i is 29, TimeOut is set after the last sleep
            // without checking the flags again.
            for(int i = 0; i < 30; i++ )
            {
                if(requests[0] && requests[1] && requests[2])
                {
                    break;
                }

                Thread.Sleep(1000);
                
                if(i >= 29)
                {
                    requeststate = ContraRequestState.TimeOut;
                    break;
                }
            }

            if(requeststate == ContraRequestState.Started)
            {
                requeststate = ContraRequestState.Completed;

                // Cleared in place so the object returned by OffencesByCategory stays the same.
                offencesbycategory.Clear();

                // The first offence of a category creates its list and later ones are appended.
                // For example, offences in categories 4, 4 and 9 give key 4 with two offences and
                // key 9 with one.
                foreach(Offence o in offence.Offences)
                {
                    ulong categoryid = o.CategoryID.Value;
                    
                    if(!offencesbycategory.ContainsKey(categoryid))
                    {
                        List<Offence> listofoffences = new List<Offence>();
                        listofoffences.Add(o);
                        offencesbycategory.Add(categoryid, listofoffences);
                    }
                    else
                    {
                        offencesbycategory[categoryid].Add(o);
                    }
                }
            }

            // Raised for both outcomes; subscribers tell them apart by RequestState, which is
            // Completed or TimeOut.
            ContraventionRequest requesthandler = contraventionrequested;
            if(requesthandler != null)
            {
                requesthandler.Invoke(null, new ContraventionRequestArgs(requeststate));
            }
        }

        private static void offence_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // When an OffenceID repeats, only the first offence seen is kept.
            offences.Clear();

            foreach(Offence o in offence.Offences)
            {
                ulong offenceid = o.OffenceID.Value;

                if(!offences.ContainsKey(offenceid))
                {
                    offences.Add(offenceid, o);
                }
            }

            // Set only after offences is filled, so Request never sees this load as done while the
            // dictionary is half built.
            requests[0] = true;
        }

        private static void penalty_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Penalties need no indexing; Penalties reads penalty.Penalties directly.
            requests[1] = true;

        }

        private static void category_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // A new dictionary each load; a repeated CategoryID keeps the first category seen.
            categorydictionary = new Dictionary<ulong, Category>();

            foreach(Category c in category.Categories)
            {
                ulong categoryid = c.CategoryID.Value;

                if(!categorydictionary.ContainsKey(categoryid))
                {
                    categorydictionary.Add(categoryid, c);
                }
            }

            requests[2] = true;
        }

        #endregion
        
        #endregion
    }
}
