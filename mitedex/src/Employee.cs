/*
 * Holds one employee record, including optional date-range values, and sends it or a list of
 * records through DataConnection to select, save or delete employees. Select, Save and Delete each
 * create a new DataConnection, attach one private completion handler, start the request and return
 * at once. When the request finishes, the handler stores the parsed employee list or an
 * OperationResult on this instance and then raises RequestCompleted. One object therefore serves
 * as the request, the holder of its results, and the element type of the list it gets back.
 * ToString turns the fields into one delimited record framed by Converter.Start and Converter.End.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Windows.Controls;

namespace mitedex
{
    /// <summary>
    /// A plain data object whose asynchronous operations report back through its own Employees,
    /// Result and RequestCompleted members. Callers must keep the same instance until
    /// RequestCompleted fires.
    /// </summary>
    public class Employee
    {
        /// <summary>
        /// The four nullable IDs start as null, meaning unset. ToString writes a null ID as an
        /// empty field between delimiters.
        /// </summary>
        private ulong? employeeid = default(ulong?);
        private ulong? employerid = default(ulong?);
        private ulong? departmentid = default(ulong?);
        private ulong? positionid = default(ulong?);
        /// <summary>
        /// Text fields start as "" rather than null, so FullName can call Trim on a freshly built
        /// object. The date fields declared below have no initializer and start as null.
        /// </summary>
        private string employeenumber = "";
        private char? natureofperson = default(char?);
        private string idnumber = "";
        private string passportnumber = "";
        private string empnames = "";
        private string surname = "";
        private string title = "";
        private char? gender = default(char?);
        private char? empstatus = default(char?);
        private string dob;
        private string dateemployed;
        private string dateresigned;
        /// <summary>
        /// The From/To pairs are stored and written like any other field. This instance is what
        /// Select passes to RequestEmployees, so any values set here travel with the request.
        /// </summary>
        private string dobfrom;
        private string dobto;
        private string dateemployedfrom;
        private string dateemployedto;
        private string dateresignedfrom;
        private string dateresignedto;
        /// <summary>
        /// Created up front so Result is never null before a request completes. The completion
        /// handlers replace it with a new object rather than changing it.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Starts empty, so Employees and EmployeeDictionary return empty collections before any
        /// Select. A successful Select replaces this whole list; it does not append to it.
        /// </summary>
        private List<Employee> employees = new List<Employee>();
        /// <summary>
        /// Holds only the connection from the latest call. Each Select, Save or Delete overwrites
        /// it, but the earlier connection's handler stays attached to that earlier connection.
        /// </summary>
        private DataConnection dataconnection;

        public ulong? EmployeeID
        {
            get { return this.employeeid; }
            set { this.employeeid = value; }
        }
        public ulong? EmployerID
        {
            get { return this.employerid; }
            set { this.employerid = value; }
        }
        public ulong? DepartmentID
        {
            get { return this.departmentid; }
            set { this.departmentid = value; }
        }
        public ulong? PositionID
        {
            get { return this.positionid; }
            set { this.positionid = value; }
        }
        public string EmployeeNumber
        {
            get { return this.employeenumber; }
            set { this.employeenumber = value; }
        }
        public char? NatureOfPerson
        {
            get { return this.natureofperson; }
            set { this.natureofperson = value; }
        }
        public string IDNumber
        {
            get { return this.idnumber; }
            set { this.idnumber = value; }
        }
        public string PassportNumber
        {
            get { return this.passportnumber; }
            set { this.passportnumber = value; }
        }
        public string Names
        {
            get { return this.empnames; }
            set { this.empnames = value; }
        }
        public string Surname
        {
            get { return this.surname; }
            set { this.surname = value; }
        }
        public string FullName
        {
            // Trims each part and joins them with one space. For example, Names "  Ann " and
            // Surname "Lee" give "Ann Lee", and two empty parts give " ". A null Names or Surname
            // set through the property makes this throw.
            get { return this.Names.Trim() + ' ' + this.Surname.Trim(); }
        }
        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }
        public char? Gender
        {
            get { return this.gender; }
            set { this.gender = value; }
        }
        public char? Status
        {
            get { return this.empstatus; }
            set { this.empstatus = value; }
        }
        public string DateOfBirth
        {
            get { return this.dob; }
            set { this.dob = value; }
        }
        public string DateEmployed
        {
            get { return this.dateemployed; }
            set { this.dateemployed = value; }
        }
        public string DateResigned
        {
            get { return this.dateresigned; }
            set { this.dateresigned = value; }
        }
        public string DateOfBirthFrom
        {
            get { return this.dobfrom; }
            set { this.dobfrom = value; }
        }
        public string DateOfBirthTo
        {
            get { return this.dobto; }
            set { this.dobto = value; }
        }
        public string DateEmployedFrom
        {
            get { return this.dateemployedfrom; }
            set { this.dateemployedfrom = value; }
        }
        public string DateEmployedTo
        {
            get { return this.dateemployedto; }
            set { this.dateemployedto = value; }
        }
        public string DateResignedFrom
        {
            get { return this.dateresignedfrom; }
            set { this.dateresignedfrom = value; }
        }
        public string DateResignedTo
        {
            get { return this.dateresignedto; }
            set { this.dateresignedto = value; }
        }

        /// <summary>
        /// Read-only. It is set only by the completion handlers, so it reflects the last finished
        /// Save or Delete, or the last failed request.
        /// </summary>
        public OperationResult Result
        {
            get { return this.operationresult; }
        }
        /// <summary>
        /// Returns the live list, not a copy. Changes made by callers are visible here until the
        /// next successful Select swaps in a new list.
        /// </summary>
        public List<Employee> Employees
        {
            get { return this.employees; }
        }   // end Employees

        /// <summary>
        /// Builds a new dictionary on every read, so edits to the returned dictionary do not affect
        /// Employees. Reading it repeatedly costs one full pass each time.
        /// </summary>
        public Dictionary<ulong,Employee> EmployeeDictionary
        {
            get
            {
                Dictionary<ulong, Employee> Employees = new Dictionary<ulong,Employee>();
                // Each employee must have a non-null EmployeeID, or .Value throws
                // InvalidOperationException. Each ID must be unique in the list, or Add throws
                // ArgumentException. For example, IDs 5 and 9 give the keys 5 and 9, while two
                // records with ID 5 make the getter throw.
                foreach (Employee employee in this.employees)
                    Employees.Add(employee.EmployeeID.Value,employee);
                return Employees;
            }
        }   // end EmployeeDictionary

        /// <summary>
        /// The constructors form a chain in field order, each adding one more parameter. Any field
        /// not passed keeps its initializer: null IDs and chars, "" for the text fields, null for
        /// the dates.
        /// </summary>
        public Employee() { }
        /// <summary>
        /// Passing only an ID is enough to describe a single record for Select or Delete, as far as
        /// this class is concerned; how DataConnection uses it is decided there.
        /// </summary>
        public Employee(ulong? EmployeeID) { this.employeeid = EmployeeID; }
        public Employee(ulong? EmployeeID, ulong? EmployerID) 
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID; 
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber, string Names)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
            this.empnames = Names;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber, string Names, string Surname)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
            this.empnames = Names;
            this.surname = Surname;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber, string Names, string Surname, string Title)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
            this.empnames = Names;
            this.surname = Surname;
            this.title = Title;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber, string Names, string Surname, string Title, char? Gender)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
            this.empnames = Names;
            this.surname = Surname;
            this.title = Title;
            this.gender = Gender;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber, string Names, string Surname, string Title, char? Gender, char? Status)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
            this.empnames = Names;
            this.surname = Surname;
            this.title = Title;
            this.gender = Gender;
            this.empstatus = Status;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber, string Names, string Surname, string Title, char? Gender, char? Status, string DateOfBirth)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
            this.empnames = Names;
            this.surname = Surname;
            this.title = Title;
            this.gender = Gender;
            this.empstatus = Status;
            this.dob = DateOfBirth;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber, string Names, string Surname, string Title, char? Gender, char? Status, string DateOfBirth, string DateEmployed)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
            this.empnames = Names;
            this.surname = Surname;
            this.title = Title;
            this.gender = Gender;
            this.empstatus = Status;
            this.dob = DateOfBirth;
            this.dateemployed = DateEmployed;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber, string Names, string Surname, string Title, char? Gender, char? Status, string DateOfBirth, string DateEmployed, string DateResigned)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
            this.empnames = Names;
            this.surname = Surname;
            this.title = Title;
            this.gender = Gender;
            this.empstatus = Status;
            this.dob = DateOfBirth;
            this.dateemployed = DateEmployed;
            this.dateresigned = DateResigned;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber, string Names, string Surname, string Title, char? Gender, char? Status, string DateOfBirth, string DateEmployed, string DateResigned, string DateOfBirthFrom)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
            this.empnames = Names;
            this.surname = Surname;
            this.title = Title;
            this.gender = Gender;
            this.empstatus = Status;
            this.dob = DateOfBirth;
            this.dateemployed = DateEmployed;
            this.dateresigned = DateResigned;
            this.dobfrom = DateOfBirthFrom;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber, string Names, string Surname, string Title, char? Gender, char? Status, string DateOfBirth, string DateEmployed, string DateResigned, string DateOfBirthFrom, string DateOfBirthTo)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
            this.empnames = Names;
            this.surname = Surname;
            this.title = Title;
            this.gender = Gender;
            this.empstatus = Status;
            this.dob = DateOfBirth;
            this.dateemployed = DateEmployed;
            this.dateresigned = DateResigned;
            this.dobfrom = DateOfBirthFrom;
            this.dobto = DateOfBirthTo;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber, string Names, string Surname, string Title, char? Gender, char? Status, string DateOfBirth, string DateEmployed, string DateResigned, string DateOfBirthFrom, string DateOfBirthTo, string DateEmployedFrom)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
            this.empnames = Names;
            this.surname = Surname;
            this.title = Title;
            this.gender = Gender;
            this.empstatus = Status;
            this.dob = DateOfBirth;
            this.dateemployed = DateEmployed;
            this.dateresigned = DateResigned;
            this.dobfrom = DateOfBirthFrom;
            this.dobto = DateOfBirthTo;
            this.dateemployedfrom = DateEmployedFrom;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber, string Names, string Surname, string Title, char? Gender, char? Status, string DateOfBirth, string DateEmployed, string DateResigned, string DateOfBirthFrom, string DateOfBirthTo, string DateEmployedFrom, string DateEmployedTo)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
            this.empnames = Names;
            this.surname = Surname;
            this.title = Title;
            this.gender = Gender;
            this.empstatus = Status;
            this.dob = DateOfBirth;
            this.dateemployed = DateEmployed;
            this.dateresigned = DateResigned;
            this.dobfrom = DateOfBirthFrom;
            this.dobto = DateOfBirthTo;
            this.dateemployedfrom = DateEmployedFrom;
            this.dateemployedto = DateEmployedTo;
        }
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber, string Names, string Surname, string Title, char? Gender, char? Status, string DateOfBirth, string DateEmployed, string DateResigned, string DateOfBirthFrom, string DateOfBirthTo, string DateEmployedFrom, string DateEmployedTo, string DateResignedFrom)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
            this.empnames = Names;
            this.surname = Surname;
            this.title = Title;
            this.gender = Gender;
            this.empstatus = Status;
            this.dob = DateOfBirth;
            this.dateemployed = DateEmployed;
            this.dateresigned = DateResigned;
            this.dobfrom = DateOfBirthFrom;
            this.dobto = DateOfBirthTo;
            this.dateemployedfrom = DateEmployedFrom;
            this.dateemployedto = DateEmployedTo;
            this.dateresignedfrom = DateResignedFrom;
        }
        /// <summary>
        /// Sets every field. Argument order follows the field declarations: the resigned dates and
        /// the three date ranges come after Status and DateOfBirth, not beside them.
        /// </summary>
        public Employee(ulong? EmployeeID, ulong? EmployerID, ulong? DepartmentID, ulong? PositionID, string EmployeeNumber, char? NatureOfPerson, string IDNumber, string PassportNumber, string Names, string Surname, string Title, char? Gender, char? Status, string DateOfBirth, string DateEmployed, string DateResigned, string DateOfBirthFrom, string DateOfBirthTo, string DateEmployedFrom, string DateEmployedTo, string DateResignedFrom, string DateResignedTo)
        {
            this.employeeid = EmployeeID;
            this.employerid = EmployerID;
            this.departmentid = DepartmentID;
            this.positionid = PositionID;
            this.employeenumber = EmployeeNumber;
            this.natureofperson = NatureOfPerson;
            this.idnumber = IDNumber;
            this.passportnumber = PassportNumber;
            this.empnames = Names;
            this.surname = Surname;
            this.title = Title;
            this.gender = Gender;
            this.empstatus = Status;
            this.dob = DateOfBirth;
            this.dateemployed = DateEmployed;
            this.dateresigned = DateResigned;
            this.dobfrom = DateOfBirthFrom;
            this.dobto = DateOfBirthTo;
            this.dateemployedfrom = DateEmployedFrom;
            this.dateemployedto = DateEmployedTo;
            this.dateresignedfrom = DateResignedFrom;
            this.dateresignedto = DateResignedTo;
        }

        // Select Employees
        public event UploadStringCompletedEventHandler RequestCompleted;
        /// <summary>
        /// A fresh DataConnection is created on every call, and this instance's handler is attached
        /// before the request is sent. The call returns before any data arrives, so callers must
        /// wait for RequestCompleted before reading Employees or Result.
        /// </summary>
        public void Select()
        {
            // The new connection is stored in the field, so no earlier connection is reused.
            // Calling Select again before the first call completes leaves two requests that both
            // report to this instance.
            this.dataconnection = new DataConnection();
            // The handler is subscribed before the request starts, so it is in place whenever the
            // connection raises completion.
            this.dataconnection.UploadStringCompleted += this.SelectEmployeeCompleted;
            // Sends this whole instance, with every ID, name and date-range field as it stands at
            // the moment of the call.
            this.dataconnection.RequestEmployees(this);
        }
        /// <summary>
        /// Sends only this one record. The outcome arrives in Result through SaveEmployeeCompleted;
        /// Employees is not changed.
        /// </summary>
        public void Save()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += this.SaveEmployeeCompleted;
            this.dataconnection.SaveEmployees(this);
        }
        /// <summary>
        /// Sends the list passed in, not this instance's Employees. The outcome is still stored on
        /// this instance, and its RequestCompleted fires.
        /// </summary>
        public void Save(List<Employee> Employees)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += this.SaveEmployeeCompleted;
            this.dataconnection.SaveEmployees(Employees);
        }
        /// <summary>
        /// Shared completion path for Select. Either branch ends by raising RequestCompleted with
        /// the connection as sender and null event arguments. Subscribers must therefore read
        /// Employees or Result from this instance rather than from the arguments.
        /// </summary>
        private void SelectEmployeeCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // On success only the list is replaced. Result keeps whatever it held before,
                // which may be a message from an earlier failure.
                this.employees = Converter.ParseToEmployee(e.Result);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
            else
            {
                // On failure the list is left as it was, and Result gets zeros, null and the error
                // message. Checking that message is how a caller can tell a failed Select from an
                // empty one.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
        }
        /// <summary>
        /// Same structure as SelectEmployeeCompleted. The response is parsed as an OperationResult
        /// instead of employees, so a successful save never changes Employees.
        /// </summary>
        private void SaveEmployeeCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // The whole response text goes to Converter.ParseToOperationResult. Any parse
                // exception it throws happens inside the completion callback, before
                // RequestCompleted is raised.
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
            else
            {
                // Failure is stored the same way as in the select path, so Save, Delete and Select
                // all report errors through Result.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
        }
        /// <summary>
        /// Sends this one record for deletion. As with Save, only Result changes when it completes.
        /// </summary>
        public void Delete()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += this.DeleteEmployeeCompleted;
            this.dataconnection.DeleteEmployees(this);
        }
        /// <summary>
        /// Deletes the records in the list passed in. This instance only receives the outcome, and
        /// its own Employees list is untouched.
        /// </summary>
        public void Delete(List<Employee> Employees)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += this.DeleteEmployeeCompleted;
            this.dataconnection.DeleteEmployees(Employees);
        }
        /// <summary>
        /// Same success and failure handling as SaveEmployeeCompleted, so callers cannot tell from
        /// Result alone whether a save or a delete produced it.
        /// </summary>
        private void DeleteEmployeeCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Replaces Result with the parsed response. Employees is left as it was, even if
                // it still contains records that were just deleted.
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
        }   // end Select


        /// <summary>
        /// Writes fields in declaration order, from EmployeeID through DateEmployedTo, each
        /// followed by Converter.Delimiter, between Converter.Start and Converter.End. Null IDs,
        /// chars and dates add nothing, so an empty field appears as two adjacent delimiters. For
        /// example, a record with only EmployeeID 7 set starts with Start, then "7", then a
        /// delimiter, then an empty EmployerID field.
        /// </summary>
        public override string ToString()
        {
            StringBuilder Result = new StringBuilder();
            Result.Append(Converter.Start);
            Result.Append(this.EmployeeID);
            Result.Append(Converter.Delimiter);
            Result.Append(this.EmployerID);
            Result.Append(Converter.Delimiter);
            Result.Append(this.DepartmentID);
            Result.Append(Converter.Delimiter);
            Result.Append(this.PositionID);
            Result.Append(Converter.Delimiter);
            Result.Append(this.EmployeeNumber);
            Result.Append(Converter.Delimiter);
            Result.Append(this.NatureOfPerson);
            Result.Append(Converter.Delimiter);
            Result.Append(this.IDNumber);
            Result.Append(Converter.Delimiter);
            Result.Append(this.PassportNumber);
            Result.Append(Converter.Delimiter);
            Result.Append(this.Names);
            Result.Append(Converter.Delimiter);
            Result.Append(this.Surname);
            Result.Append(Converter.Delimiter);
            Result.Append(this.Title);
            Result.Append(Converter.Delimiter);
            Result.Append(this.Gender);
            Result.Append(Converter.Delimiter);
            Result.Append(this.Status);
            Result.Append(Converter.Delimiter);
            Result.Append(this.DateOfBirth);
            Result.Append(Converter.Delimiter);
            Result.Append(this.DateEmployed);
            Result.Append(Converter.Delimiter);
            Result.Append(this.DateResigned);
            Result.Append(Converter.Delimiter);
            Result.Append(this.DateOfBirthFrom);
            Result.Append(Converter.Delimiter);
            Result.Append(this.DateOfBirthTo);
            Result.Append(Converter.Delimiter);
            Result.Append(this.DateEmployedFrom);
            Result.Append(Converter.Delimiter);
            Result.Append(this.DateEmployedTo);
            Result.Append(Converter.Delimiter);
            // After DateEmployedTo the output ends with two delimiters and then Converter.End.
            // DateResignedFrom and DateResignedTo are not written.
            Result.Append(Converter.Delimiter);
            Result.Append(Converter.End);
            return Result.ToString();
        } // end ToString
    } // end class Employee
} // end namespace
