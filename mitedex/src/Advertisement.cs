/*
 * Holds one advertisement's fields and runs its server operations, each through a new
 * DataConnection created for that call. Select, ReCreate, Delete and Save(List) subscribe a
 * private completion handler to the connection before issuing the call. That handler stores parsed
 * rows in Advertisements, or stores an OperationResult (or the error text) in Result, and then
 * raises RequestCompleted with null arguments, so callers read the outcome from the properties
 * rather than the event args. Save(String) instead takes the result from the call's return value,
 * fills in a missing AdvertisementID and raises RequestCompleted itself. Download forwards
 * progress and completion to the download events and records the outcome in Status, while ToString
 * writes the fields as one record framed by control characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;  
using System.Net;
using System.ComponentModel;
 
namespace mitedex
{
	public class Advertisement
	{
		/// <summary>
		/// Replaced by a fresh connection on every operation, but a connection from an earlier call
		/// keeps its subscription to this object, so its late reply still lands here.
		/// </summary>
		private DataConnection dataconnection;  
		/// <summary>
		/// Null means the record has no stored identity yet; Save(String) fills it from the insert
		/// result only in that case.
		/// </summary>
		private Nullable<UInt64> advertisementid = null;
		private String adname = "";
		private String details = "";
		private String filename = "";
		private String extension = "";
		private Nullable<UInt64> width = null;
		private Nullable<UInt64> height = null;
		private String status = "";
		private OperationResult operationresult = new OperationResult();
		/// <summary>
		/// Replaced wholesale by each successful select reply, never appended to, so a failed
		/// select leaves the previous list in place.
		/// </summary>
		private List<Advertisement> advertisements = new List<Advertisement>();
         
        public Nullable<UInt64> AdvertisementID { get { return advertisementid; } set { advertisementid = value; } }
		public String AdName { get { return adname; } set { adname = value; } }
		public String Details { get { return details; } set { details = value; } }
		public String Filename { get { return filename; } set { filename = value; } }
		public String Extension { get { return extension; } set { extension = value; } }
		public Nullable<UInt64> Width { get { return width; } set { width = value; } }
		public Nullable<UInt64> Height { get { return height; } set { height = value; } }
        /// <summary>
        /// Returns the live list rather than a copy, so a later select reply swaps in a new list
        /// and a reference taken earlier will not see it.
        /// </summary>
        public List<Advertisement> Advertisements { get { return advertisements; } }
        /// <summary>
        /// Read-only to callers and written only by dataconnection_DownloadCompleted, so it stays
        /// empty until a download finishes.
        /// </summary>
        public String Status { get { return status; } }
        public OperationResult Result { get { return operationresult; } }
        
		public Advertisement() { }
		/// <summary>
		/// Each overload sets a leading run of the fields in the order ID, name, details, file
		/// name, extension, width, height; fields past that run keep their initial values of empty
		/// string or null.
		/// </summary>
		public Advertisement(Nullable<UInt64> AdvertisementID)
		{
			this.advertisementid = AdvertisementID;
		}
		public Advertisement(Nullable<UInt64> AdvertisementID, String AdName)
		{
			this.advertisementid = AdvertisementID;
			this.adname = AdName;
		}
		public Advertisement(Nullable<UInt64> AdvertisementID, String AdName, String Details)
		{
			this.advertisementid = AdvertisementID;
			this.adname = AdName;
			this.details = Details;
		}
		public Advertisement(Nullable<UInt64> AdvertisementID, String AdName, String Details, String FileName)
		{
			this.advertisementid = AdvertisementID;
			this.adname = AdName;
			this.details = Details;
			this.filename = FileName;
		}
		public Advertisement(Nullable<UInt64> AdvertisementID, String AdName, String Details, String FileName, String Extension)
		{
			this.advertisementid = AdvertisementID;
			this.adname = AdName;
			this.details = Details;
			this.filename = FileName;
			this.extension = Extension;
		}
		public Advertisement(Nullable<UInt64> AdvertisementID, String AdName, String Details, String FileName, String Extension, Nullable<UInt64> Width)
		{
			this.advertisementid = AdvertisementID;
			this.adname = AdName;
			this.details = Details;
			this.filename = FileName;
			this.extension = Extension;
			this.width = Width;
		}
		public Advertisement(Nullable<UInt64> AdvertisementID, String AdName, String Details, String FileName, String Extension, Nullable<UInt64> Width, Nullable<UInt64> Height)
		{
			this.advertisementid = AdvertisementID;
			this.adname = AdName;
			this.details = Details;
			this.filename = FileName;
			this.extension = Extension;
			this.width = Width;
			this.height = Height;
		}

        /// <summary>
        /// Private backing delegates for the five public events below; the completion handlers call
        /// these fields directly, and a null field means no subscriber.
        /// </summary>
        private UploadFileCompletedEventHandler UploadCompletedEvent;
        private UploadProgressChangedEventHandler UploadProgressEvent;
        private UploadStringCompletedEventHandler RequestCompletedEvent;
        private DownloadProgressChangedEventHandler DownloadProgressEvent;
        private AsyncCompletedEventHandler DownloadCompletedEvent;
        /// <summary>
        /// The add and remove accessors use a lock-free retry loop, so subscriptions from several
        /// threads do not overwrite each other: read the current delegate, build the combined one,
        /// and let CompareExchange store it only if the field still holds what was read. If another
        /// thread changed the field in between, the returned value differs and the loop repeats
        /// with that newer delegate.
        /// </summary>
        public event UploadFileCompletedEventHandler UploadCompleted
        {
            add
            {
                UploadFileCompletedEventHandler handler = this.UploadCompletedEvent;
                UploadFileCompletedEventHandler handler1;
                do
                {
                    handler1 = handler;
                    UploadFileCompletedEventHandler handler2 = (UploadFileCompletedEventHandler)Delegate.Combine(handler1, value);
                    handler = System.Threading.Interlocked.CompareExchange<UploadFileCompletedEventHandler>(ref UploadCompletedEvent, handler2, handler1);
                }
                while (handler != handler1);
            }
            remove
            {
                UploadFileCompletedEventHandler handler = this.UploadCompletedEvent;
                UploadFileCompletedEventHandler handler1;
                do
                {
                    handler1 = handler;
                    // Delegate.Remove returns the list unchanged when the handler is not
                    // subscribed, so removing an unknown handler succeeds on the first exchange
                    // and leaves the event as it was.
                    UploadFileCompletedEventHandler handler2 = (UploadFileCompletedEventHandler)Delegate.Remove(handler1, value);
                    handler = System.Threading.Interlocked.CompareExchange<UploadFileCompletedEventHandler>(ref UploadCompletedEvent, handler2, handler1);
                }
                while (handler != handler1);
            }
        }
        /// <summary>
        /// Same compare-and-swap subscription loop as UploadCompleted, here for upload progress,
        /// which AdvertisementUploadProgress relays.
        /// </summary>
        public event UploadProgressChangedEventHandler UploadProgress
        {
            add
            {
                UploadProgressChangedEventHandler handler = this.UploadProgressEvent;
                UploadProgressChangedEventHandler handler1;
                do
                {
                    handler1 = handler;
                    UploadProgressChangedEventHandler handler2 = (UploadProgressChangedEventHandler)Delegate.Combine(handler1, value);
                    handler = System.Threading.Interlocked.CompareExchange<UploadProgressChangedEventHandler>(ref UploadProgressEvent, handler2, handler1);
                }
                while (handler != handler1);
            }
            remove
            {
                UploadProgressChangedEventHandler handler = this.UploadProgressEvent;
                UploadProgressChangedEventHandler handler1;
                do
                {
                    handler1 = handler;
                    UploadProgressChangedEventHandler handler2 = (UploadProgressChangedEventHandler)Delegate.Remove(handler1, value);
                    handler = System.Threading.Interlocked.CompareExchange<UploadProgressChangedEventHandler>(ref UploadProgressEvent, handler2, handler1);
                }
                while (handler != handler1);
            }
        }
        /// <summary>
        /// RequestCompleted is raised by the select, save and delete handlers and also by a failed
        /// upload, always with null event args.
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
                    handler = System.Threading.Interlocked.CompareExchange<UploadStringCompletedEventHandler>(ref RequestCompletedEvent, handler2, handler1);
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
                    handler = System.Threading.Interlocked.CompareExchange<UploadStringCompletedEventHandler>(ref RequestCompletedEvent, handler2, handler1);
                }
                while (handler != handler1);
            }
        }
        /// <summary>
        /// Download events are raised with this advertisement as sender, not the connection, so
        /// subscribers can read Status from it.
        /// </summary>
        public event DownloadProgressChangedEventHandler DownloadProgress
        {
            add
            {
                DownloadProgressChangedEventHandler handler = this.DownloadProgressEvent;
                DownloadProgressChangedEventHandler handler1;
                do
                {
                    handler1 = handler;
                    DownloadProgressChangedEventHandler handler2 = (DownloadProgressChangedEventHandler)Delegate.Combine(handler1, value);
                    handler = System.Threading.Interlocked.CompareExchange<DownloadProgressChangedEventHandler>(ref DownloadProgressEvent, handler2, handler1);
                }
                while (handler != handler1);
            }
            remove
            {
                DownloadProgressChangedEventHandler handler = this.DownloadProgressEvent;
                DownloadProgressChangedEventHandler handler1;
                do
                {
                    handler1 = handler;
                    DownloadProgressChangedEventHandler handler2 = (DownloadProgressChangedEventHandler)Delegate.Remove(handler1, value);
                    handler = System.Threading.Interlocked.CompareExchange<DownloadProgressChangedEventHandler>(ref DownloadProgressEvent, handler2, handler1);
                }
                while (handler != handler1);
            }
        }
        public event AsyncCompletedEventHandler DownloadCompleted
        {
            add
            {
                AsyncCompletedEventHandler handler = this.DownloadCompletedEvent;
                AsyncCompletedEventHandler handler1;
                do
                {
                    handler1 = handler;
                    AsyncCompletedEventHandler handler2 = (AsyncCompletedEventHandler)Delegate.Combine(handler1, value);
                    handler = System.Threading.Interlocked.CompareExchange<AsyncCompletedEventHandler>(ref DownloadCompletedEvent, handler2, handler1);
                }
                while (handler != handler1);
            }
            remove
            {
                AsyncCompletedEventHandler handler = this.DownloadCompletedEvent;
                AsyncCompletedEventHandler handler1;
                do
                {
                    handler1 = handler;
                    AsyncCompletedEventHandler handler2 = (AsyncCompletedEventHandler)Delegate.Remove(handler1, value);
                    handler = System.Threading.Interlocked.CompareExchange<AsyncCompletedEventHandler>(ref DownloadCompletedEvent, handler2, handler1);
                }
                while (handler != handler1);
            }
        }

		/// <summary>
		/// The reply goes through SelectAdvertisementCompleted into Advertisements.
		/// </summary>
		public void Select()
		{
			// Two Select calls that overlap leave two connections bound to the same handler;
			// whichever reply arrives last decides the contents of Advertisements.
			dataconnection = new DataConnection();
			dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectAdvertisementCompleted);
			dataconnection.RequestAdvertisements(this);
		}

		public void ReCreate()
		{
			dataconnection = new DataConnection();
			dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectAdvertisementCompleted);
			// Uses the same completion handler as Select, so its reply is parsed into
			// Advertisements exactly as a select reply would be; the only difference is the extra
			// true argument.
			dataconnection.RequestAdvertisements(this, true);
		}

		public void Download()
		{ 
			dataconnection = new DataConnection();
			// Handlers are attached before the transfer starts, so progress and completion from
			// this connection cannot be missed.
			dataconnection.DownloadProgressChanged += new DownloadProgressChangedEventHandler(dataconnection_DownloadProgressChanged);
			dataconnection.DownloadCompleted += new AsyncCompletedEventHandler(dataconnection_DownloadCompleted);

			//Create Sub-Directory
			if (!System.IO.Directory.Exists(dataconnection.temporaryadvert))
				System.IO.Directory.CreateDirectory(dataconnection.temporaryadvert);

			// The local name joins ID, an underscore, file name and extension: ID 42, Filename
			// "banner", Extension ".jpg" gives "42_banner.jpg" in the temporary folder. A null ID
			// concatenates as an empty string, giving "_banner.jpg".
			var s = System.IO.Path.Combine(dataconnection.temporaryadvert,AdvertisementID + "_" + Filename + Extension);

			// Only exceptions thrown while starting the download are caught here and written to
			// the console; a failure reported later arrives as e.Error in
			// dataconnection_DownloadCompleted.
			try
			{
				// The remote name uses only the ID and extension, so the same example asks for
				// "42.jpg" while saving it under the longer local name.
				dataconnection.DownloadAdvertisement(advertisementid + Extension, s);
				Console.WriteLine("Download Path: {0}", s);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}

		public void Save(String Path)
		{
			dataconnection = new DataConnection();
			// The returned OperationResult replaces Result immediately; no connection event is
			// subscribed for this overload.
			operationresult = dataconnection.SaveAdvertisements(this, Path);
			// An existing ID is kept, so saving a record that already has one does not take the
			// InsertID.
			if (!advertisementid.HasValue)
				advertisementid = operationresult.InsertID;
			// The completion handler is invoked directly with this advertisement as sender and
			// null args, which raises RequestCompleted synchronously before Save returns.
			SaveAdvertisementCompleted(this, null);
		}

        public void Save(List<Advertisement> Advertisements)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveAdvertisementCompleted);
            // The reply goes to SaveAdvertisementCompleted, which does not read it, so Result is
            // not updated by this overload.
            dataconnection.SaveAdvertisements(Advertisements);
        }

        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteAdvertisementCompleted);
            dataconnection.DeleteAdvertisements(this);
        }

        public void Delete(List<Advertisement> Advertisements)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteAdvertisementCompleted);
            dataconnection.DeleteAdvertisements(Advertisements);
        }

        /// <summary>
        /// A null e raises nothing. Otherwise both branches raise RequestCompleted, passing through
        /// the connection as sender; on error Advertisements keeps its old list and Result carries
        /// only the error message.
        /// </summary>
        private void SelectAdvertisementCompleted(Object sender, UploadStringCompletedEventArgs e)
        {
            if (e != null)
            {
                if (e.Error == null)
                {
                    advertisements = Converter.ParseToAdvertisement(e.Result);
                    if (RequestCompletedEvent != null) RequestCompletedEvent(sender, null);
                }
                else
                {
                    operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                    if (RequestCompletedEvent != null) RequestCompletedEvent(sender, null);
                }
            }
        }

		private void SaveAdvertisementCompleted(Object sender, UploadStringCompletedEventArgs e)
		{ 
			// The event args are not inspected, so success and failure look the same to the
			// subscriber.
			if (RequestCompletedEvent != null) RequestCompletedEvent(sender, null); //Send it to the caller as well
		}

        /// <summary>
        /// Parses the server's reply into Result on success, or keeps just the error message on
        /// failure; either way RequestCompleted follows, except when e is null.
        /// </summary>
        private void DeleteAdvertisementCompleted(Object sender, UploadStringCompletedEventArgs e)
        {
            if (e != null)
            {
                if (e.Error == null)
                {
                    operationresult = Converter.ParseToOperationResult(e.Result);
                    if (RequestCompletedEvent != null) RequestCompletedEvent(sender, null); //Send it to the caller as well
                }
                else
                {
                    operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                    if (RequestCompletedEvent != null) RequestCompletedEvent(sender, null); //Send it to the caller as well
                }
            }
        }

        private void AdvertisementUploadProgress(Object sender, UploadProgressChangedEventArgs e)
        {
            if (UploadProgressEvent != null) UploadProgressEvent(sender, e); //Send it to the caller as well
        }
        
        /// <summary>
        /// The reply bytes become a string one character per byte, so each byte maps to the
        /// character with the same code: bytes 0x4F 0x4B give "OK". On success the listener is
        /// UploadCompleted, but on failure RequestCompleted is raised instead.
        /// </summary>
        private void AdvertisementUploadCompleted(Object sender, UploadFileCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Byte b in e.Result)
                    sb.Append((Char)b);
                operationresult = Converter.ParseToOperationResult(sb.ToString());
                if (UploadCompletedEvent != null) UploadCompletedEvent(sender, null);
            } 
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompletedEvent != null) RequestCompletedEvent(sender, null);
            }
        }

        private void dataconnection_DownloadCompleted(Object sender, AsyncCompletedEventArgs e)
        {
            // Cancellation is checked first, so a cancelled download reports "Operation Cancelled"
            // even if an error is also set.
            if (e.Cancelled == true)
                status = "Operation Cancelled";
            else if (e.Error != null)
                status = e.Error.Message;
            else
                status = "file downloaded successfully";

            if (DownloadCompletedEvent != null) DownloadCompletedEvent(this, e);  //Send it to the caller as well
        }

        private void dataconnection_DownloadProgressChanged(Object sender, DownloadProgressChangedEventArgs e)
        {
            if (DownloadProgressEvent != null) DownloadProgressEvent(this, e);  //Send it to the caller as well
        }

        /// <summary>
        /// The record opens with U+0002, separates its seven fields with U+001F and closes with
        /// U+0003. Null numbers append nothing, so ID 7 and name "A" with everything else empty
        /// gives STX "7" US "A" US US US US US ETX. Field values must not contain these control
        /// characters for the record to split back into seven parts.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('\u0002');
            sb.Append(this.AdvertisementID);
            sb.Append('\u001f');
            sb.Append(this.AdName);
            sb.Append('\u001f');
            sb.Append(this.Details);
            sb.Append('\u001f');
            sb.Append(this.Filename);
            sb.Append('\u001f');
            sb.Append(this.Extension);
            sb.Append('\u001f');
            sb.Append(this.Width);
            sb.Append('\u001f');
            sb.Append(this.Height);
            sb.Append('\u0003');
            return sb.ToString();
        }
	}
}
