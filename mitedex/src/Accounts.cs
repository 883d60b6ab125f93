using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;

namespace mitedex
{
    /// <summary>
    /// Manages a set of records stored on the server as a whole.  Since Accounts will always require 2 or more tables to complete,
    /// this class will initialize, manage and save the required spreadsheets as per the bank csv import intention.
    /// </summary>
    /// <remarks><para>It is important to note that we are trying to mirror the behaviour of Microsoft Accounts by importing bank
    /// statements and reconciling them.  Therefore we are only capable of IMPORTING csv files and not exporting BACK into the
    /// Bank system.</para>
    /// <para>Microsoft Accounts also does NOT recognise "duplicate" entries,  so importing a statement with entries that already
    /// exists in the system will cause duplicates to be created in the system.  So NEVER import the same statement twice!!!
    /// The ONLY exception to this rule is that we assume you have done a data backup, whereby you can generalize the import to:
    /// "Clear [DATA] then import"</para>
    /// <para>So as long as the above caveat has been met,  This class is pretty much everything that you will need to manage all accounts
    /// related functionality in the LANVIVIA desktop application.</para>
    /// </remarks>
    public static class Accounts
    {
        /// This class assumes that you have a bank account that you are managing and have selected a "balancing item" for your
        /// sales and debit control accounts from the ChartOfAccounts table.
        /// The application will then manage this logic for you by ensuring that each bank entry has the correct set of ledger
        /// entries,  which will then ensure that the debit control allways matches your bank statements.
        ///     
        /// Basically we should have religiously reconciling DebitControl and Bank accounts...
        

        #region Events & EventHandlers
       
        /// <summary>
        /// Event raised after the initialization step has been complete.
        /// </summary>
    public static event AccountsSaveCompleteHandler Initialized;
        /// <summary>
        /// Event that raises the progress of the Initialization.
        /// </summary>
        public static event AccountsSaveCompleteHandler InitializationProgress;
        /// <summary>
        /// Event raised after the import operation is complete.
        /// </summary>
        /// <remarks>This event is raised whenever a import operation is complete.  You can rely on this event for all database insert operations.</remarks>
        public static event AccountsSaveCompleteHandler ImportReadCompleted;
        /// <summary>
        /// Event-based Import progress changed handler.
        /// </summary>
        public static event AccountsSaveCompleteHandler ImportProgress;
        /// <summary>
        /// Event-based Auto-Assign progress changed handler.
        /// </summary>
        public static event AccountsSaveCompleteHandler AutoAssignProgress;
        /// <summary>
        /// Event-based error handler.
        /// </summary>
        public static event AccountsSaveCompleteHandler ErrorOccurred;

        /// <summary>Event-based save progress changed handler.</summary>
        /// <remarks>This event is raised during the save process of any type of event.  It will raise events such as, when the save started
        /// and stopped for each table.</remarks>
        public static event AccountsSaveCompleteHandler SaveProgress;
        /// <summary>Event-based save completed handler.</summary>
        /// <remarks>This event will fire at the end of the save procedure,  Indicating that all tables have been saved.</remarks>
        public static event AccountsSaveCompleteHandler SaveCompleted;
        #endregion
        #region Properties

