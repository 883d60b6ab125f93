using System;
using System.Net;
using System.Collections.Generic;

using System.Text;

namespace mitedex
{
    /// <summary>
    /// An employee address record that also runs its own remote select, save and delete requests.
    /// Outcomes land on this instance rather than being returned: Select fills EmployeeAddresses,
    /// Save and Delete fill Result. RequestCompleted fires once each request finishes, whether it
    /// succeeded or failed.
    /// </summary>
    public class EmployeeAddress
    {
        // Properties
        #region Properties

        ulong? addressid = null;
        /// <summary>
        /// Gets or Sets the  EmployeeAddress ID.
        /// </summary>
        /// <value>The  EmployeeAddress ID.</value>
        public ulong? AddressID
        {
            get { return this.addressid; }
            set { this.addressid = value; }
        }

        ulong? employeeid = null;
        /// <summary>
        /// Gets or Sets the  Employee ID.
        /// </summary>
        /// <value>The  Employee ID.</value>
        public ulong? EmployeeID
        {
            get { return this.employeeid; }
            set { this.employeeid = value; }
        }

        string unitnumber = "";
        /// <summary>
        /// Gets or Sets the  EmployeeAddress Unit Number.
        /// </summary>
        /// <value>The  EmployeeAddress Unit Number.</value>
        public string UnitNumber
        {
            get { return this.unitnumber; }
            set { this.unitnumber = value; }
        }

        string complexname = "";
        /// <summary>
        /// Gets or Sets the  EmployeeAddress Complex Name.
        /// </summary>
        /// <value>The  EmployeeAddress Complex Name.</value>
        public string ComplexName
        {
            get { return this.complexname; }
            set { this.complexname = value; }
        }

        string streetnumber = "";
        /// <summary>
        /// Gets or Sets the  EmployeeAddress Street Number.
        /// </summary>
        /// <value>The  EmployeeAddress Street Number.</value>
        public string StreetNumber
        {
            get { return this.streetnumber; }
            set { this.streetnumber = value; }
        }

        string streetname = "";
        /// <summary>
        /// Gets or Sets the  EmployeeAddress Street Name.
        /// </summary>
        /// <value>The  EmployeeAddress Street Name.</value>
        public string StreetName
        {
            get { return this.streetname; }
            set { this.streetname = value; }
        }

        string suburb = "";
        /// <summary>
        /// Gets or Sets the  EmployeeAddress Suburb.
        /// </summary>
        /// <value>The  EmployeeAddress Suburb.</value>
        public string Suburb
        {
            get { return this.suburb; }
            set { this.suburb = value; }
        }

        string city = "";
        /// <summary>
        /// Gets or Sets the  EmployeeAddress City.
        /// </summary>
        /// <value>The  EmployeeAddress City.</value>
        public string City
        {
            get { return this.city; }
            set { this.city = value; }
        }

        string postalcode = "";
        /// <summary>
        /// Gets or Sets the  EmployeeAddress Postal Code.
        /// </summary>
        /// <value>The  EmployeeAddress Postal Code.</value>
        public string PostalCode
        {
            get { return this.postalcode; }
            set { this.postalcode = value; }
        }

        /// <summary>
        /// Starts as a default OperationResult and is replaced, not updated, when a request
        /// finishes. A successful Select does not touch it, so after a Select it may still describe
        /// an earlier save or delete.
        /// </summary>
        OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Gets the result of the operation.
        /// </summary>
        /// <value>The result of the operation.</value>
        public OperationResult Result
        {
            get { return this.operationresult; }
        }

        /// <summary>
        /// Replaced by a new list on each successful Select. A reference taken before the call
        /// keeps the old contents, so read the property again after RequestCompleted.
        /// </summary>
        private List<EmployeeAddress> employeeaddresses = new List<EmployeeAddress>();
        /// <summary>
        /// Gets List of EmployeeAddress(s).
        /// </summary>
        /// <value>List of EmployeeAddress(s).</value>
        public List<EmployeeAddress> EmployeeAddresses
        {
            get { return this.employeeaddresses; }
        }

