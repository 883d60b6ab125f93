/*
 * Holds one general ledger entry that also serves as the filter and payload for asynchronous
 * select, save and delete requests. Each request method builds a fresh DataConnection, subscribes
 * one of the private completion handlers to its UploadStringCompleted event and hands it this
 * entry or a list. When the reply arrives, the handler stores either the parsed entries in
 * GeneralLedgers or the parsed or error OperationResult in Result, then raises RequestCompleted.
 * Callers therefore subscribe to RequestCompleted before calling and read those properties inside
 * their handler. ToString produces the delimited record form of an entry.
 */
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;

namespace mitedex
{
    public class GeneralLedger
    {
        /// <summary>
        /// Nullable keys and amounts let an entry leave fields unset; unset values serialize as
        /// empty text in ToString rather than as zero.
        /// </summary>
        private ulong? generalledgerid = null;
        private string entrydate = "";
        private string accountnumber = "";
        private string description = "";
        private decimal? amount = null;
        private char? accounttype = null;
        private ulong? reference = null;
        /// <summary>
        /// The range bounds default to null while the other strings start empty; both print as
        /// nothing in ToString, so the record looks the same either way.
        /// </summary>
        private string entrydatefrom;
        private string entrydateto;
        /// <summary>
        /// Replaced on every request, so it only refers to the most recent connection; an earlier
        /// one keeps its own handler subscription and still reports back into this instance.
        /// </summary>
        private DataConnection dataconnection;
        private OperationResult operationresult = new OperationResult();
        /// <summary>
        /// Filled only by a successful Select, which replaces the whole list rather than adding to
        /// it.
        /// </summary>
        private List<GeneralLedger> generalledgers = new List<GeneralLedger>();

        public ulong? GeneralLedgerID { get { return generalledgerid; } set { generalledgerid = value; } }

        public string EntryDate { get { return entrydate; } set { entrydate = value; } }

        public string AccountNumber { get { return accountnumber; } set { accountnumber = value; } }

        public string Description { get { return description; } set { description = value; } }

        public decimal? Amount { get { return amount; } set { amount = value; } }

        public char? AccountType { get { return accounttype; } set { accounttype = value; } }

        public ulong? Reference { get { return reference; } set { reference = value; } }

        public string EntryDateFrom { get { return entrydatefrom; } set { entrydatefrom = value; } }

        public string EntryDateTo { get { return entrydateto; } set { entrydateto = value; } }
        
        public OperationResult Result { get { return operationresult; } }

        public List<GeneralLedger> GeneralLedgers { get { return generalledgers; } }

        /// <summary>
        /// Raised once per finished request, on success and on failure alike.
        /// </summary>
        public event UploadStringCompletedEventHandler RequestCompleted;

        public GeneralLedger() {}

        /// <summary>
        /// Each longer constructor sets one more field in declaration order, and fields past the
        /// given arguments keep their initial values; for example, passing only an ID and a date
        /// leaves AccountNumber as an empty string and Amount null.
        /// </summary>
        public GeneralLedger(ulong? GeneralLedgerID)

        {
            this.generalledgerid = GeneralLedgerID;
        }
        
        public GeneralLedger(ulong? GeneralLedgerID, string EntryDate)

        {
            this.generalledgerid = GeneralLedgerID;
            this.entrydate = EntryDate;
        }

        public GeneralLedger(ulong? GeneralLedgerID, string EntryDate, string AccountNumber)

        {
            this.generalledgerid = GeneralLedgerID;
            this.entrydate = EntryDate;
            this.accountnumber = AccountNumber;
        }

        public GeneralLedger(ulong? GeneralLedgerID, string EntryDate, string AccountNumber, string Description)

        {
            this.generalledgerid = GeneralLedgerID;
            this.entrydate = EntryDate;
            this.accountnumber = AccountNumber;
            this.description = Description;
        }
        
        public GeneralLedger(ulong? GeneralLedgerID, string EntryDate, string AccountNumber, string Description, decimal? Amount)

        {
            this.generalledgerid = GeneralLedgerID;
            this.entrydate = EntryDate;
            this.accountnumber = AccountNumber;
            this.description = Description;
            this.amount = Amount;
        }
               
        public GeneralLedger(ulong? GeneralLedgerID, string EntryDate, string AccountNumber, string Description, decimal? Amount, char? AccountType)

        {
            this.generalledgerid = GeneralLedgerID;
            this.entrydate = EntryDate;
            this.accountnumber = AccountNumber;
            this.description = Description;
            this.amount = Amount;
            this.accounttype = AccountType;
        }
        
        public GeneralLedger(ulong? GeneralLedgerID, string EntryDate, string AccountNumber, string Description, decimal? Amount, char? AccountType, ulong? Reference)

