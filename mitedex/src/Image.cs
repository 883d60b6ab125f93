/*
 * Holds one employer's image record (ids, file name, extension, size) and runs select, recreate,
 * save, delete and download requests for it through a DataConnection that each call creates anew.
 * Each asynchronous operation attaches a handler before starting its request. The handler stores
 * either the parsed images or an OperationResult on this instance and then raises
 * RequestCompleted, so listeners read Images or Result afterwards. Download writes into the
 * connection's temporary image folder and passes progress and completion straight through.
 * ToString gives the delimited record form built from Converter's markers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;

namespace mitedex
{
    /// <summary>
    /// Picture record of an employer. Each operation builds a fresh DataConnection and reports back
    /// through the events below.
    /// </summary>
    public class Image
    {
        /// <summary>
        /// Overwritten by every operation, so only the latest connection is kept here; handlers
        /// attached to earlier connections still point at this instance.
        /// </summary>
        private DataConnection dataconnection;

        #region ctor
        public Image()
        {

        }

        public Image(ulong? ImageID)
        {
            imageid = ImageID;
        }

        public Image(ulong? ImageID, ulong? EmployerID)
        {
            imageid = ImageID;
            employerid = EmployerID;
        }

        public Image(ulong? ImageID, ulong? EmployerID, string FileName)
        {
            imageid = ImageID;
            employerid = EmployerID;
            filename = FileName;
        }

        public Image(ulong? ImageID, ulong? EmployerID, string FileName, string Extension)
        {
            imageid = ImageID;
            employerid = EmployerID;
            filename = FileName;
            extension = Extension;
        }

        public Image(ulong? ImageID, ulong? EmployerID, string FileName, string Extension, ulong? Width)
        {
            imageid = ImageID;
            employerid = EmployerID;
            filename = FileName;
            extension = Extension;
            width = Width;
        }

        public Image(ulong? ImageID, ulong? EmployerID, string FileName, string Extension, ulong? Width, ulong? Height)
        {
            imageid = ImageID;
            employerid = EmployerID;
            filename = FileName;
            extension = Extension;
            width = Width;
            height = Height;
        }
        #endregion ctor

        #region accessor
        private ulong? imageid = null;
        private ulong? employerid = null;
        private string filename = "";
        private string extension = "";
        private ulong? width = null;
        private ulong? height = null;
        /// <summary>
        /// Set only when a download completes; the other operations leave it unchanged.
        /// </summary>
        private string status = "";
        /// <summary>
        /// Replaced as a whole by each save, delete or failed select, so a reference taken earlier
        /// keeps the older result.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Replaced as a whole by each successful select rather than filled in place.
        /// </summary>
        private List<Image> images = new List<Image>();

        public ulong? ImageID
        {
            get { return imageid; }
            set { imageid = value; }
        }

        public ulong? EmployerID
        {
            get { return employerid; }
            set { employerid = value; }
        }

        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }

        public string Extension
        {
            get { return extension; }
            set { extension = value; }
        }

        public ulong? Width
        {
            get { return width; }
            set { width = value; }
        }

        public ulong? Height
        {
            get { return height; }
            set { height = value; }
        }

        public string Status { get { return status; } }
        
        public OperationResult Result { get { return operationresult; } }

        public List<Image> Images { get { return images; } }

        #endregion
        #region events
        public event System.Net.UploadFileCompletedEventHandler UploadCompleted;
        public event System.Net.UploadProgressChangedEventHandler UploadProgress;
        /// <summary>
        /// Raised with null event args; listeners must read Result or Images on this instance to
        /// learn the outcome.
        /// </summary>
        public event System.Net.UploadStringCompletedEventHandler RequestCompleted;
        public event System.Net.DownloadProgressChangedEventHandler DownloadProgress;
        public event System.ComponentModel.AsyncCompletedEventHandler DownloadCompleted;
        #endregion
        #region Business Rules

        /// <summary>
        /// The handler is attached before RequestImages runs, so a completion raised while the
        /// request starts is still caught.
        /// </summary>
        public void Select()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += SelectImageCompleted;
            dataconnection.RequestImages(this);
        }

        /// <summary>
        /// Same flow as Select, but passes true to RequestImages; the reply is parsed by the same
        /// handler into Images.
        /// </summary>
        public void ReCreate()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += SelectImageCompleted;
            dataconnection.RequestImages(this, true);
        }

        public void Download()
        {
            dataconnection = new DataConnection();
            dataconnection.DownloadProgressChanged += dataconnection_DownloadProgressChanged;
            dataconnection.DownloadCompleted += dataconnection_DownloadCompleted;

            // The target folder must exist before the download starts, so it is created on first
            // use.
            if (!Directory.Exists(dataconnection.temporaryimages))
            {
                Directory.CreateDirectory(dataconnection.temporaryimages);
            }

            //download image from the server
            string result = Path.Combine(dataconnection.temporaryimages, ImageID + "_" + Filename + Extension);
            try
            {
                // The remote name is the id plus extension, while the local copy also carries the
                // file name: ImageID 7, Filename "logo" and Extension ".png" give remote "7.png"
                // and local "7_logo.png". Exceptions thrown by this call are only printed, so the
                // caller learns of a failure only if the connection raises DownloadCompleted with
                // an error.
                dataconnection.DownloadImage(imageid + Extension, result);
                Console.WriteLine("Download Path: {0}", result);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Runs synchronously. A record without an id takes the InsertID from the result, so a new
        /// row learns its key here. The handler is then called with null args, which skips parsing
        /// and only raises RequestCompleted, leaving the result from SaveImages in place.
        /// </summary>
        public void Save(string Path)
        {
            dataconnection = new DataConnection();
            operationresult = dataconnection.SaveImages(this, Path);
            if (imageid == null)
            {
                imageid = operationresult.InsertID;
            }
            SaveImageCompleted(this, null);
        }

        /// <summary>
        /// The reply arrives later through SaveImageCompleted; the ids of the listed images are not
        /// updated by this method.
        /// </summary>
        public void Save(List<Image> Images)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += SaveImageCompleted;
            dataconnection.SaveImages(Images);
        }

        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += DeleteImageCompleted;
            dataconnection.DeleteImages(this);
        }

        /// <summary>
        /// One request covers the whole list, and its single reply is parsed into this instance's
        /// Result.
        /// </summary>
        public void Delete(List<Image> Images)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += DeleteImageCompleted;
            dataconnection.DeleteImages(Images);
        }
        #endregion
        #region Event Handlers

        /// <summary>
        /// With null args nothing is stored and no event is raised. On error, Images keeps its
        /// previous contents and only Result changes, with zero counts and the error message.
        /// </summary>
        void SelectImageCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e != null)
            {
                if (e.Error == null)
                {
                    images = Converter.ParseToImage(e.Result);
                    if (RequestCompleted != null) RequestCompleted(sender, null);
                }
                else
                {
                    operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                    if (RequestCompleted != null) RequestCompleted(sender, null);
                }
            }
        }

        /// <summary>
        /// Unlike the select and delete handlers, this one raises RequestCompleted even when the
        /// args are null, which Save(string) depends on.
        /// </summary>
        private void SaveImageCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            if (e != null)
            {
                if (e.Error == null)
                {
                    operationresult = Converter.ParseToOperationResult(e.Result);
                }
                else
                {
                    operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                }
            }
            if (RequestCompleted != null) RequestCompleted(sender, null);
        }

        void DeleteImageCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e != null)
            {
                if (e.Error == null)
                {
                    operationresult = Converter.ParseToOperationResult(e.Result);
                    if (RequestCompleted != null) RequestCompleted(sender, null);
                }
                else
                {
                    operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                    if (RequestCompleted != null) RequestCompleted(sender, null);
                }

            }
        }

        void ImageUploadProgress(object sender, UploadProgressChangedEventArgs e)
        {
            if (UploadProgress != null) UploadProgress(sender, e);
        }

        /// <summary>
        /// On success, UploadCompleted is raised; on failure, RequestCompleted is raised instead,
        /// so a listener needs both events to see every outcome.
        /// </summary>
        void ImageUploadCompleted(object sender, UploadFileCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                StringBuilder str = new StringBuilder();
                // Each byte becomes the char with the same code, for example 0x41 becomes 'A'. A
                // multi-byte UTF-8 sequence therefore turns into several separate chars.
                foreach (byte b in e.Result)
                {
                    str.Append((char)b);
                }
                operationresult = Converter.ParseToOperationResult(str.ToString());
                if (UploadCompleted != null) UploadCompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        private void dataconnection_DownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Cancellation is checked before the error, so a cancelled download reports "Operation
            // Cancelled" even if an error is also set.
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

        /// <summary>
        /// Passes the connection's progress args through unchanged, with the connection as sender.
        /// </summary>
        private void dataconnection_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (DownloadProgress != null) DownloadProgress(sender, e);
        }

        #endregion
        #region helper methods

        /// <summary>
        /// Fields are written in a fixed order: id, employer, file name, extension, width, height.
        /// For example, ImageID 7, EmployerID 3, "logo", ".png", 640 and 480 give Start, then "7",
        /// "3", "logo", ".png", "640" and "480" separated by Delimiter, then End. A null value
        /// appends nothing, which leaves an empty field between two delimiters.
        /// </summary>
        public override string ToString()
        {
            StringBuilder element = new StringBuilder();
            element.Append(Converter.Start);
            element.Append(ImageID);
            element.Append(Converter.Delimiter);
            element.Append(EmployerID);
            element.Append(Converter.Delimiter);
            element.Append(Filename);
            element.Append(Converter.Delimiter);
            element.Append(Extension);
            element.Append(Converter.Delimiter);
            element.Append(Width);
            element.Append(Converter.Delimiter);
            element.Append(Height);
            element.Append(Converter.End);
            return element.ToString();
        }

        #endregion
    }
}