        /// <summary>
        /// Occurs when any reguest is completed.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;

        /// <summary>
        /// Reassigned on every request. An earlier connection keeps its own handler, so overlapping
        /// requests on one instance each still raise RequestCompleted and overwrite the same fields
        /// in completion order.
        /// </summary>
        DataConnection dataconnection;
        // Properties

        // Constructors
        #region Constructors
        /// <summary>
        /// Create an EmployeeAddress given the constructor parameters.
        /// </summary>
        public EmployeeAddress() { }
        /// <summary>
        /// Create an EmployeeAddress given the constructor parameters.
        /// </summary>
        /// <param name="AddressID">AddressID to set.</param>
        public EmployeeAddress(ulong? AddressID)
        {
            // Parameters the shorter overloads leave out keep their defaults: null IDs and empty
            // strings. A null string passed in replaces the empty default.
            this.addressid = AddressID;
        }

        /// <summary>
        /// Create an EmployeeAddress given the constructor parameters.
        /// </summary>
        /// <param name="AddressID">AddressID to set.</param>
        /// <param name="EmployeeID">EmployeeID to set.</param>
        public EmployeeAddress(ulong? AddressID, ulong? EmployeeID)
        {
            this.addressid = AddressID;
            this.employeeid = EmployeeID;
        }

        /// <summary>
        /// Create an EmployeeAddress given the constructor parameters.
        /// </summary>
        /// <param name="AddressID">AddressID to set.</param>
        /// <param name="EmployeeID">EmployeeID to set.</param>
        /// <param name="UnitNumber">UnitNumber to set.</param>
        public EmployeeAddress(ulong? AddressID, ulong? EmployeeID, string UnitNumber)
        {
            this.addressid = AddressID;
            this.employeeid = EmployeeID;
            this.unitnumber = UnitNumber;
        }

        /// <summary>
        /// Create an EmployeeAddress given the constructor parameters.
        /// </summary>
        /// <param name="AddressID">AddressID to set.</param>
        /// <param name="EmployeeID">EmployeeID to set.</param>
        /// <param name="UnitNumber">UnitNumber to set.</param>
        /// <param name="ComplexName">ComplexName to set.</param>
        public EmployeeAddress(ulong? AddressID, ulong? EmployeeID, string UnitNumber, string ComplexName)
        {
            this.addressid = AddressID;
            this.employeeid = EmployeeID;
            this.unitnumber = UnitNumber;
            this.complexname = ComplexName;
        }

        /// <summary>
        /// Create an EmployeeAddress given the constructor parameters.
        /// </summary>
        /// <param name="AddressID">AddressID to set.</param>
        /// <param name="EmployeeID">EmployeeID to set.</param>
        /// <param name="UnitNumber">UnitNumber to set.</param>
        /// <param name="ComplexName">ComplexName to set.</param>
        /// <param name="StreetNumber">StreetNumber to set.</param>
        public EmployeeAddress(ulong? AddressID, ulong? EmployeeID, string UnitNumber, string ComplexName, string StreetNumber)
        {
            this.addressid = AddressID;
            this.employeeid = EmployeeID;
            this.unitnumber = UnitNumber;
            this.complexname = ComplexName;
            this.streetnumber = StreetNumber;
        }

        /// <summary>
        /// Create an EmployeeAddress given the constructor parameters.
        /// </summary>
        /// <param name="AddressID">AddressID to set.</param>
        /// <param name="EmployeeID">EmployeeID to set.</param>
        /// <param name="UnitNumber">UnitNumber to set.</param>
        /// <param name="ComplexName">ComplexName to set.</param>
        /// <param name="StreetNumber">StreetNumber to set.</param>
        /// <param name="StreetName">StreetName to set.</param>
        public EmployeeAddress(ulong? AddressID, ulong? EmployeeID, string UnitNumber, string ComplexName, string StreetNumber, string StreetName)
        {
            this.addressid = AddressID;
            this.employeeid = EmployeeID;
            this.unitnumber = UnitNumber;
            this.complexname = ComplexName;
            this.streetnumber = StreetNumber;
            this.streetname = StreetName;
        }

