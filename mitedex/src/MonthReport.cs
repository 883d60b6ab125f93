/*
 * Gathers, for one calendar month, a set of employees and five kinds of disciplinary records,
 * filtered either by an employer or by a single employee. A constructor turns the month into
 * first-day and last-day date strings through MonthDays and builds six query objects that carry
 * those filters. Select subscribes a handler to each query object's RequestCompleted and then
 * starts all six requests. Each handler regroups its results into a dictionary keyed by employee
 * ID, marks its slot in the complete array and calls CheckRequest, which raises RequestComplete
 * once all six slots are set. Callers should subscribe to RequestComplete before Select and read
 * the dictionaries and counts only after it fires.
 */
namespace mitedex {
    using System;
    using System.Collections.Generic;
    using System.Net;

    /// <summary>
    /// This class reports on Disciplinary Processes
    /// for Employees over a period of a month.
    /// </summary>
    public class MonthReport {
        /// <summary>
        /// Query object for employees, one per record kind below. Each field initialiser is
        /// repeated by the parameterised constructors, which then swap these for filtered
        /// instances, so the parameterless constructor keeps these unfiltered objects.
        /// </summary>
        Employee employee = new Employee();
        Contravention getcontravention = new Contravention();
        PrecautionarySuspension getpre = new PrecautionarySuspension();
        Suspension getsuspension = new Suspension();
        Enquiry getenquiry = new Enquiry();
        Repudiation getrepudiation = new Repudiation();

        /// <summary>
        /// Results grouped by employee ID. In the record dictionaries a list is created only when
        /// the first record for an ID arrives, so every key present maps to a list with at least
        /// one entry.
        /// </summary>
        Dictionary<ulong, Employee> employees = new Dictionary<ulong, Employee>();
        Dictionary<ulong, List<Contravention>> employeecontraventions = new Dictionary<ulong,List<Contravention>>();
        Dictionary<ulong, List<PrecautionarySuspension>> employeeprecautionarysuspensions = new Dictionary<ulong, List<PrecautionarySuspension>>();
        Dictionary<ulong, List<Suspension>> employeesuspensions = new Dictionary<ulong, List<Suspension>>();
        Dictionary<ulong, List<Enquiry>> employeeenquiries = new Dictionary<ulong, List<Enquiry>>();
        Dictionary<ulong, List<Repudiation>> employeerepudiations = new Dictionary<ulong, List<Repudiation>>();

        /// <summary>
        /// One completion flag per request, set only by the handlers: 0 employees, 1
        /// contraventions, 2 enquiries, 3 precautionary suspensions, 4 suspensions, 5 repudiations.
        /// The constructors reset all six to false.
        /// </summary>
        bool[] complete = new bool[6];
        /// <summary>
        /// Integer value of the Month passed to a constructor; stays 0 when the parameterless
        /// constructor is used.
        /// </summary>
        int month;

        public int getMonth {
            get {
                // Returns the stored month number; no conversion back to the Month type is done
                // here.
                return month;
            }
        }

        /// <summary>
        /// Gets a specific Employee.
        /// </summary>
        public Employee Employee(ulong EmployeeID) {
            // Returns null when the ID is absent, including before the employee request completes,
            // unlike the list getters below, which return an empty list.
            Employee e = null;

            if (employees.ContainsKey(EmployeeID)) {
                e = employees[EmployeeID];
            }

            return e;
        }

        /// <summary>
        /// Gets the list of all Employees.
        /// </summary>
        public Dictionary<ulong, Employee> Employees {
            get {
                // Hands out the live dictionary, so changes a caller makes are seen by every later
                // read from this report.
                return employees;
            }
        }

        /// <summary>
        /// Gets the dictionary of all Contraventions,
        /// indexed by the Employee
        /// </summary>
        public Dictionary<ulong, List<Contravention>> AllContraventions {
            get {
                // Live dictionary; each list in it is the same object returned by Contraventions
                // for that ID.
                return employeecontraventions;
            }
        }

