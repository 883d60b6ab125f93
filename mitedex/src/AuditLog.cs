/*
 * Holds one audit record (an ID, a link type, a link ID and entry text) and fetches a list of such
 * records asynchronously. Select hands this instance to a new DataConnection and subscribes
 * SelectAuditLogCompleted to it. When the reply arrives, that handler either parses it into
 * AuditLogs or stores the error message in Result, and then raises RequestCompleted. Callers
 * should subscribe to RequestCompleted before calling Select, and read AuditLogs or Result inside
 * their handler. ToString turns the four fields into one delimited record.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Text;

namespace mitedex
{
    public class AuditLog
    {
        private ulong? auditid = null;
        private ulong? linktype = null;
        private ulong? linkid = null;
        /// <summary>
        /// Starts as an empty string rather than null, so ToString writes an empty Entries field
        /// until it is set.
        /// </summary>
        private string entries = "";
        /// <summary>
        /// Keeps its default value until a failed request replaces it; a successful request leaves
        /// it unchanged.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Starts empty so it can be read before any reply arrives; each successful reply replaces
        /// the whole list.
        /// </summary>
        private List<AuditLog> auditlogs = new List<AuditLog>();

        /// <summary>
        /// Holds the connection created by the latest Select call.
        /// </summary>
        private DataConnection dataconnection = null;

        public AuditLog()
        { }

        public AuditLog(ulong? AuditID)
        {
            this.auditid = AuditID;
        }

        public AuditLog(ulong? AuditID, ulong? LinkType)
        {
            this.auditid = AuditID;
            this.linktype = LinkType;
        }

        public AuditLog(ulong? AuditID, ulong? LinkType, ulong? LinkID)
        {
            this.auditid = AuditID;
            this.linktype = LinkType;
            this.linkid = LinkID;
        }

        public AuditLog(ulong? AuditID, ulong? LinkType, ulong? LinkID, string Entries)
        {
            this.auditid = AuditID;
            this.linktype = LinkType;
            this.linkid = LinkID;
            this.entries = Entries;
        }

        public ulong? AuditID
        {
            get
            {
                return this.auditid;
            }

            set
            {
                this.auditid = value;
            }
        }

        public ulong? LinkType
        {
            get
            {
                return this.linktype;
            }

            set
            {
                this.linktype = value;
            }
        }

        public ulong? LinkID
        {
            get
            {
                return this.linkid;
            }

            set
            {
                this.linkid = value;
            }
        }

        public string Entries
        {
            get
            {
                return this.entries;
            }

            set
            {
                this.entries = value;
            }
        }

        public OperationResult Result
        {
            get
            {
                return this.operationresult;
            }
        }

        public List<AuditLog> AuditLogs
        {
            get
            {
                return this.auditlogs;
            }
        }

        /// <summary>
        /// Backing delegate for RequestCompleted; it is null while no handler is subscribed.
        /// </summary>
        private UploadStringCompletedEventHandler requestcompleted;

        /// <summary>
        /// Add and remove are lock-free. Delegates are immutable, so each pass builds a new
        /// combined delegate, and CompareExchange stores it only if requestcompleted still holds
        /// the value read. If another thread changed requestcompleted in between, the loop retries
        /// with the newer value.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted
        {
            add
            {
                UploadStringCompletedEventHandler previous;
                UploadStringCompletedEventHandler current = this.requestcompleted;
                do
                {
                    previous = current;
                    UploadStringCompletedEventHandler combined = (UploadStringCompletedEventHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.requestcompleted, combined, previous);
                } while (current != previous);
            }

            remove
            {
                UploadStringCompletedEventHandler previous;
                UploadStringCompletedEventHandler current = this.requestcompleted;
                do
                {
                    previous = current;
                    UploadStringCompletedEventHandler combined = (UploadStringCompletedEventHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.requestcompleted, combined, previous);
                } while (current != previous);
            }
        }

        /// <summary>
        /// Each call builds a new connection and subscribes to it, so replies to earlier calls
        /// still reach SelectAuditLogCompleted through their own connections.
        /// </summary>
        public void Select()
        {
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(this.SelectAuditLogCompleted);
            this.dataconnection.RequestAuditLogs(this);
        }

        /// <summary>
        /// Both branches raise RequestCompleted with null event args, so handlers must read
        /// AuditLogs or Result rather than the args. The sender is passed through from the
        /// connection's event.
        /// </summary>
        private void SelectAuditLogCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                auditlogs = Converter.ParseToAuditLog(e.Result);

                //fire off a request completed event so that the parsed AuditLogs are available in AuditLog.AuditLogs:
                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
            else
            {
                // On failure AuditLogs keeps its previous contents; only Result carries the error
                // message.
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.requestcompleted != null) this.requestcompleted(sender, null);
            }
        }

        /// <summary>
        /// Example: AuditID 5, LinkType null, LinkID 9 and Entries "x" give char 2, "5", char 31,
        /// char 31, "9", char 31, "x", char 3. A null value appends nothing, so its field is empty
        /// but its separators remain.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // The character with code 2 opens the record, code 31 separates the four fields, and
            // code 3 closes it.
            sb.Append(Convert.ToChar(02));
            sb.Append(this.AuditID);
            sb.Append(Convert.ToChar(31));
            sb.Append(this.LinkType);
            sb.Append(Convert.ToChar(31));
            sb.Append(this.LinkID);
            sb.Append(Convert.ToChar(31));
            sb.Append(this.Entries);
            sb.Append(Convert.ToChar(03));

            return sb.ToString();
        }
    }
}
