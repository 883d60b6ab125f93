/*
 * Exercises the disciplinary-history data calls against a live session. Each test logs in, saves
 * records through their Save methods, waits for each RequestCompleted and then reads the records
 * back through Select to check the returned lists. Records are tied together by IDs: a
 * contravention's InsertID becomes the key that suspensions, enquiry links and document links
 * refer to. The upload test stores one document in two versions and downloads the newer one. The
 * CSV test reads three files into dictionaries, saves them together, then polls until the
 * dependent rows appear.
 */
using System;
using System.Collections.Generic;
using System.IO;
using mitedex;
using Xunit;

namespace Tests
{
    // The employee's disciplinary history and its documents, through the calls that the
    // history screen (Main.HistoryDocuments.cs, Main.EmployeeListAndHistory.cs, Main.HistoryDetailsAndOutcomes.cs, Main.IssueVerifyAndUpload.cs) makes, and the CSV import of employees.
    // Each test uses its own employer and employee IDs.
    public class HistoryTests
    {
        /// <summary>
        /// Saves one contravention for the given employee and employer, and asserts that exactly
        /// one row was inserted so a failed insert stops the test here.
        /// </summary>
        private static Contravention SaveContravention(ulong employee, ulong employer)
        {
            Contravention c = new Contravention(null, employee, employer, null, 1, 1, 2, "2024-03-01", "Late", "Created");
            Live.Wait(done => { c.RequestCompleted += (s, e) => done(); c.Save(); });
            Assert.Equal(1, c.Result.RowsInserted);
            // The server's InsertID is copied onto the object so callers can build suspensions and
            // links from it; without this ContraventionID stays null and every link made from it
            // would carry no contravention.
            c.ContraventionID = c.Result.InsertID;
            return c;
        }

        /// <summary>
        /// Selects by employee ID alone, so the list holds whatever the server has for that
        /// employee; the tests that expect a single row rely on each test using its own employee
        /// numbers.
        /// </summary>
        private static List<Contravention> LoadContraventions(ulong employee)
        {
            Contravention get = new Contravention(null, employee);
            Live.Wait(done => { get.RequestCompleted += (s, e) => done(); get.Select(); });
            return get.Contraventions;
        }

        [Fact]
        public void HistoryLoadsRecordsWithTheirLinks()
        {
            Live.LogIn();
            // A second contravention under the same employer but for another employee, with its
            // own enquiry link, lets the checks below show that filtering by contravention and by
            // employee leaves it out.
            Contravention mine = SaveContravention(8101, 8100);
            Contravention other = SaveContravention(8102, 8100);
            Suspension suspension = new Suspension(null, 8101, 8100, mine.ContraventionID, "2024-03-02", "2024-03-05", 'Y', "2024-03-06", "08:00", "HR", "", "Created");
            EnquiryContraventionLink link = new EnquiryContraventionLink(null, 55, mine.ContraventionID);
            EnquiryContraventionLink otherlink = new EnquiryContraventionLink(null, 56, other.ContraventionID);
            ContraventionDocumentLink doclink = new ContraventionDocumentLink(null, mine.ContraventionID, 77);
            Live.Wait(done => { suspension.RequestCompleted += (s, e) => done(); suspension.Save(); });
            Live.Wait(done => { link.RequestCompleted += (s, e) => done(); link.Save(); });
            Live.Wait(done => { otherlink.RequestCompleted += (s, e) => done(); otherlink.Save(); });
            Live.Wait(done => { doclink.RequestCompleted += (s, e) => done(); doclink.Save(); });

            // btnDisciplinaryHistory_Click: the employee's contraventions, then (populateEmployeeHistory)
            // the enquiry links of the listed contraventions as a quoted collection.
            List<Contravention> contraventions = LoadContraventions(8101);
            Assert.Single(contraventions);
            EnquiryContraventionLink getlink = new EnquiryContraventionLink();
            // The collection is a quoted list, here holding one ID, so the select should return
            // link 55 and not link 56, which belongs to the other contravention.
            getlink.ContraventionCollection = "'" + contraventions[0].ContraventionID + "'";
            Live.Wait(done => { getlink.RequestCompleted += (s, e) => done(); getlink.Select(); });
            EnquiryContraventionLink found = Assert.Single(getlink.EnquiryContraventionLinks);
            Assert.Equal(55UL, found.EnquiryID);
            Assert.Equal(mine.ContraventionID, found.ContraventionID);
            Assert.NotNull(found.LinkID);

            // Suspensions arrive with the contravention they belong to, which keys
            // Session.CurrentContraventionSuspensionLink.
            Suspension getsuspension = new Suspension(null, 8101);
            Live.Wait(done => { getsuspension.RequestCompleted += (s, e) => done(); getsuspension.Select(); });
            Assert.Equal(mine.ContraventionID, Assert.Single(getsuspension.Suspensions).ContraventionID);

            // displayContraventionDetails: the clicked contravention's document links.
            ContraventionDocumentLink getdoclink = new ContraventionDocumentLink(null, mine.ContraventionID);
            Live.Wait(done => { getdoclink.RequestCompleted += (s, e) => done(); getdoclink.Select(); });
            ContraventionDocumentLink foundlink = Assert.Single(getdoclink.ContraventionDocumentLinks);
            Assert.Equal(77UL, foundlink.DocumentID);
            Assert.Equal(mine.ContraventionID, foundlink.ContraventionID);
        }

