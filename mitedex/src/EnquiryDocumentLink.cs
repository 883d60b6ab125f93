/*
 * Holds one link between an enquiry and a document, along with date-range and collection filter
 * values, and hands it to a DataConnection to select, save or delete links. Select, Save and
 * Delete each create a new DataConnection, attach one of three private completion handlers and
 * send the request. That handler later stores the outcome in this same instance and raises
 * RequestCompleted. Select fills EnquiryDocumentLinks while Save and Delete fill Result, so
 * listeners must read the member that matches the call they made. ToString renders the fields in a
 * fixed order between Converter markers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace mitedex {

    public class EnquiryDocumentLink {

        /// <summary>
        /// The identifiers and phase are nullable so an unset value can be told apart from zero;
        /// ToString writes an unset one as an empty field.
        /// </summary>
        private ulong? linkid = null;
        private ulong? enquiryid = null;
        private ulong? documentid = null;
        private char? phase = null;
        /// <summary>
        /// Details and the two collection strings start empty, while the three date strings start
        /// null; both render as nothing in ToString, so the output can't tell them apart.
        /// </summary>
        private string details = "";
        private string linkdate;
        private string linkdatefrom;
        private string linkdateto;
        private string enquirycollection = "";
        private string documentcollection = "";
        /// <summary>
        /// Replaced, not updated, by every Save or Delete completion and by any failed request, so
        /// it holds only the most recent such outcome.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Replaced wholesale by a successful Select; a failed Select leaves the previous list in
        /// place.
        /// </summary>
        private List<EnquiryDocumentLink> enquirydocumentlinks = new List<EnquiryDocumentLink>();
        /// <summary>
        /// Each call overwrites this without unsubscribing the handler attached to the previous
        /// connection.
        /// </summary>
        private DataConnection dataconnection;

        /// <summary>
        /// Raised once per Select, Save or Delete, on both success and failure, with null event
        /// args. Read the outcome from Result or EnquiryDocumentLinks.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;

        public EnquiryDocumentLink() { }

        /// <summary>
        /// Each overload assigns its arguments in field-declaration order, so any field past the
        /// last argument keeps its initial value.
        /// </summary>
        public EnquiryDocumentLink(ulong? LinkID) { linkid = LinkID; }
        public EnquiryDocumentLink(ulong? LinkID, ulong? EnquiryID) { linkid = LinkID; enquiryid = EnquiryID; }
        public EnquiryDocumentLink(ulong? LinkID, ulong? EnquiryID, ulong? DocumentID) { linkid = LinkID; enquiryid = EnquiryID; documentid = DocumentID; }
        public EnquiryDocumentLink(ulong? LinkID, ulong? EnquiryID, ulong? DocumentID, char? Phase) { linkid = LinkID; enquiryid = EnquiryID; documentid = DocumentID; phase = Phase; }
        public EnquiryDocumentLink(ulong? LinkID, ulong? EnquiryID, ulong? DocumentID, char? Phase, string Details) { linkid = LinkID; enquiryid = EnquiryID; documentid = DocumentID; phase = Phase; details = Details; }
        public EnquiryDocumentLink(ulong? LinkID, ulong? EnquiryID, ulong? DocumentID, char? Phase, string Details, string LinkDate) { linkid = LinkID; enquiryid = EnquiryID; documentid = DocumentID; phase = Phase; details = Details; linkdate = LinkDate; }
        public EnquiryDocumentLink(ulong? LinkID, ulong? EnquiryID, ulong? DocumentID, char? Phase, string Details, string LinkDate, string LinkDateFrom) { linkid = LinkID; enquiryid = EnquiryID; documentid = DocumentID; phase = Phase; details = Details; linkdate = LinkDate; linkdatefrom = LinkDateFrom; }
        public EnquiryDocumentLink(ulong? LinkID, ulong? EnquiryID, ulong? DocumentID, char? Phase, string Details, string LinkDate, string LinkDateFrom, string LinkDateTo) { linkid = LinkID; enquiryid = EnquiryID; documentid = DocumentID; phase = Phase; details = Details; linkdate = LinkDate; linkdatefrom = LinkDateFrom; linkdateto = LinkDateTo; }
        public EnquiryDocumentLink(ulong? LinkID, ulong? EnquiryID, ulong? DocumentID, char? Phase, string Details, string LinkDate, string LinkDateFrom, string LinkDateTo, string EnquiryCollection) { linkid = LinkID; enquiryid = EnquiryID; documentid = DocumentID; phase = Phase; details = Details; linkdate = LinkDate; linkdatefrom = LinkDateFrom; linkdateto = LinkDateTo; enquirycollection = EnquiryCollection; }
        public EnquiryDocumentLink(ulong? LinkID, ulong? EnquiryID, ulong? DocumentID, char? Phase, string Details, string LinkDate, string LinkDateFrom, string LinkDateTo, string EnquiryCollection, string DocumentCollection) { linkid = LinkID; enquiryid = EnquiryID; documentid = DocumentID; phase = Phase; details = Details; linkdate = LinkDate; linkdatefrom = LinkDateFrom; linkdateto = LinkDateTo; enquirycollection = EnquiryCollection; documentcollection = DocumentCollection; }

        public ulong? LinkID { set { linkid = value; } get { return linkid; } }
        public ulong? EnquiryID { set { enquiryid = value; } get { return enquiryid; } }
        public ulong? DocumentID { set { documentid = value; } get { return documentid; } }
        public char? Phase { set { phase = value; } get { return phase; } }
        public string Details { set { details = value; } get { return details; } }
        public string LinkDate { set { linkdate = value; } get { return linkdate; } }
        public string LinkDateFrom { set { linkdatefrom = value; } get { return linkdatefrom; } }
        public string LinkDateTo { set { linkdateto = value; } get { return linkdateto; } }
        public string EnquiryCollection { set { enquirycollection = value; } get { return enquirycollection; } }
        public string DocumentCollection { set { documentcollection = value; } get { return documentcollection; } }
        public OperationResult Result => operationresult;
        public List<EnquiryDocumentLink> EnquiryDocumentLinks => enquirydocumentlinks;

        /// <summary>
        /// Sends this instance as the query; on success the handler replaces EnquiryDocumentLinks
        /// but leaves Result as it was.
        /// </summary>
        public void Select() {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectEnquiryDocumentLinkCompleted);
            dataconnection.RequestEnquiryDocumentLinks(this);
        }

        public void Save() {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEnquiryDocumentLinkCompleted);
            dataconnection.SaveEnquiryDocumentLinks(this);
        }

        /// <summary>
        /// Sends the given list in one request instead of this instance, yet the outcome still
        /// lands in this instance's Result and is announced by this instance's RequestCompleted.
        /// </summary>
        public void Save(List<EnquiryDocumentLink> EnquiryDocumentLinks) {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveEnquiryDocumentLinkCompleted);
            dataconnection.SaveEnquiryDocumentLinks(EnquiryDocumentLinks);
        }

        /// <summary>
        /// On success only the list is replaced, so Result may still hold an outcome from an
        /// earlier Save, Delete or failed request. On failure Result is built from the error
        /// message, with zeros and null for its other arguments. Both branches raise
        /// RequestCompleted with null args, so listeners are told the call ended either way.
        /// </summary>
        private void SelectEnquiryDocumentLinkCompleted(object sender, UploadStringCompletedEventArgs e) {
            if (e.Error == null) {
                enquirydocumentlinks = Converter.ParseToEnquiryDocumentLink(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            } else {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        /// <summary>
        /// Result is assigned before RequestCompleted is raised, so a listener can read it straight
        /// away. A transport error yields a Result carrying only the error message instead of a
        /// parsed response.
        /// </summary>
        private void SaveEnquiryDocumentLinkCompleted(object sender, UploadStringCompletedEventArgs e) {
            if (e.Error == null) {
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            } else {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        public void Delete() {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteEnquiryDocumentLinkCompleted);
            dataconnection.DeleteEnquiryDocumentLinks(this);
        }

        /// <summary>
        /// Mirrors the list overload of Save: the listed links go out together and the single
        /// outcome is reported through this instance.
        /// </summary>
        public void Delete(List<EnquiryDocumentLink> EnquiryDocumentLinks) {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteEnquiryDocumentLinkCompleted);
            dataconnection.DeleteEnquiryDocumentLinks(EnquiryDocumentLinks);
        }

        /// <summary>
        /// Works like SaveEnquiryDocumentLinkCompleted: it parses the response into Result, or
        /// builds Result from the error message, and then raises RequestCompleted.
        /// </summary>
        private void DeleteEnquiryDocumentLinkCompleted(object sender, UploadStringCompletedEventArgs e) {
            if (e.Error == null) {
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            } else {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        /// <summary>
        /// Writes Converter.Start, then the ten fields separated by nine Converter.Delimiter
        /// values, then Converter.End. Null values append nothing, so LinkID 5, EnquiryID null and
        /// DocumentID 9 give Start, "5", Delimiter, Delimiter, "9" and so on. The order matches the
        /// parameter order of the longest constructor.
        /// </summary>
        public override string ToString() {
            StringBuilder stringbuilder = new StringBuilder();
            stringbuilder.Append(Converter.Start);
            stringbuilder.Append(LinkID);
            stringbuilder.Append(Converter.Delimiter);
            stringbuilder.Append(EnquiryID);
            stringbuilder.Append(Converter.Delimiter);
            stringbuilder.Append(DocumentID);
            stringbuilder.Append(Converter.Delimiter);
            stringbuilder.Append(Phase);
            stringbuilder.Append(Converter.Delimiter);
            stringbuilder.Append(Details);
            stringbuilder.Append(Converter.Delimiter);
            stringbuilder.Append(LinkDate);
            stringbuilder.Append(Converter.Delimiter);
            stringbuilder.Append(LinkDateFrom);
            stringbuilder.Append(Converter.Delimiter);
            stringbuilder.Append(LinkDateTo);
            stringbuilder.Append(Converter.Delimiter);
            stringbuilder.Append(EnquiryCollection);
            stringbuilder.Append(Converter.Delimiter);
            stringbuilder.Append(DocumentCollection);
            stringbuilder.Append(Converter.End);
            return stringbuilder.ToString();
        }

    }

}