        /// <summary>
        /// Gets the assigned bank account for this session.
        /// </summary>
        /// <remarks>This value is the account number of the record set in the chart of accounts table which is to be managed by
        /// this session.</remarks>
        /// <see cref="ChartOfAccount"/>
        public static ChartOfAccount BankAccount
        {
            get
            {
               return bankaccount;
            }
        }
        /// <summary>
        /// Gets the assigned Sales account for this session.
        /// </summary>
        /// <remarks>Each bank matches to an entry in both the Sales and Debit Control accounts as defined in the accounting
        /// principle of double-entry bookkeeping.  This value will have a corrolary in a records in both of those financial
        /// statements.  And is therefore essential to be of equal value for the balance sheet to reconcile.</remarks>
        public static ChartOfAccount SalesAccount
        {
            get
            {
                return salesaccount;
            }
        }
        /// <summary>
        /// Gets the assigned debit control account for this session.
        /// </summary>
        /// <remarks>Each bank matches to an entry in both the Sales and Debit Control accounts as defined in the accounting
        /// principle of double-entry bookkeeping.  This value will have a corrolary in a records in both of those financial
        /// statements.  And is therefore essential to be of equal value for the balance sheet to reconcile.</remarks>
        public static ChartOfAccount DebitControlAccount
        {
            get
            {
                return debitcontrolaccount;
            }
        }
        /// <remarks>Each imported entry is matched to the Client (Employer) that is connected to this account.  A Client can have 0..n accounts
        /// in the system.</remarks>
        public static Dictionary<string, ChartOfAccount> EmployerAccounts
        {
            get
            {
                return employeraccounts;
            }

        }
        /// <summary>
        /// Gets the "other accounts" records using the account number or the "Chart of accounts" record identifier as the key.
        /// Records that do not belong to Clients (Employers) belong in the Other chart of accounts collection.  These are normally
        /// balancing items for the double-entry book keepings principle or for abstract accounting prinples
        /// </summary>
        public static Dictionary<string, ChartOfAccount> OtherAccounts
        {
            get
            {
                return otheraccounts;
            }
            
        }
        /// <summary>Gets the currently assigned collection of bank entries.</summary>
        /// <remarks><para>The "assigned" list consist of both un-auto-assigned (i.e. items do not have the 'A' flag against them)
        /// as well as auto-assigned bank items.  Both types of items will be saved at the same time to preserve integrity.
        /// The logic behind the assigned list is as follows:</para>
        /// <para>Bank entries that can be matched against existing Bank entries in the database are added to this list by the
        /// Import procedures.  Bank entries that can be matched against the current reconciliation criteria are added when
        /// invoking the Auto-Assign procedure ONLY.</para></remarks>
        public static List<Bank> Assigned
        {
            get
            {
                return assigned;
            }

        }
        /// <summary>Gets the collection of entries that has not been assigned to a particular account/client or invoice.</summary>
        public static List<Bank> UnAssigned
        {
            get
            {
                return unassigned;
            }
            
        }
        public static List<Bank> CurrentBankAccountHistory
        {
            get
            {
                // Valid only once AssignCurrentBankAccount has succeeded.
                return bankaccountlist[BankAccount.AccountNumber];
            }
        }
        #endregion
        #region Private Methods
        /// <summary>Validates that the accounts have been correctly assigned before committing save to the database.</summary>
        /// <returns>True if all required accounts are available to be used in the current session.</returns>
        private static bool checkInitializationComplete()
        {
            // incompletes counts the flags that are already set. With 3 of the 4 set, the progress
            // text is "75%".
            bool r = true;
            byte incompletes = 0;
            for (int i = 0; i < initialization.Length; i++)
            {
                if (!initialization[i])
                {
                    r = false;
                    
                }
                else
                {
                    incompletes++;
                }
            }
            if (InitializationProgress != null)
            {
                InitializationProgress(((incompletes / 4.0) * 100.0).ToString() + "%");
            }
            // initialized becomes true only once all four loads have reported. Import and
            // SortExistingBankEntries do nothing before that.
            if (incompletes == 4)
            {
                initialized = true;
                if (Initialized != null)
                {
                    Initialized("Initialization Complete.");
                }
            }
            return r;
        }
        #region Initialize Events
        /// <summary>
        /// Load black list item listings for the bank accounts to match against - Impoted from Account Load only!
        /// </summary>
        private static void blacklistload_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            listblacklist = new Dictionary<string, BlackList>();
            //fill dictionary with existing entries
            foreach (BlackList item in blacklistload.BlackLists)
            {
                // Entries with an empty description are skipped. For duplicates, the first one
                // wins.
                if (item.Description != string.Empty)
                {
                    if (!listblacklist.ContainsKey(item.Description))
                    {
                        listblacklist.Add(item.Description, item);
                    }
                }
            }
            //initialization complete
            initialization[0]=true;
            //call check
            checkInitializationComplete();


        }
        //load existing bank items
        /// <summary>
        /// By placing the bank loading as a prerequisite to the match operation we ensure that already imported bank entries are not
        /// imported twice.
        /// </summary>
        private static void bankload_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            bankexisting = new List<Bank>();
            foreach (Bank item in bankload.Banks)
            {
                bankexisting.Add(item);
            }
            initialization[1]=true;
            //call check
            checkInitializationComplete();


        }
        /// <summary>
        /// By loading the employer entries we can reconcile the accounts previously created by connecting a business-to-debcontrol
        /// account.
        /// Note:
        /// Once loaded,  the next prerequisite is to load chart of account.
        /// </summary>
        private static void employerload_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            employers = new Dictionary<string, Employer>();
            foreach (KeyValuePair<ulong,Employer> item in employerload.Employers)
            {
                // Employers are keyed by Reference. Empty references are skipped, and for
                // duplicates the first one wins.
                if (item.Value.Reference != "")
                {
                    if (!employers.ContainsKey(item.Value.Reference))
                    {
                        employers.Add(item.Value.Reference, item.Value);
                    }
                }
            }
            initialization[2]=true;
            //call check
            checkInitializationComplete();
            //assign chart of accounts
            accountload = new ChartOfAccount();
            // The chart of accounts is requested only after the employers arrive, because sorting
            // accounts into client and other needs the employer references.
            accountload.RequestCompleted += new UploadStringCompletedEventHandler(accountload_RequestCompleted);
            accountload.Select();

        }
        /// <summary>
        /// Chart of accounts load event-handler, this function matches business-to-deb control accounts and classifies existing accounts.
        /// </summary>
        private static void accountload_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            otheraccounts = new Dictionary<string, ChartOfAccount>();
            employeraccounts = new Dictionary<string, ChartOfAccount>();
            bankaccountlist = new Dictionary<string, List<Bank>>();
            balances = new Dictionary<string, decimal>();
            foreach (ChartOfAccount item in accountload.ChartOfAccounts)
            {
                // Empty account numbers are skipped. For duplicate numbers, the first one wins.
                if (item.AccountNumber != string.Empty)
                {
                    // An account whose number equals an employer Reference becomes a client
                    // account with a zero balance. Every other account gets an empty bank history
                    // list.
                    if (employers.ContainsKey(item.AccountNumber))
                    {
                        if (InitializationProgress != null)
                        {
                            InitializationProgress(employers[item.AccountNumber].TradingName + " has an account.");
                        }
                        if (!employeraccounts.ContainsKey(item.AccountNumber))
                        {
                            if (InitializationProgress != null)
                            {
                                InitializationProgress("Adding: [" + employers[item.AccountNumber].TradingName + " -> " + item.AccountNumber + "] to Employer Accounts");
                            }
                            employeraccounts.Add(item.AccountNumber, item);
                            if (!balances.ContainsKey(item.AccountNumber))
                            {
                                balances.Add(item.AccountNumber, 0);
                            }
                        }
                    }
                    else
                    {
                        if (!otheraccounts.ContainsKey(item.AccountNumber))
                        {
                            if (InitializationProgress != null)
                            {
                                InitializationProgress("Adding: [" + item.AccountNumber + "] to Other Accounts");
                            }
                            otheraccounts.Add(item.AccountNumber, item);
                            if (!bankaccountlist.ContainsKey(item.AccountNumber))
                            {
                                if (InitializationProgress != null)
                                {
                                    InitializationProgress("Adding: [" + item.AccountNumber + "] to Bank List");
                                }
                                bankaccountlist.Add(item.AccountNumber, new List<Bank>());
                            }
                        }
                    }
                }
            }
            initialization[3]=true;
            //call check
            checkInitializationComplete();
        }
        #endregion
        /// <summary>
        /// If we do not have the required chart of account entries for the reconciliation we leave the service.
        /// This check ensures that we using valid, assigned data before reconciling.
        /// </summary>
        /// <returns>true if we are ready to reconcile (i.e. we have at least 1 bank, 1 debit and 1 sales account)</returns>
        private static bool checkAssignedAccounts()
        {
            bool r = true;
            if (bankaccount == null)
            {
                r = false;
                //we also need a bank account to reconcile against
            }
            if (salesaccount == null)
            {
                r = false;
                //you cannot reconcile without these balance items
            }
            if (debitcontrolaccount == null)
            {
                r = false;
                //you cannot reconcile without these balance items
            }
            return r;
        }
        /// <summary>
        /// Matches existing banks.
        /// </summary>
        private static List<Bank> Match(List<Bank> New)
        {
            List<Bank> r = new List<Bank>();
            // Without all three session accounts, every entry is dropped and an empty list is
            // returned.
            if (checkAssignedAccounts())
            {
                foreach (Bank item in New)
                {
                    bool match = false;
                    foreach (Bank comparing in bankaccountlist[BankAccount.AccountNumber])
                    {
                        // A CSV row counts as already imported only if BookDate, Balance and
                        // Amount match, and the trimmed Description and AccountType also match.
                        // All of these string comparisons are case-sensitive.
                        if (0 == string.Compare(comparing.BookDate,item.BookDate))
                        {
                            if (comparing.Balance == item.Balance)
                            {
                                if (comparing.Amount == item.Amount)
                                {
                                    if (0 == string.Compare(comparing.Description.Trim() ,item.Description.Trim()))
                                    {
                                        if (0 == string.Compare(comparing.AccountType.Trim() ,item.AccountType.Trim()))
                                        {//Success...
                                            match = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (!match)//then we don't have a match and this is a new unique entry for this current bank
                    {
                        r.Add(item);
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Using the current bank-to-debcontrol chart of account entry we perform an auto check against the new bank entries.
        /// </summary>
        private static void AutoAssignNewBankEntries(List<Bank> Unassigned)
        {
            List<Bank> newbanks=new List<Bank>();
            if (AutoAssignProgress != null)
            {
                AutoAssignProgress("Auto Assign Started...");
            }
            //black list first also:
            if (AutoAssignProgress != null)
            {
                AutoAssignProgress("Scanning Black List Items...");
            }
            if (listblacklist.Count > 0)
            {
                foreach (Bank item in Unassigned)
                {
                    // Blacklisted descriptions, compared after trimming, are never auto-assigned.
                    // They go straight to unassigned so they can still be assigned by hand.
                    if (listblacklist.ContainsKey(item.Description.Trim()))
                    {
                        //we must leave this entry in the unassigned list, as it is not able to match anything
                        unassigned.Add(item);
                        if (AutoAssignProgress != null)
                        {
                            AutoAssignProgress("Found Black Listed Item: " + item.Description);
                        }
                    }
                    else
                    {
                        newbanks.Add(item);
                    }

                }
            }
            else
            {
                // When the blacklist is empty, newbanks is the caller's list itself. It is only
                // read from here on.
                newbanks = Unassigned;
            }
            if (AutoAssignProgress != null)
            {
                AutoAssignProgress("Black List scan complete.\nAttempting to match records...");
            }
            if (bankaccountlist.ContainsKey(BankAccount.AccountNumber))
            {
                if (bankaccountlist[BankAccount.AccountNumber].Count > 0)
                {
                    foreach (Bank item in newbanks)
                    {
                        bool success = false;
                        foreach (Bank exists in bankaccountlist[BankAccount.AccountNumber])
                        {
                            // The first history entry with the same trimmed description that
                            // points at a client account gives its client to the new entry. Later
                            // history entries are not looked at.
                            if (0 == string.Compare(exists.Description.Trim(), item.Description.Trim()))
                            {
                                if (employeraccounts.ContainsKey(exists.AccountReference))
                                {
                                    item.AccountReference = exists.AccountReference;
                                    item.Posted = 'A';
                                    assigned.Add(item);
                                    success = true;
                                    if (AutoAssignProgress != null)
                                    {
                                        AutoAssignProgress("Matched [" + item.Description + "] to [" + exists.AccountReference + " - " + employeraccounts[exists.AccountReference].Description + "]");
                                    }
                                    break;
                                }
                            }
                        }
                        if (!success)
                        {
                            if (AutoAssignProgress != null)
                            {
                                AutoAssignProgress("Could not match [" + item.Description + "]");
                            }
                            unassigned.Add(item);
                        }
                    }
                }
                else
                {
                    foreach (Bank item in newbanks)
                    {
                        if (AutoAssignProgress != null)
                        {
                            AutoAssignProgress("Could not match [" + item.Description + "]");
                        }
                        unassigned.Add(item);
                    }

                }
                if (AutoAssignProgress != null)
                {
                    AutoAssignProgress("Auto Assignment Complete.");
                }
            }
            if (ImportReadCompleted != null)
            {
                ImportReadCompleted("Import Read Complete.");
            }
        }
        #region Savedatabase
        private static void banksave_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            List<Bank> savedlist = new List<Bank>();
            List<Bank> updatelist = new List<Bank>();
            string response = "";
            
            // && binds tighter than ||, so this runs either on a successful insert with an id or
            // on any update.
            if (banksave.Result.RowsInserted > 0 && banksave.Result.InsertID > 0 || (banksave.Result.RowsUpdated>0))
            {
                response+=banksave.Result.RowsInserted+ " Bank entries inserted.";
                response+=banksave.Result.RowsUpdated+" Bank entries updated.";
                int rowoffset = 0;//finds the beginning of the saved row-id's
                foreach (Bank item in banksavelist)
                {

                    if (!item.BankID.HasValue)
                    {
                        // New rows get their ids by position: the server is taken to have given
                        // the rows without a BankID consecutive ids starting at InsertID, in
                        // banksavelist order. With InsertID 500 and three new rows, they become
                        // 500, 501 and 502. Reordering banksavelist or the server's insert order
                        // would tie ledger rows to the wrong bank entries.
                        item.BankID = banksave.Result.InsertID + ((ulong)rowoffset);
                        CreateLedgerEntries(item);
                        rowoffset++;
                    }
                    else
                    {
                        // Previously saved entries that were reassigned get their ledger rows now
                        // and are marked 'M' before being sent back as updates.
                        if (item.Posted == 'C' || item.Posted == 'R')
                        {//add all that savedlist does and only difference that they contain children and require children to change from A to M
                            CreateLedgerEntries(item);
                            item.Posted = 'M';
                            updatelist.Add(item);
                        }
                    }
                    savedlist.Add(item);
                }
                banksavelist = savedlist;//we just want to use braincells and not cpu :/
            }
            
            
            if (SaveProgress != null)
            {
                SaveProgress("Bank entries saved.\n" + response + "\nChecking Balances...");
            }
            // These saves go out only after the loop above has filled the ledger and debit-control
            // lists. The three requests that follow run without waiting for each other.
            ledgersave = new GeneralLedger();
            ledgersave.RequestCompleted += new UploadStringCompletedEventHandler(ledgersave_RequestCompleted);
            // An empty list sends nothing, so the chain goes on here without waiting.
            if (ledgersavelist.Count > 0) ledgersave.Save(ledgersavelist); else ledgersave_RequestCompleted(null, null);
            debitcontrolsave = new DebitControl();
            debitcontrolsave.RequestCompleted += new UploadStringCompletedEventHandler(debitcontrolsave_RequestCompleted);
            debitcontrolsave.Save(debitcontrolsavelist);
            //now save to DB
            Bank banktoupdate = new Bank();
            banktoupdate.RequestCompleted += new UploadStringCompletedEventHandler(bankupdate_RequestCompleted);
            banktoupdate.Save(updatelist);
        }
        
        private static void bankupdate_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (SaveProgress != null)
            {
                SaveProgress("Bank entries updated to normal.");
            }
        }

        private static void debitcontrolsave_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (SaveProgress != null)
            {
                SaveProgress("Debit Control List saved.");
            }
            // The list is emptied only after the server answers, so anything added before this
            // callback is dropped without being saved.
            debitcontrolsavelist = new List<DebitControl>();
        }
        /// <summary>
        /// The "bankaccountbalances" table will have to be read from both the generalledger table, as well as the
        /// debitcontrol table.  As long as the ledger account is correctly assigned, the table will reconcile itself.
        /// </summary>
        private static void ledgersave_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (SaveProgress != null)
            {
                SaveProgress("General Ledger entries saved.\nRefreshing General Ledger Entries...");
            }
            // Cleared after the save has returned, so invoice ledger rows built later start from
            // an empty list.
            ledgersavelist = new List<GeneralLedger>();
            ledgerload = new GeneralLedger();
            ledgerload.RequestCompleted += new UploadStringCompletedEventHandler(ledgerload_RequestCompleted);
            // The whole ledger is reloaded after the save, so the rows just written count toward
            // the client balances.
            ledgerload.Select();
        }
        private static void invoiceledgersave_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (SaveProgress != null)
            {
                SaveProgress("General Ledger entries saved.");
            }
            if (SaveCompleted != null)
            {
                // This fires after the invoice ledger save, and it does not wait for the unit save
                // started from invoiceload_RequestCompleted.
                SaveCompleted("Accounts Save Complete");
            }
            ledgersavelist = new List<GeneralLedger>();
        }
        private static void ledgerload_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Invoices are dated with the session's LastActive date. invoicesave_RequestCompleted
            // filters the reload on the same yyyyMMdd date to find them again.
            DateTime yesterday = DateTime.Parse(Session.CurrentSession.LastActive);
            if (ledgerload.GeneralLedgers.Count > 0)
            {
                if (SaveProgress != null)
                {
                    SaveProgress("Assigning Balances...");
                }
                foreach (GeneralLedger item in ledgerload.GeneralLedgers)
                {
                    // Only ledger rows whose Description equals a client account number are added.
                    // That is the debit-control row CreateLedgerEntries writes for a bank entry
                    // (-Amount) or an invoice (+Amount). A bank entry of 250 adds -250. A later
                    // invoice of 200 adds +200, leaving -50.
                    if (balances.ContainsKey(item.Description))
                    {
                        if (SaveProgress != null)
                        {
                            SaveProgress(item.Description + " add [" + item.Amount + "]");
                        }
                        // This adds onto whatever is already in balances. The entries start at
                        // zero only when the chart of accounts is loaded.
                        balances[item.Description] += (decimal)(item.Amount.Value);
                    }
                }
                if (SaveProgress != null)
                {  
                    SaveProgress("Balances Assigned.");
                }
            }
            //now assign overdue records for each client an invoice with the calculated overdue amount
            if (SaveProgress != null)
            {
                SaveProgress("Viewing Balances...");
            }
            foreach (KeyValuePair<string, ChartOfAccount> item in employeraccounts)
            {
                if (SaveProgress != null)
                {
                    SaveProgress("[" + item.Key + "] = " + balances[item.Key]);
                }
                // Every client account got a balance entry when the chart of accounts loaded, so
                // this lookup always finds a value.
                if (balances[item.Key] < 0)//this one still owes us money
                {

                    CreateInvoice(yesterday.ToString("yyyyMMdd"), item.Key);
                }
            }
            if (invoicesavelist.Count > 0)
            {
                invoicesave = new Invoice();
                invoicesave.RequestCompleted += new UploadStringCompletedEventHandler(invoicesave_RequestCompleted);
                invoicesave.Save(invoicesavelist);
                if (SaveProgress != null)
                {
                    SaveProgress("Saving Invoices...");
                }
            }
            else
            {
                // With no invoices to save, this is the end of the save chain.
                if (SaveCompleted != null)
                {
                    SaveCompleted("Accounts Save Complete");
                }
            }
        }
        private static void invoicesave_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            int rowoffset = 0;//0 index, just a number to add onto the insertid (which is index 1)
            if (invoicesave.Result.RowsInserted > 0 && invoicesave.Result.InsertID > 0)
            {
                foreach (Invoice item in invoicesavelist)
                {
                    // Same positional rule as for bank rows: the k-th invoice in invoicesavelist
                    // is taken to be InsertID + k. The ids must be set before CreateLedgerEntries,
                    // because the ledger rows carry InvoiceID.
                    item.InvoiceID = invoicesave.Result.InsertID + ((ulong)rowoffset);
                    rowoffset++;
                    CreateLedgerEntries(item);
                    invoicesaveddictionary.Add((ulong)item.InvoiceID, item);
                }
                ledgersave = new GeneralLedger();
                ledgersave.RequestCompleted += new UploadStringCompletedEventHandler(invoiceledgersave_RequestCompleted);
                ledgersave.Save(ledgersavelist);
                debitcontrolsave = new DebitControl();
                debitcontrolsave.RequestCompleted += new UploadStringCompletedEventHandler(debitcontrolsave_RequestCompleted);
                debitcontrolsave.Save(debitcontrolsavelist);
                //this is now our signal to assign the units
                
            }
            // The reload runs whether or not any invoice rows were inserted.
            invoiceload = new Invoice();
            invoiceload.InvoiceDateFrom = invoiceload.InvoiceDateTo = DateTime.Parse(Session.CurrentSession.LastActive).ToString("yyyyMMdd");
            invoiceload.RequestCompleted += new UploadStringCompletedEventHandler(invoiceload_RequestCompleted);
            invoiceload.Select();
            if (SaveProgress != null)
            {
                SaveProgress("Refreshing invoices...");
            }
        }
        /// <summary>
        /// We now need the invoice id's in order to assign the units back into the card id's so we get the inserted invoices from 
        /// the database in order to complete this...
        /// </summary>
        private static void invoiceload_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            unitsavelist = new List<Unit>();
            foreach (Invoice item in invoiceload.Invoices)
            {
                // Units are created only for invoices saved in this session whose client has a
                // pending unit purchase.
                if (invoicesaveddictionary.ContainsKey((ulong)item.InvoiceID)&&unitpurchasedictionary.ContainsKey((ulong)item.EmployerID))
                {
                    CreateUnit(unitpurchasedictionary[(ulong)item.EmployerID].Key, item.InvoiceDate, item.Reference, unitpurchasedictionary[(ulong)item.EmployerID].Value);
                }
            }
            unitsave = new Unit();
            unitsave.RequestCompleted += new UploadStringCompletedEventHandler(unitsave_RequestCompleted);
            unitsave.Save(unitsavelist);
            if (SaveProgress != null)
            {
                SaveProgress("Saving Units...");
            }
        }
        private static void unitsave_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (SaveProgress != null)
            {
                SaveProgress("Units saved.");
            }
        }
        #endregion
/// <summary>
        /// Generates the next invoice number required 
/// </summary>
        private static string GenerateInvoiceNumber()
        {
            StringBuilder str = new StringBuilder();
            //Payment Advice Number - Atomic of 1 invoice
            return str.ToString();
        }
        /// <summary>
        /// Preps the unit collection
        /// </summary>
        /// <param name="Key">dictionary key</param>
        private static void CreateUnit(string Key, string InvoiceDate, string InvoiceNumber, int UnitsBought) {
            // The 'B' flag marks units bought. The invoice's Reference is used as the invoice
            // number.
            Unit bought=new Unit(null,employers[Key].EmployerID,InvoiceDate,"Units Bought",UnitsBought,'B',InvoiceNumber);//you buy a unit...
            unitsavelist.Add(bought);
            
            if (SaveProgress != null)
            {
                SaveProgress("Create " + UnitsBought + " unit(s) for " + employers[Key].TradingName);
            }
        }
        /// <summary>
        /// Generates the InvoiceObject
        /// </summary>
        /// <remarks>How 
        /// Overdue money can mean two things for us:
        /// 1) We need to send an invoice for monies that are still owing 
        /// 2) That we gave a negative unit balance value and we need to create a unit like
        /// </remarks>
        /// <param name="Key">Dictionary [Client] (Employer) Entry Identifier</param>
        private static void CreateInvoice(string InvoiceDate,string Key)
        {
            // Balances are negative when money is owed, so monies is the positive amount. A
            // balance of -250 with a Rate of 100 passes the check below and invoices 2 units, R
            // 200.
            decimal monies =(decimal)(-1)*balances[Key];//owes, money is a negative number tho
            // A client without a rate (null, or 0 as the server sends an empty one) gets no
            // invoice.
            if (monies >= employers[Key].Rate && employers[Key].Rate > 0)//ok so we can have an invoice
            {
                // Convert.ToInt32 on a decimal rounds to the nearest whole number, with halves
                // going to the even one. 250 / 100 = 2.5 gives 2, but 260 / 100 = 2.6 gives 3.
                // totals is then units times Rate.
                int units =Convert.ToInt32(monies/employers[Key].Rate);//this rounds it all off minus fractions
                decimal totals = (employers[Key].Rate.Value) * units;
                Invoice entry = new Invoice(null, employers[Key].EmployerID, InvoiceDate, Key, "", totals, 'E', 'A');
                if (SaveProgress != null)
                {
                    SaveProgress("Create invoice for " + employers[Key].TradingName + " of R " + totals);
                }
                invoicesavelist.Add(entry);//add to the invoices
                // Units are kept by EmployerID because the invoice has no id yet. Dictionary.Add
                // throws if the same employer is added twice.
                unitpurchasedictionary.Add((ulong)employers[Key].EmployerID, new KeyValuePair<string, int>(Key, units));
                
                
            
            }

        }
        /// <summary>
        /// Sorts  and assigns existing bank entries into the assigned and unassigned lists based on whether they currently have a connection to
        /// a debit control account record.
        /// </summary>
        /// <remarks>This step has to occur before we can leave the import step because we want to be able to use this list as past information
        /// for matching against new bank entries and we need to be able to inform the user when there are uncompleted bank entries.</remarks>
        private static void SortExistingBankEntries()
        {
            if (initialized)
            {
                if (checkAssignedAccounts())
                {
                    foreach (Bank item in bankexisting)
                    {
                        // Existing entries are grouped by AccountType, which has to equal the
                        // number of one of the other accounts. Entries that fit no such account
                        // are only reported.
                        if (bankaccountlist.ContainsKey(item.AccountType))
                        {
                            bankaccountlist[item.AccountType].Add(item);

                            // Existing entries not flagged M or A go both into the history and
                            // back into unassigned, so they can be assigned again.
                            if (item.Posted != 'M' && item.Posted != 'A')//If they are not marked appropriately then we should be adding them back for some reason
                            {
                                unassigned.Add(item);
                            }
                        }
                        else
                        {
                            if (banknotlisted == null)
                            {
                                banknotlisted = new List<Bank>();
                            }
                            banknotlisted.Add(item);
                            if (ErrorOccurred != null)
                            {
                                ErrorOccurred("Existing bank entry not assigned to bank: " + item.BookDate + " " + item.Description + " R " + item.Amount);
                            }
                            //we do not add these to any list because they have messed up accounts, manual assignment is required
                        }
                    }
                    
                    
                }
            }
        }
        /// <summary>
        /// Automatically adds required double-entry ledger items and debit control entries into the corrosponding save-collections.
        /// </summary>
        private static void CreateLedgerEntries(Bank Bank)
        {
            // Entries flagged with anything other than A, M or C produce no ledger or
            // debit-control rows here.
            if (Bank.Posted == 'A' || Bank.Posted == 'M' || Bank.Posted == 'C')//we only save if its auto-assigned or has a child...
            {
                // BankID exists only after the bank save has returned, so this runs from
                // banksave_RequestCompleted and never before.
                if (Bank.BankID != null)
                {
                    //we save if we have children
                    if (employers.ContainsKey(Bank.AccountReference) && employeraccounts.ContainsKey(Bank.AccountReference))
                    {
                        //the children have parents and we can save them
                        GeneralLedger debit = new GeneralLedger(null, Bank.BookDate, debitcontrolaccount.AccountNumber, Bank.AccountReference, new decimal(-1) * Bank.Amount, debitcontrolaccount.AccountType, Bank.BankID);
                        // This forms a double-entry pair with the debit-control row: bank +Amount
                        // and debit control -Amount, netting to zero. The debit row's Description
                        // is only the client key, and ledgerload_RequestCompleted relies on that
                        // to find the client's balance.
                        GeneralLedger bank = new GeneralLedger(null, Bank.BookDate, bankaccount.AccountNumber, Bank.Description + " " + Bank.AccountReference, Bank.Amount, bankaccount.AccountType, Bank.BankID);
                        ledgersavelist.Add(debit);
                        ledgersavelist.Add(bank);
                        DebitControl control = new DebitControl(null, employers[Bank.AccountReference].EmployerID, Bank.BookDate, BankAccount.AccountNumber, new decimal(-1) * Bank.Amount, employeraccounts[Bank.AccountReference].AccountType);
                        debitcontrolsavelist.Add(control);
                        if (SaveProgress != null)
                        {
                            SaveProgress("Creating Ledger entries & Debit control entry for bank " + Bank.BankID + " - " + Bank.Description);
                        }
                    }
                }
            }
        }
        private static void CreateLedgerEntries(Invoice Invoice)
        {
            // The invoice's Description must be a client key present in both employers and
            // employeraccounts, or no rows are created.
            if (employers.ContainsKey(Invoice.Description) && employeraccounts.ContainsKey(Invoice.Description))
            {
                // The debit row takes +Amount, and its Description is the client key, so saving an
                // invoice raises that client's balance toward zero. The sales row takes -Amount to
                // balance it.
                GeneralLedger debit = new GeneralLedger(null, Invoice.InvoiceDate, debitcontrolaccount.AccountNumber, Invoice.Description, Invoice.Amount, debitcontrolaccount.AccountType, Invoice.InvoiceID);
                GeneralLedger sales = new GeneralLedger(null, Invoice.InvoiceDate, salesaccount.AccountNumber, Invoice.Reference + " " + Invoice.Description, new decimal(-1) * Invoice.Amount, bankaccount.AccountType, Invoice.InvoiceID);
                ledgersavelist.Add(debit);
                ledgersavelist.Add(sales);
                DebitControl control = new DebitControl(null, employers[Invoice.Description].EmployerID, Invoice.InvoiceDate, Invoice.Reference + " " + Invoice.Description, Invoice.Amount, employeraccounts[Invoice.Description].AccountType);
                debitcontrolsavelist.Add(control);
                if (SaveProgress != null)
                {
                    SaveProgress("Creating Ledger entries & Debit control entry for invoice " + Invoice.InvoiceID + " - " + Invoice.Reference);
                }
            }
        }
        #endregion
        #region Public Methods

        #region Initialization
        /// <summary>Loads the required components, such as chartofaccounts, banks, employers for use in importing and reconciling bank
        /// accounts.</summary>
        /// <remarks>To prepare for Saving bank account entries we need the employer entries that are actively matching this bank account.  Based on this data we can create
        /// ledger and debit control entries automagically when matching new bank entries and this simplifies the ledger and debit control
        /// UI's as they are not required to function (they have a secondary and indeed passive roll in the accounts system).
        /// This step is essentral in allocating the required application "memory" used to handle this magic, bromine :)</remarks>
        public static void Initialize()
        {
            if (InitializationProgress != null)
            {
                InitializationProgress("Initializing Accounts...");
            }
            initialized = false;
            // Four load steps in this order: blacklist, bank entries, employers, chart of
            // accounts.
            initialization = new bool[4];
            assigned = new List<Bank>();
            unassigned = new List<Bank>();
            bankaccountlist = new Dictionary<string, List<Bank>>();
            blacklistload = new BlackList();
            blacklistload.RequestCompleted += new UploadStringCompletedEventHandler(blacklistload_RequestCompleted);
            blacklistload.Select();
            bankload = new Bank();
            bankload.RequestCompleted += new UploadStringCompletedEventHandler(bankload_RequestCompleted);
            bankload.Select();
            employerload = new Employer();
            employerload.RequestCompleted += new UploadStringCompletedEventHandler(employerload_RequestCompleted);
            employerload.Select();
        }
        public static void Initialize(string DateFrom, string DateTo)
        {
            if (InitializationProgress != null)
            {
                InitializationProgress("Initializing Accounts...\nFrom: \t" + DateFrom + "\nTo:\t" + DateTo);
            }
            initialized = false;
            initialization = new bool[4];
            blacklistload = new BlackList();
            blacklistload.RequestCompleted += new UploadStringCompletedEventHandler(blacklistload_RequestCompleted);
            blacklistload.Select();
            assigned = new List<Bank>();
            unassigned = new List<Bank>();
            bankaccountlist = new Dictionary<string, List<Bank>>();
            bankload = new Bank();
            // Only entries inside this book-date range are loaded. Duplicate detection in Match
            // therefore sees only this range.
            bankload.BookDateFrom =DateFrom;
            bankload.BookDateTo =  DateTo;
            bankload.RequestCompleted += new UploadStringCompletedEventHandler(bankload_RequestCompleted);
            bankload.Select();
            employerload = new Employer();
            employerload.RequestCompleted += new UploadStringCompletedEventHandler(employerload_RequestCompleted);
            employerload.Select();
        }
        /// <summary>[Experimental]Ensures that all events are cancelled between saves.  Current events are not stacking
        /// up but the Hashtable is very bad.</summary>
        public static void ClearEvents()
        {
            // Removes every subscriber. Requests still in flight then complete without raising
            // anything.
            Initialized=null;
            InitializationProgress=null;
            ImportReadCompleted=null;
            ImportProgress =null;
            AutoAssignProgress =null;
            ErrorOccurred = null;
            SaveProgress=null;
            SaveCompleted = null;

        }
        #endregion
        /// <summary>Adds a new entry to the blacklist.</summary>
        public static bool AddToBlackList(Bank BankEntry)
        {
            bool r = true;
            // Returns false and changes nothing if the description is already listed.
            if (!listblacklist.ContainsKey(BankEntry.Description))
            {//add back to black list
                listblacklist.Add(BankEntry.Description, new BlackList(null, BankEntry.Description));
            }
            else
            {
                r = false;
            }
            return r;
        }
        
        /// <summary>
        /// Imports and matches bank entry csv files.
        /// </summary>
        /// <remarks>Calls event-handlers that start the auto-assignment of account references if initialization has been correctly performed.</remarks>
        /// <param name="StartingBalance">The bank balance before the first bank entry to reconcile authentication of bank statement.</param>
        /// <param name="Filename">The csv filename to import</param>
        public static List<Bank> Import(decimal StartingBalance, string Filename)
        {
            List<Bank> csv = new List<Bank>();
            decimal reconciled = new decimal(0);
            if (initialized)
            {
                if (checkAssignedAccounts())
                {
                    // Match and AutoAssignNewBankEntries read bankaccountlist, which is filled
                    // only here. This has to run first or every CSV row looks new and unmatched.
                    SortExistingBankEntries();
                    //Step 1, Read from CSV
                    csv = CSV.ReadCSV(Filename, bankaccount.AccountNumber);
                    Bank lastentry = new Bank();
                    foreach (Bank item in csv)
                    {
                        reconciled += (decimal)(item.Amount);
                        lastentry = item;
                    }//This leaves the last bank entry as the object that contains the csv final balances
                    // The statement is accepted only if the starting balance plus every amount
                    // equals the Balance on its last row, compared exactly. Starting at 1000 with
                    // amounts +250 and -100, the last row must show 1150. If it fails, the file is
                    // returned unmatched and nothing is assigned.
                    if (reconciled + StartingBalance == lastentry.Balance.Value)
                    {
                        // From here on, csv holds only the rows not already in the current bank's
                        // history, and that reduced list is what Import returns.
                        csv = Match(csv);
                        if (ImportProgress != null)
                        {
                            ImportProgress("Reconciliation Success!\nCSV Total: R " + lastentry.Balance.ToString() + "\nReconciliation Total: R " + reconciled.ToString());
                        }
                        AutoAssignNewBankEntries(csv);
                    }
                    else
                    {
                        if (ImportProgress != null)
                        {
                            ImportProgress("Reconciliation Failed!\nCSV Total: R " + lastentry.Balance.ToString() + "\nReconciliation Total: R " + reconciled.ToString());
                        }
                        if (ImportReadCompleted != null)
                        {
                            ImportReadCompleted("Import Read Complete.");
                        }
                    }
                    
                }
                //assuming that the balance is identical we wil create a matrix of data from the csv's and run a match of the records agains the current banks
                //and those new records which were not available will be added INTO the current bank collection and then shown for assignment to the chartofaccounts
                //of the running session 
            }
            return csv;
        }
        #region Assignment
        /// <summary>
        /// Assigns a ChartOfAccount entry to the bankaccount variable
        /// </summary>
        public static bool AssignCurrentBankAccount(string BankAccount)
        {
            bool r = false;
            // The bank, sales and debit control accounts can only be taken from the other
            // accounts, never from client accounts. On false, the previous choice is kept.
            if (otheraccounts.ContainsKey(BankAccount))
            {
                bankaccount = otheraccounts[BankAccount];
                r = true;
            }
            return r;
        }
        /// <summary>
        /// Assigns a ChartOfAccount entry to the salesaccount variable
        /// </summary>
        public static bool AssignCurrentSalesAccount(string BankAccount)
        {
            bool r = false;
            if (otheraccounts.ContainsKey(BankAccount))
            {
                salesaccount = otheraccounts[BankAccount];
                r = true;
            }
            return r;
        }
        /// <summary>
        /// Assigns a ChartOfAccount entry to the debitcontrolaccount variable
        /// </summary>
        public static bool AssignCurrentDebitControlAccount(string BankAccount)
        {
            bool r = false;
            if (otheraccounts.ContainsKey(BankAccount))
            {
                debitcontrolaccount = otheraccounts[BankAccount];
                r = true;
            }
            return r;
        }
        #endregion
        #region Manual Assignment
        /// <summary>Assigns a chart of account record from the other-bank-entry chart of account collection to an assigned account entry.</summary>
        /// <returns>True if assignment has been completed OK</returns>
        public static bool ManualAssign(Bank BankEntry, ChartOfAccount Account)
        {
            bool r = false;
            // Only entries still in the unassigned list can be assigned, and only to client
            // accounts. Otherwise nothing changes and false is returned.
            if (unassigned.Contains(BankEntry) && employeraccounts.ContainsKey(Account.AccountNumber))
            {
                unassigned.Remove(BankEntry);
                BankEntry.AccountReference = Account.AccountNumber;
                // Posted flags: a new entry (no BankID) becomes 'M'. An already saved entry with
                // no flag becomes 'C'. An entry that already had any flag becomes 'R'.
                // banksave_RequestCompleted turns saved C and R entries into 'M'.
                if (BankEntry.Posted == null)
                {
                    BankEntry.Posted = (!BankEntry.BankID.HasValue ? 'M' : 'C');
                }
                else
                {
                    BankEntry.Posted = 'R';
                }
                assigned.Add(BankEntry);
                r = true;
            }
            //IF it has an ID it means we must make a bank entry into the debit control tabel with R (C+A) 's this on update
            return r;
        }
        #endregion
        #region Saving
        /// <summary>Saves all tables involved in accounting: [Bank, CharOfAccount, GeneralLedger, DebitControl]</summary>
        /// <remarks>This is a database transaction and will refresh RDBMS tables.  Since this manager class is required for cognitive
        /// accounting,  this will be the data that the UI retrieves after performing save logic.</remarks>
        public static void Save()
        {
            banksavelist = new List<Bank>();
            invoicesavelist = new List<Invoice>();
            unitpurchasedictionary.Clear();
            // Assigned comes before UnAssigned. Together with the positional id rule in
            // banksave_RequestCompleted, this fixes which id each new row receives.
            banksavelist.AddRange(Assigned);
            banksavelist.AddRange(UnAssigned);
            banksave = new Bank();
            banksave.RequestCompleted += new UploadStringCompletedEventHandler(banksave_RequestCompleted);
            banksave.Save(banksavelist);
            if (SaveProgress != null)
            {
                SaveProgress("Saving Bank entries...");
            }
            //the savelist has been validated by the UI as complete bank items.
            //we now need to solidify reconcilation calculation
        }
        #endregion
        #region Data
        private static Bank bankload;
        private static Bank banksave;
        private static List<Bank> bankexisting;
        private static List<Bank> banknotlisted;
        private static Dictionary<string, List<Bank>> bankaccountlist;
        private static BlackList blacklistload;
        private static Dictionary<string, BlackList> listblacklist;
        private static Employer employerload;
        private static Dictionary<string, Employer> employers;
        private static ChartOfAccount bankaccount;
        private static ChartOfAccount salesaccount;
        private static ChartOfAccount debitcontrolaccount;
        private static ChartOfAccount accountload;
        private static Dictionary<string, ChartOfAccount> otheraccounts;
        private static Dictionary<string, ChartOfAccount> employeraccounts;
        private static GeneralLedger ledgerload;
        private static GeneralLedger ledgersave;
        private static DebitControl debitcontrolload;
        private static DebitControl debitcontrolsave;
        private static Invoice invoiceload;
        private static Invoice invoicesave;
        private static Unit unitload;
        private static Unit unitsave;
        private static bool[] initialization;
        private static List<Bank> banksavelist = new List<Bank>();
        private static List<Bank> assigned = new List<Bank>();
        private static List<Bank> unassigned = new List<Bank>();
        private static List<Bank> validentries = new List<Bank>();
        private static Dictionary<string, decimal> balances = new Dictionary<string, decimal>();
        private static List<GeneralLedger> ledgersavelist = new List<GeneralLedger>();
        private static List<DebitControl> debitcontrolsavelist = new List<DebitControl>();
        private static List<Invoice> invoicesavelist = new List<Invoice>();
        private static Dictionary<ulong, Invoice> invoicesaveddictionary = new Dictionary<ulong, Invoice>();
        private static List<Unit> unitsavelist = new List<Unit>();
        private static Dictionary<ulong, KeyValuePair<string, int>> unitpurchasedictionary = new Dictionary<ulong, KeyValuePair<string, int>>();
        private static bool initialized = false;
        #endregion
    }
    #endregion
}
