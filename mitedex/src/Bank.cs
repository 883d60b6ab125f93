/*
 * Holds one bank ledger record and sends it to a DataConnection to look records up, save them or
 * delete them. Select, Save and Delete each build a new DataConnection, attach one of three
 * private completion handlers to its UploadStringCompleted event, and start the request. When a
 * handler runs, it stores either a parsed list in Banks or an outcome in Result, and then raises
 * RequestCompleted. Callers should subscribe to RequestCompleted before starting a request and
 * then read Banks or Result from the instance, because the event arguments passed on are null.
 * ToString turns the record's eleven fields into their delimited text form.
 */
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;

namespace mitedex {
	/// <summary>
	/// Beltaro Bank System
	/// </summary>
	public class Bank {
		ulong? bankid = null;
		/// <summary>
		/// Unlike the other strings, bookdate has no initializer, so it stays null until a
		/// constructor or the setter assigns it.
		/// </summary>
		private string bookdate;
		private string description = "";
		private string accountreference = "";
		decimal? amount = null;
		char? entrytype = null;
		decimal? balance = null;
		string accounttype = "";
		char? posted = null;
		private string bookdatefrom = "";
		private string bookdateto = "";

		/// <summary>
		/// Starts as a default OperationResult and is replaced only by the completion handlers; a
		/// successful Select leaves it as it was.
		/// </summary>
		private OperationResult operationresult = new OperationResult();
		/// <summary>
		/// Overwritten by every Select, Save or Delete call, and each new connection gets its own
		/// handler attached.
		/// </summary>
		private DataConnection dataconnection;
		/// <summary>
		/// Replaced, not appended to, when a Select completes without error.
		/// </summary>
		private List<Bank> banks = new List<Bank>();
		
		/// <summary>
		/// Request Complete Event Handler
		/// </summary>
		private UploadStringCompletedEventHandler requestcompletedhandler;
		
		/// <summary>
		/// Unique BankID
		/// </summary>
		public ulong? BankID {
			get {
				return bankid;
			}
			set {
				bankid = value;
			}
		}

		/// <summary>
		/// Date of Posting
		/// </summary>
		public string BookDate {
			get {
				return bookdate;
			}
			set {
				bookdate = value;
			}
		}
		
		/// <summary>
		/// Description of Record
		/// </summary>
		public string Description {
			get {
				return description;
			}
			set {
				description = value;
			}
		}

		/// <summary>
		/// Reference or Remarks
		/// </summary>
		public string AccountReference {
			get {
				return accountreference;
			}
			set {
				accountreference = value;
			}
		}

		/// <summary>
		/// Amount to Posted
		/// </summary>
		public decimal? Amount {
			get {
				return amount;
			}
			set {
				amount = value;
			}
		}
		
		/// <summary>
		/// Entry Type (Debit/Credit)
		/// </summary>
		public char? EntryType {
			get {
				return entrytype;
			}
			set {
				entrytype = value;
			}
		}

		/// <summary>
		/// Balance
		/// </summary>
		public decimal? Balance {
			get {
				return balance;
			}
			set {
				balance = value;
			}
		}

		/// <summary>
		/// Account Type
		/// </summary>
		public string AccountType {
			get {
				return accounttype;
			}
			set {
				accounttype = value;
			}
		}
		
		/// <summary>
		/// Posted
		/// </summary>
		public char? Posted {
			get {
				return posted;
			}
			set {
				posted = value;
			}
		}
		
		/// <summary>
		/// For Queries use only
		/// </summary>
		public string BookDateFrom {
			get {
				return bookdatefrom;
			}
			set {
				bookdatefrom = value;
			}
		}
		
		/// <summary>
		/// For Queries use only
		/// </summary>
		public string BookDateTo {
			get {
				return bookdateto;
			}
			set {
				bookdateto = value;
			}
		}
		
		/// <summary>
		/// Outcome of the last Save or Delete, or the error message from any request that failed.
		/// </summary>
		public OperationResult Result {
			get {
				return operationresult;
			}
		}

		public List<Bank> Banks {
			get {
				return banks;
			}
		}
		