        /// <summary>
        /// Create an EmployeeAddress given the constructor parameters.
        /// </summary>
        /// <param name="AddressID">AddressID to set.</param>
        /// <param name="EmployeeID">EmployeeID to set.</param>
        /// <param name="UnitNumber">UnitNumber to set.</param>
        /// <param name="ComplexName">ComplexName to set.</param>
        /// <param name="StreetNumber">StreetNumber to set.</param>
        /// <param name="StreetName">StreetName to set.</param>
        /// <param name="Suburb">Suburb to set.</param>
        public EmployeeAddress(ulong? AddressID, ulong? EmployeeID, string UnitNumber, string ComplexName, string StreetNumber, string StreetName, string Suburb)
        {
            this.addressid = AddressID;
            this.employeeid = EmployeeID;
            this.unitnumber = UnitNumber;
            this.complexname = ComplexName;
            this.streetnumber = StreetNumber;
            this.streetname = StreetName;
            this.suburb = Suburb;
        }

        /// <summary>
        /// Create an EmployeeAddress given the constructor parameters.
        /// </summary>
        /// <param name="AddressID">AddressID to set.</param>
        /// <param name="EmployeeID">EmployeeID to set.</param>
        /// <param name="UnitNumber">UnitNumber to set.</param>
        /// <param name="ComplexName">ComplexName to set.</param>
        /// <param name="StreetNumber">StreetNumber to set.</param>
        /// <param name="StreetName">StreetName to set.</param>
        /// <param name="Suburb">Suburb to set.</param>
        /// <param name="City">City to set.</param>
        public EmployeeAddress(ulong? AddressID, ulong? EmployeeID, string UnitNumber, string ComplexName, string StreetNumber, string StreetName, string Suburb, string City)
        {
            this.addressid = AddressID;
            this.employeeid = EmployeeID;
            this.unitnumber = UnitNumber;
            this.complexname = ComplexName;
            this.streetnumber = StreetNumber;
            this.streetname = StreetName;
            this.suburb = Suburb;
            this.city = City;
        }

        /// <summary>
        /// Create an EmployeeAddress given the constructor parameters.
        /// </summary>
        /// <param name="AddressID">AddressID to set.</param>
        /// <param name="EmployeeID">EmployeeID to set.</param>
        /// <param name="UnitNumber">UnitNumber to set.</param>
        /// <param name="ComplexName">ComplexName to set.</param>
        /// <param name="StreetNumber">StreetNumber to set.</param>
        /// <param name="StreetName">StreetName to set.</param>
        /// <param name="Suburb">Suburb to set.</param>
        /// <param name="City">City to set.</param>
        /// <param name="PostalCode">PostalCode to set.</param>
        public EmployeeAddress(ulong? AddressID, ulong? EmployeeID, string UnitNumber, string ComplexName, string StreetNumber, string StreetName, string Suburb, string City, string PostalCode)
        {
            this.addressid = AddressID;
            this.employeeid = EmployeeID;
            this.unitnumber = UnitNumber;
            this.complexname = ComplexName;
            this.streetnumber = StreetNumber;
            this.streetname = StreetName;
            this.suburb = Suburb;
            this.city = City;
            this.postalcode = PostalCode;
        }
        #endregion
        // Constructors

        /// <summary>
        /// Select EmployeeAddress(s) from online database.
        /// Check 'List<EmployeeAddress> EmployeeAddresses' for results!
        /// </summary>
        public void Select()
        {
            // The handler is attached before the request is sent, so a fast completion is not
            // missed.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectEmployeeAddressCompleted);
            this.dataconnection.RequestEmployeeAddresses(this);
        }

