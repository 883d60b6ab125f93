/*
 * Gathers employees and their disciplinary records (contraventions, enquiries, precautionary
 * suspensions, suspensions and repudiations) for one employer or one employee, optionally within a
 * date range, and exposes them grouped by employee ID with counts and per-category or per-offence
 * tallies. A constructor picks the filter and builds six request objects. Select then subscribes a
 * completion handler to each of them and starts all six asynchronous requests. Each handler
 * rebuilds its own dictionary from its request object's results and sets its slot in the shared
 * completion flags. CheckRequest raises RequestComplete once all six flags are set. Until then the
 * lookups see only the empty dictionaries made at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace mitedex
{
    public class DisciplinaryProcesses
    {
        #region Date Selection
        /// <summary>
        /// Builds the start and end dates, as "yyyy-MM-dd" strings, of the given month in the year
        /// of the session's last activity, so Session.CurrentSession.LastActive must parse as a
        /// date. For example, February with LastActive in 2024 gives "2024-02-01" and "2024-02-29",
        /// because 2024 is a leap year; in 2023 it gives "2023-02-01" and "2023-02-28".
        /// </summary>
        private string[] MonthDays(Month Month, bool YearToDate = false)
        {
            string[] days = { "", "" };
            // The year comes from the session rather than the system clock, so every month
            // resolves within the year the session was last active.
            int year = DateTime.Parse(Session.CurrentSession.LastActive).Year;
            switch (Month)
            {
                case Month.January:
                    days[0] = year.ToString() + "-01-01";
                    days[1] = year.ToString() + "-01-31";
                    break;
                case Month.February:
                    // IsLeapYear picks the last day of February: 29 in leap years, 28 otherwise.
                    if (!DateTime.IsLeapYear(year))
                    {
                        days[0] = year.ToString() + "-02-01";
                        days[1] = year.ToString() + "-02-28";
                    }
                    else
                    {
                        days[0] = year.ToString() + "-02-01";
                        days[1] = year.ToString() + "-02-29";
                    }
                    break;
                case Month.March:
                    days[0] = year.ToString() + "-03-01";
                    days[1] = year.ToString() + "-03-31";
                    break;
                case Month.April:
                    days[0] = year.ToString() + "-04-01";
                    days[1] = year.ToString() + "-04-30";
                    break;
                case Month.May:
                    days[0] = year.ToString() + "-05-01";
                    days[1] = year.ToString() + "-05-31";
                    break;
                case Month.June:
                    days[0] = year.ToString() + "-06-01";
                    days[1] = year.ToString() + "-06-30";
                    break;
                case Month.July:
                    days[0] = year.ToString() + "-07-01";
                    days[1] = year.ToString() + "-07-31";
                    break;
                case Month.August:
                    days[0] = year.ToString() + "-08-01";
                    days[1] = year.ToString() + "-08-31";
                    break;
                case Month.September:
                    days[0] = year.ToString() + "-09-01";
                    days[1] = year.ToString() + "-09-30";
                    break;
                case Month.October:
                    days[0] = year.ToString() + "-10-01";
                    days[1] = year.ToString() + "-10-31";
                    break;
                case Month.November:
                    days[0] = year.ToString() + "-11-01";
                    days[1] = year.ToString() + "-11-30";
                    break;
                case Month.December:
                    days[0] = year.ToString() + "-12-01";
                    days[1] = year.ToString() + "-12-31";
                    break;
            }
            // Year to date keeps the chosen month's last day as the end and moves the start back
            // to 1 January. For example, March 2023 becomes "2023-01-01" to "2023-03-31".
            if(YearToDate)
            {
                days[0] = year.ToString() + "-01-01";
            }
            return days;
        }
        #endregion
        #region Disciplinary Process Statistics
        /// <summary>
        /// Returns the request object used to load employees. For the employee-and-dates
        /// constructor this is the caller's own Employee instance; the other constructors create a
        /// new one.
        /// </summary>
        public Employee _Employee { get { return employee; } }
        public string StartDate { get { return startdate; } }
        public string EndDate { get { return enddate; } }
        /// <summary>
        /// Counts contraventions per category across every employee in the loaded employee
        /// dictionary, then keys the result by each category's description from
        /// ContraventionWizard.CategoryDictionary. Contraventions whose employee ID is not in that
        /// dictionary are not counted. For example, two contraventions in category 3 and one in
        /// category 5 give {description of 3: 2, description of 5: 1}.
        /// </summary>
        public Dictionary<string,int> OffencesPerCategory{get{
            Dictionary<string,int> statistics=new Dictionary<string,int>();
            Dictionary<ulong,int> stats=new Dictionary<ulong,int>();
            foreach(var employee in employees)
            {
                foreach(Contravention contravention in Contraventions(employee.Key))
                {
                    // CategoryID is nullable, so .Value throws InvalidOperationException for a
                    // contravention without a category.
                    if(stats.ContainsKey(contravention.CategoryID.Value))
                    {
                        stats[contravention.CategoryID.Value]++;
                    }
                    else
                    {
                        stats.Add(contravention.CategoryID.Value,1);
                    }
                }
            }
            foreach(var stat in stats)
            {
                // Dictionary.Add throws ArgumentException if two category IDs share the same
                // description, and a KeyNotFoundException follows if an ID is absent from
                // CategoryDictionary.
                statistics.Add(ContraventionWizard.CategoryDictionary[stat.Key].Description,stat.Value);
            }
            return statistics;
        }}
        /// <summary>
        /// Counts contraventions per offence ID in the same way as the category tally. It walks
        /// only employees in the loaded employee dictionary and names each offence through
        /// ContraventionWizard.Offences.
        /// </summary>
        public Dictionary<string,int> ContraventionsPerOffence{get{
            Dictionary<string,int> statistics=new Dictionary<string,int>();
            Dictionary<ulong,int> stats=new Dictionary<ulong,int>();
            foreach(var employee in employees)
            {
                foreach(Contravention contravention in Contraventions(employee.Key))
                {
                    if(stats.ContainsKey(contravention.OffenceID.Value))
                    {
                        stats[contravention.OffenceID.Value]++;
                    }
                    else
                    {
                        stats.Add(contravention.OffenceID.Value,1);
                    }
                }
            }
            foreach(var stat in stats)
            {
                // As with categories, two offence IDs with the same description would make Add
                // throw.
                statistics.Add(ContraventionWizard.Offences[stat.Key].Description,stat.Value);
            }
            return statistics;
        }}
        /// <summary>
        /// Returns null, rather than throwing, when the ID is not among the loaded employees.
        /// </summary>
        public Employee Employee(ulong EmployeeID){ Employee e = null; if (employees.ContainsKey(EmployeeID)) { e = employees[EmployeeID]; }return e; }
        public Dictionary<ulong,Employee> Employees{ get {return employees;} }
        /// <summary>
        /// Exposes the internal grouping itself, so changes made through this property change what
        /// every other accessor sees.
        /// </summary>
        public Dictionary<ulong,List<Contravention>> AllContraventions{ get{return employeecontraventions;}}
        /// <summary>
        /// Get a list of contraventions from an employee filtered by offence.
        /// </summary>
        /// <param name="EmployeeID"></param>
        /// <param name="OffenceID"></param>
        /// <returns></returns>
        public List<Contravention> EmployeeContraventionsPerOffence(ulong EmployeeID,ulong OffenceID)
        {
            List<Contravention> contraventions=new List<Contravention>();
            // Filters the per-employee list from Contraventions. An unknown employee therefore
            // gives an empty result instead of an error.
            foreach(Contravention contravention in Contraventions(EmployeeID))
            {
                // OffenceID is nullable. The lifted equality means a contravention with no offence
                // never matches any requested ID.
                if(contravention.OffenceID==OffenceID)
                {
                    contraventions.Add(contravention);
                }
            }
            return contraventions;
        }
        /// <summary>
        /// Get a list of contraventions from an employee filtered by category.
        /// </summary>
        /// <param name="EmployeeID"></param>
        /// <param name="CategoryID"></param>
        /// <returns></returns>
        public List<Contravention> EmployeeContraventionsPerCategory(ulong EmployeeID,ulong CategoryID)
        {
            List<Contravention> contraventions=new List<Contravention>();
            foreach(Contravention contravention in Contraventions(EmployeeID))
            {
                // Uses the same lifted comparison: a contravention with a null CategoryID is never
                // included.
                if(contravention.CategoryID==CategoryID)
                {
                    contraventions.Add(contravention);
                }
            }
            return contraventions;
        }
        /// <summary>
        /// Sums every stored contravention list directly. Unlike OffencesPerCategory, it also
        /// counts contraventions whose employee is missing from the employee dictionary.
        /// </summary>
        public int ContraventionCount
        {
            get
            {
                int count = 0;
                foreach(KeyValuePair<ulong,List<Contravention>> employeecontravention in employeecontraventions)
                {
                    count += employeecontravention.Value.Count;
                }
                return count;
            }
        }
        /// <summary>
        /// Returns the stored list for the employee, or a new empty list when none is recorded, so
        /// callers never receive null.
        /// </summary>
        public List<Contravention> Contraventions(ulong EmployeeID)
        {
            List<Contravention> contraventions = new List<Contravention>();
            if (employeecontraventions.ContainsKey(EmployeeID))
            {
                // Hands back the dictionary's own list instance rather than a copy, so adding to
                // or removing from the result alters the stored grouping.
                contraventions = employeecontraventions[EmployeeID];
            }
            return contraventions;
        }
        public Dictionary<ulong, List<PrecautionarySuspension>> AllPrecautionarySuspensions { get { return employeeprecautionarysuspensions; } }
        /// <summary>
        /// Follows the same lookup pattern as Contraventions: it returns the stored list itself
        /// when present and a fresh empty list otherwise.
        /// </summary>
        public List<PrecautionarySuspension> PrecautionarySuspension(ulong EmployeeID)
        {
            List<PrecautionarySuspension> precautionarysuspensions = new List<PrecautionarySuspension>();
            if (employeeprecautionarysuspensions.ContainsKey(EmployeeID))
            {
                precautionarysuspensions = employeeprecautionarysuspensions[EmployeeID];
            }
            return precautionarysuspensions;
        }
        /// <summary>
        /// Totals precautionary suspensions over all employee IDs in the grouping, including
        /// employees not in the employee dictionary.
        /// </summary>
        public int PrecautionarySuspensionCount
        {
            get
            {
                int count = 0;
                foreach (KeyValuePair<ulong, List<PrecautionarySuspension>> employeeprecautionarysuspension in employeeprecautionarysuspensions)
                {
                    count += employeeprecautionarysuspension.Value.Count;
                }
                return count;
            }
        }
        public Dictionary<ulong, List<Suspension>> AllSuspensions { get { return employeesuspensions; } }
        /// <summary>
        /// Returns the stored suspension list for the employee, or a new empty list if none was
        /// loaded.
        /// </summary>
        public List<Suspension> Suspension(ulong EmployeeID)
        {
            List<Suspension> suspensions = new List<Suspension>();
            if (employeesuspensions.ContainsKey(EmployeeID))
            {
                suspensions = employeesuspensions[EmployeeID];
            }
            return suspensions;
        }
        /// <summary>
        /// Sums the lengths of all per-employee suspension lists; an empty grouping gives 0.
        /// </summary>
        public int SuspensionCount
        {
            get
            {
                int count = 0;
                foreach (KeyValuePair<ulong, List<Suspension>> employeesuspension in employeesuspensions)
                {
                    count += employeesuspension.Value.Count;
                }
                return count;
            }
        }
        public Dictionary<ulong, List<Enquiry>> AllEnquiries { get { return employeeenquiries; } }
        /// <summary>
        /// Returns the stored enquiry list for the employee, or a new empty list if none was
        /// loaded.
        /// </summary>
        public List<Enquiry> Enquiries(ulong EmployeeID)
        {
            List<Enquiry> enquiries = new List<Enquiry>();
            if (employeeenquiries.ContainsKey(EmployeeID))
            {
                enquiries = employeeenquiries[EmployeeID];
            }
            return enquiries;
        }
        /// <summary>
        /// Sums the lengths of all per-employee enquiry lists; an empty grouping gives 0.
        /// </summary>
        public int EnquiryCount
        {
            get
            {
                int count = 0;
                foreach (KeyValuePair<ulong, List<Enquiry>> employeeenquiry in employeeenquiries)
                {
                    count += employeeenquiry.Value.Count;
                }
                return count;
            }
        }
        public Dictionary<ulong, List<Repudiation>> AllRepudiations { get { return employeerepudiations; } }
        /// <summary>
        /// Returns the stored repudiation list for the employee, or a new empty list if none was
        /// loaded.
        /// </summary>
        public List<Repudiation> Repudiations(ulong EmployeeID)
        {
            List<Repudiation> repudiations = new List<Repudiation>();
            if (employeerepudiations.ContainsKey(EmployeeID))
            {
                repudiations = employeerepudiations[EmployeeID];
            }
            return repudiations;
        }
        /// <summary>
        /// Sums the lengths of all per-employee repudiation lists; an empty grouping gives 0.
        /// </summary>
        public int RepudiationCount
        {
            get
            {
                int count = 0;
                foreach (KeyValuePair<ulong, List<Repudiation>> employeerepudiation in employeerepudiations)
                {
                    count += employeerepudiation.Value.Count;
                }
                return count;
            }
        }
        #endregion
        #region Web Requests
        /// <summary>
        /// Called at the end of every completion handler. It raises RequestComplete only when all
        /// six flags in complete are true, so the event waits for the slowest of the six requests.
        /// </summary>
        private void CheckRequest()
        {
            bool BothRequestsComplete = true;
            int request = 0;
            // Stops at the first unfinished flag and logs its index. The index maps to a request
            // as follows: 0 employees, 1 contraventions, 2 enquiries, 3 precautionary suspensions,
            // 4 suspensions, 5 repudiations.
            foreach (bool done in complete)
            {
                if (!done)
                { BothRequestsComplete = false; Console.WriteLine("Not recieved: " + request); break; }
                request++;
            }
            if (BothRequestsComplete)
            {
                // With no subscriber the completed load is only logged to the console, so callers
                // must attach RequestComplete before calling Select.
                if (RequestComplete != null)
                {
                    // The event passes null EventArgs, so handlers must not read the args
                    // parameter.
                    RequestComplete(this, null);
                }
                else
                {
                    Console.WriteLine("DisciplinaryProcesses: Event not set.");
                }
            }
        }
        public void Select()
        {
            //Set delegates for async web communication
            employee.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(employee_RequestCompleted);
            // Every handler is attached before any request is started, so a request that finishes
            // quickly cannot complete unobserved.
            getcontravention.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(getcontravention_RequestCompleted);
            getenquiry.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(getenquiry_RequestCompleted);
            getpre.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(getpre_RequestCompleted);
            getsuspension.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(getsuspension_RequestCompleted);
            getrepudiation.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(getrepudiation_RequestCompleted);
            //Select from database
            employee.Select();
            // The six requests run concurrently. Their handlers can run in any order, and only the
            // completion flags tie the results together.
            getcontravention.Select();
            getenquiry.Select();
            getpre.Select();
            getsuspension.Select();
            getrepudiation.Select();
        }
        /// <summary>
        /// Raised once all six loads have finished. The grouped data and the statistics are
        /// complete only from that point on.
        /// </summary>
        public event EventHandler RequestComplete;
        /// <summary>
        /// Replaces the employee dictionary with the request object's EmployeeDictionary and sets
        /// flag 0.
        /// </summary>
        private void employee_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            employees.Clear();
            employees = employee.EmployeeDictionary;
            employee.EmployeeDictionary.Clear();
            complete[0] = true;
            CheckRequest();
        }
        /// <summary>
        /// Rebuilds the contravention grouping from scratch, so a repeated completion replaces
        /// earlier results rather than adding duplicates.
        /// </summary>
        private void getcontravention_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            employeecontraventions.Clear();
            foreach (Contravention contravention in getcontravention.Contraventions)
            {
                // EmployeeID is nullable; a contravention without one makes .Value throw, and that
                // stops the handler before its flag is set.
                ulong key = contravention.EmployeeID.Value;
                if (employeecontraventions.ContainsKey(key))
                {
                    employeecontraventions[key].Add(contravention);
                }
                else
                {
                    // Creates the employee's list the first time the key is seen; later records
                    // for the same employee go into that list in arrival order.
                    employeecontraventions.Add(key, new List<Contravention>());
                    employeecontraventions[key].Add(contravention);
                }
            }
            // This flag is set only after the grouping is fully built, so CheckRequest never
            // reports completion while the data is still being filled in.
            complete[1] = true;
            CheckRequest();
        }
        /// <summary>
        /// Groups the loaded enquiries by employee ID using the same clear, build and flag steps,
        /// then marks slot 2.
        /// </summary>
        private void getenquiry_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            employeeenquiries.Clear();
            foreach (Enquiry enquiry in getenquiry.Enquiries)
            {
                ulong key = enquiry.EmployeeID.Value;
                if (employeeenquiries.ContainsKey(key))
                {
                    employeeenquiries[key].Add(enquiry);
                }
                else
                {
                    employeeenquiries.Add(key, new List<Enquiry>());
                    employeeenquiries[key].Add(enquiry);
                }
            }
            complete[2] = true;
            CheckRequest();
        }
        /// <summary>
        /// Groups the loaded precautionary suspensions by employee ID and marks slot 3.
        /// </summary>
        private void getpre_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            employeeprecautionarysuspensions.Clear();
            foreach (PrecautionarySuspension precautionarysuspension in getpre.PrecautionarySuspensions)
            {
                ulong key = precautionarysuspension.EmployeeID.Value;
                if (employeeprecautionarysuspensions.ContainsKey(key))
                {
                    employeeprecautionarysuspensions[key].Add(precautionarysuspension);
                }
                else
                {
                    employeeprecautionarysuspensions.Add(key, new List<PrecautionarySuspension>());
                    employeeprecautionarysuspensions[key].Add(precautionarysuspension);
                }
            }
            complete[3] = true;
            CheckRequest();
        }
        /// <summary>
        /// Groups the loaded suspensions by employee ID and marks slot 4.
        /// </summary>
        private void getsuspension_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            employeesuspensions.Clear();
            foreach (Suspension suspension in getsuspension.Suspensions)
            {
                ulong key = suspension.EmployeeID.Value;
                if (employeesuspensions.ContainsKey(key))
                {
                    employeesuspensions[key].Add(suspension);
                }
                else
                {
                    employeesuspensions.Add(key, new List<Suspension>());
                    employeesuspensions[key].Add(suspension);
                }
            }
            complete[4] = true;
            CheckRequest();
        }
        /// <summary>
        /// Groups the loaded repudiations by employee ID and marks slot 5. This is the last of the
        /// six completion handlers.
        /// </summary>
        private void getrepudiation_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            employeerepudiations.Clear();
            foreach (Repudiation repudiation in getrepudiation.Repudiations)
            {
                ulong key = repudiation.EmployeeID.Value;
                if (employeerepudiations.ContainsKey(key))
                {
                    employeerepudiations[key].Add(repudiation);
                }
                else
                {
                    employeerepudiations.Add(key, new List<Repudiation>());
                    employeerepudiations[key].Add(repudiation);
                }
            }
            complete[5] = true;
            CheckRequest();
        }
        /// <summary>
        /// These request objects carry the selection filters set by the constructors. After each
        /// request finishes, they also hold the raw results the handlers read.
        /// </summary>
        private Employee employee = new Employee();
        private Contravention getcontravention = new Contravention();
        private PrecautionarySuspension getpre = new PrecautionarySuspension();
        private Suspension getsuspension = new Suspension();
        private Enquiry getenquiry = new Enquiry();
        private Repudiation getrepudiation = new Repudiation();
        /// <summary>
        /// Per-employee groupings keyed by employee ID. They start empty, and each one is refilled
        /// only by its own completion handler.
        /// </summary>
        private Dictionary<ulong,Employee> employees = new Dictionary<ulong,Employee>();
        private Dictionary<ulong, List<Contravention>> employeecontraventions = new Dictionary<ulong, List<Contravention>>();
        private Dictionary<ulong, List<PrecautionarySuspension>> employeeprecautionarysuspensions = new Dictionary<ulong, List<PrecautionarySuspension>>();
        private Dictionary<ulong, List<Suspension>> employeesuspensions = new Dictionary<ulong, List<Suspension>>();
        private Dictionary<ulong, List<Enquiry>> employeeenquiries = new Dictionary<ulong, List<Enquiry>>();
        private Dictionary<ulong, List<Repudiation>> employeerepudiations = new Dictionary<ulong, List<Repudiation>>();
        /// <summary>
        /// One flag per request, indexed in the same order as the handlers (0 to 5). Each flag is
        /// set by its handler and read by CheckRequest.
        /// </summary>
        private bool[] complete = new bool[6];
        #endregion
        #region Properties
        //Date Selection
        private string startdate="";
        /// <summary>
        /// The date filter passed to the dated requests. It stays empty for the undated
        /// constructors and is exposed through StartDate and EndDate.
        /// </summary>
        private string enddate="";
        #endregion
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public DisciplinaryProcesses() { }
        /// <summary>
        /// Select all disciplinary processes from the Employers database.
        /// </summary>
        /// <param name="Employer"></param>
        public DisciplinaryProcesses(Employer Employer)
        {    
            //Clear CurrentSession
            employee = new Employee();
            // Every field is reset to a new, empty state before the filtered request objects
            // replace it.
            getcontravention = new Contravention();
            getpre = new PrecautionarySuspension();
            getsuspension = new Suspension();
            getenquiry = new Enquiry();
            getrepudiation = new Repudiation();
            //Clear self
            employees = new Dictionary<ulong, Employee>();
            employeecontraventions = new Dictionary<ulong, List<Contravention>>();
            employeeprecautionarysuspensions = new Dictionary<ulong, List<PrecautionarySuspension>>();
            employeesuspensions = new Dictionary<ulong, List<Suspension>>();
            employeeenquiries = new Dictionary<ulong, List<Enquiry>>();
            employeerepudiations = new Dictionary<ulong, List<Repudiation>>();
            //Clear web request pocesses
            complete = new bool[6];
            //Clear dates
            startdate = "";
            enddate = "";
            //Clear web request processes
            complete = new bool[6];
            //Populate CurrentSession
            employee = new Employee(null, Employer.EmployerID);
            // Only the employer ID is passed to each request, so every record for that employer is
            // selected with no date limit.
            getcontravention = new Contravention(null, null, Employer.EmployerID);
            getenquiry = new Enquiry(null, null, Employer.EmployerID);
            getpre = new PrecautionarySuspension(null, null, Employer.EmployerID);
            getsuspension = new Suspension(null, null, Employer.EmployerID);
            getrepudiation = new Repudiation(null, null, Employer.EmployerID);
        }
        /// <summary>
        /// Select all disciplinary processes on an Employee.
        /// </summary>
        /// <param name="Employee"></param>
        public DisciplinaryProcesses(Employee Employee)
        {
            //Clear CurrentSession
            employee = new Employee();
            // Resets the state in the same way as the employer constructor before the per-employee
            // filters are built.
            getcontravention = new Contravention();
            getpre = new PrecautionarySuspension();
            getsuspension = new Suspension();
            getenquiry = new Enquiry();
            getrepudiation = new Repudiation();
            //Clear self
            employees = new Dictionary<ulong, Employee>();
            employeecontraventions = new Dictionary<ulong, List<Contravention>>();
            employeeprecautionarysuspensions = new Dictionary<ulong, List<PrecautionarySuspension>>();
            employeesuspensions = new Dictionary<ulong, List<Suspension>>();
            employeeenquiries = new Dictionary<ulong, List<Enquiry>>();
            employeerepudiations = new Dictionary<ulong, List<Repudiation>>();
            //Clear web request pocesses
            complete = new bool[6];
            //Clear dates
            startdate = "";
            enddate = "";
            //Clear web request processes
            complete = new bool[6];
            //Populate CurrentSession
            employee = new Employee(Employee.EmployeeID);
            // Here the employee ID is the second argument, which narrows each record request to
            // that one employee.
            getcontravention = new Contravention(null, Employee.EmployeeID);
            getenquiry = new Enquiry(null, Employee.EmployeeID);
            getpre = new PrecautionarySuspension(null, Employee.EmployeeID);
            getsuspension = new Suspension(null, Employee.EmployeeID);
            getrepudiation = new Repudiation(null, Employee.EmployeeID);
        }
        /// <summary>
        /// Select all disciplinary processes from the Employers database between two dates.
        /// </summary>
        /// <param name="Employer"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        public DisciplinaryProcesses(Employer Employer,string StartDate,string EndDate)
        {           
            //Clear CurrentSession
            employee = new Employee();
            // Resets all state before the date-bounded employer filters are built.
            getcontravention = new Contravention();
            getpre = new PrecautionarySuspension();
            getsuspension = new Suspension();
            getenquiry = new Enquiry();
            getrepudiation = new Repudiation();
            //Clear self
            employees = new Dictionary<ulong, Employee>();
            employeecontraventions = new Dictionary<ulong, List<Contravention>>();
            employeeprecautionarysuspensions = new Dictionary<ulong, List<PrecautionarySuspension>>();
            employeesuspensions = new Dictionary<ulong, List<Suspension>>();
            employeeenquiries = new Dictionary<ulong, List<Enquiry>>();
            employeerepudiations = new Dictionary<ulong, List<Repudiation>>();
            //Clear web request pocesses
            complete = new bool[6];
            //Clear dates
            startdate = "";
            enddate = "";
            //Set dates
            startdate = StartDate;
            enddate = EndDate;
            //Clear web request processes
            complete = new bool[6];
            //Populate CurrentSession
            employee = new Employee(null, Employer.EmployerID);
            // Builds the employer-wide contravention request with the stored start and end dates
            // in its trailing date arguments.
            getcontravention = new Contravention(null, null, Employer.EmployerID, null, null, null, null, "", "", "", "", startdate, enddate);
            getenquiry = new Enquiry(null, null, Employer.EmployerID, null, 0, "", "", 0, "", "", "", "", "", "", 0, "", "", "", "", "", 0, startdate, enddate);
            getpre = new PrecautionarySuspension(null, null, Employer.EmployerID, null, "", "", "", "", "", "", startdate, enddate, 0);
            getsuspension = new Suspension(null, null, Employer.EmployerID, null, "", "", null, "", "", "", "", "", startdate, enddate, '0');
            getrepudiation = new Repudiation(null, null, Employer.EmployerID, null, "", "", "", "", startdate, enddate, '0');
        }
        /// <summary>
        /// Select all disciplinary processes from the Employers database for a year to date or month.
        /// </summary>
        /// <param name="Employer"></param>
        /// <param name="Month"></param>
        /// <param name="YearToDate"></param>
        public DisciplinaryProcesses(Employer Employer, Month Month, bool YearToDate = false)
        {
            //Clear CurrentSession
            employee = new Employee();
            // Resets all state before the month or year-to-date filters are worked out.
            getcontravention = new Contravention();
            getpre = new PrecautionarySuspension();
            getsuspension = new Suspension();
            getenquiry = new Enquiry();
            getrepudiation = new Repudiation();
            //Clear self
            employees = new Dictionary<ulong, Employee>();
            employeecontraventions = new Dictionary<ulong, List<Contravention>>();
            employeeprecautionarysuspensions = new Dictionary<ulong, List<PrecautionarySuspension>>();
            employeesuspensions = new Dictionary<ulong, List<Suspension>>();
            employeeenquiries = new Dictionary<ulong, List<Enquiry>>();
            employeerepudiations = new Dictionary<ulong, List<Repudiation>>();
            //Clear web request pocesses
            complete = new bool[6];
            //Clear dates
            startdate = "";
            enddate = "";
            //Set dates
            string[] month = MonthDays(Month,YearToDate);
            startdate = month[0];
            enddate = month[1];
            //Clear web request processes
            complete = new bool[6];
            //Populate CurrentSession
            employee = new Employee(null, Employer.EmployerID);
            getcontravention = new Contravention(null, null, Employer.EmployerID, null, null, null, null, "", "", "", "", startdate, enddate);
            getenquiry = new Enquiry(null, null, Employer.EmployerID, null, 0, "", "", 0, "", "", "", "", "", "", 0, "", "", "", "", "", 0, startdate, enddate);
            getpre = new PrecautionarySuspension(null, null, Employer.EmployerID, null, "", "", "", "", "", "", startdate, enddate, 0);
            getsuspension = new Suspension(null, null, Employer.EmployerID, null, "", "", null, "", "", "", "", "", startdate, enddate, '0');
            getrepudiation = new Repudiation(null, null, Employer.EmployerID, null, "", "", "", "", startdate, enddate, '0');
        }
        /// <summary>
        /// Select all disciplinary processes on an Employee between two dates.
        /// </summary>
        /// <param name="Employee"></param>
        public DisciplinaryProcesses(Employee Employee,string StartDate,string EndDate)
        {           
            //Clear CurrentSession
            employee = new Employee();
            // Resets all state before the per-employee, date-bounded filters are built.
            getcontravention = new Contravention();
            getpre = new PrecautionarySuspension();
            getsuspension = new Suspension();
            getenquiry = new Enquiry();
            getrepudiation = new Repudiation();
            //Clear self
            employees = new Dictionary<ulong, Employee>();
            employeecontraventions = new Dictionary<ulong, List<Contravention>>();
            employeeprecautionarysuspensions = new Dictionary<ulong, List<PrecautionarySuspension>>();
            employeesuspensions = new Dictionary<ulong, List<Suspension>>();
            employeeenquiries = new Dictionary<ulong, List<Enquiry>>();
            employeerepudiations = new Dictionary<ulong, List<Repudiation>>();
            //Clear web request pocesses
            complete = new bool[6];
            //Clear dates
            startdate = "";
            enddate = "";
            //Set dates
            startdate = StartDate;
            enddate = EndDate;
            //Clear web request processes
            complete = new bool[6];
            //Populate
            employee = Employee;
            // Each record request gets the employee ID in the second position and the date pair at
            // the end. The employer slot is left null.
            getcontravention = new Contravention(null, employee.EmployeeID, null, null, null, null, null, "", "", "", "", startdate, enddate);
            getenquiry = new Enquiry(null, employee.EmployeeID, null, null, 0, "", "", 0, "", "", "", "", "", "", 0, "", "", "", "", "", 0, startdate, enddate);
            getpre = new PrecautionarySuspension(null, employee.EmployeeID, null, null, "", "", "", "", "", "", startdate, enddate, 0);
            getsuspension = new Suspension(null, employee.EmployeeID, null, null, "", "", null, "", "", "", "", "", startdate, enddate, '0');
            getrepudiation = new Repudiation(null, employee.EmployeeID, null, null, "", "", "", "", startdate, enddate, '0');
        }
        #endregion
    }
}