		/// <summary>
		/// Request Completed Channel
		/// </summary>
		public event UploadStringCompletedEventHandler RequestCompleted {
			// Adds a subscriber without a lock. It combines the delegate it last read with the new
			// one, and CompareExchange swaps the result in only if the field still holds what was
			// read. If another thread changed the field in between, the loop retries with the
			// fresh value, so no concurrent add is lost.
			add {
				UploadStringCompletedEventHandler handler1 = this.requestcompletedhandler;
				UploadStringCompletedEventHandler handler2;
				do {
					handler2 = handler1;
					UploadStringCompletedEventHandler handler3 = (UploadStringCompletedEventHandler)
					System.Delegate.Combine(handler2, value);
					handler1 = System.Threading.Interlocked.CompareExchange(ref this.requestcompletedhandler, handler3, handler2);
				} while (!object.ReferenceEquals(handler1, handler2));
			}
			// Uses the same retry loop as add but with Delegate.Remove; removing a delegate that
			// was never subscribed leaves the invocation list unchanged.
			remove {
				UploadStringCompletedEventHandler handler1 = this.requestcompletedhandler;
				UploadStringCompletedEventHandler handler2;
				do {
					handler2 = handler1;
					UploadStringCompletedEventHandler handler3 = (UploadStringCompletedEventHandler)
					System.Delegate.Remove(handler2, value);
					handler1 = System.Threading.Interlocked.CompareExchange(ref this.requestcompletedhandler, handler3, handler2);
				} while (!object.ReferenceEquals(handler1, handler2));
			}
		}

		/// <summary>
		/// Leaves every field at its initializer: BankID, Amount, EntryType, Balance, Posted and
		/// BookDate are null, and the other strings are empty.
		/// </summary>
		public Bank() {
		}
		
		/// <summary>
		/// Each longer overload sets one more field in property order, and the CashBookID argument
		/// always goes to bankid; fields past the last argument keep their initializers.
		/// </summary>
		public Bank(ulong? CashBookID) {
			this.bankid = CashBookID;
		}

		public Bank(ulong? CashBookID, string BookDate) {
			this.bankid = CashBookID;
			this.bookdate = BookDate;
		}
		
		public Bank(ulong? CashBookID, string BookDate, string Description) {
			this.bankid = CashBookID;
			this.bookdate = BookDate;
			this.description = Description;
		}
		
		public Bank(ulong? CashBookID, string BookDate, string Description, string Reference) {
			this.bankid = CashBookID;
			this.bookdate = BookDate;
			this.description = Description;
			this.accountreference = Reference;
		}

		public Bank(ulong? CashBookID, string BookDate, string Description, string Reference, decimal? Amount) {
			this.bankid = CashBookID;
			this.bookdate = BookDate;
			this.description = Description;
			this.accountreference = Reference;
			this.amount = Amount;
		}

		public Bank(ulong? CashBookID, string BookDate, string Description, string Reference, decimal? Amount, char? EntryType) {
			this.bankid = CashBookID;
			this.bookdate = BookDate;
			this.description = Description;
			this.accountreference = Reference;
			this.amount = Amount;
			this.entrytype = EntryType;
		}

		public Bank(ulong? CashBookID, string BookDate, string Description, string Reference, decimal? Amount, char? EntryType, decimal? Balance) {
			this.bankid = CashBookID;
			this.bookdate = BookDate;
			this.description = Description;
			this.accountreference = Reference;
			this.amount = Amount;
			this.entrytype = EntryType;
			this.balance = Balance;
		}

		public Bank(ulong? CashBookID, string BookDate, string Description, string Reference, decimal? Amount, char? EntryType, decimal? Balance, string AccountType) {
			this.bankid = CashBookID;
			this.bookdate = BookDate;
			this.description = Description;
			this.accountreference = Reference;
			this.amount = Amount;
			this.entrytype = EntryType;
			this.balance = Balance;
			this.accounttype = AccountType;
		}

		public Bank(ulong? CashBookID, string BookDate, string Description, string Reference, decimal? Amount, char? EntryType, decimal? Balance, string AccountType, char? Posted) {
			this.bankid = CashBookID;
			this.bookdate = BookDate;
			this.description = Description;
			this.accountreference = Reference;
			this.amount = Amount;
			this.entrytype = EntryType;
			this.balance = Balance;
			this.accounttype = AccountType;
			this.posted = Posted;
		}

		public Bank(ulong? CashBookID, string BookDate, string Description, string Reference, decimal? Amount, char? EntryType, decimal? Balance, string AccountType, char? Posted, string BookDateFrom) {
			this.bankid = CashBookID;
			this.bookdate = BookDate;
			this.description = Description;
			this.accountreference = Reference;
			this.amount = Amount;
			this.entrytype = EntryType;
			this.balance = Balance;
			this.accounttype = AccountType;
			this.posted = Posted;
			this.bookdatefrom = BookDateFrom;
		}

		public Bank(ulong? CashBookID, string BookDate, string Description, string Reference, decimal? Amount, char? EntryType, decimal? Balance, string AccountType, char? Posted, string BookDateFrom, string BookDateTo) {
			this.bankid = CashBookID;
			this.bookdate = BookDate;
			this.description = Description;
			this.accountreference = Reference;
			this.amount = Amount;
			this.entrytype = EntryType;
			this.balance = Balance;
			this.accounttype = AccountType;
			this.posted = Posted;
			this.bookdatefrom = BookDateFrom;
			this.bookdateto = BookDateTo;
		}

