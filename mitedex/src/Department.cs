/*
 * Holds one department's IDs and name and runs asynchronous select, save and delete requests for
 * it through a DataConnection. Select, Save and Delete each create a new DataConnection, attach
 * the matching completion handler, and hand over this object or a list. When the request finishes,
 * the handler stores its outcome in this instance and then raises RequestCompleted with null event
 * arguments. Subscribers should attach to RequestCompleted before starting a request, then read
 * Departments or Result once it fires. ToString gives the record form of a department:
 * control-character delimited fields.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace mitedex
{
    public class Department
    {
        #region Attributes
        // Local copies of object parameters
        private DataConnection dataconnection;                  // DataConnection object for Department

        /// <summary>
        /// Backing delegate for RequestCompleted, updated only by the event accessors below; each
        /// completion handler invokes it with null arguments, so subscribers read the outcome from
        /// this object rather than from the event arguments.
        /// </summary>
        private UploadStringCompletedEventHandler requestcompleted;           // Notification for Department request query

        private Nullable<ulong> departmentid = null;                      // Department ID parameter
        private Nullable<ulong> employerid = null;                      // Employer ID parameter
        private string departmentname = "";
        /// <summary>
        /// Save and Delete replace this on every completion, but Select replaces it only when the
        /// request fails, so after a successful Select it still holds whatever an earlier request
        /// left.
        /// </summary>
        private OperationResult operationresult = new OperationResult();        // OperationResult object member
        /// <summary>
        /// SelectDepartmentCompleted replaces this list instead of adding to it, so a reference
        /// taken from Departments before a Select keeps pointing at the old list.
        /// </summary>
        private List<Department> departments = new List<Department>();      // List<> of Departments
        #endregion
        #region Constructors
        public Department() { }
        public Department(Nullable<ulong> DepartmentID) { this.departmentid = DepartmentID; }
        public Department(Nullable<ulong> DepartmentID, Nullable<ulong> EmployerID) { this.departmentid = DepartmentID; this.employerid = EmployerID; }
        public Department(Nullable<ulong> DepartmentID, Nullable<ulong> EmployerID, string DepartmentName) { this.departmentid = DepartmentID; this.employerid = EmployerID; this.departmentname = DepartmentName; }
        #endregion
        #region Properties
        public Nullable<ulong> DepartmentID
        {
            get
            {
                return this.departmentid;
            }
            set
            {
                this.departmentid = value;
            }
        }
        public Nullable<ulong> EmployerID
        {
            get
            {
                return this.employerid;
            }
            set
            {
                this.employerid = value;
            }
        }

        public string DepartmentName
        {
            get
            {
                return this.departmentname;
            }
            set
            {
                this.departmentname = value;
            }
        }
        public OperationResult Result
        {
            get
            {
                return this.operationresult;
            }
        }
        public List<Department> Departments
        {
            get
            {
                return this.departments;
            }
        }
        public Dictionary<ulong, Department> DictionaryDepartments
        {
            get
            {
                // Builds a new dictionary on every read, keyed by each entry's DepartmentID; an
                // empty list gives an empty dictionary, a null DepartmentID makes Value throw, and
                // two entries with the same DepartmentID make Add throw.
                Dictionary<ulong, Department> DICTDEPTS = new Dictionary<ulong, Department>();

                foreach (Department dept in this.departments)
                {
                    ulong EMPLOYERID = dept.DepartmentID.Value;
                    DICTDEPTS.Add(EMPLOYERID, dept);
                }

                return DICTDEPTS;
            }
        }
        #endregion
        #region Event Handler
        /// <summary>
        /// Lock-free add and remove on requestcompleted. The new delegate is swapped in only if
        /// requestcompleted still holds the value that was read, and otherwise the loop retries
        /// with the newer value.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted
        {
            add
            {
                UploadStringCompletedEventHandler eventhandler = requestcompleted;
                UploadStringCompletedEventHandler newhandler;
                UploadStringCompletedEventHandler contextvalue;
                do
                {
                    contextvalue = eventhandler;
                    newhandler = (UploadStringCompletedEventHandler)System.Delegate.Combine(contextvalue, value);
                    // CompareExchange returns the value it found in requestcompleted; when that
                    // equals contextvalue the swap took place and the loop ends, otherwise the
                    // found value seeds the next try.
                    eventhandler = System.Threading.Interlocked.CompareExchange<UploadStringCompletedEventHandler>(ref requestcompleted, newhandler, contextvalue);
                }
                while (eventhandler != contextvalue);
            }
            remove
            {
                UploadStringCompletedEventHandler eventhandler = requestcompleted;
                UploadStringCompletedEventHandler newhandler;
                UploadStringCompletedEventHandler contextvalue;
                do
                {
                    contextvalue = eventhandler;
                    // Delegate.Remove returns null once the last handler is gone, which leaves
                    // requestcompleted null so the completion handlers skip the call.
                    newhandler = (UploadStringCompletedEventHandler)System.Delegate.Remove(contextvalue, value);
                    eventhandler = System.Threading.Interlocked.CompareExchange<UploadStringCompletedEventHandler>(ref requestcompleted, newhandler, contextvalue);
                }
                while (eventhandler != contextvalue);
            }
        }
        #endregion

        #region Local Methods
        public void Select()
        {
            // Each call replaces the dataconnection field with a fresh connection, and an earlier
            // connection keeps its own subscription, so its handler can still fire and overwrite
            // this instance's state.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectDepartmentCompleted);
            this.dataconnection.RequestDepartments(this);
        }
        public void Save()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveDepartmentCompleted);
            this.dataconnection.SaveDepartments(this);
        }
        /// <summary>
        /// Sends the given list instead of this object, yet the parsed outcome still lands in this
        /// instance's Result.
        /// </summary>
        public void Save(List<Department> Departments)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveDepartmentCompleted);
            this.dataconnection.SaveDepartments(Departments);
        }
        private void SelectDepartmentCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // set the Department list returned from the DataConnection
                this.departments = Converter.ParseToDepartment(e.Result);
                // notify the subscribers that the data is ready
                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
            else
            {
                // Failure is recorded as zero row counts, a null InsertID and the exception
                // message as OperationState; departments keeps its earlier contents.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                // The event fires on failure too, so subscribers must inspect Result to tell the
                // two outcomes apart.
                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
        }
        private void SaveDepartmentCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // set the operation result object returned from the DataConnection
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                // notify the subscribers that the data is ready
                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
            else
            {
                // Same failure record as the select path; the server's result text is not parsed
                // here.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
        }
        public void Delete()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteDepartmentCompleted);
            this.dataconnection.DeleteDepartments(this);
        }
        /// <summary>
        /// As with Save(List), the list is sent in place of this object and the reply is stored on
        /// this instance.
        /// </summary>
        public void Delete(List<Department> Departments)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteDepartmentCompleted);
            this.dataconnection.DeleteDepartments(Departments);
        }
        private void DeleteDepartmentCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // set the operation result object returned from the DataConnection
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                // notify the subscribers that the data is ready
                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
            else
            {
                // Both outcomes go to operationresult, so after a delete Result reflects either
                // the parsed reply or this error.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
        }
        #endregion
        #region Format methods
        /// <summary>
        /// Formats the Object values to a serial encoding (ASCII: Start of text, End of text, Unit Separator)
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder format = new StringBuilder();
            format.Append('\u0002');
            format.Append(this.DepartmentID);
            format.Append('\u001F');
            format.Append(this.EmployerID);
            format.Append('\u001F');
            format.Append(this.DepartmentName);
            format.Append('\u0003');
            return format.ToString();
        }
        #endregion
    }
}