        public int ContraventionCount {
            get {
                // Sums the list lengths across all employees, e.g. lists of 3 and 1 records give
                // 4; with no entries yet the result is 0.
                int count = 0;

                foreach (KeyValuePair<ulong, List<Contravention>> cons in employeecontraventions) {
                    count += cons.Value.Count;
                }

                return count;
            }
        }

        /// <summary>
        /// Gets all Contraventions for a specific Employee.
        /// </summary>
        public List<Contravention> Contraventions(ulong EmployeeID) {
            // Falls back to a new empty list that is not stored, so adding to it leaves the report
            // unchanged, while a found list is returned by reference and edits to it are kept.
            List<Contravention> contraventions = new List<Contravention>();

            if (employeecontraventions.ContainsKey(EmployeeID)) {
                contraventions = employeecontraventions[EmployeeID];
            }

            return contraventions;
        }

        /// <summary>
        /// Gets the dictionary of all Precautionary Suspensions,
        /// indexed by the Employee.
        /// </summary>
        public Dictionary<ulong, List<PrecautionarySuspension>> AllPrecautionarySuspensions {
            get {
                // Live dictionary keyed by employee ID; empty until the precautionary suspension
                // request completes.
                return employeeprecautionarysuspensions;
            }
        }

        /// <summary>
        /// Gets all Precautionary Suspensions for a specific Employee.
        /// </summary>
        public List<PrecautionarySuspension> PrecautionarySuspension(ulong EmployeeID) {
            // Same lookup rule as Contraventions: stored list by reference when the ID exists,
            // otherwise a detached empty list.
            List<PrecautionarySuspension> precautionarysuspension = new List<PrecautionarySuspension>();

            if (employeeprecautionarysuspensions.ContainsKey(EmployeeID)) {
                precautionarysuspension = employeeprecautionarysuspensions[EmployeeID];
            }

            return precautionarysuspension;
        }

        /// <summary>
        /// Gets the count of all Precautionary Suspensions.
        /// </summary>
        public int PrecautionarySuspensionCount {
            get {
                // Total across all employees, counted fresh on each read rather than cached.
                int count = 0;

                foreach (KeyValuePair<ulong, List<PrecautionarySuspension>> pre in employeeprecautionarysuspensions) {
                    count += pre.Value.Count;
                }

                return count;
            }
        }

        /// <summary>
        /// Gets all Suspensions, indexed by Employee.
        /// </summary>
        public Dictionary<ulong, List<Suspension>> AllSuspensions {
            get {
                // Live dictionary, rebuilt from scratch each time the suspension handler runs.
                return employeesuspensions;
            }
        }

        /// <summary>
        /// Gets all Suspensions for a specific Employee.
        /// </summary>
        public List<Suspension> Suspension(ulong EmployeeID) {
            // Absent IDs yield a detached empty list, so callers never receive null here.
            List<Suspension> suspension = new List<Suspension>();

            if (employeesuspensions.ContainsKey(EmployeeID)) {
                suspension = employeesuspensions[EmployeeID];
            }

            return suspension;
        }

        /// <summary>
        /// Gets the count of all Suspensions.
        /// </summary>
        public int SuspensionCount {
            get {
                // Adds each employee's list length; an employee with no suspensions has no key and
                // adds nothing.
                int count = 0;

                foreach (KeyValuePair<ulong, List<Suspension>> pre in employeesuspensions) {
                    count += pre.Value.Count;
                }

                return count;
            }
        }

        /// <summary>
        /// Gets all Enquiries, indexed by Employee.
        /// </summary>
        public Dictionary<ulong, List<Enquiry>> AllEnquiries {
            get {
                // Live dictionary keyed by employee ID.
                return employeeenquiries;
            }
        }

