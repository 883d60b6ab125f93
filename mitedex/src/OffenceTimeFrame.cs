/*
 * Loads the employees and contraventions for one date range, scoped to an employer or to a single
 * employee. The dated constructors build two query objects carrying the scope id and the range as
 * yyyy-MM-dd strings; Select subscribes to their RequestCompleted events and starts both. Each
 * handler stores its results, sets its own flag in complete and calls CheckRequest, so
 * RequestComplete is raised only after both handlers have run, in either order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
namespace mitedex
{
    public class OffenceTimeFrame
    {
        public string StartDate { get { return startdate; } }
        public string EndDate { get { return enddate; } }

        private Employee employee=new Employee();
        private Contravention getcontravention=new Contravention();

        /// <summary>
        /// Keyed by employee id; replaced by the employee query's dictionary when that request
        /// completes.
        /// </summary>
        private Dictionary<ulong, Employee> employees = new Dictionary<ulong, Employee>();
        /// <summary>
        /// One list of contraventions per employee id, rebuilt on each contravention completion.
        /// </summary>
        private Dictionary<ulong, List<Contravention>> employeecontraventions=new Dictionary<ulong,List<Contravention>>();
        
        /// <summary>
        /// Returns null when the id was not among the loaded employees.
        /// </summary>
        public Employee Employee(ulong EmployeeID)
        {
            Employee e = null;
            if (this.employees.ContainsKey(EmployeeID))
                e = this.employees[EmployeeID];
            return e;
        }

        public Dictionary<ulong, Employee> Employees { get { return this.employees; } }

        public Dictionary<ulong, List<Contravention>> AllContraventions { get { return employeecontraventions; } }

        /// <summary>
        /// Sums the list sizes over all employees, so lists of 2 and 3 give 5.
        /// </summary>
        public int ContraventionCount
        {
            get
            {
                int i = 0;
                foreach(KeyValuePair<ulong, List<Contravention>> keyval in employeecontraventions)
                {
                    i += keyval.Value.Count;
                }
                return i;
            }
        }

        /// <summary>
        /// A known id returns the stored list itself, so edits reach the grouped data; an unknown
        /// id gets an unstored empty list.
        /// </summary>
        public List<Contravention> Contraventions(ulong EmployeeID)
        {
            List<Contravention> l=new List<Contravention>();
            if (this.employeecontraventions.ContainsKey(EmployeeID))
                l = this.employeecontraventions[EmployeeID];            
            return l;
        }
        
        /// <summary>
        /// Index 0 is set by the employee handler and index 1 by the contravention handler; both
        /// start false.
        /// </summary>
        private bool[] complete = new bool[2];
        private string startdate = "";
        private string enddate = "";

        public OffenceTimeFrame()
        {

        }

        public OffenceTimeFrame(DateTime StartDate, DateTime EndDate, Employer Employer)
        {
            complete = new bool[2];
            startdate = "";
            enddate = "";

            complete = new bool[2];
            // Only the date part is kept, so the time of day does not affect the query range.
            this.startdate = StartDate.ToString("yyyy-MM-dd");
            this.enddate = EndDate.ToString("yyyy-MM-dd");
            this.employee=new Employee(null, Employer.EmployerID);
            this.getcontravention=new Contravention(null, null, Employer.EmployerID, null, null, null, null, "", "", "", "",
                StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd"));
        }

        public OffenceTimeFrame(DateTime StartDate, DateTime EndDate, Employee Employee)
        {
            complete = new bool[2];
            startdate = "";
            enddate = "";

            complete = new bool[2];
            this.startdate=StartDate.ToString("yyyy-MM-dd");
            this.enddate=EndDate.ToString("yyyy-MM-dd");
            this.employee=new Employee(Employee.EmployeeID);
            this.getcontravention=new Contravention(null, Employee.EmployeeID, null, null, null, null, null, "", "", "", "",
                StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd"));
        }

        private void CheckRequest()
        {
            bool allworkdone=true;
            foreach(bool isComplete in complete)
            {
                if (!isComplete)
                {
                    allworkdone = false;
                    break;
                }
            }
            if (allworkdone)
            {
                if(this.RequestComplete!=null)
                    this.RequestComplete(this, null);
            }
        }
        public void Select()
        {
            // Handlers are attached before the requests start; each call to Select adds another
            // pair of subscriptions.
            this.employee.RequestCompleted += new UploadStringCompletedEventHandler(employee_RequestCompleted);
            this.getcontravention.RequestCompleted += new UploadStringCompletedEventHandler(getcontravention_RequestCompleted);
            this.employee.Select();
            this.getcontravention.Select();            
        }

        private void employee_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            this.employees.Clear();
            this.employees = employee.EmployeeDictionary;
            employee.EmployeeDictionary.Clear();
            this.complete[0] = true;
            this.CheckRequest();
        }

        private void getcontravention_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Cleared first so a repeated completion rebuilds the groups instead of appending to
            // the old lists.
            this.employeecontraventions.Clear();
            foreach (Contravention c in getcontravention.Contraventions)
            {
                ulong eid=c.EmployeeID.Value;
                // Groups by employee id: ids 7, 7 and 9 give two entries, 7 with two
                // contraventions and 9 with one.
                if (this.employeecontraventions.ContainsKey(eid))
                {
                    this.employeecontraventions[eid].Add(c);
                }
                else
                {
                    this.employeecontraventions.Add(eid, new List<Contravention>());
                    this.employeecontraventions[eid].Add(c);
                }
            }
            this.complete[1] = true;
            this.CheckRequest();
        }
        public event EventHandler RequestComplete;
    }
}
