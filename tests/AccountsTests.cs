using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using mitedex;
using Xunit;

namespace Tests
{
    public class AccountsTests
    {
        /// <summary>
        /// Stores a client (an employer whose Reference is an account number), the bank, sales and
        /// debit control accounts and one past bank entry tying "ACME PAY" to the client. The tag
        /// keeps each test's accounts apart, as the stand-in keeps what earlier tests stored.
        /// Returns the client's EmployerID.
        /// </summary>
        private static ulong Seed(string tag, decimal rate)
        {
            Employer employer = new Employer(null, 1, "Client " + tag, "", "", "C" + tag, rate);
            ChartOfAccount chart = new ChartOfAccount();
            Bank history = new Bank(null, "2024-01-01", "ACME PAY", "C" + tag, 50, null, 50, "B" + tag, 'M');
            Live.Wait(done => { employer.RequestCompleted += (s, e) => done(); employer.Save(); });
            Live.Wait(done =>
            {
                chart.RequestCompleted += (s, e) => done();
                chart.Save(new List<ChartOfAccount> { new ChartOfAccount(null, "C" + tag, "Client", 'D'), new ChartOfAccount(null, "B" + tag, "Bank", 'B'),
                    new ChartOfAccount(null, "S" + tag, "Sales", 'S'), new ChartOfAccount(null, "D" + tag, "Debtors", 'D') });
            });
            Live.Wait(done => { history.RequestCompleted += (s, e) => done(); history.Save(); });
            return employer.Result.InsertID.Value;
        }

        private static string Initialize(out ulong client, decimal rate = 100)
        {
            Live.LogIn();
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            client = Seed(tag, rate);
            Accounts.ClearEvents();
            Live.Wait(done => { Accounts.Initialized += m => done(); Accounts.Initialize(); });
            Assert.True(Accounts.AssignCurrentBankAccount("B" + tag));
            Assert.True(Accounts.AssignCurrentSalesAccount("S" + tag));
            Assert.True(Accounts.AssignCurrentDebitControlAccount("D" + tag));
            return tag;
        }

        /// <summary>A bank statement in the temp folder: date, description, amount, balance.</summary>
        private static string Statement(string rows)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(file, "Date,Description,Amount,Balance\r\n" + rows);
            return file;
        }

        private static void Save()
        {
            Live.Wait(done => { Accounts.SaveCompleted += m => done(); Accounts.Save(); });
        }

        [Fact]
        public void ImportAssignAndSavePostToLedgerDebitControlAndBank()
        {
            string tag = Initialize(out ulong client);
            List<Bank> read = Accounts.Import(1000, Statement("20240102,ACME PAY,250.00,1250.00\r\n20240103,CASH,50.00,1300.00\r\n20240104,FEES,-10.00,1290.00\r\n"));
            Bank acme = read[0], cash = read[1], fees = read[2];
            Assert.Equal(new[] { acme }, Accounts.Assigned);
            Assert.True(Accounts.ManualAssign(cash, Accounts.EmployerAccounts["C" + tag]));
            Assert.True(Accounts.AddToBlackList(fees));
            Save();

            Bank banks = new Bank(null, null, "", "", null, null, null, "B" + tag);
            GeneralLedger ledger = new GeneralLedger();
            DebitControl control = new DebitControl(null, client);
            Invoice invoice = new Invoice(null, client);
            Live.Wait(done => { banks.RequestCompleted += (s, e) => done(); banks.Select(); });
            Live.Wait(done => { ledger.RequestCompleted += (s, e) => done(); ledger.Select(); });
            Live.Wait(done => { control.RequestCompleted += (s, e) => done(); control.Select(); });
            Live.Wait(done => { invoice.RequestCompleted += (s, e) => done(); invoice.Select(); });
            Assert.Equal(new[] { "ACME PAY A", "ACME PAY M", "CASH M", "FEES " }, banks.Banks.Select(b => b.Description + " " + b.Posted).OrderBy(d => d));
            foreach (Bank b in new[] { acme, cash })
            {
                // Double entry: the bank gets the amount, the client's debit control row the opposite.
                Assert.Equal(new[] { "B" + tag + " " + b.Amount, "D" + tag + " " + (-b.Amount) },
                    ledger.GeneralLedgers.Where(g => g.Reference == b.BankID && g.EntryDate == b.BookDate).Select(g => g.AccountNumber + " " + g.Amount).OrderBy(g => g));
            }
            Assert.Equal(new[] { -250m, -50m, 300m }, control.DebitControls.Select(d => d.Amount.Value).OrderBy(a => a));
            // The client now owes 300, three units at the rate of 100, and is invoiced for it.
            Assert.Equal(300m, Assert.Single(invoice.Invoices).Amount);
        }

        [Fact]
        public void PastEntriesAssignByDescriptionButNotWhenBlacklisted()
        {
            string tag = Initialize(out _);
            Assert.True(Accounts.AddToBlackList(new Bank(null, "", "SHOP")));
            Assert.False(Accounts.AddToBlackList(new Bank(null, "", "SHOP")));

            List<Bank> read = Accounts.Import(0, Statement("20240102, ACME PAY ,5.00,5.00\r\n20240103,SHOP,5.00,10.00\r\n20240104,OTHER,5.00,15.00\r\n"));
            Assert.Equal(new[] { read[0] }, Accounts.Assigned);
            Assert.Equal(new[] { read[1], read[2] }, Accounts.UnAssigned.Where(b => b.AccountType == "B" + tag));
            // Only unassigned entries, and only to client accounts.
            Assert.False(Accounts.ManualAssign(read[1], Accounts.BankAccount));
            Assert.False(Accounts.ManualAssign(read[0], Accounts.EmployerAccounts["C" + tag]));
            Assert.True(Accounts.ManualAssign(read[1], Accounts.EmployerAccounts["C" + tag]));
        }

        [Fact]
        public void StatementMustReconcileAndPastEntriesAreNotReadAgain()
        {
            string tag = Initialize(out _);
            string rows = "20240101,ACME PAY,50.00,50.00\r\n20240102,OTHER,5.00,55.00";

            Assert.Equal(2, Accounts.Import(1, Statement(rows)).Count);
            Assert.Empty(Accounts.Assigned);
            Assert.DoesNotContain(Accounts.UnAssigned, b => b.AccountType == "B" + tag);

            // The last row, without a line end, carries the closing balance.
            Assert.Equal("OTHER", Assert.Single(Accounts.Import(0, Statement(rows))).Description);
            Assert.Equal("OTHER", Assert.Single(Accounts.UnAssigned, b => b.AccountType == "B" + tag).Description);

            // Rows may end in a line feed alone.
            Assert.Equal("OTHER", Assert.Single(Accounts.Import(0, Statement(rows.Replace("\r\n", "\n")))).Description);

            // Columns past the fourth, such as a reference, are not read.
            Assert.Equal("OTHER", Assert.Single(Accounts.Import(0, Statement(rows + ",ref 7,x"))).Description);
        }

        [Fact]
        public void SavingAgainInTheSessionCompletes()
        {
            // The client is invoiced; then a client without a rate is not; then nothing goes to
            // the ledger.
            foreach (decimal rate in new[] { 100m, 0m })
            {
                Initialize(out _, rate);
                Accounts.Import(0, Statement("20240102,ACME PAY,250.00,250.00\r\n"));
                Save();
            }
            Initialize(out _);
            Bank other = Assert.Single(Accounts.Import(0, Statement("20240103,OTHER,5.00,5.00\r\n")));
            Save();
            Assert.NotNull(other.BankID);
        }
    }
}
