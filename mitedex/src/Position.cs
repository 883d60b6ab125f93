/*
 * Holds one position, meaning its ID, the ID of the employer it belongs to and its name, and runs
 * its own load, save and delete requests. Each request uses a new DataConnection, attaches the
 * matching completion handler, and only then starts. On completion the handler parses the reply
 * through Converter into Positions (load) or Result (save, delete or any error), then raises
 * RequestCompleted with null arguments. Callers subscribe to the event before starting a request
 * and read the stored outcome from this object when it fires.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Threading;

namespace mitedex
{
    /// <summary>
    /// Position record that runs its own load, save and delete requests and raises RequestCompleted
    /// when one finishes. Results land in Result (save/delete, or any error) and Positions (load).
    /// </summary>
    public class Position
    {
        // Fields
        private ulong? positionid = null;
        /// <summary>
        /// Written as the second field of the record, between PositionID and PositionName.
        /// </summary>
        private ulong? employerid = null;
        private string positionname = "";
        /// <summary>
        /// Replaced after each save or delete and after any failed request. A successful load keeps
        /// the previous value.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// A load assigns a new list instead of filling this one, so earlier references to
        /// Positions keep the old records.
        /// </summary>
        private List<Position> positions = new List<Position>();
        /// <summary>
        /// Holds only the latest request's connection, since each action overwrites it.
        /// </summary>
        private DataConnection dataconnection;
        private UploadStringCompletedEventHandler requestcompleted;

        // Properties
        public ulong? PositionID
        {
            get { return positionid; }
            set { positionid = value; }
        }
        public ulong? EmployerID
        {
            get { return employerid; }
            set { employerid = value; }
        }
        public string PositionName
        {
            get { return positionname; }
            set { positionname = value; }
        }
        public OperationResult Result
        {
            get { return operationresult; }
        }
        public List<Position> Positions
        {
            get { return positions; }
        }

        // Public
        public Position() { }
        public Position(ulong? PositionID)
        {
            this.positionid = PositionID;
        }
        /// <summary>
        /// The name stays "" unless the three-argument constructor or the PositionName setter gives
        /// one.
        /// </summary>
        public Position(ulong? PositionID, ulong? EmployerID)
        {
            this.positionid = PositionID;
            this.employerid = EmployerID;
        }
        public Position(ulong? PositionID, ulong? EmployerID, string PositionName)
        {
            this.positionid = PositionID;
            this.employerid = EmployerID;
            this.positionname = PositionName;
        }

        /// <summary>
        /// Add and remove run a compare-and-swap loop: the new delegate is stored only if the field
        /// still equals the value read. A concurrent change makes the loop retry with the fresh
        /// value, so concurrent subscriptions are not lost.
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
            // Attaching the handler first keeps a reply that finishes before this method returns
            // from being missed.
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectPositionCompleted);
            dataconnection.RequestPositions(this);
        }

        public void Save()
        {
            dataconnection = new DataConnection();
            // Save and Delete share ResultPositionCompleted because both replies are operation
            // results.
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(ResultPositionCompleted);
            dataconnection.SavePositions(this);
        }

        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(ResultPositionCompleted);
            dataconnection.DeletePositions(this);
        }

        private void SelectPositionCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                positions = Converter.ParseToPosition(e.Result);
                // Arguments are null, so listeners read Positions. Result is not updated on a
                // successful load.
                if (requestcompleted != null) requestcompleted(sender, null);
            }
            else
            {
                // Positions keeps whatever it held before, and Result now carries the exception's
                // message.
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (requestcompleted != null) requestcompleted(sender, null);
            }
        }
        private void ResultPositionCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (requestcompleted != null) requestcompleted(sender, null);
            }
            else
            {
                // The earlier Result is replaced, so only this error's message remains for
                // listeners.
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (requestcompleted != null) requestcompleted(sender, null);
            }
        }

        /// <summary>
        /// Builds one record framed by char 02 and char 03, with char 31 between fields, in the
        /// order Converter.ParseToPosition reads them. A null ID is written as an empty field.
        /// </summary>
        public override string ToString()
        {
            StringBuilder format = new StringBuilder();
            format.Append('\u0002');
            format.Append(this.PositionID);
            format.Append('\u001F');
            // A null EmployerID also becomes an empty field. For PositionID 3, no employer and
            // name "Clerk" the record is char 02, "3", char 31, char 31, "Clerk", char 03.
            format.Append(this.EmployerID);
            format.Append('\u001F');
            format.Append(this.PositionName);
            format.Append('\u0003');
            return format.ToString();
        }
    }
}
