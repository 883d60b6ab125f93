/*
 * Holds one link between an enquiry and a contravention, and moves such links to and from the data
 * layer. Select, Save and Delete each create a new DataConnection, attach the matching completion
 * handler, and pass either this instance or a given list. Each handler stores the parsed reply in
 * EnquiryContraventionLinks or Result and then raises RequestCompleted. ToString packs the ten
 * data fields into one framed record.
 */
using System;
using System.Text;
using System.Net;
using System.Collections.Generic;

namespace mitedex
{
    /// <summary>
    /// Each instance is both a record and a request object. Replies to overlapping calls on one
    /// instance write to the same fields and raise the same event.
    /// </summary>
    public class EnquiryContraventionLink
    {
        /******************************************
         * Constructor(s)
         ******************************************/

        public EnquiryContraventionLink()
        {
        }

        /// <summary>
        /// Each constructor below adds one parameter to the one before, in this order: LinkID,
        /// EnquiryID, ContraventionID, Phase, Details, LinkDate, LinkDateFrom, LinkDateTo,
        /// EnquiryCollection, ContraventionCollection. Fields not passed keep their initializers,
        /// because initializers run before the constructor body.
        /// </summary>
        public EnquiryContraventionLink(ulong? LinkID)
        {
            this.linkid = LinkID;
        }

        public EnquiryContraventionLink(ulong? LinkID, ulong? EnquiryID)
        {
            this.linkid = LinkID;
            this.enquiryid = EnquiryID;
        }

        public EnquiryContraventionLink(ulong? LinkID, ulong? EnquiryID, ulong? ContraventionID)
        {
            this.linkid = LinkID;
            this.enquiryid = EnquiryID;
            this.contraventionid = ContraventionID;
        }

        public EnquiryContraventionLink(ulong? LinkID, ulong? EnquiryID, ulong? ContraventionID, char? Phase)
        {
            this.linkid = LinkID;
            this.enquiryid = EnquiryID;
            this.contraventionid = ContraventionID;
            this.phase = Phase;
        }

        /// <summary>
        /// Passing null for Details replaces the empty-string default with null; ToString prints
        /// either one as nothing.
        /// </summary>
        public EnquiryContraventionLink(ulong? LinkID, ulong? EnquiryID, ulong? ContraventionID, char? Phase, string Details)
        {
            this.linkid = LinkID;
            this.enquiryid = EnquiryID;
            this.contraventionid = ContraventionID;
            this.phase = Phase;
            this.details = Details;
        }

        public EnquiryContraventionLink(ulong? LinkID, ulong? EnquiryID, ulong? ContraventionID, char? Phase, string Details, string LinkDate)
        {
            this.linkid = LinkID;
            this.enquiryid = EnquiryID;
            this.contraventionid = ContraventionID;
            this.phase = Phase;
            this.details = Details;
            this.linkdate = LinkDate;
        }

        public EnquiryContraventionLink(ulong? LinkID, ulong? EnquiryID, ulong? ContraventionID, char? Phase, string Details, string LinkDate, string LinkDateFrom)
        {
            this.linkid = LinkID;
            this.enquiryid = EnquiryID;
            this.contraventionid = ContraventionID;
            this.phase = Phase;
            this.details = Details;
            this.linkdate = LinkDate;
            this.linkdatefrom = LinkDateFrom;
        }

        public EnquiryContraventionLink(ulong? LinkID, ulong? EnquiryID, ulong? ContraventionID, char? Phase, string Details, string LinkDate, string LinkDateFrom, string LinkDateTo)
        {
            this.linkid = LinkID;
            this.enquiryid = EnquiryID;
            this.contraventionid = ContraventionID;
            this.phase = Phase;
            this.details = Details;
            this.linkdate = LinkDate;
            this.linkdatefrom = LinkDateFrom;
            this.linkdateto = LinkDateTo;
        }

        public EnquiryContraventionLink(ulong? LinkID, ulong? EnquiryID, ulong? ContraventionID, char? Phase, string Details, string LinkDate, string LinkDateFrom, string LinkDateTo, string EnquiryCollection)
        {
            this.linkid = LinkID;
            this.enquiryid = EnquiryID;
            this.contraventionid = ContraventionID;
            this.phase = Phase;
            this.details = Details;
            this.linkdate = LinkDate;
            this.linkdatefrom = LinkDateFrom;
            this.linkdateto = LinkDateTo;
            this.enquirycollection = EnquiryCollection;
        }