        /// <summary>
        /// Gets all Enquiries for a specific Employee.
        /// </summary>
        public List<Enquiry> Enquiries(ulong EmployeeID) {
            // Returns the stored enquiry list for the ID, or a new empty list that is not stored.
            List<Enquiry> enquiry = new List<Enquiry>();

            if (employeeenquiries.ContainsKey(EmployeeID)) {
                enquiry = employeeenquiries[EmployeeID];
            }

            return enquiry;
        }

        /// <summary>
        /// Gets the count of all Enquiries.
        /// </summary>
        public int EnquiryCount {
            get {
                // Sums enquiry list lengths over every employee key.
                int count = 0;

                foreach (KeyValuePair<ulong, List<Enquiry>> enq in employeeenquiries) {
                    count += enq.Value.Count;
                }

                return count;
            }
        }

        /// <summary>
        /// Gets all Repudiations, indexed by Employee.
        /// </summary>
        public Dictionary<ulong, List<Repudiation>> AllRepudiations {
            get {
                // Live dictionary keyed by employee ID.
                return employeerepudiations;
            }
        }

        /// <summary>
        /// Gets all Repudiations for a specific Employee.
        /// </summary>
        public List<Repudiation> Repudiations(ulong EmployeeID) {
            // Returns the stored repudiation list for the ID, or a new empty list that is not
            // stored.
            List<Repudiation> repudiations = new List<Repudiation>();

            if (employeerepudiations.ContainsKey(EmployeeID)) {
                repudiations = employeerepudiations[EmployeeID];
            }

            return repudiations;
        }

        /// <summary>
        /// Gets the count of all Repudiations.
        /// </summary>
        public int RepudiationCount {
            get {
                // Sums repudiation list lengths over every employee key.
                int count = 0;

                foreach (KeyValuePair<ulong, List<Repudiation>> repu in employeerepudiations) {
                    count += repu.Value.Count;
                }

                return count;
            }
        }

        private void CheckRequest() {
            // Scans the flags in index order and stops at the first false one, printing its index;
            // e.g. with flags 0 and 1 set and 2 unset, index 2 is printed and later slots are not
            // checked. Because every handler calls this, whichever request finishes last, in any
            // order, is the one that raises the event.
            bool result = true;
            int i = 0;
            foreach(bool b in complete) {
                if (!b) {
                    result = false;
                    Console.WriteLine("Not recieved: "+i);
                    break;
                }
                i++;
            }

            if(result) {
                // The event is raised with null arguments; with no subscriber only a console
                // message is written and the completion is otherwise unnoticed.
                if(requestComplete != null) {
                    requestComplete(this, null);
                } else {
                    Console.WriteLine("DisciplinaryProcesses: Event not set.");
                }
            }
        }

        /// <summary>
        /// Selects information from all Disciplinary processes
        /// and stores them in the class instance.
        /// </summary>
        public void Select() {
            // Handlers are attached before any request starts so that no completion runs without
            // its handler. Each call adds another subscription, so calling Select again on the
            // same instance adds a second set.
            employee.RequestCompleted += new UploadStringCompletedEventHandler(employee_RequestCompleted);
            getcontravention.RequestCompleted += new UploadStringCompletedEventHandler(getcontravention_RequestCompleted);
            getenquiry.RequestCompleted += new UploadStringCompletedEventHandler(getenquiry_RequestCompleted);
            getpre.RequestCompleted += new UploadStringCompletedEventHandler(getpre_RequestCompleted);
            getsuspension.RequestCompleted += new UploadStringCompletedEventHandler(getsuspension_RequestCompleted);
            getrepudiation.RequestCompleted += new UploadStringCompletedEventHandler(getrepudiation_RequestCompleted);

            // The requests are started in this order, but their handlers may run in any order;
            // only the complete flags decide when the report is finished.
            employee.Select();
            getcontravention.Select();
            getenquiry.Select();
            getpre.Select();
            getsuspension.Select();
            getrepudiation.Select();
        }

