/*
 * Represents one offence record (ID, category, penalty, description) and runs asynchronous select,
 * save and delete requests for offences through a DataConnection. Each request method creates a
 * new DataConnection, attaches one completion handler and starts the request. When the reply
 * arrives, the handler stores the parsed list in Offences, or the parsed outcome or an error-only
 * OperationResult in Result. It then raises RequestCompleted. Callers subscribe to
 * RequestCompleted first, then call Select, Save or Delete, and read Result or Offences on the
 * same object once notified.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Threading;

namespace mitedex
{
    public class Offence
    {
        // Fields
        private ulong? offenceid = null;
        /// <summary>
        /// The IDs are nullable, and null means unset; ToString writes nothing for a null ID but
        /// keeps its delimiter.
        /// </summary>
        private ulong? categoryid = null;
        private ulong? penaltyid = null;
        private string description = "";
        /// <summary>
        /// Replaced rather than mutated by each completed save or delete and by every failed
        /// request; a successful Select leaves it as it was.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Only a successful Select sets this, and it replaces the whole list.
        /// </summary>
        private List<Offence> offences = new List<Offence>();
        /// <summary>
        /// Holds only the most recent connection, because every request method overwrites it with a
        /// new one.
        /// </summary>
        private DataConnection dataconnection;
        /// <summary>
        /// Callers cannot reach the empty delegate, so no remove can bring this down to null.
        /// </summary>
        private UploadStringCompletedEventHandler requestcompleted = delegate { };

        // Properties
        public ulong? OffenceID
        {
            get { return offenceid; }
            set { offenceid = value; }
        }
        public ulong? CategoryID
        {
            get { return categoryid; }
            set { categoryid = value; }
        }
        public ulong? PenaltyID
        {
            get { return penaltyid; }
            set { penaltyid = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public OperationResult Result
        {
            get { return operationresult; }
        }
        public List<Offence> Offences
        {
            get { return offences; }
        }
        
        // Public
        public Offence() { }

        /// <summary>
        /// Each overload fills the leading fields in order; the rest keep their defaults, which are
        /// null IDs and an empty description.
        /// </summary>
        public Offence(ulong? OffenceID)
        {
            this.offenceid = OffenceID;
        }
        public Offence(ulong? OffenceID, ulong? CategoryID)
        {
            this.offenceid = OffenceID;
            this.categoryid = CategoryID;
        }
        public Offence(ulong? OffenceID, ulong? CategoryID, ulong? PenaltyID)
        {
            this.offenceid = OffenceID;
            this.categoryid = CategoryID;
            this.penaltyid = PenaltyID;
        }
        public Offence(ulong? OffenceID, ulong? CategoryID, ulong? PenaltyID, string Description)
        {
            this.offenceid = OffenceID;
            this.categoryid = CategoryID;
            this.penaltyid = PenaltyID;
            this.description = Description;
        }

        public event UploadStringCompletedEventHandler RequestCompleted
        {
            add
            {
                // Lock-free add: if another thread replaced requestcompleted between the read and
                // the swap, CompareExchange returns that newer list and the loop merges again. No
                // handler is lost.
                UploadStringCompletedEventHandler eh = requestcompleted;
                UploadStringCompletedEventHandler eh_prev;

                do
                {
                    eh_prev = eh;
                    UploadStringCompletedEventHandler eh_new = (UploadStringCompletedEventHandler)Delegate.Combine(eh_prev, value);

                    eh = Interlocked.CompareExchange(ref requestcompleted, eh_new, eh_prev);
                }
                while (eh != eh_prev);
            }
            // Mirrors add, using Delegate.Remove instead; removing a handler that was never added
            // leaves the list unchanged, and the loop ends after one swap.
            remove
            {
                UploadStringCompletedEventHandler eh = requestcompleted;
                UploadStringCompletedEventHandler eh_prev;

                do
                {
                    eh_prev = eh;
                    UploadStringCompletedEventHandler eh_new = (UploadStringCompletedEventHandler)Delegate.Remove(eh_prev, value);

                    eh = Interlocked.CompareExchange(ref requestcompleted, eh_new, eh_prev);
                }
                while (eh != eh_prev);
            }
        }

        /// <summary>
        /// Sends this object to RequestOffences; SelectOffenceCompleted parses the reply into
        /// Offences, not into Result.
        /// </summary>
        public void Select()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectOffenceCompleted);
            dataconnection.RequestOffences(this);
        }

        public void Save()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveOffenceCompleted);
            dataconnection.SaveOffences(this);
        }
        /// <summary>
        /// Saves the list passed in, not this object's Offences; the combined outcome lands in this
        /// object's Result.
        /// </summary>
        public void Save(List<Offence> Offences)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveOffenceCompleted);
            dataconnection.SaveOffences(Offences);
        }

        private void SelectOffenceCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                offences = Converter.ParseToOffence(e.Result);
                // requestcompleted always holds at least an empty handler, so it is safe to invoke
                // when no RequestCompleted handler is attached. Handlers receive null event args, so they
                // read Result or Offences instead.
                requestcompleted(sender, null);
            }
            else
            {
                // The zeroed result carries only the error message, and Offences keeps whatever an
                // earlier Select left there.
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                requestcompleted(sender, null);
            }
        }
        private void SaveOffenceCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // A successful save overwrites Result with the parsed reply, which handlers read
                // because the event args passed to them are null.
                operationresult = Converter.ParseToOperationResult(e.Result);
                requestcompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                requestcompleted(sender, null);
            }
        }

        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteOffenceCompleted);
            dataconnection.DeleteOffences(this);
        }
        public void Delete(List<Offence> Offences)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteOffenceCompleted);
            dataconnection.DeleteOffences(Offences);
        }
        /// <summary>
        /// Handles delete replies the same way SaveOffenceCompleted handles save replies, so only
        /// Result changes.
        /// </summary>
        private void DeleteOffenceCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                operationresult = Converter.ParseToOperationResult(e.Result);
                requestcompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                requestcompleted(sender, null);
            }
        }

        /// <summary>
        /// Frames the four fields between Converter.Start and Converter.End. For example, IDs 5, 2
        /// and null with description "Speeding" give Start, "5", Delimiter, "2", Delimiter,
        /// Delimiter, "Speeding", End, because appending a null ID adds nothing.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(Converter.Start);
            sb.Append(this.OffenceID);
            sb.Append(Converter.Delimiter);
            sb.Append(this.CategoryID);
            sb.Append(Converter.Delimiter);
            sb.Append(this.PenaltyID);
            sb.Append(Converter.Delimiter);
            sb.Append(this.Description);
            sb.Append(Converter.End);

            return (sb.ToString());
        }
    }
}
