/*
 * Holds one blacklist entry, an optional ID and a description, and sends requests about such
 * entries to the server through DataConnection. Select, Save and Delete each create a fresh
 * DataConnection, attach one of three completion handlers and pass it either this entry or a list.
 * The request then finishes asynchronously. The handler stores the outcome in this object: parsed
 * entries go into BlackLists for a select, and a parsed OperationResult goes into Result for a
 * save or delete. It then raises RequestCompleted. ToString frames the entry as a record delimited
 * by control characters.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace mitedex
{
    public class BlackList
    {
        /// <summary>
        /// Nullable, so an entry can exist without an ID; ToString then writes nothing between the
        /// opening character and the separator.
        /// </summary>
        private ulong? blacklistid = null;
        private string description;

        /// <summary>
        /// Replaced by save and delete completions and by any failed request; a successful Select
        /// leaves it as it was.
        /// </summary>
        OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Replaced wholesale by a successful Select, not merged; it stays empty until then.
        /// </summary>
        List<BlackList> blacklists = new List<BlackList>();
        /// <summary>
        /// Holds only the connection of the latest request, because each call swaps in a new one.
        /// </summary>
        DataConnection dataconnection;

        public ulong? BlackListID
        {
            get { return blacklistid; }
            set { blacklistid = value; }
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
        public List<BlackList> BlackLists
        {
            get { return blacklists; }
        }

        public BlackList() { }
        public BlackList(ulong? BlackListID) { this.blacklistid = BlackListID; }
        public BlackList(ulong? BlackListID, string Description) { this.blacklistid = BlackListID; this.description = Description; }
        
        /// <summary>
        /// The event args are always null, so read Result or BlackLists instead.
        /// </summary>
        public event System.Net.UploadStringCompletedEventHandler RequestCompleted;

        /// <summary>
        /// Starts an asynchronous fetch with this entry as the request argument; read BlackLists
        /// once RequestCompleted fires.
        /// </summary>
        public void Select()
        {
            // A new connection per call means the handler is attached exactly once to it, so it
            // runs once for this request.
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += selectcontento_UploadStringCompleted;
            dataconnection.RequestBlackLists(this);
        }

        public void Save()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += savecontento_UploadStringCompleted;
            dataconnection.SaveBlackLists(this);
        }
        /// <summary>
        /// Sends the given list instead of this entry, yet the outcome still lands in this object's
        /// Result, not in the listed entries.
        /// </summary>
        public void Save(List<BlackList> BlackLists)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += savecontento_UploadStringCompleted;
            dataconnection.SaveBlackLists(BlackLists);
        }

        /// <summary>
        /// Both branches raise RequestCompleted, so a listener hears of failures as well; on
        /// failure Result carries the error message.
        /// </summary>
        void selectcontento_UploadStringCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Converter parses the reply text into new entries; the sender passed on is the
                // DataConnection.
                blacklists = Converter.ParseToBlackList(e.Result);

                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                // Three zeros and a null, with the error message as the last argument, make up the
                // failure result.
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        void savecontento_UploadStringCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Converter parses the server reply into an OperationResult, which replaces any
                // earlier one.
                operationresult = Converter.ParseToOperationResult(e.Result);

                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        /// <summary>
        /// Mirrors Save: a new connection, the delete handler, then this entry as the request
        /// argument.
        /// </summary>
        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += deletecontento_UploadStringCompleted;
            dataconnection.DeleteBlackLists(this);
        }
        public void Delete(List<BlackList> BlackLists)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += deletecontento_UploadStringCompleted;
            dataconnection.DeleteBlackLists(BlackLists);
        }

        /// <summary>
        /// Same shape as the save handler: Result gets the parsed reply or the error message, then
        /// RequestCompleted fires.
        /// </summary>
        void deletecontento_UploadStringCompleted(object sender, System.Net.UploadStringCompletedEventArgs e)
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

        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append('\u0002');
            result.Append(BlackListID);
            result.Append('\u001F');
            result.Append(Description);
            result.Append('\u0003');
            return result.ToString();
        }
    }
}