        #region Event Handlers
        /// <summary>
        /// Backing delegate for RequestComplete; it is read directly by CheckRequest.
        /// </summary>
        EventHandler requestComplete;
        /// <summary>
        /// Happens when the select request for this object has
        /// returned all required information from the database.
        /// </summary>
        public event EventHandler RequestComplete {
            add {
                // Lock-free add: combine the current delegate with the new one and install it only
                // if the field still holds the value that was read. If another thread changed it
                // in between, CompareExchange returns that newer value and the loop retries with
                // it.
                EventHandler handler = this.requestComplete;
                EventHandler previous;
                do {
                    previous = handler;
                    EventHandler combined = (EventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.requestComplete, combined, previous);
                } while(handler != previous);
            }
            remove {
                // Lock-free remove, using the same compare-and-retry loop as add but with
                // Delegate.Remove.
                EventHandler handler = this.requestComplete;
                EventHandler previous;
                do {
                    previous = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.requestComplete, combined, previous);
                } while(handler != previous);
            }
        }

        private void employee_RequestCompleted(object sender, UploadStringCompletedEventArgs e) {
            employees.Clear();
            employees = employee.EmployeeDictionary;
            employee.EmployeeDictionary.Clear();
            
            // Marks slot 0 after the employee dictionary has been taken from the query object.
            complete[0] = true;

            CheckRequest();
        }

        private void getcontravention_RequestCompleted(object sender, UploadStringCompletedEventArgs e) {
            // Clearing first means a repeated completion replaces the previous grouping instead of
            // appending duplicates to it.
            employeecontraventions.Clear();

            foreach (Contravention cont in getcontravention.Contraventions) {
                // Each record's EmployeeID Value becomes the grouping key; e.g. records for IDs 7,
                // 7 and 9 give {7: [first, second], 9: [third]}.
                ulong empid = cont.EmployeeID.Value;

                if (employeecontraventions.ContainsKey(empid)) {
                    employeecontraventions[empid].Add(cont);
                } else {
                    // The first record for an ID creates its list, so lists never exist empty.
                    employeecontraventions.Add(empid, new List<Contravention>());
                    employeecontraventions[empid].Add(cont);
                }
            }

            // Set only after grouping finishes, so the event never fires while this dictionary is
            // still partly filled.
            complete[1] = true;
            CheckRequest();
        }

        private void getenquiry_RequestCompleted(object sender, UploadStringCompletedEventArgs e) {
            // Rebuilds the enquiry grouping from the query object's current results.
            employeeenquiries.Clear();

            foreach (Enquiry enq in getenquiry.Enquiries) {
                // Groups by the record's EmployeeID Value, the same way contraventions are
                // grouped.
                ulong empid = enq.EmployeeID.Value;

                if (employeeenquiries.ContainsKey(empid)) {
                    employeeenquiries[empid].Add(enq);
                } else {
                    employeeenquiries.Add(empid, new List<Enquiry>());
                    employeeenquiries[empid].Add(enq);
                }
            }

            // Slot 2 marks enquiries received.
            complete[2] = true;
            CheckRequest();
        }

        private void getpre_RequestCompleted(object sender, UploadStringCompletedEventArgs e) {
            // Rebuilds the precautionary suspension grouping from scratch.
            employeeprecautionarysuspensions.Clear();

            foreach (PrecautionarySuspension pre in getpre.PrecautionarySuspensions) {
                ulong empid = pre.EmployeeID.Value;

                if (employeeprecautionarysuspensions.ContainsKey(empid)) {
                    employeeprecautionarysuspensions[empid].Add(pre);
                } else {
                    employeeprecautionarysuspensions.Add(empid, new List<PrecautionarySuspension>());
                    employeeprecautionarysuspensions[empid].Add(pre);
                }
            }

            // Slot 3 marks precautionary suspensions received.
            complete[3] = true;
            CheckRequest();
        }