        public EnquiryContraventionLink(ulong? LinkID, ulong? EnquiryID, ulong? ContraventionID, char? Phase, string Details, string LinkDate, string LinkDateFrom, string LinkDateTo, string EnquiryCollection, string ContraventionCollection)
        {
            this.linkid = LinkID;
            this.enquiryid = EnquiryID;
            this.contraventionid = ContraventionID;
            this.phase = Phase;
            this.details = Details;
            this.linkdate = LinkDate;
            this.linkdatefrom = LinkDateFrom;
            this.linkdateto = LinkDateTo;
            this.enquirycollection = EnquiryCollection;
            this.contraventioncollection = ContraventionCollection;
        }
        
        /******************************************
         * Field Variables
         ******************************************/        
        
        private ulong? linkid = null;
        private ulong? enquiryid = null;
        private ulong? contraventionid = null;
        private char? phase = null;
        /// <summary>
        /// The only data field whose default is not null.
        /// </summary>
        private string details = "";
        private string linkdate = null;
        private string linkdatefrom = null;
        private string linkdateto = null;
        private string enquirycollection = null;
        private string contraventioncollection = null;
        /// <summary>
        /// Replaced on every Select, Save or Delete. A connection from an earlier call still
        /// reports to this instance through its own handler.
        /// </summary>
        private DataConnection dataconnection = null;
        /// <summary>
        /// Replaced by Save and Delete replies and by any error; a successful Select leaves it
        /// unchanged.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Filled only by Select, with a new list per reply, so a list read earlier keeps the older
        /// rows.
        /// </summary>
        private List<EnquiryContraventionLink> enquirycontraventionlinks = new List<EnquiryContraventionLink>();

        /******************************************
         * Properties
         ******************************************/
        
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

        public ulong? EnquiryID
        {
            get
            {
                return this.enquiryid;
            }
            set
            {
                this.enquiryid = value;
            }
        }

        public ulong? ContraventionID
        {
            get
            {
                return this.contraventionid;
            }
            set
            {
                this.contraventionid = value;
            }
        }

        public char? Phase
        {
            get
            {
                return this.phase;
            }
            set
            {
                this.phase = value;
            }
        }

        public string Details
        {
            get
            {
                return this.details;
            }
            set
            {
                this.details = value;
            }
        }

        public string LinkDate
        {
            get
            {
                return this.linkdate;
            }
            set
            {
                this.linkdate = value;
            }
        }

        public string LinkDateFrom
        {
            get
            {
                return this.linkdatefrom;
            }
            set
            {
                this.linkdatefrom = value;
            }
        }

        public string LinkDateTo
        {
            get
            {
                return this.linkdateto;
            }
            set
            {
                this.linkdateto = value;
            }
        }

        public string EnquiryCollection
        {
            get
            {
                return this.enquirycollection;
            }
            set
            {
                this.enquirycollection = value;
            }
        }

        public string ContraventionCollection
        {
            get
            {
                return this.contraventioncollection;
            }
            set
            {
                this.contraventioncollection = value;
            }
        }

        public OperationResult Result
        {
            get
            {
                return this.operationresult;
            }
        }

        public List<EnquiryContraventionLink> EnquiryContraventionLinks
        {
            get
            {
                return this.enquirycontraventionlinks;
            }
        }

        /******************************************
         * Events
         ******************************************/
        
        private UploadStringCompletedEventHandler requestcompleted;
        public event UploadStringCompletedEventHandler RequestCompleted
        {
            add
            {
                // Compare-and-swap loop: retries until the combined delegate is published over the
                // exact value it was built from, so concurrent subscriptions are not lost.
                UploadStringCompletedEventHandler handler = this.requestcompleted;
                UploadStringCompletedEventHandler assumption;

                do
                {
                    assumption = handler;
                    UploadStringCompletedEventHandler value2 = (UploadStringCompletedEventHandler)Delegate.Combine(assumption, value);
                    handler = System.Threading.Interlocked.CompareExchange<UploadStringCompletedEventHandler>(ref this.requestcompleted, value2, assumption);
                }
                while(handler != assumption);
            }

            remove
            {
                // Mirror of add, using Delegate.Remove.
                UploadStringCompletedEventHandler handler = this.requestcompleted;
                UploadStringCompletedEventHandler assumption;

                do
                {
                    assumption = handler;
                    UploadStringCompletedEventHandler value2 = (UploadStringCompletedEventHandler)Delegate.Remove(assumption, value);
                    handler = System.Threading.Interlocked.CompareExchange<UploadStringCompletedEventHandler>(ref this.requestcompleted, value2, assumption);
                }
                while(handler != assumption);
            }
        }

