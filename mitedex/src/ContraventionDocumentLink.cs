/*
 * Holds one link between a contravention and a document, together with filter values such as a
 * date range and two collection strings. It also runs asynchronous select, save and delete
 * requests for such links through DataConnection. Each request method creates a fresh
 * DataConnection, attaches one of the private completion handlers, and hands over either this
 * object or a list of links. The handler stores the outcome on this object, as parsed links in
 * ContraventionDocumentLinks or as an OperationResult in Result, and then raises RequestCompleted
 * with null event arguments. ToString flattens the ten field values between Converter.Start and
 * Converter.End, separated by Converter.Delimiter.
 */
namespace mitedex
{
    using System;
    using System.Net;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Fields start unset: null ids and Phase, empty strings, and null collection strings. A caller
    /// fills only the values a request needs, and the same instance receives that request's
    /// outcome.
    /// </summary>
    public class ContraventionDocumentLink
    {
        /// <summary>
        /// Null means no value. ToString then writes nothing between the delimiters for that field.
        /// </summary>
        private System.Nullable<ulong> linkid = null;
        private System.Nullable<ulong> contraventionid = null;
        private System.Nullable<ulong> documentid = null;
        private System.Nullable<char> phase = null;
        /// <summary>
        /// These start as empty strings rather than null. Like a null, an empty value leaves its
        /// slot in ToString blank.
        /// </summary>
        private string details = "";
        private string linkdate = "";
        private string linkdatefrom = "";
        private string linkdateto = "";
        /// <summary>
        /// No initializer, so these two stay null until set through a constructor or property.
        /// </summary>
        private string contraventioncollection;
        private string documentcollection;
        /// <summary>
        /// Starts as a default OperationResult. Save and delete completions replace it with the
        /// parsed reply, and any failed request replaces it with one carrying the error message. A
        /// successful Select leaves it as it was.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Filled only by a successful Select completion, which swaps in a new list. A failed
        /// Select leaves the previous list in place.
        /// </summary>
        private List<ContraventionDocumentLink> contraventiondocumentlinks = new List<ContraventionDocumentLink>();
        /// <summary>
        /// Replaced by every Select, Save and Delete call. A connection from an earlier call keeps
        /// its handler, so if two requests overlap, both completions write into this object and the
        /// later one decides Result and the list.
        /// </summary>
        private DataConnection dataconnection;
        #region construnctor
        /// <summary>
        /// Leaves every field at its default, so set properties before calling Select, Save or
        /// Delete.
        /// </summary>
        public ContraventionDocumentLink()
        {
        }

