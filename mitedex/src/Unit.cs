/*
 * Holds one unit record, with identifiers, date strings, a description, a decimal amount, a
 * one-character type, a reference and a date range, and runs select, save and delete requests for
 * it. Each request creates a new DataConnection and subscribes one private completion handler
 * before making the call. The handler puts parsed rows into Units or a parsed OperationResult into
 * Result, or just the error message on failure, and then raises RequestCompleted with null args.
 * Callers therefore read the outcome from the properties once the event fires. ToString writes the
 * nine fields as one control-character-framed record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;  
using System.Net;

namespace mitedex
{
	public class Unit
	{
		private Nullable<ulong> unitid = null;
		private Nullable<ulong> employerid = null;
		/// <summary>
		/// Dates are held as strings and passed on unparsed; a null date appends nothing in
		/// ToString, whereas description and reference start empty.
		/// </summary>
		private String unitdate = null;
		private String description = "";
		private Nullable<decimal> amount = null;
		private Nullable<char> unittype = null;
		private String reference = "";
		/// <summary>
		/// The from/to pair travels with the record to the connection and into ToString; nothing
		/// here checks that from precedes to.
		/// </summary>
		private String unitdatefrom = null;
		private String unitdateto = null;
		private OperationResult operationresult = new OperationResult();
		/// <summary>
		/// Replaced by each successful select reply; a failed select leaves the previous list.
		/// </summary>
		private List<Unit> units = new List<Unit>();
        private DataConnection dataconnection;
        
        public Nullable<UInt64> UnitID { get { return unitid; } set { unitid = value; } }
		public Nullable<UInt64> EmployerID { get { return employerid; } set { employerid = value; } }
        public String UnitDate { get { return unitdate; } set { unitdate = value; } }
		public String Description { get { return description; } set { description = value; } }
		public Nullable<decimal> Amount { get { return amount; } set { amount = value; } }
        public Nullable<char> UnitType { get { return unittype; } set { unittype = value; } }
		public String Reference { get { return reference; } set { reference = value; } }
		public String UnitDateFrom { get { return unitdatefrom; } set { unitdatefrom = value; } }
        public String UnitDateTo { get { return unitdateto; } set { unitdateto = value; } }
        public OperationResult Result { get { return operationresult; } }
        public List<Unit> Units { get { return units; } }

		public Unit() { }
		/// <summary>
		/// Each overload sets a leading run of fields in declaration order; later fields keep their
		/// null or empty defaults.
		/// </summary>
		public Unit(Nullable<ulong> UnitID)
		{
			this.unitid = UnitID;
		}
		public Unit(Nullable<ulong> UnitID, Nullable<ulong> EmployerID)
		{
			this.unitid = UnitID;
			this.employerid = EmployerID;
		}
		public Unit(Nullable<ulong> UnitID, Nullable<ulong> EmployerID, String UnitDate)
		{
			this.unitid = UnitID;
			this.employerid = EmployerID;
			this.unitdate = UnitDate;
		}
		public Unit(Nullable<ulong> UnitID, Nullable<ulong> EmployerID, String UnitDate, String Description)
		{
			this.unitid = UnitID;
			this.employerid = EmployerID;
			this.unitdate = UnitDate;
			this.description = Description;
		}
		public Unit(Nullable<ulong> UnitID, Nullable<ulong> EmployerID, String UnitDate, String Description, Nullable<decimal> Amount)
		{
			this.unitid = UnitID;
			this.employerid = EmployerID;
			this.unitdate = UnitDate;
			this.description = Description;
			this.amount = Amount;
		}
		public Unit(Nullable<ulong> UnitID, Nullable<ulong> EmployerID, String UnitDate, String Description, Nullable<decimal> Amount, Nullable<char> UnitType)
		{
			this.unitid = UnitID;
			this.employerid = EmployerID;
			this.unitdate = UnitDate;
			this.description = Description;
			this.amount = Amount;
			this.unittype = UnitType;
		}
		public Unit(Nullable<ulong> UnitID, Nullable<ulong> EmployerID, String UnitDate, String Description, Nullable<decimal> Amount, Nullable<char> UnitType, String Reference)
		{
			this.unitid = UnitID;
			this.employerid = EmployerID;
			this.unitdate = UnitDate;
			this.description = Description;
			this.amount = Amount;
			this.unittype = UnitType;
			this.reference = Reference;
		}
		public Unit(Nullable<ulong> UnitID, Nullable<ulong> EmployerID, String UnitDate, String Description, Nullable<decimal> Amount, Nullable<char> UnitType, String Reference, String UnitDateFrom)
		{
			this.unitid = UnitID;
			this.employerid = EmployerID;
			this.unitdate = UnitDate;
			this.description = Description;
			this.amount = Amount;
			this.unittype = UnitType;
			this.reference = Reference;
			this.unitdatefrom = UnitDateFrom;
		}
		public Unit(Nullable<ulong> UnitID, Nullable<ulong> EmployerID, String UnitDate, String Description, Nullable<decimal> Amount, Nullable<char> UnitType, String Reference, String UnitDateFrom, String UnitDateTo)
		{
			this.unitid = UnitID;
			this.employerid = EmployerID;
			this.unitdate = UnitDate;
			this.description = Description;
			this.amount = Amount;
			this.unittype = UnitType;
			this.reference = Reference;
			this.unitdatefrom = UnitDateFrom;
			this.unitdateto = UnitDateTo;
		}

        private UploadStringCompletedEventHandler RequestCompletedEvent;
        /// <summary>
        /// Subscription uses a compare-and-swap retry loop: the combined delegate is stored only if
        /// the field is unchanged since it was read, otherwise the loop retries with the value
        /// another thread just stored.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted
        {
            add
            {
                UploadStringCompletedEventHandler handler = this.RequestCompletedEvent;
                UploadStringCompletedEventHandler handler1;
                do
                {
                    handler1 = handler;
                    UploadStringCompletedEventHandler handler2 = (UploadStringCompletedEventHandler)Delegate.Combine(handler1, value);
                    handler = System.Threading.Interlocked.CompareExchange<UploadStringCompletedEventHandler>(ref RequestCompletedEvent, handler2 , handler1);
                }
                while (handler != handler1);
            }
            remove
            {
                UploadStringCompletedEventHandler handler = this.RequestCompletedEvent;
                UploadStringCompletedEventHandler handler1;
                do
                {
                    handler1 = handler;
                    UploadStringCompletedEventHandler handler2 = (UploadStringCompletedEventHandler)Delegate.Remove(handler1, value);
                    // Removing a handler that is not subscribed leaves the delegate unchanged and
                    // ends the loop after one pass.
                    handler = System.Threading.Interlocked.CompareExchange<UploadStringCompletedEventHandler>(ref RequestCompletedEvent, handler2, handler1);
                }
                while (handler != handler1);
            }
        }

        public void Select()
        {
            // A fresh connection per call means overlapping selects each keep this object's
            // handler, and the later reply overwrites Units.
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectUnitCompleted);
            dataconnection.RequestUnits(this);
        }

        public void Save()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveUnitCompleted);
            dataconnection.SaveUnits(this);
        }
        public void Save(List<Unit> Units)
        {
            // An empty list sends no request and raises no event, so a caller waiting on
            // RequestCompleted would wait indefinitely; a non-empty list goes out in one call.
            if (Units.Count > 0)
            {
                dataconnection = new DataConnection();
                dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveUnitCompleted);
                dataconnection.SaveUnits(Units);
            }
        }

        /// <summary>
        /// Unlike the advertisement handlers, e is not checked for null, so e must always be
        /// supplied.
        /// </summary>
        private void SelectUnitCompleted(Object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                units = Converter.ParseToUnit(e.Result);
                if (RequestCompletedEvent != null) RequestCompletedEvent(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompletedEvent != null) RequestCompletedEvent(sender, null);
            }
        }
        
        /// <summary>
        /// Save replies are parsed into Result; the Units list is left untouched by a save.
        /// </summary>
        private void SaveUnitCompleted(Object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompletedEvent != null) RequestCompletedEvent(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompletedEvent != null) RequestCompletedEvent(sender, null);
            }
        }
         
        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteUnitCompleted);
            dataconnection.DeleteUnits(this);
        }

        /// <summary>
        /// There is no empty-list check here, unlike Save(List), so an empty list still goes to the
        /// connection.
        /// </summary>
        public void Delete(List<Unit> Units)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteUnitCompleted);
            dataconnection.DeleteUnits(Units);
        }

        /// <summary>
        /// Both outcomes raise RequestCompleted; on error Result holds only the message, with the
        /// numeric fields passed as zero.
        /// </summary>
        private void DeleteUnitCompleted(Object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompletedEvent != null) RequestCompletedEvent(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompletedEvent != null) RequestCompletedEvent(sender, null);
            }
        }

        /// <summary>
        /// The record is STX, nine fields joined by U+001F, then ETX. A null amount or type appends
        /// nothing. The amount uses the current culture, so 12.5m is written as "12.5", or "12,5"
        /// under a culture that uses a decimal comma.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('\u0002');
            sb.Append(this.UnitID);
            sb.Append('\u001f');
            sb.Append(this.EmployerID);
            sb.Append('\u001f');
            sb.Append(this.UnitDate);
            sb.Append('\u001f');
            sb.Append(this.Description);
            sb.Append('\u001f');
            sb.Append(this.Amount);
            sb.Append('\u001f');
            sb.Append(this.UnitType);
            sb.Append('\u001f');
            sb.Append(this.Reference);
            sb.Append('\u001f');
            sb.Append(this.UnitDateFrom);
            sb.Append('\u001f');
            sb.Append(this.UnitDateTo);
            sb.Append('\u0003');
            return sb.ToString();
        }
	}
}
