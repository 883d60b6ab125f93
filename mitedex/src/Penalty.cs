/*
 * Holds one penalty's ID and description and sends its own load, save and delete requests to the
 * service, each through a new DataConnection. Every public action attaches a completion handler
 * first and then starts the request. When the reply arrives, the handler stores it (parsed records
 * in Penalties, or an operation result or error in Result) before raising RequestCompleted. The
 * event carries null arguments, so listeners read the outcome from this object after the event
 * fires.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Threading;

namespace mitedex
{
    /// <summary>
    /// Penalty record that runs its own load, save and delete requests and raises RequestCompleted
    /// when one finishes. Results land in Result (save/delete, or any error) and Penalties (load).
    /// </summary>
    public class Penalty
    {
        // Fields
        private ulong? penaltyid = null;
        private string description = "";
        /// <summary>
        /// Replaced on each save or delete reply and on any failed request. A successful load does
        /// not touch it.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Replaced as a whole by a successful load, so lists obtained earlier from Penalties are
        /// not updated.
        /// </summary>
        private List<Penalty> penalties = new List<Penalty>();
        /// <summary>
        /// Reassigned by each action, so it refers only to the connection of the most recent
        /// request.
        /// </summary>
        private DataConnection dataconnection;
        private UploadStringCompletedEventHandler requestcompleted;

        // Properties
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
        public List<Penalty> Penalties
        {
            get { return penalties; }
        }

        // Public
        public Penalty() { }
        public Penalty(ulong? PenaltyID)
        {
            this.penaltyid = PenaltyID;
        }
        public Penalty(ulong? PenaltyID, string Description)
        {
            this.penaltyid = PenaltyID;
            this.description = Description;
        }

        /// <summary>
        /// Thread-safe without a lock: the combined or reduced delegate is written back with
        /// CompareExchange only if nobody changed the field since it was read. Otherwise the loop
        /// tries again with the current value.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted
        {
            add
            {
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

        public void Select()
        {
            dataconnection = new DataConnection();
            // Subscribing before the request starts keeps a reply that completes quickly from
            // going unhandled.
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectPenaltyCompleted);
            dataconnection.RequestPenalties(this);
        }

        public void Save()
        {
            dataconnection = new DataConnection();
            // Save and Delete both expect an operation result back, hence the shared
            // ResultPenaltyCompleted handler.
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(ResultPenaltyCompleted);
            dataconnection.SavePenalties(this);
        }

        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(ResultPenaltyCompleted);
            dataconnection.DeletePenalties(this);
        }

        private void SelectPenaltyCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                penalties = Converter.ParseToPenalty(e.Result);
                // Listeners get null event arguments and must read Penalties. Result is left
                // unchanged here and may still hold an earlier outcome.
                if (requestcompleted != null) requestcompleted(sender, null);
            }
            else
            {
                // A failed load keeps the old Penalties list; the exception's message is placed in
                // a new Result instead.
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (requestcompleted != null) requestcompleted(sender, null);
            }
        }
        private void ResultPenaltyCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (requestcompleted != null) requestcompleted(sender, null);
            }
            else
            {
                // A new Result replaces the old one, so after a failed save or delete only the
                // error's message is left to read.
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (requestcompleted != null) requestcompleted(sender, null);
            }
        }

        /// <summary>
        /// Builds one record framed by char 02 and char 03, with char 31 between fields, in the
        /// order Converter.ParseToPenalty reads them. A null ID is written as an empty field.
        /// </summary>
        public override string ToString()
        {
            StringBuilder format = new StringBuilder();
            format.Append('\u0002');
            // For PenaltyID 12 and Description "Warning" this yields char 02, "12", char 31,
            // "Warning", char 03.
            format.Append(this.PenaltyID);
            format.Append('\u001F');
            format.Append(this.Description);
            format.Append('\u0003');
            return format.ToString();
        }
    }
}