        {
            this.generalledgerid = GeneralLedgerID;
            this.entrydate = EntryDate;
            this.accountnumber = AccountNumber;
            this.description = Description;
            this.amount = Amount;
            this.accounttype = AccountType;
            this.reference = Reference;
        }
        
        public GeneralLedger(ulong? GeneralLedgerID, string EntryDate, string AccountNumber, string Description, decimal? Amount, char? AccountType, ulong? Reference, string EntryDateFrom)

        {
            this.generalledgerid = GeneralLedgerID;
            this.entrydate = EntryDate;
            this.accountnumber = AccountNumber;
            this.description = Description;
            this.amount = Amount;
            this.accounttype = AccountType;
            this.reference = Reference;
            this.entrydatefrom = EntryDateFrom;
        }

        public GeneralLedger(ulong? GeneralLedgerID, string EntryDate, string AccountNumber, string Description, decimal? Amount, char? AccountType, ulong? Reference, string EntryDateFrom, string EntryDateTo)

        {
            this.generalledgerid = GeneralLedgerID;
            this.entrydate = EntryDate;
            this.accountnumber = AccountNumber;
            this.description = Description;
            this.amount = Amount;
            this.accounttype = AccountType;
            this.reference = Reference;
            this.entrydatefrom = EntryDateFrom;
            this.entrydateto = EntryDateTo;
        }

        /// <summary>
        /// This entry's field values go out as the query. Results arrive later in GeneralLedgers,
        /// and Result is not touched on success, so it can still hold the outcome of an earlier
        /// save or delete.
        /// </summary>
        public void Select()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectGeneralLedgerCompleted);
            dataconnection.RequestGeneralLedger(this);
        }

        public void Save()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveGeneralLedgerCompleted);
            dataconnection.SaveGeneralLedgers(this);
        }

        /// <summary>
        /// Sends the passed list, not this instance's GeneralLedgers; the outcome of the whole
        /// batch still lands in this instance's Result.
        /// </summary>
        public void Save(List<GeneralLedger> GeneralLedgers)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveGeneralLedgerCompleted);
            dataconnection.SaveGeneralLedgers(GeneralLedgers);
        }

        private void SelectGeneralLedgerCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Parsing runs on the response text only when the transport reported no error.
                generalledgers = Converter.ParseToGeneralLedger(e.Result);
                // The RequestCompleted args are always null and the sender is the DataConnection, so
                // read GeneralLedgers or Result from this instance.
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                // On failure the previously loaded GeneralLedgers are left as they were; only
                // Result changes, carrying the transport error message with zero and null for its
                // other values.
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        /// <summary>
        /// Shared by both Save overloads, so the single and batch cases can't be told apart from
        /// the result alone.
        /// </summary>
        private void SaveGeneralLedgerCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Result is replaced with whatever the server reply parses to, and callers check
                // it to learn whether the save went through.
                operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
            else
            {
                operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null) RequestCompleted(sender, null);
            }
        }

        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteGeneralLedgerCompleted);
            dataconnection.DeleteGeneralLedgers(this);
        }

        /// <summary>
        /// As with the batch save, the list is sent as given and the reply lands in this instance's
        /// Result.
        /// </summary>
        public void Delete(List<GeneralLedger> GeneralLedgers)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteGeneralLedgerCompleted);
            dataconnection.DeleteGeneralLedgers(GeneralLedgers);
        }

        /// <summary>
        /// Handles the reply the same way as the save completion: parse it into Result or keep the
        /// error message, then notify.
        /// </summary>
        private void DeleteGeneralLedgerCompleted(object sender, UploadStringCompletedEventArgs e)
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

        /// <summary>
        /// Frames nine fields in declaration order between a start-of-text and an end-of-text
        /// control character, with a unit separator between fields, giving eight separators. For
        /// example, ID 7 and AccountType 'D' with everything else unset gives STX, "7", five
        /// separators, "D", three separators, then ETX, because null and empty fields add nothing.
        /// </summary>
        public override string ToString()
        {
            StringBuilder build = new StringBuilder();

            build.Append('\u0002');
            build.Append(this.GeneralLedgerID);
            build.Append('\u001F');
            build.Append(this.EntryDate);
            build.Append('\u001F');
            build.Append(this.AccountNumber);
            build.Append('\u001F');
            build.Append(this.Description);
            build.Append('\u001F');
            // Amount and the nullable IDs are appended through their own ToString, so decimal
            // formatting follows the current culture; for example, 12.5 may appear as "12,5".
            build.Append(this.Amount);
            build.Append('\u001F');
            build.Append(this.AccountType);
            build.Append('\u001F');
            build.Append(this.Reference);
            build.Append('\u001F');
            build.Append(this.EntryDateFrom);
            build.Append('\u001F');
            build.Append(this.EntryDateTo);
            build.Append('\u0003');

            return build.ToString();
        }
    }
}