		/// <summary>
		/// Select Record for Bank
		/// </summary>
		public void Select() {
			// Passes this instance itself as the request; when the reply arrives,
			// SelectBankCompleted fills Banks from it.
			dataconnection = new DataConnection();
			dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SelectBankCompleted);
			dataconnection.RequestBanks(this);
		}

		/// <summary>
		/// Save Records for Bank
		/// </summary>
		public void Save() {
			// Sends this single record; SaveBankCompleted later stores the reply in Result.
			dataconnection = new DataConnection();
			dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveBankCompleted);
			dataconnection.SaveBanks(this);
		}
		
		/// <summary>
		/// Save Multiple Bank
		/// </summary>
		public void Save(List<Bank> CashBooks) {
			// Sends the given list rather than this instance's own fields, but the outcome still
			// lands in this instance's Result.
			dataconnection = new DataConnection();
			dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(SaveBankCompleted);
			dataconnection.SaveBanks(CashBooks);
		}
		
		/// <summary>
		/// Select Bank Completed
		/// </summary>
		private void SelectBankCompleted(object sender, UploadStringCompletedEventArgs e) {
			// On success the reply text is parsed into a new Banks list. On failure Result gets
			// the error message with zero counts. Both branches notify subscribers with null event
			// arguments.
			if (e.Error == null) {
				banks = Converter.ParseToBank(e.Result);
				if (requestcompletedhandler != null) requestcompletedhandler(sender, null);
			} else {
				operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
				if (requestcompletedhandler != null) requestcompletedhandler(sender, null);
			}
		}
		
		/// <summary>
		/// Save Bank Completed
		/// </summary>
		private void SaveBankCompleted(object sender, UploadStringCompletedEventArgs e) {
			// Follows the same pattern as SelectBankCompleted, except that a successful reply is
			// parsed into Result instead of Banks.
			if (e.Error == null) {
				this.operationresult = Converter.ParseToOperationResult(e.Result);
				if (requestcompletedhandler != null) requestcompletedhandler(sender, null);
			} else {
				this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
				if (requestcompletedhandler != null) requestcompletedhandler(sender, null);
			}
		}
		
		/// <summary>
		/// Delete Single Bank
		/// </summary>
		public void Delete() {
			// Deletes by sending this instance; DeleteBankCompleted records the outcome in Result.
			dataconnection = new DataConnection();
			dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteBankCompleted);
			dataconnection.DeleteBanks(this);
		}
		
		/// <summary>
		/// Delete Multiple Banks
		/// </summary>
		public void Delete(List<Bank> CashBooks) {
			dataconnection = new DataConnection();
			dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(DeleteBankCompleted);
			dataconnection.DeleteBanks(CashBooks);
		}
		
		/// <summary>
		/// Delete Bank Completed
		/// </summary>
		private void DeleteBankCompleted(object sender, UploadStringCompletedEventArgs e) {
			// Works the same way as SaveBankCompleted, and either outcome ends with subscribers
			// being notified.
			if (e.Error == null) {
				this.operationresult = Converter.ParseToOperationResult(e.Result);
				if (requestcompletedhandler != null) requestcompletedhandler(sender, null);
			} else {
				this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
				if (requestcompletedhandler != null) requestcompletedhandler(sender, null);
			}
		}
		
		/// <summary>
		/// Override ToString
		/// </summary>
		public override string ToString() {
			// Wraps the eleven fields in a fixed order, from BankID to BookDateTo, between
			// Converter.Start and Converter.End, with ten delimiters between them. BankID,
			// EntryType and Posted append nothing when null, which leaves an empty slot between
			// two delimiters. Amount and Balance pass through BeltaroFormatter first.
			StringBuilder sb = new StringBuilder();
			sb.Append(Converter.Start);
			sb.Append(this.BankID);
			sb.Append(Converter.Delimiter);
			sb.Append(this.BookDate);
			sb.Append(Converter.Delimiter);
			sb.Append(this.Description);
			sb.Append(Converter.Delimiter);
			sb.Append(this.AccountReference);
			sb.Append(Converter.Delimiter);
			sb.Append(BeltaroFormatter.ConvertDecimalToString(this.Amount));
			sb.Append(Converter.Delimiter);
			sb.Append(this.EntryType);
			sb.Append(Converter.Delimiter);
			sb.Append(BeltaroFormatter.ConvertDecimalToString(this.Balance));
			sb.Append(Converter.Delimiter);
			sb.Append(this.AccountType);
			sb.Append(Converter.Delimiter);
			sb.Append(this.Posted);
			sb.Append(Converter.Delimiter);
			sb.Append(this.BookDateFrom);
			sb.Append(Converter.Delimiter);
			sb.Append(this.BookDateTo);
			sb.Append(Converter.End);
			return sb.ToString();
		}
		
	}

}