        private void getsuspension_RequestCompleted(object sender, UploadStringCompletedEventArgs e) {
            // Rebuilds the suspension grouping from scratch.
            employeesuspensions.Clear();

            foreach (Suspension sus in getsuspension.Suspensions) {
                ulong empid = sus.EmployeeID.Value;

                if (employeesuspensions.ContainsKey(empid)) {
                    employeesuspensions[empid].Add(sus);
                } else {
                    employeesuspensions.Add(empid, new List<Suspension>());
                    employeesuspensions[empid].Add(sus);
                }
            }

            // Slot 4 marks suspensions received.
            complete[4] = true;
            CheckRequest();
        }

        private void getrepudiation_RequestCompleted(object sender, UploadStringCompletedEventArgs e) {
            // Rebuilds the repudiation grouping from scratch.
            employeerepudiations.Clear();

            foreach (Repudiation rep in getrepudiation.Repudiations) {
                ulong empid = rep.EmployeeID.Value;

                if (employeerepudiations.ContainsKey(empid)) {
                    employeerepudiations[empid].Add(rep);
                } else {
                    employeerepudiations.Add(empid, new List<Repudiation>());
                    employeerepudiations[empid].Add(rep);
                }
            }

            // Slot 5 is the last index; once it and the other five are true, CheckRequest raises
            // the event.
            complete[5] = true;
            CheckRequest();
        }
        #endregion

        private string[] MonthDays(Month Month) {
            // Returns [first day, last day] as year-MM-dd strings; both stay empty when Month
            // matches none of the twelve cases.
            string[] days = new string[] { "", "" };

            // The year comes from the session's last active time, not from the current clock, so
            // it depends on the current session being set and its text being parseable by
            // DateTime.Parse.
            int year = DateTime.Parse(Session.CurrentSession.LastActive).Year;

            switch (Month) {
                case mitedex.Month.January:
                    days[0] = year + "-01-01";
                    days[1] = year + "-01-31";
                    break;
                case mitedex.Month.February:
                    // Leap-year check sets February's end, e.g. a year of 2024 gives 2024-02-01 to
                    // 2024-02-29, and 2023 gives 2023-02-01 to 2023-02-28.
                    if (DateTime.IsLeapYear(year)) {
                        days[0] = year + "-02-01";
                        days[1] = year + "-02-29";
                    } else {
                        days[0] = year + "-02-01";
                        days[1] = year + "-02-28";
                    }
                    break;
                case mitedex.Month.March:
                    days[0] = year + "-03-01";
                    days[1] = year + "-03-31";
                    break;
                case mitedex.Month.April:
                    days[0] = year + "-04-01";
                    days[1] = year + "-04-30";
                    break;
                case mitedex.Month.May:
                    days[0] = year + "-05-01";
                    days[1] = year + "-05-31";
                    break;
                case mitedex.Month.June:
                    days[0] = year + "-06-01";
                    days[1] = year + "-06-30";
                    break;
                case mitedex.Month.July:
                    days[0] = year + "-07-01";
                    days[1] = year + "-07-31";
                    break;
                case mitedex.Month.August:
                    days[0] = year + "-08-01";
                    days[1] = year + "-08-31";
                    break;
                case mitedex.Month.September:
                    days[0] = year + "-09-01";
                    days[1] = year + "-09-30";
                    break;
                case mitedex.Month.October:
                    days[0] = year + "-10-01";
                    days[1] = year + "-10-31";
                    break;
                case mitedex.Month.November:
                    days[0] = year + "-11-01";
                    days[1] = year + "-11-30";
                    break;
                case mitedex.Month.December:
                    days[0] = year + "-12-01";
                    days[1] = year + "-12-31";
                    break;
            }

            return days;
        }

        /// <summary>
        /// Creates an instance of MonthReport.
        /// </summary>
        public MonthReport() {
            
        }