        [Fact]
        public void IssuingSavesTheStatusOnTheSameRecord()
        {
            Live.LogIn();
            SaveContravention(8201, 8200);
            // btnIssueDocument_Click on the record from the loaded history, then the reload that
            // savestatuscontravention_RequestCompleted starts.
            Contravention save = LoadContraventions(8201)[0];
            // The status is changed on the object returned by the load and saved again, so the
            // save updates the existing row; RowsUpdated of 1 and a reload that still returns a
            // single record confirm no new row was added.
            save.ContraventionStatus = "Issued";
            Live.Wait(done => { save.RequestCompleted += (s, e) => done(); save.Save(); });
            Assert.Equal(1, save.Result.RowsUpdated);
            Assert.Equal("Issued", Assert.Single(LoadContraventions(8201)).ContraventionStatus);
        }

        [Fact]
        public void UploadedDocumentIsFoundUnderItsRecordAndDownloads()
        {
            Live.LogIn();
            // The trailing separator lets file names be appended below by plain concatenation.
            string folder = Path.Combine(Path.GetTempPath(), "historytests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "signed.pdf", "first scan");
            File.WriteAllText(folder + "again.pdf", "second scan");

            // btnUploadDocument_Click for a contravention with enquiry 9001: filed under the
            // enquiry, kind 2; an existing document for it is uploaded again.
            Document upload = new Document();
            upload.Reference = 9001;
            upload.ReferenceType = 2;
            upload.EmployerID = 8300;
            upload.EmployeeID = 8301;
            // An empty handler is attached before Save, and the Result is read straight after the
            // call without Live.Wait.
            upload.RequestCompleted += (s, e) => { };
            upload.Save(folder + "signed.pdf");
            // The OperationState is passed as the failure message, so a rejected upload shows the
            // server's reason in the test output.
            Assert.True(upload.Result.RowsInserted == 1, upload.Result.OperationState);

            Document stored = null;
            // Round 1 expects version 1 and saves the second file over it; round 2 expects the
            // same DocumentID with Version 2, showing the second upload replaces the stored record
            // rather than adding another.
            for (int round = 1; round <= 2; round++)
            {
                // savedocument_RequestCompleted reloads the employer's documents; getDocument
                // then picks the one with the record's Reference and kind.
                Document getdocument = new Document(null, null, 8300);
                Live.Wait(done => { getdocument.RequestCompleted += (s, e) => done(); getdocument.Select(); });
                stored = getdocument.Documents.Find(d => d.Reference == 9001 && d.ReferenceType == 2);
                Assert.Equal(upload.DocumentID, stored.DocumentID);
                Assert.Equal(round, stored.Version);
                Assert.Equal(".pdf", stored.Extension);
                if (round == 1)
                {
                    stored.RequestCompleted += (s, e) => { };
                    stored.Save(folder + "again.pdf");
                    Assert.Equal(1, stored.Result.RowsUpdated);
                }
            }

            // The viewer's address is Document/DocumentID_Version.Extension; Download fetches it.
            string downloads = Directory.CreateDirectory(folder + "downloads").FullName + Path.DirectorySeparatorChar;
            // The wait ends on DownloadCompleted; DownloadProgress only gets an empty handler.
            Live.Wait(done =>
            {
                stored.DownloadProgress += (s, e) => { };
                stored.DownloadCompleted += (s, e) => done();
                stored.Download(downloads, true);
            });
            Assert.Equal("file downloaded successfully", stored.Status);
            // The file arrives named after the most recently uploaded file and holds the second
            // scan's text, so the download follows the newest version.
            Assert.Equal("second scan", File.ReadAllText(downloads + "again.pdf"));
            // The recursive delete also removes the downloads subfolder created inside this
            // folder.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CsvImportSavesEmployeesWithTheirAddressesAndContacts()
        {
            Live.LogIn();
            string folder = Path.Combine(Path.GetTempPath(), "historytests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string employees = Path.Combine(folder, "employees.csv"), addresses = Path.Combine(folder, "addresses.csv"), contacts = Path.Combine(folder, "contacts.csv");
            // Windows line ends, none after each file's last row; a header row is skipped, and
            // columns past the sixteenth are not read.
            File.WriteAllText(employees, "key,employer,department,number,nature,id,passport,names,surname,title,gender,status,born,employed,resigned\r\n"
                + "1,0,3,E100,A,8001015009087,,Ann,Smith,Ms.,F,A,1980-01-01,2010-02-01,,,from payroll\r\n"
                + "2,0,3,E101,A,8102025009088,,Bob,Jones,Mr.,M,A,1981-02-02,2011-03-01,");
            File.WriteAllText(addresses, "1,1,4,Oak Court,12,Main Road,Central,Pretoria,0001\r\n2,2,,,7,Long Street,Gardens,Cape Town,8001");
            File.WriteAllText(contacts, "1,1,ann@example.com,0120000001,,0820000001,\r\n2,2,bob@example.com,0210000002,,0830000002,");

            // The employee file has three lines and yields two entries, while the address and
            // contact files have two lines each and keep both, as the count checks below show.
            Dictionary<ulong, Employee> imported = CSVImport.ImportEmployee(employees, 8400);
            Dictionary<ulong, EmployeeAddress> importedaddresses = CSVImport.ImportEmployeeAddress(addresses, 8400);
            Dictionary<ulong, EmployeeContact> importedcontacts = CSVImport.ImportEmployeeContact(contacts, 8400);
            Assert.Equal(2, imported.Count);
            Assert.Equal(2, importedaddresses.Count);
            Assert.Equal(2, importedcontacts.Count);

            // The handler is kept in a variable so it can be detached after the wait; Completed is
            // a static event, so a handler left attached would still call this test's done on
            // later saves.
            RequestCompleteDelegate completed = null;
            Live.Wait(done =>
            {
                completed = (s, e) => done();
                CSVImport.Completed += completed;
                CSVImport.SaveEmployee(imported, importedaddresses, importedcontacts);
            });
            CSVImport.Completed -= completed;
            Assert.Equal(2, CSVImport.EmployeeImportResult.RowsInserted);
            // InsertID is taken as the first employee's ID, and the second employee is looked up
            // at that ID plus one, so the test relies on the two rows getting consecutive IDs in
            // file order.
            ulong ann = CSVImport.EmployeeImportResult.InsertID.Value;

            Employee getemployee = new Employee(null, 8400);
            Live.Wait(done => { getemployee.RequestCompleted += (s, e) => done(); getemployee.Select(); });
            Employee bob = getemployee.Employees.Find(x => x.EmployeeID == ann + 1);
            Assert.Equal("Jones", bob.Surname);
            // The second employee row ends in an empty column, which comes back as an empty string
            // rather than null.
            Assert.Equal("", bob.DateResigned);

            // The addresses and contacts are sent once the employees' IDs are known; they are
            // read back until they have arrived.
            EmployeeAddress getaddress = new EmployeeAddress(null, ann + 1);
            Live.Wait(done =>
            {
                // Each empty result starts another Select from inside the handler, so the wait
                // ends only once at least one address has been stored for this employee.
                getaddress.RequestCompleted += (s, e) => { if (getaddress.EmployeeAddresses.Count > 0) done(); else getaddress.Select(); };
                getaddress.Select();
            });
            Assert.Equal("Long Street", Assert.Single(getaddress.EmployeeAddresses).StreetName);
            // The contact is read for the first employee's ID while the address was read for the
            // second, so both inserted IDs are checked against their own rows.
            EmployeeContact getcontact = new EmployeeContact(null, ann);
            Live.Wait(done =>
            {
                getcontact.RequestCompleted += (s, e) => { if (getcontact.EmployeeContacts.Count > 0) done(); else getcontact.Select(); };
                getcontact.Select();
            });
            Assert.Equal("ann@example.com", Assert.Single(getcontact.EmployeeContacts).Email);
            Directory.Delete(folder, true);
        }
    }
}