        /******************************************
         * Methods
         ******************************************/

        public void Select()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectEnquiryContraventionLinkCompleted);
            // This instance itself is the request passed to the data layer.
            dataconnection.RequestEnquiryContraventionLinks(this);
        }

        public void Save()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEnquiryContraventionLinkCompleted);
            dataconnection.SaveEnquiryContraventionLinks(this);
        }

        public void Save(List<EnquiryContraventionLink> EnquiryContraventionLinks)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEnquiryContraventionLinkCompleted);
            // Sends the given list instead of this instance; the reply still lands in this
            // instance's Result.
            dataconnection.SaveEnquiryContraventionLinks(EnquiryContraventionLinks);
        }

        private void SelectEnquiryContraventionLinkCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Both branches raise RequestCompleted with null args. On success the parsed list
            // replaces EnquiryContraventionLinks; on failure only Result changes, and the list
            // keeps its previous contents.
            if(e.Error == null)
            {
                enquirycontraventionlinks = Converter.ParseToEnquiryContraventionLink(e.Result);
                if (requestcompleted != null) requestcompleted.Invoke(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (requestcompleted != null) requestcompleted.Invoke(sender, null);
            }
        }

        private void SaveEnquiryContraventionLinkCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Both outcomes end in Result: either the parsed reply or a result built from the
            // error message.
            if(e.Error == null)
            {
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (requestcompleted != null) requestcompleted.Invoke(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (requestcompleted != null) requestcompleted.Invoke(sender, null);
            }
        }

        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteEnquiryContraventionLinkCompleted);
            dataconnection.DeleteEnquiryContraventionLinks(this);
        }

        public void Delete(List<EnquiryContraventionLink> EnquiryContraventionLinks)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteEnquiryContraventionLinkCompleted);
            dataconnection.DeleteEnquiryContraventionLinks(EnquiryContraventionLinks);
        }

        private void DeleteEnquiryContraventionLinkCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if(e.Error == null)
            {
                operationresult = Converter.ParseToOperationResult(e.Result);
                // A successful delete is the only path that forwards e to subscribers; every other
                // completion passes null, so handlers must allow for both.
                if (requestcompleted != null) requestcompleted.Invoke(sender, e);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (requestcompleted != null) requestcompleted.Invoke(sender, null);
            }
        }

        /// <summary>
        /// Frames the record with STX (U+0002) and ETX (U+0003) and separates the ten fields with
        /// the unit separator U+001F. Null values append nothing, so they look like empty strings.
        /// For example, LinkID 5, EnquiryID 7 and the rest unset give STX, "5", US, "7", eight more
        /// US, then ETX.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringbuilder = new StringBuilder();

            stringbuilder.Append('\u0002');
            stringbuilder.Append(this.LinkID);
            stringbuilder.Append('\u001f');
            stringbuilder.Append(this.EnquiryID);
            stringbuilder.Append('\u001f');
            stringbuilder.Append(this.ContraventionID);
            stringbuilder.Append('\u001f');
            // A set Phase appends as its single character; null appends nothing.
            stringbuilder.Append(this.Phase);
            stringbuilder.Append('\u001f');
            stringbuilder.Append(this.Details);
            stringbuilder.Append('\u001f');
            stringbuilder.Append(this.LinkDate);
            stringbuilder.Append('\u001f');
            stringbuilder.Append(this.LinkDateFrom);
            stringbuilder.Append('\u001f');
            stringbuilder.Append(this.LinkDateTo);
            stringbuilder.Append('\u001f');
            stringbuilder.Append(this.EnquiryCollection);
            stringbuilder.Append('\u001f');
            stringbuilder.Append(this.ContraventionCollection);
            stringbuilder.Append('\u0003');

            return stringbuilder.ToString();
        }
    }
}
