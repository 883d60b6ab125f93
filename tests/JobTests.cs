/*
 * Runs each job's data steps through the model classes, in the window's order: save, read back
 * with Select, edit and save again, delete, or upload and download. The internal helpers create
 * fresh records under Live.Unique names. Each test narrows its reads to its new employer or user,
 * so rows from other tests do not appear in its lists. Every test signs in first;
 * Session.CurrentUser supplies the superior for new users and the sender for messages, and LogInAs
 * switches accounts. The last three tests pin down the save, ID and search rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using mitedex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The data part of each job, through the model classes in the order the program's window
    /// calls them, against the web service's stand-in.
    /// </summary>
    public class JobTests
    {

        /// <summary>A user under the signed-in user, saved as the user manager saves one.</summary>
        internal static User NewUser(string password)
        {
            // The superior is the signed-in user, so the new user appears when that user lists its
            // users.
            User saveuser = new User(null, null, null, Session.CurrentUser.UserID);
            saveuser.FullName = Live.Unique("Clerk ");
            saveuser.UserName = Live.Unique("clerk");
            saveuser.Password = password;
            saveuser.UserLevel = 2;
            Live.Run(saveuser, u => u.Save());
            // A user with no ID is inserted. UserID is then copied from InsertID, because callers
            // look the user up and link to it by that ID.
            Assert.Equal(1, saveuser.Result.RowsInserted);
            saveuser.UserID = saveuser.Result.InsertID;
            return saveuser;
        }

        internal static ulong NewEmployer()
        {
            Employer saveemployer = new Employer();
            saveemployer.TradingName = Live.Unique("Acme ");
            Live.Run(saveemployer, x => x.Save());
            // Save fills EmployerID with the new row's ID, as
            // RecordWithoutIdIsInsertedThenUpdatedUnderItsInsertId checks, so Value is set here.
            return saveemployer.EmployerID.Value;
        }

        internal static Employee NewEmployee(ulong EmployerID)
        {
            Employee saveemployee = new Employee();
            saveemployee.EmployerID = EmployerID;
            saveemployee.NatureOfPerson = 'A';
            saveemployee.Status = 'A';
            saveemployee.DateOfBirth = "1990-03-05";
            // SearchFieldsNarrowTheResult filters past this DateEmployed, 2020-01-01, with a
            // from-date one day later.
            saveemployee.DateEmployed = "2020-01-01";
            saveemployee.DateResigned = "0000-00-00";
            saveemployee.EmployeeNumber = Live.Unique("E");
            saveemployee.Names = "Thabo";
            saveemployee.Surname = Live.Unique("Nkosi");
            saveemployee.Title = "Mr.";
            saveemployee.Gender = 'M';
            Live.Run(saveemployee, x => x.Save());
            // An employee without an ID takes the insert ID (saveemployee_RequestCompleted).
            saveemployee.EmployeeID = saveemployee.Result.InsertID;
            // The ID must be set because addresses, contacts and later lookups are keyed by it.
            Assert.NotEqual(0UL, saveemployee.EmployeeID);
            return saveemployee;
        }

        [Fact]
        public void UserIsSavedFoundUnderItsSuperiorAndEdited()
        {
            Live.LogIn();
            User saved = NewUser("secret");

            User getuser = new User(null, null, null, Session.CurrentUser.UserID);
            Live.Run(getuser, u => u.Select());
            // The listed entry carries the user's ID, so saving it with a new name and password
            // updates: no insert, one update.
            User saveuser = getuser.UserDictionary[saved.UserID.Value];
            Assert.Equal(saved.UserName, saveuser.UserName);

            saveuser.FullName = "Renamed Clerk";
            saveuser.Password = "secret2";
            Live.Run(saveuser, u => u.Save());
            Assert.Equal(0, saveuser.Result.RowsInserted);
            Assert.Equal(1, saveuser.Result.RowsUpdated);
        }

        [Fact]
        public void AccessesOfSubordinatesAreSavedAndReadApartFromOwn()
        {
            Live.LogIn();
            ulong clerk = NewUser("secret").UserID.Value;
            ulong employer = NewEmployer();
            UserAccess saveuseraccess = new UserAccess();
            // One new access at level 2 for the clerk on the new employer.
            Live.Run(saveuseraccess, a => a.Save(new List<UserAccess> { new UserAccess(null, clerk, employer, "", 2) }));

            UserAccess getuseraccess = new UserAccess();
            // Select(true) lists the accesses of users under the signed-in user; the clerk's row
            // appears there with its employer.
            Live.Run(getuseraccess, a => a.Select(true));
            UserAccess access = getuseraccess.UserAccesses.Single(a => a.UserID == clerk);
            Assert.Equal(employer, access.EmployerID);

            // btnSaveAccess_Click sends edited and new accesses in one batch.
            access.AccessLevel = 1;
            Live.Run(saveuseraccess, a => a.Save(new List<UserAccess> { access, new UserAccess(null, clerk, NewEmployer(), "", 2) }));
            Assert.Equal(1, saveuseraccess.Result.RowsInserted);
            Assert.Equal(1, saveuseraccess.Result.RowsUpdated);

            UserAccess getuseraccessself = new UserAccess();
            Live.Run(getuseraccessself, a => a.Select(false));
            // The signed-in user's own accesses must not include the clerk's rows.
            Assert.DoesNotContain(getuseraccessself.UserAccesses, a => a.UserID == clerk);
        }

        [Fact]
        public void EmployerIsSavedWithAddressAndContact()
        {
            Live.LogIn();
            Employer saveemployer = new Employer();
            saveemployer.TradingName = Live.Unique("Acme ");
            // The decimal Rate must come back as exactly 12.5.
            saveemployer.Rate = 12.5m;
            Live.Run(saveemployer, x => x.Save());
            ulong id = saveemployer.EmployerID.Value;
            EmployerAddress saveemployeraddress = new EmployerAddress();
            saveemployeraddress.StreetName = "Main Road";
            saveemployeraddress.EmployerID = id;
            Live.Run(saveemployeraddress, x => x.Save());
            EmployerContact saveemployercontact = new EmployerContact();
            saveemployercontact.Email = "hr@acme.example";
            saveemployercontact.EmployerID = id;
            Live.Run(saveemployercontact, x => x.Save());

            Employer getemployer = new Employer();
            Live.Run(getemployer, x => x.Select());
            // Employers from an unfiltered Select is keyed by employer ID, so other employers'
            // rows do not disturb the lookup.
            Assert.Equal(saveemployer.TradingName, getemployer.Employers[id].TradingName);
            Assert.Equal(12.5m, getemployer.Employers[id].Rate);
            EmployerAddress getemployeraddress = new EmployerAddress(null, id);
            Live.Run(getemployeraddress, x => x.Select());
            // The address and contact selects are narrowed by the employer ID, the second
            // constructor argument, so each list holds the one row saved.
            Assert.Equal("Main Road", getemployeraddress.EmployerAddresses.Single().StreetName);
            EmployerContact getemployercontact = new EmployerContact(null, id);
            Live.Run(getemployercontact, x => x.Select());
            Assert.Equal("hr@acme.example", getemployercontact.EmployerContacts.Single().Email);
        }

        [Fact]
        public void DepartmentsAndPositionsAreSavedAndListedForTheirEmployer()
        {
            Live.LogIn();
            ulong employer = NewEmployer();
            Department savedepartment = new Department();
            savedepartment.EmployerID = employer;
            savedepartment.DepartmentName = "Stores";
            Live.Run(savedepartment, x => x.Save());
            Assert.Equal(1, savedepartment.Result.RowsInserted);
            Position saveposition = new Position(null, employer, "Clerk");
            Live.Run(saveposition, x => x.Save());
            Assert.Equal(1, saveposition.Result.RowsInserted);

            Department getdepartment = new Department(null, employer);
            Live.Run(getdepartment, x => x.Select());
            Assert.Equal("Stores", getdepartment.DictionaryDepartments[savedepartment.Result.InsertID.Value].DepartmentName);
            Position getposition = new Position(null, employer);
            Live.Run(getposition, x => x.Select());
            Assert.Equal("Clerk", getposition.Positions.Single().PositionName);
        }

        [Fact]
        public void EmployeeIsSavedWithAddressAndContactAndListed()
        {
            Live.LogIn();
            ulong employer = NewEmployer();
            Employee saveemployee = NewEmployee(employer);
            EmployeeAddress saveemployeeaddress = new EmployeeAddress();
            saveemployeeaddress.City = "Durban";
            EmployeeContact saveemployeecontact = new EmployeeContact();
            saveemployeecontact.Email = "thabo@acme.example";
            // Chained assignment gives the address and the contact the same employee ID before
            // either is saved.
            saveemployeeaddress.EmployeeID = saveemployeecontact.EmployeeID = saveemployee.EmployeeID;
            Live.Run(saveemployeecontact, x => x.Save());
            Live.Run(saveemployeeaddress, x => x.Save());

            Employee getemployee = new Employee(null, employer);
            Live.Run(getemployee, x => x.Select());
            // The listed employee is found by ID. The surname, the employment date string and the
            // gender character must all come back unchanged.
            Employee listed = getemployee.EmployeeDictionary[saveemployee.EmployeeID.Value];
            Assert.Equal(saveemployee.Surname, listed.Surname);
            Assert.Equal("2020-01-01", listed.DateEmployed);
            Assert.Equal('M', listed.Gender);
            // The address and contact are selected by EmployeeID, the second constructor argument.
            EmployeeAddress getemployeeaddress = new EmployeeAddress(null, saveemployee.EmployeeID);
            Live.Run(getemployeeaddress, x => x.Select());
            Assert.Equal("Durban", getemployeeaddress.EmployeeAddresses.Single().City);
            EmployeeContact getemployeecontact = new EmployeeContact(null, saveemployee.EmployeeID);
            Live.Run(getemployeecontact, x => x.Select());
            Assert.Equal("thabo@acme.example", getemployeecontact.EmployeeContacts.Single().Email);
        }

        /// <summary>
        /// ContraventionWizard's own statics hold lists of WPF controls (Enquiry, Repudiation), so
        /// its steps are taken here through the same classes: the three lists Initialize loads,
        /// then ClassifyContraventions' request and parse, then the save in Main.WizardResults.cs.
        /// </summary>
        [Fact]
        public void ContraventionIsClassifiedAndARepeatIsPenalisedHarder()
        {
            Live.LogIn();
            Category category = new Category();
            Penalty penalty = new Penalty();
            Offence offence = new Offence();
            // The three lists are loaded before classifying. The test expects offence 4 in the
            // stored data, its category among the categories, and four penalties.
            Live.Run(category, x => x.Select());
            Live.Run(penalty, x => x.Select());
            Live.Run(offence, x => x.Select());
            Offence abuse = offence.Offences.Single(o => o.OffenceID == 4);
            Assert.Contains(category.Categories, c => c.CategoryID == abuse.CategoryID);
            Assert.Equal(4, penalty.Penalties.Count);

            ulong employer = NewEmployer();
            ulong employee = NewEmployee(employer).EmployeeID.Value;
            // Each call sends one contravention for this employee and offence, dated today, and
            // parses the reply with Converter.ParseToContravention. A new DataConnection per call
            // keeps handlers from piling up, and the handler is attached before the request so the
            // reply cannot be missed.
            Func<List<Contravention>> classify = () =>
            {
                List<Contravention> classified = null;
                Live.Wait(done =>
                {
                    DataConnection dataconnection = new DataConnection();
                    dataconnection.UploadStringCompleted += (s, e) => { classified = Converter.ParseToContravention(e.Result); done(); };
                    dataconnection.ClassifyContravention(employer, new List<Contravention> {
                        new Contravention(null, employee, employer, null, abuse.OffenceID, null, null, DateTime.Today.ToString("yyyy-MM-dd")) });
                });
                return classified;
            };
            // With no earlier contravention for this employee, the reply takes the offence's
            // category and uses its PenaltyID as the penalty level.
            Contravention first = classify().Single();
            Assert.Equal(abuse.CategoryID, first.CategoryID);
            Assert.Equal(abuse.PenaltyID, first.PenaltyLevel);

            // The saved row carries the signed-in user's full name.
            first.UserFullname = Session.CurrentUser.FullName;
            Contravention savecontravention = new Contravention();
            Live.Run(savecontravention, x => x.Save(new List<Contravention> { first }));
            Assert.Equal(1, savecontravention.Result.RowsInserted);
            // With one contravention now stored, classifying the same offence again gives a level
            // one higher: if the first level was 1, the repeat gets 2.
            Assert.Equal(first.PenaltyLevel + 1, classify().Single().PenaltyLevel);
        }

        /// <summary>
        /// NotificationManager builds a SystemMessage (a WPF control) when it loads, so its steps
        /// are taken here through the same classes: SaveAndSendMail saves the notification, then
        /// links the recipient under its InsertID; getMailNow reads the links, then the inbox.
        /// </summary>
        [Fact]
        public void MessageIsSentAndReadByTheRecipient()
        {
            Live.LogIn();
            User recipient = NewUser("secret");
            ulong? sender = Session.CurrentUser.UserID;
            UserContact getcontacts = new UserContact();
            Live.Run(getcontacts, x => x.Select());
            // The address book must list the new user by ID with its full name.
            Assert.Contains(getcontacts.AddressBook, c => c.UserID == recipient.UserID && c.Fullname == recipient.FullName);

            string subject = Live.Unique("Meeting ");
            Notification savemessage = new Notification();
            // The notification is saved first, because its InsertID links it to the recipient
            // below.
            Live.Run(savemessage, x => x.Save(new List<Notification> { new Notification(null, Session.CurrentUser.UserID, subject, 'N', "At ten.") }));
            UserNotificationLink sendmessage = new UserNotificationLink();
            Live.Run(sendmessage, x => x.Save(new List<UserNotificationLink> { new UserNotificationLink() {
                // The H:m:s format does not pad, so a time of 9:05:07 is written 9:5:7. LinkStatus
                // S must come back unchanged when the recipient reads the link.
                NotificationID = savemessage.Result.InsertID, UserID = recipient.UserID, LinkStatus = 'S', SentDateTime = DateTime.Now.ToString("yyyy-MM-dd H:m:s") } }));
            Assert.Equal(1, sendmessage.Result.RowsInserted);

            // Signed in as the recipient, the reads below return that user's links and mailbox.
            Live.LogInAs(recipient.FullName, recipient.UserName, "secret");
            UserNotificationLink getmessagelinks = new UserNotificationLink();
            Live.Run(getmessagelinks, x => x.Select());
            Assert.Contains(getmessagelinks.UserNotificationLinks, l => l.NotificationID == savemessage.Result.InsertID && l.LinkStatus == 'S');
            Notification getinbox = new Notification();
            // Mailbox i selects the inbox as getMailNow reads it. The recipient is new, so it
            // holds exactly one message, whose UserID is the sender's ID.
            getinbox.Mailbox = 'i';
            Live.Run(getinbox, x => x.Select());
            Notification read = getinbox.Notifications.Single();
            Assert.Equal(subject, read.Subject);
            Assert.Equal(sender, read.UserID);
        }

        [Fact]
        public void AdvertIsUploadedListedAndDownloaded()
        {
            Live.LogIn();
            byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAADCAYAAAC56t6BAAAAEUlEQVR4nGP4z8DwHxkzoAsAAI3KC/UrcHGsAAAAAElFTkSuQmCC");
            string path = Path.Combine(Path.GetTempPath(), Live.Unique("advert") + ".png");
            File.WriteAllBytes(path, png);
            Advertisement saveadvert = new Advertisement();
            saveadvert.AdName = "Spring sale";
            // Advertisement.Save takes the file path to upload, and the new advert is inserted as
            // one row.
            Live.Run(saveadvert, x => x.Save(path));
            Assert.Equal(1, saveadvert.Result.RowsInserted);

            Live.Wait(done =>
            {
                // The handler is declared first so the lambda can remove itself. AdvertManager's
                // event is static, so leaving the handler attached would call this done again on
                // later loads.
                UploadStringCompletedEventHandler handler = null;
                handler = (s, e) => { AdvertManager.RequestCompleted -= handler; done(); };
                AdvertManager.RequestCompleted += handler;
                AdvertManager.getAdvertisements();
            });
            // The static list may hold other adverts, so this one is picked by its ID.
            Advertisement a = AdvertManager.Advertisements.Single(x => x.AdvertisementID == saveadvert.AdvertisementID);
            Assert.Equal("Spring sale", a.AdName);
            Assert.Equal(2UL, a.Width);
            Live.Wait(done => { a.DownloadProgress += (s, e) => { }; a.DownloadCompleted += (s, e) => done(); a.Download(); });
            Assert.Equal("file downloaded successfully", a.Status);
            // The download lands in temporaryadvert, named as AdvertisementID, an underscore,
            // Filename and Extension.
            Assert.Equal(png, File.ReadAllBytes(Path.Combine(new DataConnection().temporaryadvert, a.AdvertisementID + "_" + a.Filename + a.Extension)));
        }

        [Fact]
        public void DocumentIsUploadedFoundDownloadedAndDeleted()
        {
            Live.LogIn();
            ulong employer = NewEmployer();
            // A fresh folder with a trailing separator, so that folder plus a file name forms a
            // full path.
            string folder = Path.Combine(Path.GetTempPath(), Live.Unique("docs")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "warning.pdf", "%PDF-1.4 letter");
            Document savedocument = new Document();
            savedocument.Reference = 9;
            savedocument.ReferenceType = 1;
            savedocument.EmployerID = employer;
            savedocument.EmployeeID = 3;
            // Document.Save takes the path to upload; the document is new, so one row is inserted.
            Live.Run(savedocument, x => x.Save(folder + "warning.pdf"));
            Assert.Equal(1, savedocument.Result.RowsInserted);

            // The third constructor argument narrows the list to the new employer, so one document
            // comes back, at version 1 as its first upload.
            Document getdocument = new Document(null, null, employer);
            Live.Run(getdocument, x => x.Select());
            Document doc = getdocument.Documents.Single();
            Assert.Equal(savedocument.DocumentID, doc.DocumentID);
            Assert.Equal(1, doc.Version);
            // Downloading with the prefix folder plus copy_ writes the file as copy_warning.pdf in
            // that folder: the prefix followed by the stored file name.
            Live.Wait(done => { doc.DownloadProgress += (s, e) => { }; doc.DownloadCompleted += (s, e) => done(); doc.Download(folder + "copy_", true); });
            Assert.Equal("%PDF-1.4 letter", File.ReadAllText(folder + "copy_warning.pdf"));

            Document deletedocument = new Document();
            // Delete takes a list of documents and removes the one found.
            Live.Run(deletedocument, x => x.Delete(new List<Document> { doc }));
            Assert.Equal(1, deletedocument.Result.RowsDeleted);
        }

        // The rules the jobs rest on.

        [Fact]
        public void RecordWithoutIdIsInsertedThenUpdatedUnderItsInsertId()
        {
            Live.LogIn();
            Employer saveemployer = new Employer();
            saveemployer.TradingName = Live.Unique("Acme ");
            Live.Run(saveemployer, x => x.Save());
            Assert.Equal(1, saveemployer.Result.RowsInserted);
            // Save copies InsertID into EmployerID, so the second Save finds an ID and updates the
            // same row.
            Assert.Equal(saveemployer.Result.InsertID, saveemployer.EmployerID);

            saveemployer.TradingName += " Ltd";
            Live.Run(saveemployer, x => x.Save());
            Assert.Equal(0, saveemployer.Result.RowsInserted);
            Assert.Equal(1, saveemployer.Result.RowsUpdated);
            Employer getemployer = new Employer(saveemployer.EmployerID);
            Live.Run(getemployer, x => x.Select());
            // An Employer constructed with an ID selects only that employer.
            Assert.Equal(saveemployer.TradingName, getemployer.Employers.Values.Single().TradingName);
        }

        /// <summary>
        /// Employees' addresses and contacts are keyed by EmployeeID, so a new employee must not
        /// take a deleted one's ID (Main.EmployerManager.cs deletes, the employer manager saves a new one).
        /// </summary>
        [Fact]
        public void DeletedRecordsIdIsNotGivenAgain()
        {
            Live.LogIn();
            // An employee with only an employer ID set is enough to insert a row.
            Employee deleted = new Employee(null, NewEmployer());
            Live.Run(deleted, x => x.Save());
            deleted.EmployeeID = deleted.Result.InsertID;
            Live.Run(deleted, x => x.Delete());
            Assert.Equal(1, deleted.Result.RowsDeleted);

            Employee saveemployee = new Employee(null, deleted.EmployerID);
            Live.Run(saveemployee, x => x.Save());
            // Both sides are nullable, so a missing ID makes the comparison false. If the deleted
            // employee had ID 41, the new one must get 42 or more.
            Assert.True(saveemployee.Result.InsertID > deleted.EmployeeID);
        }

        [Fact]
        public void SearchFieldsNarrowTheResult()
        {
            Live.LogIn();
            ulong employer = NewEmployer();
            Employee hired = NewEmployee(employer);
            // An employee under a second employer checks that the employer filter excludes it.
            NewEmployee(NewEmployer());
            Employee getemployee = new Employee(null, employer);
            Live.Run(getemployee, x => x.Select());
            Assert.Equal(hired.EmployeeID, getemployee.Employees.Single().EmployeeID);

            // Fields set on the same object add to the employer filter. 2020-01-02 is one day
            // after the employee's DateEmployed of 2020-01-01, so nothing matches.
            getemployee.DateEmployedFrom = "2020-01-02";
            Live.Run(getemployee, x => x.Select());
            Assert.Empty(getemployee.Employees);
        }
    }
}