        /// <summary>
        /// Creates an instance of MonthReport
        /// for all Employees in the given Employer.
        /// </summary>
        public MonthReport(Employer Employer, mitedex.Month Month, SearchByDate Search) {
            // Every field is reassigned so a new report starts with empty results and all six
            // flags false; the query objects assigned here remain only if Search matches no case
            // below.
            employee = new Employee();
            getcontravention = new Contravention();
            getpre = new PrecautionarySuspension();
            getsuspension = new Suspension();
            getenquiry = new Enquiry();
            getrepudiation = new Repudiation();
            employees = new Dictionary<ulong, Employee>();
            employeecontraventions = new Dictionary<ulong, List<Contravention>>();
            employeeprecautionarysuspensions = new Dictionary<ulong, List<PrecautionarySuspension>>();
            employeesuspensions = new Dictionary<ulong, List<Suspension>>();
            employeeenquiries = new Dictionary<ulong, List<Enquiry>>();
            employeerepudiations = new Dictionary<ulong, List<Repudiation>>();
            complete = new bool[] { false, false, false, false, false, false };

            // days[0] and days[1] are the month's bounds passed to the query constructors;
            // MonthDays reads the session before any query object is built.
            string[] days = MonthDays(Month);

            month = (int)Month;

            // All three cases filter by the employer's ID. StartDate and EndDate differ only in
            // the last argument to the precautionary suspension, suspension and repudiation
            // queries (0 or '0' against 1 or '1'). None leaves the month bounds off those three,
            // while contraventions and enquiries receive the bounds in every case.
            switch (Search) {
                case SearchByDate.StartDate:
                    employee = new Employee(null, Employer.EmployerID);
                    getcontravention = new Contravention(null, null, Employer.EmployerID, null, null, null, null, "", "", "", "", days[0], days[1]);
                    getenquiry = new Enquiry(null, null, Employer.EmployerID, null, 0, "", "", 0, "", "", "", "", "", "", 0, "", "", "", "", "", 0, days[0], days[1]);
                    getpre = new PrecautionarySuspension(null, null, Employer.EmployerID, null, "", "", "", "", "", "", days[0], days[1], 0);
                    getsuspension = new Suspension(null, null, Employer.EmployerID, null, null, null, null as char?, "", "", "", "", "", days[0], days[1], '0');
                    getrepudiation = new Repudiation(null, null, Employer.EmployerID, null, "", "", "", "", days[0], days[1], '0');
                    break;

                case SearchByDate.EndDate:
                    employee = new Employee(null, Employer.EmployerID);
                    getcontravention = new Contravention(null, null, Employer.EmployerID, null, null, null, null, "", "", "", "", days[0], days[1]);
                    getenquiry = new Enquiry(null, null, Employer.EmployerID, null, 0, "", "", 0, "", "", "", "", "", "", 0, "", "", "", "", "", 0, days[0], days[1]);
                    getpre = new PrecautionarySuspension(null, null, Employer.EmployerID, null, "", "", "", "", "", "", days[0], days[1], 1);
                    getsuspension = new Suspension(null, null, Employer.EmployerID, null, null, null, null as char?, "", "", "", "", "", days[0], days[1], '1');
                    getrepudiation = new Repudiation(null, null, Employer.EmployerID, null, "", "", "", "", days[0], days[1], '1');
                    break;

                case SearchByDate.None:
                    employee = new Employee(null, Employer.EmployerID);
                    getcontravention = new Contravention(null, null, Employer.EmployerID, null, null, null, null, "", "", "", "", days[0], days[1]);
                    getenquiry = new Enquiry(null, null, Employer.EmployerID, null, 0, "", "", 0, "", "", "", "", "", "", 0, "", "", "", "", "", 0, days[0], days[1]);
                    // These three queries take no date bounds here, so in this mode only
                    // contraventions and enquiries are limited to the month.
                    getpre = new PrecautionarySuspension(null, null, Employer.EmployerID, null, "", "", "", "", "", "");
                    getsuspension = new Suspension(null, null, Employer.EmployerID, null, null, null, null as char?, "", "", "", "", "");
                    getrepudiation = new Repudiation(null, null, Employer.EmployerID, null, "", "", "", "");
                    break;
            }

        }