        /// <summary>
        /// The constructors form a chain of overloads. Each takes the parameters of the previous
        /// one plus the next field, in the order LinkID, ContraventionID, DocumentID, Phase,
        /// Details, LinkDate, LinkDateFrom, LinkDateTo, ContraventionCollection,
        /// DocumentCollection. Fields not passed keep their defaults.
        /// </summary>
        public ContraventionDocumentLink(System.Nullable<ulong> LinkID)
        {
            this.linkid = LinkID;
        }
        public ContraventionDocumentLink(System.Nullable<ulong> LinkID, System.Nullable<ulong> ContraventionID)
        {
            this.linkid = LinkID;
            this.contraventionid = ContraventionID;
        }
        public ContraventionDocumentLink(System.Nullable<ulong> LinkID, System.Nullable<ulong> ContraventionID,System.Nullable<ulong> DocumentID)
        {
            this.linkid = LinkID;
            this.contraventionid = ContraventionID;
            this.documentid = DocumentID;
        }
        public ContraventionDocumentLink(System.Nullable<ulong> LinkID, System.Nullable<ulong> ContraventionID,System.Nullable<ulong> DocumentID,System.Nullable<char> Phase)
        {
            this.linkid = LinkID;
            this.contraventionid = ContraventionID;
            this.documentid = DocumentID;
            this.phase = Phase;
        }
        public ContraventionDocumentLink(System.Nullable<ulong> LinkID, System.Nullable<ulong> ContraventionID,System.Nullable<ulong> DocumentID,System.Nullable<char> Phase,string Details)
        {
            this.linkid = LinkID;
            this.contraventionid = ContraventionID;
            this.documentid = DocumentID;
            this.phase = Phase;
            this.details = Details;
        }
        public ContraventionDocumentLink(System.Nullable<ulong> LinkID, System.Nullable<ulong> ContraventionID,System.Nullable<ulong> DocumentID,System.Nullable<char> Phase,string Details,string LinkDate)
        {
            this.linkid = LinkID;
            this.contraventionid = ContraventionID;
            this.documentid = DocumentID;
            this.phase = Phase;
            this.details = Details;
            this.linkdate = LinkDate;
        }
        public ContraventionDocumentLink(System.Nullable<ulong> LinkID, System.Nullable<ulong> ContraventionID, System.Nullable<ulong> DocumentID, System.Nullable<char> Phase, string Details, string LinkDate,string LinkDateFrom)
        {
            this.linkid = LinkID;
            this.contraventionid = ContraventionID;
            this.documentid = DocumentID;
            this.phase = Phase;
            this.details = Details;
            this.linkdate = LinkDate;
            this.linkdatefrom = LinkDateFrom;
        }
        public ContraventionDocumentLink(System.Nullable<ulong> LinkID, System.Nullable<ulong> ContraventionID, System.Nullable<ulong> DocumentID, System.Nullable<char> Phase, string Details, string LinkDate, string LinkDateFrom, string LinkDateTo)
        {
            this.linkid = LinkID;
            this.contraventionid = ContraventionID;
            this.documentid = DocumentID;
            this.phase = Phase;
            this.details = Details;
            this.linkdate = LinkDate;
            this.linkdatefrom = LinkDateFrom;
            this.linkdateto = LinkDateTo;
        }
        /// <summary>
        /// Passing null for the collection string keeps it null, the same as leaving it out in a
        /// shorter overload.
        /// </summary>
        public ContraventionDocumentLink(System.Nullable<ulong> LinkID, System.Nullable<ulong> ContraventionID, System.Nullable<ulong> DocumentID, 
            System.Nullable<char> Phase, string Details, string LinkDate, string LinkDateFrom, string LinkDateTo,
            string ContraventionCollection)
        {
            this.linkid = LinkID;
            this.contraventionid = ContraventionID;
            this.documentid = DocumentID;
            this.phase = Phase;
            this.details = Details;
            this.linkdate = LinkDate;
            this.linkdatefrom = LinkDateFrom;
            this.linkdateto = LinkDateTo;
            contraventioncollection = ContraventionCollection;
        }
        public ContraventionDocumentLink(System.Nullable<ulong> LinkID, System.Nullable<ulong> ContraventionID, System.Nullable<ulong> DocumentID,
            System.Nullable<char> Phase, string Details, string LinkDate, string LinkDateFrom, string LinkDateTo,
            string ContraventionCollection, string DocumentCollection)
        {
            this.linkid = LinkID;
            this.contraventionid = ContraventionID;
            this.documentid = DocumentID;
            this.phase = Phase;
            this.details = Details;
            this.linkdate = LinkDate;
            this.linkdatefrom = LinkDateFrom;
            this.linkdateto = LinkDateTo;
            contraventioncollection = ContraventionCollection;
            documentcollection = DocumentCollection;
        }
        #endregion
        #region public property
        public System.Nullable<ulong> LinkID
        {
            get { return this.linkid; }
            set { this.linkid = value; }
        }
        public System.Nullable<ulong> ContraventionID
        {
            get { return this.contraventionid; }
            set { this.contraventionid = value; }
        }
        public System.Nullable<ulong> DocumentID
        {
            get { return this.documentid; }
            set { this.documentid = value; }
        }
        public System.Nullable<char> Phase
        {
            get { return this.phase; }
            set { this.phase = value; }
        }
        public string Details
        {
            get { return this.details; }
            set { this.details = value; }
        }
        public string LinkDate
        {
            get { return this.linkdate; }
            set { this.linkdate = value; }
        }
        public string LinkDateFrom
        {
            get { return this.linkdatefrom; }
            set { this.linkdatefrom = value; }
        }
        public string LinkDateTo
        {
            get { return this.linkdateto; }
            set { this.linkdateto = value; }
        }
        public string ContraventionCollection
        {
            get { return this.contraventioncollection; }
            set { this.contraventioncollection = value; }
        }
        public string DocumentCollection
        {
            get { return this.documentcollection; }
            set { this.documentcollection = value; }
        }
        /// <summary>
        /// Read-only and changed only by the completion handlers, so read it inside a
        /// RequestCompleted handler rather than right after calling Save or Delete.
        /// </summary>
        public OperationResult Result
        {
            get { return this.operationresult; }
        }
        /// <summary>
        /// Returns the list itself. A later successful Select swaps in a new list, so a reference
        /// taken earlier will not see those results.
        /// </summary>
        public List<ContraventionDocumentLink> ContraventionDocumentLinks
        {
            get { return this.contraventiondocumentlinks; }
        }

