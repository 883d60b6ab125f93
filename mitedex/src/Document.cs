/*
 * Holds the metadata for one stored file and runs its select, save, delete and download requests
 * through a fresh DataConnection for each call. Most requests finish asynchronously: the
 * connection raises UploadStringCompleted, a private handler here parses the reply into Documents
 * or Result, and then RequestCompleted fires. Save with a path is the exception, since it runs
 * synchronously and raises RequestCompleted itself before returning. Downloads go through their
 * own progress and completion events, which pass the original event arguments on and set Status.
 * ToString turns the metadata fields into a single control-character-delimited record.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;

namespace mitedex
{
    public class Document
    {
        /// <summary>
        /// Replaced by every public operation, so handlers attach only to the newest connection,
        /// and a second call drops this object's reference to the previous one.
        /// </summary>
        private DataConnection dataconnection;
        #region events, parameters, private fields

        public event System.Net.UploadStringCompletedEventHandler RequestCompleted;
        public event System.Net.DownloadProgressChangedEventHandler DownloadProgress;
        public event System.ComponentModel.AsyncCompletedEventHandler DownloadCompleted;
        public event System.Net.UploadFileCompletedEventHandler UploadCompleted;
        public event System.Net.UploadProgressChangedEventHandler UploadProgress;

        /// <summary>
        /// A null identifier means the value is unset; Save fills documentid from the server's
        /// InsertID only when it is still null.
        /// </summary>
        private ulong? documentid = null;
        private UInt16? documenttype = null;
        private ulong? employerid = null;
        private ulong? employeeid = null;
        private ulong? reference = null;
        /// <summary>
        /// Defaults to 1 when a constructor without a ReferenceType argument is used.
        /// </summary>
        private int referencetype = 1;
        private string filename = "";
        private string extension = "";
        private ulong? filesize = null;
        private int? version = null;
        private string status = "";

        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Filled by the Select and ReCreate replies and replaced as a whole each time, not
        /// appended to.
        /// </summary>
        private List<Document> documents = new List<Document>();

        public ulong? DocumentID
        {
            get { return documentid; }
            set { documentid = value; }
        }

        public UInt16? DocumentType
        {
            get { return documenttype; }
            set { documenttype = value; }
        }

        public ulong? EmployerID
        {
            get
            {
                return employerid;
            }
            set
            {
                employerid = value;
            }
        }

        public ulong? EmployeeID
        {
            get
            {
                return employeeid;
            }
            set
            {
                employeeid = value;
            }
        }

        public ulong? Reference
        {
            get { return reference; }
            set { reference = value; }
        }

        public int ReferenceType
        {
            get { return referencetype; }
            set { referencetype = value; }
        }

        public string FileName
        {
            get
            {
                return filename;
            }
            set
            {
                filename = value;
            }
        }

        public string Extension
        {
            get { return extension; }
            set { extension = value; }
        }

        public ulong? FileSize
        {
            get { return filesize; }
            set { filesize = value; }
        }

        /// <summary>
        /// Read-only, so only the ten-argument constructor can set it; Download puts it into the
        /// remote file name.
        /// </summary>
        public int? Version
        {
            get { return version; }
        }

        /// <summary>
        /// Written only by the download completion handler, so it stays empty until a download
        /// finishes, is cancelled or fails.
        /// </summary>
        public string Status
        {
            get { return status; }
        }

        /// <summary>
        /// Replaced by save, delete and upload replies and by failed selects; a failure produces an
        /// OperationResult that carries only the error message.
        /// </summary>
        public OperationResult Result
        {
            get { return this.operationresult; }
        }

        public List<Document> Documents
        {
            get { return this.documents; }
        }
        #endregion
        #region Constructors and Destructor

        public Document()
        {
        }

        public Document(ulong? DocumentID)
        {
            this.documentid = DocumentID;
        }

        public Document(ulong? DocumentID, UInt16? DocumentType)
        {
            this.documentid = DocumentID;
            this.documenttype = DocumentType;
        }

        public Document(ulong? DocumentID, UInt16? DocumentType, ulong? EmployerID)
        {
            this.documentid = DocumentID;
            this.documenttype = DocumentType;
            this.employerid = EmployerID;
        }

        public Document(ulong? DocumentID, UInt16? DocumentType, ulong? EmployerID, ulong? EmployeeID)
        {
            this.documentid = DocumentID;
            this.documenttype = DocumentType;
            this.employerid = EmployerID;
            this.employeeid = EmployeeID;
        }

        public Document(ulong? DocumentID, UInt16? DocumentType, ulong? EmployerID, ulong? EmployeeID, ulong? Reference)
        {
            this.documentid = DocumentID;
            this.documenttype = DocumentType;
            this.employerid = EmployerID;
            this.employeeid = EmployeeID;
            this.reference = Reference;
        }

        public Document(ulong? DocumentID, UInt16? DocumentType, ulong? EmployerID, ulong? EmployeeID, ulong? Reference, int ReferenceType)
        {
            this.documentid = DocumentID;
            this.documenttype = DocumentType;
            this.employerid = EmployerID;
            this.employeeid = EmployeeID;
            this.reference = Reference;
            this.ReferenceType = ReferenceType;
        }

        public Document(ulong? DocumentID, UInt16? DocumentType, ulong? EmployerID, ulong? EmployeeID, ulong? Reference, int ReferenceType, string FileName)
        {
            this.documentid = DocumentID;
            this.documenttype = DocumentType;
            this.employerid = EmployerID;
            this.employeeid = EmployeeID;
            this.reference = Reference;
            this.ReferenceType = ReferenceType;
            this.filename = FileName;
        }

        public Document(ulong? DocumentID, UInt16? DocumentType, ulong? EmployerID, ulong? EmployeeID, ulong? Reference, int ReferenceType, string FileName, string Extension)
        {
            this.documentid = DocumentID;
            this.documenttype = DocumentType;
            this.employerid = EmployerID;
            this.employeeid = EmployeeID;
            this.reference = Reference;
            this.ReferenceType = ReferenceType;
            this.filename = FileName;
            this.extension = Extension;
        }

        public Document(ulong? DocumentID, UInt16? DocumentType, ulong? EmployerID, ulong? EmployeeID, ulong? Reference, int ReferenceType, string FileName, string Extension, ulong? FileSize)
        {
            this.documentid = DocumentID;
            this.documenttype = DocumentType;
            this.employerid = EmployerID;
            this.employeeid = EmployeeID;
            this.reference = Reference;
            this.ReferenceType = ReferenceType;
            this.filename = FileName;
            this.extension = Extension;
            this.filesize = FileSize;
        }

        public Document(ulong? DocumentID, UInt16? DocumentType, ulong? EmployerID, ulong? EmployeeID, ulong? Reference, int ReferenceType, string FileName, string Extension, ulong? FileSize,int? Version)
        {
            this.documentid = DocumentID;
            this.documenttype = DocumentType;
            this.employerid = EmployerID;
            this.employeeid = EmployeeID;
            this.reference = Reference;
            this.ReferenceType = ReferenceType;
            this.filename = FileName;
            this.extension = Extension;
            this.filesize = FileSize;
            this.version = Version;
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Sends this object's fields as the query; the reply later replaces Documents in
        /// SelectDocumentCompleted.
        /// </summary>
        public void Select()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new System.Net.UploadStringCompletedEventHandler(SelectDocumentCompleted);
            dataconnection.RequestDocuments(this);
        }

        /// <summary>
        /// Same flow as Select, but passes true as RequestDocuments' second argument; the reply
        /// goes through the same handler.
        /// </summary>
        public void ReCreate()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new System.Net.UploadStringCompletedEventHandler(SelectDocumentCompleted);
            dataconnection.RequestDocuments(this,true);
        }

        /// <summary>
        /// Blocks until SaveDocuments returns its OperationResult, and no UploadStringCompleted
        /// handler is attached, so the completion event is raised directly here.
        /// </summary>
        public void Save(string Path)
        {
            dataconnection = new DataConnection();
            this.operationresult = dataconnection.SaveDocuments(this, Path);
            // A new document receives its server-assigned ID here; an existing ID is never
            // overwritten, even if InsertID differs.
            if (!documentid.HasValue)
            {
                documentid = this.operationresult.InsertID;
                
            }
            // RequestCompleted's event args are always null, here and in every handler.
            SaveDocumentCompleted(this, null);
        }

        /// <summary>
        /// Saves the given list rather than this object, and only raises RequestCompleted on reply;
        /// Result is not updated from the response.
        /// </summary>
        public void Save(List<Document> Documents)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new System.Net.UploadStringCompletedEventHandler(SaveDocumentCompleted);
            dataconnection.SaveDocuments(Documents);
        }

        /// <summary>
        /// The reply is parsed into Result before RequestCompleted fires.
        /// </summary>
        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new System.Net.UploadStringCompletedEventHandler(DeleteDocumentCompleted);
            dataconnection.DeleteDocuments(this);
        }

        public void Delete(List<Document> Documents)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new System.Net.UploadStringCompletedEventHandler(DeleteDocumentCompleted);
            dataconnection.DeleteDocuments(Documents);
        }
        #endregion
        #region Completed Events

        /// <summary>
        /// On success, Documents is replaced by the parsed reply and Result keeps its old value; on
        /// error, Documents is left untouched and only Result changes.
        /// </summary>
        void SelectDocumentCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                documents = Converter.ParseToDocument(e.Result);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
            else
            {
                // Both branches raise RequestCompleted, so subscribers must inspect Result to tell
                // success from failure.
                operationresult = new OperationResult(0, 0, 0, null,e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
           
        }

        /// <summary>
        /// Ignores its arguments, which is why Save(string) can call it with null.
        /// </summary>
        void SaveDocumentCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
        }

        /// <summary>
        /// Same success and error split as the select handler, but the reply is parsed into an
        /// OperationResult.
        /// </summary>
        void DeleteDocumentCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }

        }
        #endregion
        #region Downloading document

        /// <summary>
        /// FilePath is joined by plain concatenation, so it needs a trailing directory separator;
        /// for example "C:\\docs" with file "a.pdf" yields "C:\\docsa.pdf".
        /// </summary>
        public void Download(string FilePath, bool OverWrite)
        {
            dataconnection = new DataConnection();
            dataconnection.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(dataconnection_DownloadProgressChanged);
            dataconnection.DownloadCompleted += new System.ComponentModel.AsyncCompletedEventHandler(dataconnection_DownloadCompleted);

            string localname = LocalFileNamePart(FileName);
            string localextension = LocalFileNamePart(Extension);
            // Null FileName or Extension values add nothing to the path, because string
            // concatenation treats null as empty.
            string fpath = FilePath + localname + localextension;
            int index = 1;
            // Without overwrite, numbered names are tried from 1 upward: with report.pdf and
            // report(1).pdf already present, the target becomes report(2).pdf.
            while (File.Exists(fpath) && !OverWrite)
            {
                fpath = FilePath + localname + "(" + index + ")" + localextension;
                index++;
            }
            try
            {
                // The remote name uses the unsanitised Extension and a null ID or Version turns
                // into an empty string, so ID 42, version 3 and ".pdf" request "42_3.pdf", and a
                // null Version requests "42_.pdf".
                dataconnection.DownloadDocument(documentid + "_" + this.Version + Extension, fpath);
            }
            catch (Exception ex)
            {
                // A synchronous exception from DownloadDocument is only printed; Status is not set
                // and no event is raised on this path.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Replaces each character that the platform forbids in file names with an underscore,
        /// character by character, so "a/b" becomes "a_b"; null and empty input are returned
        /// unchanged.
        /// </summary>
        private static string LocalFileNamePart(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;
            char[] invalid = Path.GetInvalidFileNameChars();
            StringBuilder builder = new StringBuilder(name.Length);
            foreach (char c in name)
                builder.Append(Array.IndexOf(invalid, c) >= 0 ? '_' : c);
            return builder.ToString();
        }

        /// <summary>
        /// Cancellation is checked before Error, and the original event arguments are passed on so
        /// subscribers see the same Cancelled and Error values used to set Status.
        /// </summary>
        void dataconnection_DownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                status = "Operation Cancelled";
            }
            else if (e.Error != null)
            {
                status = e.Error.Message;
            }
            else
            {
                status = "file downloaded successfully";
            }
            if (DownloadCompleted != null) DownloadCompleted(sender, e);
        }

        void dataconnection_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            if (DownloadProgress != null) DownloadProgress(sender,e);
        }
        #endregion
        #region Uploading Document

        /// <summary>
        /// Relays upload progress unchanged to UploadProgress subscribers.
        /// </summary>
        void DocumentUploadProgress(object sender, System.Net.UploadProgressChangedEventArgs e)
        {
           if (UploadProgress != null) UploadProgress(sender,e);
        }

        /// <summary>
        /// On success the reply is parsed into Result and UploadCompleted fires with null
        /// arguments; on error only RequestCompleted is raised.
        /// </summary>
        void DocumentUploadCompleted(object sender, System.Net.UploadFileCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                StringBuilder builder = new StringBuilder();
                // Each byte becomes the character with the same code, so multi-byte UTF-8
                // sequences in the reply turn into several separate characters instead of being
                // decoded.
                foreach (byte bt in e.Result)
                    builder.Append((Char)bt);

                operationresult = Converter.ParseToOperationResult(builder.ToString());
                if (UploadCompleted != null) UploadCompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (this.RequestCompleted != null) this.RequestCompleted(sender, null);
            }

        }
        #endregion
        #region Clean Up

        /// <summary>
        /// Produces one record: Start of Text, ten fields joined by nine unit separators in the
        /// order shown, then End of Text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append('\u0002');//Start of Text
            // A null nullable field appends nothing, so an unset value shows up as an empty field
            // between two separators; a record with only DocumentID 5 set and the defaults starts
            // STX, "5", then four empty fields before "1".
            builder.Append(this.DocumentID);builder.Append('\u001F');//Unit separator
            builder.Append(this.DocumentType);builder.Append('\u001F');
            builder.Append(this.EmployerID); builder.Append('\u001F');
            builder.Append(this.EmployeeID); builder.Append('\u001F');
            builder.Append(this.Reference); builder.Append('\u001F');
            builder.Append(this.ReferenceType); builder.Append('\u001F');
            builder.Append(this.FileName);builder.Append('\u001F');
            builder.Append(this.Extension);builder.Append('\u001F');
            builder.Append(this.FileSize);builder.Append('\u001F');
            builder.Append(this.Version);
            builder.Append('\u0003');

            return builder.ToString();

        }
        #endregion
    }
}