        /// <summary>
        /// Creates an instance of MonthReport
        /// for a specific Employee.
        /// </summary>
        public MonthReport(Employee Employee, mitedex.Month Month, SearchByDate Search) {
            // Same reset as the employer constructor: fresh query objects, empty dictionaries and
            // all flags false.
            employee = new Employee();
            getcontravention = new Contravention();
            getpre = new PrecautionarySuspension();
            getsuspension = new Suspension();
            getenquiry = new Enquiry();
            getrepudiation = new Repudiation();
            employees = new Dictionary<ulong, Employee>();
            employeecontraventions = new Dictionary<ulong, List<Contravention>>();
            employeeprecautionarysuspensions = new Dictionary<ulong, List<PrecautionarySuspension>>();
            employeesuspensions = new Dictionary<ulong, List<Suspension>>();
            employeeenquiries = new Dictionary<ulong, List<Enquiry>>();
            employeerepudiations = new Dictionary<ulong, List<Repudiation>>();
            complete = new bool[] { false, false, false, false, false, false };

            // Month bounds computed from the session year, as in the employer constructor.
            string[] days = MonthDays(Month);

            month = (int)Month;

            // Filters pass the employee's ID in place of the employer's. In the StartDate case the
            // employee query is built with the single-argument constructor, while EndDate and None
            // pass the ID with a second null argument.
            switch (Search) {
                case SearchByDate.StartDate:
                    employee = new Employee(Employee.EmployeeID);
                    getcontravention = new Contravention(null, Employee.EmployeeID, null, null, null, null, null, "", "", "", "", days[0], days[1]);
                    getenquiry = new Enquiry(null, Employee.EmployeeID, null, null, 0, "", "", 0, "", "", "", "", "", "", 0, "", "", "", "", "", 0, days[0], days[1]);
                    getpre = new PrecautionarySuspension(null, Employee.EmployeeID, null, null, "", "", "", "", "", "", days[0], days[1], 0);
                    getsuspension = new Suspension(null, Employee.EmployeeID, null, null, null, null, null as char?, "", "", "", "", "", days[0], days[1], '0');
                    getrepudiation = new Repudiation(null, Employee.EmployeeID, null, null, "", "", "", "", days[0], days[1], '0');
                    break;

                case SearchByDate.EndDate:
                    employee = new Employee(Employee.EmployeeID, null);
                    getcontravention = new Contravention(null, Employee.EmployeeID, null, null, null, null, null, "", "", "", "", days[0], days[1]);
                    getenquiry = new Enquiry(null, Employee.EmployeeID, null, null, 0, "", "", 0, "", "", "", "", "", "", 0, "", "", "", "", "", 0, days[0], days[1]);
                    getpre = new PrecautionarySuspension(null, Employee.EmployeeID, null, null, "", "", "", "", "", "", days[0], days[1], 1);
                    getsuspension = new Suspension(null, Employee.EmployeeID, null, null, null, null, null as char?, "", "", "", "", "", days[0], days[1], '1');
                    getrepudiation = new Repudiation(null, Employee.EmployeeID, null, null, "", "", "", "", days[0], days[1], '1');
                    break;

                case SearchByDate.None:
                    employee = new Employee(Employee.EmployeeID, null);
                    getcontravention = new Contravention(null, Employee.EmployeeID, null, null, null, null, null, "", "", "", "", days[0], days[1]);
                    getenquiry = new Enquiry(null, Employee.EmployeeID, null, null, 0, "", "", 0, "", "", "", "", "", "", 0, "", "", "", "", "", 0, days[0], days[1]);
                    // Without a date search mode, these three queries get no month bounds, while
                    // contraventions and enquiries above and beside them still do.
                    getpre = new PrecautionarySuspension(null, Employee.EmployeeID, null, null, "", "", "", "", "", "");
                    getsuspension = new Suspension(null, Employee.EmployeeID, null, null, null, null, null as char?, "", "", "", "", "");
                    getrepudiation = new Repudiation(null, Employee.EmployeeID, null, null, "", "", "", "");
                    break;
            }
        }
    }
}
