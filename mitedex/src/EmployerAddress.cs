using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace mitedex
{
    /// <summary>
    /// Employer address record that is also the request object for the data service. Select fills
    /// EmployerAddresses, and Save and Delete fill Result. RequestCompleted fires once the reply
    /// has been applied, whether the call succeeded or failed.
    /// </summary>
    public class EmployerAddress
    {
        #region Attributes
        //  DataConnection object for Employer addresses
        private DataConnection dataconnection;

        // Notification variable for request completion
        private UploadStringCompletedEventHandler requestcompleted;

        // Local copies of object parameters
        private Nullable<ulong> addressid = null;       // Address ID in Employer address section
        private Nullable<ulong> employerid = null;      // Employer ID in Employer address section
        /// <summary>
        /// These start as "" rather than null. PageHeader.ValidateInfo therefore treats an unset
        /// field as present and copies the empty string over its own value.
        /// </summary>
        private string unitnumber = "";
        private string complexname = "";
        private string streetnumber = "";
        private string streetname = "";
        private string suburb = "";
        private string city = "";
        private string postalcode = "";
        private OperationResult operationresult = new OperationResult();        // Operation Result object copy
        private List<EmployerAddress> employeraddresses = new List<EmployerAddress>();      // List<> of Employer Addresses

        /// <summary>
        /// Constructors for EmployerAddress Object
        /// </summary>
        public EmployerAddress() { }
        /// <summary>
        /// Each overload sets one more field, in declaration order. Fields that are left out keep
        /// their defaults: null IDs and empty strings.
        /// </summary>
        public EmployerAddress(Nullable<ulong> AddressID) { this.addressid = AddressID; }
        public EmployerAddress(Nullable<ulong> AddressID, Nullable<ulong> EmployerID) { this.addressid = AddressID; this.employerid = EmployerID; }
        public EmployerAddress(Nullable<ulong> AddressID, Nullable<ulong> EmployerID, string UnitNumber) { this.addressid = AddressID; this.employerid = EmployerID; this.unitnumber = UnitNumber; }
        public EmployerAddress(Nullable<ulong> AddressID, Nullable<ulong> EmployerID, string UnitNumber, string ComplexName) { this.addressid = AddressID; this.employerid = EmployerID; this.unitnumber = UnitNumber; this.complexname = ComplexName; }
        public EmployerAddress(Nullable<ulong> AddressID, Nullable<ulong> EmployerID, string UnitNumber, string ComplexName, string StreetNumber) { this.addressid = AddressID; this.employerid = EmployerID; this.unitnumber = UnitNumber; this.complexname = ComplexName; this.streetnumber = StreetNumber; }
        public EmployerAddress(Nullable<ulong> AddressID, Nullable<ulong> EmployerID, string UnitNumber, string ComplexName, string StreetNumber, string StreetName) { this.addressid = AddressID; this.employerid = EmployerID; this.unitnumber = UnitNumber; this.complexname = ComplexName; this.streetnumber = StreetNumber; this.streetname = StreetName; }
        public EmployerAddress(Nullable<ulong> AddressID, Nullable<ulong> EmployerID, string UnitNumber, string ComplexName, string StreetNumber, string StreetName, string Suburb) { this.addressid = AddressID; this.employerid = EmployerID; this.unitnumber = UnitNumber; this.complexname = ComplexName; this.streetnumber = StreetNumber; this.streetname = StreetName; this.suburb = Suburb; }
        public EmployerAddress(Nullable<ulong> AddressID, Nullable<ulong> EmployerID, string UnitNumber, string ComplexName, string StreetNumber, string StreetName, string Suburb, string City) { this.addressid = AddressID; this.employerid = EmployerID; this.unitnumber = UnitNumber; this.complexname = ComplexName; this.streetnumber = StreetNumber; this.streetname = StreetName; this.suburb = Suburb; this.city = City; }
        public EmployerAddress(Nullable<ulong> AddressID, Nullable<ulong> EmployerID, string UnitNumber, string ComplexName, string StreetNumber, string StreetName, string Suburb, string City, string PostalCode) { this.addressid = AddressID; this.employerid = EmployerID; this.unitnumber = UnitNumber; this.complexname = ComplexName; this.streetnumber = StreetNumber; this.streetname = StreetName; this.suburb = Suburb; this.city = City; this.postalcode = PostalCode; }
        #endregion
        #region Properties
        /// <summary>
        /// Properties for EmployerAddress Object
        /// </summary>
        public Nullable<ulong> AddressID
        {
            get
            {
                return this.addressid;
            }
            set
            {
                this.addressid = value;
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

        public string UnitNumber
        {
            get
            {
                return this.unitnumber;
            }
            set
            {
                this.unitnumber = value;
            }
        }

        public string ComplexName
        {
            get
            {
                return this.complexname;
            }
            set
            {
                this.complexname = value;
            }
        }

        public string StreetNumber
        {
            get
            {
                return this.streetnumber;
            }
            set
            {
                this.streetnumber = value;
            }
        }

        public string StreetName
        {
            get
            {
                return this.streetname;
            }
            set
            {
                this.streetname = value;
            }
        }

        public string Suburb
        {
            get
            {
                return this.suburb;
            }
            set
            {
                this.suburb = value;
            }
        }

        public string City
        {
            get
            {
                return this.city;
            }
            set
            {
                this.city = value;
            }
        }

        public string PostalCode
        {
            get
            {
                return this.postalcode;
            }
            set
            {
                this.postalcode = value;
            }
        }

        public OperationResult Result
        {
            get
            {
                return this.operationresult;
            }
        }
        public List<EmployerAddress> EmployerAddresses
        {
            get
            {
                return this.employeraddresses;
            }
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Updates requestcompleted without a lock. It reads the current delegate, builds the
        /// combined one, and swaps it in only if requestcompleted still holds what was read. If
        /// another thread changed requestcompleted in between, the loop retries with that newer
        /// value.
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
                    eventhandler = System.Threading.Interlocked.CompareExchange<UploadStringCompletedEventHandler>(ref requestcompleted, newhandler, contextvalue);
                } while (eventhandler != contextvalue);
            }
            // Uses the same compare-and-swap retry as add. Removing a handler that was never added
            // leaves requestcompleted unchanged.
            remove
            {
                UploadStringCompletedEventHandler eventhandler = requestcompleted;
                UploadStringCompletedEventHandler newhandler;
                UploadStringCompletedEventHandler contextvalue;

                do
                {
                    contextvalue = eventhandler;
                    newhandler = (UploadStringCompletedEventHandler)System.Delegate.Remove(contextvalue, value);
                    eventhandler = System.Threading.Interlocked.CompareExchange<UploadStringCompletedEventHandler>(ref requestcompleted, newhandler, contextvalue);
                } while (eventhandler != contextvalue);
            }
        }
        #endregion

        #region Local methods
        /// <summary>
        /// Select and get the list of Employer Addresses
        /// </summary>
        public void Select()
        {
            // Every call makes a new DataConnection with its own completion handler, so each reply
            // reaches the handler of the request that made it. dataconnection keeps only the
            // latest connection.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectEmployerAddressCompleted);
            this.dataconnection.RequestEmployerAddresses(this);
        }

        /// <summary>
        /// Saves the current Employer Address
        /// </summary>
        public void Save()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEmployerAddressCompleted);
            this.dataconnection.SaveEmployerAddresses(this);
        }
        
        /// <summary>
        /// Saves the passed List<> of Employer Address
        /// </summary>
        /// <param name="EmployerAddresses">List<> of Employer Addresses</param>
        public void Save(List<EmployerAddress> EmployerAddresses)
        {
            // The list overload still reports through this object's Result and RequestCompleted,
            // not through the items in the list.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEmployerAddressCompleted);
            this.dataconnection.SaveEmployerAddresses(EmployerAddresses);
        }

        /// <summary>
        /// Retrieve query from the processing requested for the Employer Address in the DataConnection class
        /// </summary>
        /// <param name="sender">original event sender object</param>
        /// <param name="e">event arguments of UploadStringCompleted</param>
        private void SelectEmployerAddressCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // On success the field is replaced with the newly parsed list. A list taken earlier
            // from EmployerAddresses keeps the old items.
            if (e.Error == null)
            {
                // set the Employer Address list returned from the DataConnection
                this.employeraddresses = Converter.ParseToEmployerAddress(e.Result);
                // notify the subscribers that the data is ready
                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
            else
            {
                // On failure EmployerAddresses stays as it was. Result gets zero counts, a null
                // InsertID and the error message in OperationState.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                // Subscribers are called with null event arguments in both branches, so they must
                // read Result or EmployerAddresses instead.
                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
        }
        
        /// <summary>
        /// Retrieve query from the processing requested to save the Employer Address in the DataConnection class
        /// </summary>
        /// <param name="sender">original event sender object</param>
        /// <param name="e">event arguments of UploadStringCompleted</param>
        private void SaveEmployerAddressCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // On success Result is replaced by the parsed service reply. A Result reference taken
            // before the call still shows the old values.
            if (e.Error == null)
            {
                // set the operation result object returned from the DataConnection
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                // notify the subscribers that the data is ready
                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
        }

        /// <summary>
        /// Delete the single Employer object's Employer Address
        /// </summary>
        public void Delete()
        {
            // Delete follows the same pattern as Save: a new connection per call, and the outcome
            // is reported only through Result and RequestCompleted.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteEmployerAddressCompleted);
            this.dataconnection.DeleteEmployerAddresses(this);
        }

        /// <summary>
        /// Delete the passed List<> of Employer Addresses
        /// </summary>
        /// <param name="EmployerAddresses">List<> of Employer Addresses</param>
        public void Delete(List<EmployerAddress> EmployerAddresses)
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteEmployerAddressCompleted);
            this.dataconnection.DeleteEmployerAddresses(EmployerAddresses);
        }

        /// <summary>
        /// Retrieve query from the processing requested from the Employer Address to be deleted in the DataConnection class
        /// </summary>
        /// <param name="sender">original event sender object</param>
        /// <param name="e">event arguments of UploadStringCompleted</param>
        private void DeleteEmployerAddressCompleted(object sender, UploadStringCompletedEventArgs e)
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
            // The record is STX, then the nine fields separated by Unit Separator (0x1F), then
            // ETX. Fields are identified only by position, so changing the order changes what sits
            // at each place. A null ID appends nothing and leaves its field empty. For example,
            // AddressID 7, EmployerID null, UnitNumber "3" and the rest empty give STX 7 US US 3
            // US US US US US US ETX.
            StringBuilder format = new StringBuilder();
            format.Append('\u0002');
            format.Append(this.AddressID);
            format.Append('\u001F');
            format.Append(this.EmployerID);
            format.Append('\u001F');
            format.Append(this.UnitNumber);
            format.Append('\u001F');
            format.Append(this.ComplexName);
            format.Append('\u001F');
            format.Append(this.StreetNumber);
            format.Append('\u001F');
            format.Append(this.StreetName);
            format.Append('\u001F');
            format.Append(this.Suburb);
            format.Append('\u001F');
            format.Append(this.City);
            format.Append('\u001F');
            format.Append(this.PostalCode);
            format.Append('\u0003');
            return format.ToString();
        }
        #endregion
    }
}
