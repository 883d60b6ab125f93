/*
 * Holds one chart-of-accounts record and runs asynchronous select, save and delete requests for it
 * through DataConnection. Each operation creates a new DataConnection, attaches one private
 * completion handler to its UploadStringCompleted event and starts the request. When the reply
 * arrives, the handler stores either the parsed reply or the error message on this instance and
 * then raises RequestCompleted. Select fills ChartOfAccounts, while Save and Delete replace
 * Result. ToString gives the framed, delimited text form of the record.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;

namespace mitedex
{
    public class ChartOfAccount
    {
        // Variable
        private ulong? chartid = null;
        private string accountnumber = "";
        private string description = "";
        private Char? accounttype = null;
        /// <summary>
        /// Only the completion handlers replace this object. Until one runs, Result holds a
        /// default-constructed OperationResult.
        /// </summary>
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Only the Select completion handler assigns this list, and it replaces the whole list
        /// rather than adding to it.
        /// </summary>
        private List<ChartOfAccount> chartofaccounts = new List<ChartOfAccount>();
        /// <summary>
        /// Each operation overwrites this reference, so it points only to the connection used by
        /// the most recent call.
        /// </summary>
        private DataConnection dataconnection;

        /// <summary>
        /// Chart ID
        /// CHARTID - UNSIGNED BIG INT
        /// </summary>
        public ulong? ChartID
        {
            get { return chartid; }
            set { chartid = value; }
        }

        /// <summary>
        /// Account Number
        /// ACCOUNTNUMBER - TEXT
        /// </summary>
        public string AccountNumber
        {
            get { return accountnumber; }
            set { accountnumber = value; }
        }

        /// <summary>
        /// Description
        /// DESCRIPTION - TEXT
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Account Type
        /// ACCOUNTTYPE - CHAR
        /// </summary>
        public Char? AccountType
        {
            get { return accounttype; }
            set { accounttype = value; }
        }

        /// <summary>
        /// Operation Result
        /// </summary>
        public OperationResult Result
        {
            get { return operationresult; }
        }

        /// <summary>
        /// Chart Of Accounts
        /// </summary>
        public List<ChartOfAccount> ChartOfAccounts
        {
            get { return chartofaccounts; }
        }

        public ChartOfAccount()
        {
        }

        public ChartOfAccount(ulong? ChartID)
        {
            chartid = ChartID;
        }

        public ChartOfAccount(ulong? ChartID, string AccountNumber)
        {
            chartid = ChartID;
            accountnumber = AccountNumber;
        }

        public ChartOfAccount(ulong? ChartID, string AccountNumber, string Description)
        {
            chartid = ChartID;
            accountnumber = AccountNumber;
            description = Description;
        }


        /// <summary>
        /// Fields that a shorter constructor leaves out keep their defaults: empty strings for the
        /// text fields and null for the id and type.
        /// </summary>
        public ChartOfAccount(ulong? ChartID, string AccountNumber, string Description, Char? AccountType)
        {
            chartid = ChartID;
            accountnumber = AccountNumber;
            description = Description;
            accounttype = AccountType;
        }


        /// <summary>
        /// Selecting data
        /// </summary>
        public void Select()
        {
            // Using a new connection for each call keeps handlers from earlier operations off this
            // request's event. The handler that finishes a Select is therefore the only one that
            // runs.
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectChartOfAccountCompleted);
            dataconnection.RequestChartOfAccounts(this);
        }

        /// <summary>
        /// Save
        /// </summary>
        public void Save()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveChartOfAccountCompleted);
            dataconnection.SaveChartOfAccounts(this);
        }

        /// <summary>
        /// Save
        /// </summary>
        public void Save(List<ChartOfAccount> ChartOfAccounts)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveChartOfAccountCompleted);
            // This overload sends the list it is given, not this instance's ChartOfAccounts field.
            // The reply is still written to this instance's Result.
            dataconnection.SaveChartOfAccounts(ChartOfAccounts);
        }

        private void SelectChartOfAccountCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // On success the parsed records replace ChartOfAccounts, and Result keeps whatever
                // value it already had.
                this.chartofaccounts = Converter.ParseToChartOfAccount(e.Result);
                // RequestCompleted is raised with null arguments, so the caller should read Result
                // or ChartOfAccounts.
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                // On failure Result is built from zeros, a null and the error message.
                // ChartOfAccounts keeps its previous contents, so callers should check Result to
                // tell a failure from a reply with no records.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        private void SaveChartOfAccountCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // The server's reply to a save is parsed into Result. ChartOfAccounts is not
                // changed.
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        /// <summary>
        /// Delete
        /// </summary>
        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteChartOfAccountCompleted);
            dataconnection.DeleteChartOfAccounts(this);
        }

        /// <summary>
        /// Delete
        /// </summary>
        public void Delete(List<ChartOfAccount> ChartOfAccounts)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteChartOfAccountCompleted);
            dataconnection.DeleteChartOfAccounts(ChartOfAccounts);
        }

        private void DeleteChartOfAccountCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // A delete reply is handled the same way as a save reply: it is parsed into Result
                // and ChartOfAccounts is left as it was.
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                // The error path is the same as for Select and Save: a zeroed OperationResult that
                // carries only the exception message.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }


        /// <summary>
        /// Request Complete Handler from DataConnection.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;

        /// <summary>
        /// String format used include Unicode control characters.
        /// </summary>
        public override string ToString()
        {
            // For example, ChartID 5, AccountNumber "1000", Description "Cash" and AccountType 'A'
            // produce Start, then "5", Delimiter, "1000", Delimiter, "Cash", Delimiter, "A", then
            // End. A null ChartID or AccountType adds nothing between its delimiters, so the
            // number of fields does not change.
            StringBuilder str = new StringBuilder();
            str.Append(Converter.Start); //STX
            str.Append(this.ChartID);
            str.Append(Converter.Delimiter); //US
            str.Append(this.AccountNumber);
            str.Append(Converter.Delimiter); //US
            str.Append(this.Description);
            str.Append(Converter.Delimiter); //US
            str.Append(this.AccountType);
            str.Append(Converter.End); //ETX
            return str.ToString();
        }
    }
}