        #endregion
        #region public methods
        /// <summary>
        /// This event is raised when a handler is attached. The event arguments passed
        /// are always null; the handler reads Result or ContraventionDocumentLinks from this object
        /// instead.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;//用于通知应用程序请求完成的事件
        /// <summary>
        /// 查询违法文书关联信息
        /// </summary>
        public void Select()
        {
            // Sends this object itself to the connection, so its field values act as the query.
            // The handler is attached before the request goes out.
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted+=new UploadStringCompletedEventHandler(SelectContraventionDocumentLinkCompleted);
            dataconnection.RequestContraventionDocumentLinks(this);
        }
        /// <summary>
        /// 保存违法文书关联信息
        /// </summary>
        public void Save()
        {
            // Sends this single link. SaveContraventionDocumentLinkCompleted parses the reply into
            // Result.
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveContraventionDocumentLinkCompleted);
            dataconnection.SaveContraventionDocumentLinks(this);
        }
        /// <summary>
        /// 保存违法文书关联信息
        /// </summary>
        /// <param name="ContraventionDocumentLinks">违法文书关联信息列表</param>
        public void Save(List<ContraventionDocumentLink> ContraventionDocumentLinks)
        {
            // Sends the given list instead of this object, but the reply still lands in this
            // object's Result and raises this object's RequestCompleted. The list items' own
            // Result fields are not touched.
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveContraventionDocumentLinkCompleted);
            dataconnection.SaveContraventionDocumentLinks(ContraventionDocumentLinks);
        }
        #endregion
        #region private function
        /// <summary>
        /// 请求查询违法文书关联信息完成时通知应用程序
        /// </summary>
        private void SelectContraventionDocumentLinkCompleted(Object sender, UploadStringCompletedEventArgs e)
        {
            // On success the reply string is parsed into a new list, and Result is not updated on
            // this path. On failure only Result is replaced, with zeros, a null and the error
            // message, and the list stays as it was. Both paths raise RequestCompleted with the
            // connection as sender and null arguments.
            if (e.Error == null)
            {
                this.contraventiondocumentlinks = Converter.ParseToContraventionDocumentLink(e.Result);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
        }
        /// <summary>
        /// 请求保存违法文书关联信息完成时通知应用程序
        /// </summary>
        private void SaveContraventionDocumentLinkCompleted(Object sender, UploadStringCompletedEventArgs e)
        {
            // Same shape as the select handler, except that success parses the reply into Result
            // instead of a list. Both branches notify listeners, so a listener tells success from
            // failure only through Result.
            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
        }
        /// <summary>
        /// 删除违法文书关联信息
        /// </summary>
        public void Delete()
        {
            // Deletes the link described by this object's fields. Completion goes through
            // DeleteContraventionDocumentLinkCompleted.
            this.dataconnection = new DataConnection();
            this.dataconnection.UploadStringCompleted +=new UploadStringCompletedEventHandler(DeleteContraventionDocumentLinkCompleted);
            this.dataconnection.DeleteContraventionDocumentLinks(this);
        }
        /// <summary>
        /// 删除违法文书关联信息
        /// </summary>
        /// <param name="ContraventionDocumentLinks">违法文书关联信息列表</param>
        public void Delete(List<ContraventionDocumentLink> ContraventionDocumentLinks)
        {
            // List form of Delete. As with Save(List), its outcome is stored on this object, not
            // on the list items.
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted +=new UploadStringCompletedEventHandler(DeleteContraventionDocumentLinkCompleted);
            dataconnection.DeleteContraventionDocumentLinks(ContraventionDocumentLinks);
        }
        /// <summary>
        /// 请求删除违法文书关联信息完成时通知应用程序
        /// </summary>
        private void DeleteContraventionDocumentLinkCompleted(Object sender, UploadStringCompletedEventArgs e)
        {
            // Shared by both Delete overloads. It mirrors the save handler, so Result holds either
            // the parsed reply or the error message when RequestCompleted fires.
            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
        }
        public override string ToString()
        {
            // Writes Converter.Start, then the ten values in constructor order separated by nine
            // Converter.Delimiter markers, then Converter.End. A null id, null Phase or null
            // collection string adds nothing and leaves an empty slot. For example, a fresh link
            // with only LinkID 7 gives Start, 7, then nine delimiters with nothing between them,
            // then End.
            System.Text.StringBuilder strConditions = new System.Text.StringBuilder();
            strConditions.Append(Converter.Start);
            strConditions.Append(this.LinkID);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.ContraventionID);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.DocumentID);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.Phase);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.Details);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.LinkDate);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.LinkDateFrom);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.LinkDateTo);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.ContraventionCollection);
            strConditions.Append(Converter.Delimiter);
            strConditions.Append(this.DocumentCollection);
            strConditions.Append(Converter.End);
            return strConditions.ToString();
        } 
        #endregion
    }
}