        /// <summary>
        /// Save EmployeeAddress to online database.
        /// </summary>
        public void Save()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEmployeeAddressCompleted);
            this.dataconnection.SaveEmployeeAddresses(this);
        }

        /// <summary>
        /// Save EmployeeAddress(s) to online database.
        /// Check 'UploadStringCompletedEventArgs.Result(string)' for a save result(as success inditcator)!
        /// <param name="EmployeeAddreses">List of EmployeeAddress to save.</param>
        /// </summary>
        public void Save(List<EmployeeAddress> EmployeeAddreses)
        {
            // The outcome for the whole list is reported on this instance, not on the items in it.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEmployeeAddressCompleted);
            this.dataconnection.SaveEmployeeAddresses(EmployeeAddreses);
        }

        private void SelectEmployeeAddressCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // e.Result is read only when Error is null, because reading it after a failed request
            // throws.
            if (e.Error == null)
            {
                // On failure the previous list is kept and only Result changes.
                this.employeeaddresses = Converter.ParseToEmployeeAddress(e.Result);
                // Subscribers get null event arguments and must read EmployeeAddresses or Result
                // instead.
                if (RequestCompleted != null) RequestCompleted.Invoke(sender, null);
            }
            else
            {
                // Only the transport error message is carried. The other values are left zero or
                // null.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted.Invoke(sender, null);
            }
        }

        private void SaveEmployeeAddressCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // A reply that arrives without a transport error always goes through here, and its
                // content decides the outcome.
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted.Invoke(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted.Invoke(sender, null);
            }
        }

        /// <summary>
        /// Delete EmployeeAddress(s) from online database.
        /// Check 'UploadStringCompletedEventArgs.Result(string)' for a delete result(as success inditcator)!
        /// </summary>
        public void Delete()
        {
            // Same order as Select: attach the handler, then send.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteEmployeeAddressCompleted);
            this.dataconnection.DeleteEmployeeAddresses(this);
        }

        /// <summary>
        /// Delete EmployeeAddress(s) from online database.
        /// Check 'UploadStringCompletedEventArgs.Result(string)' for a delete result(as success inditcator)!
        /// <param name="EmployeeAddresses">List of EmployeeAddress to delete.</param>
        /// </summary>
        public void Delete(List<EmployeeAddress> EmployeeAddresses)
        {
            // The outcome for every address in the list is reported on this instance.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteEmployeeAddressCompleted);
            this.dataconnection.DeleteEmployeeAddresses(EmployeeAddresses);
        }

        private void DeleteEmployeeAddressCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted.Invoke(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted.Invoke(sender, null);
            }
        }

        /// <summary>
        /// Get the EmployeeAddress output in string format, prased correctly.
        /// </summary>
        /// <returns>The EmployeeAddress output in string format, prased correctly.</returns>
        public override string ToString()
        {
            #region ReturnValue
            // Frames one record: char 2 opens it, char 31 separates the nine fields and char 3
            // closes it, with the fields in the order below. A value containing any of these
            // characters would shift the fields. A null ID appends nothing, which leaves its field
            // empty. For example, ID 7, employee 3 and unit "4B" give
            // (2)7(31)3(31)4B(31)(31)(31)(31)(31)(31)(3).
            StringBuilder returnval = new StringBuilder();
            returnval.Append(Converter.Start);
            returnval.Append(this.AddressID);
            returnval.Append(Converter.Delimiter);
            returnval.Append(this.EmployeeID);
            returnval.Append(Converter.Delimiter);
            returnval.Append(this.UnitNumber);
            returnval.Append(Converter.Delimiter);
            returnval.Append(this.ComplexName);
            returnval.Append(Converter.Delimiter);
            returnval.Append(this.StreetNumber);
            returnval.Append(Converter.Delimiter);
            returnval.Append(this.StreetName);
            returnval.Append(Converter.Delimiter);
            returnval.Append(this.Suburb);
            returnval.Append(Converter.Delimiter);
            returnval.Append(this.City);
            returnval.Append(Converter.Delimiter);
            returnval.Append(this.PostalCode);
            returnval.Append(Converter.End);
            return returnval.ToString();
            #endregion
            // ReturnValue
        }
        #endregion
        // Methods
    }
}
