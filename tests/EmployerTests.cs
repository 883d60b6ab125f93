/*
 * Steps through the employer manager, user manager and settings flows. Helpers save a fresh
 * employer with its registration unit, logo and contact, or an employee, and each test then reads
 * the records back with a new Select and checks what the window would show. Every test signs in
 * with Live.LogIn first: Session.CurrentUser then supplies the superior ID for new users, and
 * LogInAs switches accounts to read what another account sees. A model object carries its ID after
 * a save or select, so saving it again updates that row instead of inserting another.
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
    /// What the employer manager, user manager and settings add to the plain saves: the steps of
    /// Main's handlers through the model classes, in the window's order, against the stand-in.
    /// </summary>
    public class EmployerTests
    {
        /// <summary>A 1x1 PNG, chosen as the logo.</summary>
        private static readonly byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");



        /// <summary>
        /// Each call writes the logo bytes to a new temporary file under a Live.Unique name, so the
        /// create and replace steps upload separate files.
        /// </summary>
        private static string Logo()
        {
            string path = Path.Combine(Path.GetTempPath(), Live.Unique("logo") + ".png");
            File.WriteAllBytes(path, png);
            return path;
        }

        /// <summary>
        /// The save leaves the new row's ID in EmployerID, which callers read right after. The
        /// Reference REF1 is copied onto the registration unit.
        /// </summary>
        private static Employer NewEmployer()
        {
            Employer saveemployer = new Employer();
            saveemployer.TradingName = Live.Unique("Acme ");
            saveemployer.Reference = "REF1";
            Live.Run(saveemployer, x => x.Save());
            return saveemployer;
        }

        /// <summary>
        /// btnNewEmployerSave_Click, then saveemployer_RequestCompleted: the employer, its
        /// registration Unit, the logo chosen in btnChooseLogo2_Click, and the contact.
        /// </summary>
        private static Employer CreateEmployer()
        {
            Employer saveemployer = NewEmployer();
            // Positional arguments: no ID yet, the employer, today's date as a short date string,
            // the description, amount 1, unit type B and the employer's reference. The test below
            // reads back amount 1, type B and REF1.
            Unit Reg = new Unit(null, saveemployer.EmployerID, DateTime.Now.ToShortDateString(), "Registration - " + saveemployer.TradingName, 1, 'B', saveemployer.Reference);
            Live.Run(Reg, x => x.Save());
            Image saveimage = new Image();
            saveimage.Filename = Logo();
            saveimage.EmployerID = saveemployer.EmployerID;
            // Image.Save takes the file path to upload. An image with no ID is inserted, so one
            // inserted row is expected.
            Live.Run(saveimage, x => x.Save(saveimage.Filename));
            Assert.Equal(1, saveimage.Result.RowsInserted);
            EmployerContact saveemployercontact = new EmployerContact();
            saveemployercontact.TelNumber = "031 555 0100";
            saveemployercontact.EmployerID = saveemployer.EmployerID;
            Live.Run(saveemployercontact, x => x.Save());
            return saveemployer;
        }

        private static Employee CreateEmployee(ulong? EmployerID, ulong? PositionID)
        {
            Employee saveemployee = new Employee();
            saveemployee.EmployerID = EmployerID;
            saveemployee.PositionID = PositionID;
            saveemployee.Names = "Thabo";
            saveemployee.Surname = Live.Unique("Nkosi");
            // All three dates share one value through chained assignment.
            saveemployee.DateOfBirth = saveemployee.DateEmployed = saveemployee.DateResigned = "0000-00-00";
            Live.Run(saveemployee, x => x.Save());
            // Unlike the employer's, the employee's ID is copied from InsertID here. The later
            // Save and Delete in EditedEmployeeIsUpdatedThenDeleted act on the row this ID names,
            // giving one update and one delete.
            saveemployee.EmployeeID = saveemployee.Result.InsertID;
            return saveemployee;
        }

        [Fact]
        public void CreatedEmployerOpensWithItsRegistrationUnitAndLogo()
        {
            Live.LogIn();
            Employer saveemployer = CreateEmployer();

            // button_Click's lookups for the opened employer.
            Image getimage = new Image(null, saveemployer.EmployerID);
            // Selecting by employer ID returns only this employer's images. Single fails if the
            // logo was saved twice or not at all.
            Live.Run(getimage, x => x.Select());
            Image logo = getimage.Images.Single();
            Assert.Equal(".png", logo.Extension);
            // The completion handler is attached before Download starts, and done releases
            // Live.Wait only when the download completes, so the bytes read below are the finished
            // file.
            Live.Wait(done =>
            {
                logo.DownloadProgress += (s, e) => { };
                logo.DownloadCompleted += (s, e) => done();
                logo.Download();
            });
            // The download lands in the DataConnection's temporaryimages folder, named as ImageID,
            // an underscore, Filename and Extension. Its bytes must equal the uploaded PNG.
            Assert.Equal(png, File.ReadAllBytes(Path.Combine(new DataConnection().temporaryimages, logo.ImageID + "_" + logo.Filename + logo.Extension)));

            Unit getunit = new Unit(null, saveemployer.EmployerID);
            Live.Run(getunit, x => x.Select());
            Unit registration = getunit.Units.Single();
            Assert.Equal("Registration - " + saveemployer.TradingName, registration.Description);
            Assert.Equal(1m, registration.Amount);
            Assert.Equal('B', registration.UnitType);
            Assert.Equal("REF1", registration.Reference);
        }

        [Fact]
        public void EditedEmployerKeepsOneContactAndOneLogo()
        {
            Live.LogIn();
            Employer saveemployer = CreateEmployer();

            // btnEditEmployerSave_Click edits the stored contact that populateEmployerManagement
            // finds, and btnChooseLogo_Click's file replaces the stored logo.
            EmployerContact getemployercontact = new EmployerContact(null, saveemployer.EmployerID);
            Live.Run(getemployercontact, x => x.Select());
            // The contact came back with its ID, so editing and saving it updates that row: one
            // update and no second contact.
            EmployerContact saveemployercontact = getemployercontact.EmployerContacts.Single();
            Assert.Equal("031 555 0100", saveemployercontact.TelNumber);
            saveemployercontact.TelNumber = "031 555 0199";
            Live.Run(saveemployercontact, x => x.Save());
            Assert.Equal(1, saveemployercontact.Result.RowsUpdated);
            Image getimage = new Image(null, saveemployer.EmployerID);
            Live.Run(getimage, x => x.Select());
            // Reusing the selected image keeps its ID. Pointing Filename at a new file and saving
            // therefore replaces the logo in place, reported as one update.
            Image saveimage = getimage.Images[0];
            saveimage.Filename = Logo();
            Live.Run(saveimage, x => x.Save(saveimage.Filename));
            Assert.Equal(1, saveimage.Result.RowsUpdated);

            // Selecting again on the same objects refreshes their lists. One contact with the new
            // number and a single image show that nothing was added.
            Live.Run(getemployercontact, x => x.Select());
            Assert.Equal("031 555 0199", getemployercontact.EmployerContacts.Single().TelNumber);
            Live.Run(getimage, x => x.Select());
            Assert.Single(getimage.Images);
        }

        [Fact]
        public void EditedDepartmentIsRenamedInPlace()
        {
            Live.LogIn();
            Department savedepartment = new Department(null, NewEmployer().EmployerID, "Stores");
            Live.Run(savedepartment, x => x.Save());

            // btnDepartment_Click opens the listed department and btnSaveEditDepartment_Click saves it.
            Department getdepartment = new Department(null, savedepartment.EmployerID);
            Live.Run(getdepartment, x => x.Select());
            // DictionaryDepartments is keyed by department ID, here the InsertID of the first
            // save. The entry carries that ID, so the rename updates rather than inserts.
            savedepartment = getdepartment.DictionaryDepartments[savedepartment.Result.InsertID.Value];
            savedepartment.DepartmentName = "Dispatch";
            Live.Run(savedepartment, x => x.Save());
            Assert.Equal(0, savedepartment.Result.RowsInserted);
            Assert.Equal(1, savedepartment.Result.RowsUpdated);

            Live.Run(getdepartment, x => x.Select());
            // The employer is new, so its department list holds only the renamed department.
            Assert.Equal("Dispatch", getdepartment.Departments.Single().DepartmentName);
        }

        [Fact]
        public void EmployeeKeepsThePositionChosenForIt()
        {
            Live.LogIn();
            ulong? employer = NewEmployer().EmployerID;
            Position saveposition = new Position(null, employer, "Clerk");
            Live.Run(saveposition, x => x.Save());
            Position getposition = new Position(null, employer);
            Live.Run(getposition, x => x.Select());
            // The employer is new, so Positions[0] is the Clerk position just saved.
            Employee saveemployee = CreateEmployee(employer, getposition.Positions[0].PositionID);

            // ShowEmployeeDetails names the listed employee's position from getposition.
            Employee getemployee = new Employee(null, employer);
            Live.Run(getemployee, x => x.Select());
            // EmployeeDictionary is keyed by EmployeeID. The listed employee's PositionID is
            // matched against the position list to find its name.
            ulong? position = getemployee.EmployeeDictionary[saveemployee.EmployeeID.Value].PositionID;
            Assert.Equal("Clerk", getposition.Positions.Single(p => p.PositionID == position).PositionName);
        }

        [Fact]
        public void EditedEmployeeIsUpdatedThenDeleted()
        {
            Live.LogIn();
            ulong? employer = NewEmployer().EmployerID;
            Employee saveemployee = CreateEmployee(employer, null);

            // saveemployee_RequestCompleted's update branch, then DeleteEmployee_Click.
            saveemployee.Names = "Sipho";
            // EmployeeID was set from the insert, so this Save is an update.
            Live.Run(saveemployee, x => x.Save());
            Assert.Equal(1, saveemployee.Result.RowsUpdated);
            Live.Run(saveemployee, x => x.Delete());
            Assert.Equal(1, saveemployee.Result.RowsDeleted);

            Employee getemployee = new Employee(null, employer);
            Live.Run(getemployee, x => x.Select());
            // Only this employee belonged to the new employer, so the list is empty after the
            // delete.
            Assert.Empty(getemployee.Employees);
        }

        [Fact]
        public void UserKeepsTheEmployerAndEmployeeChosenForIt()
        {
            Live.LogIn();
            ulong? employer = NewEmployer().EmployerID;
            Employee saveemployee = CreateEmployee(employer, null);

            // cboUserEmployer_SelectionChanged offers the employer's employees; setUserEmployer
            // puts the choice on the user that btnSaveUser_Click saves.
            Employee getuseremployee = new Employee(null, employer);
            Live.Run(getuseremployee, x => x.Select());
            // The fourth argument is the signed-in user's ID. The later Select with the same
            // argument lists the new user among that user's users.
            User saveuser = new User(null, null, null, Session.CurrentUser.UserID);
            saveuser.FullName = "Clerk";
            saveuser.UserName = Live.Unique("clerk");
            saveuser.Password = "secret";
            saveuser.UserLevel = 1;
            saveuser.EmployerID = employer;
            // The employer is new, so Single picks the one employee just created.
            saveuser.EmployeeID = getuseremployee.Employees.Single().EmployeeID;
            Live.Run(saveuser, x => x.Save());

            User getuser = new User(null, null, null, Session.CurrentUser.UserID);
            Live.Run(getuser, x => x.Select());
            // UserDictionary is keyed by user ID, here the InsertID from the save. The employer
            // and employee IDs must come back as they were set.
            User listed = getuser.UserDictionary[saveuser.Result.InsertID.Value];
            Assert.Equal(employer, listed.EmployerID);
            Assert.Equal(saveemployee.EmployeeID, listed.EmployeeID);
        }

        [Fact]
        public void AccessGivenByTheSaveHandlerIsReadByTheUser()
        {
            Live.LogIn();
            string username = Live.Unique("clerk");
            // The clerk is saved at level 1, and its InsertID identifies it in the access rows.
            User saveuser = new User(null, null, null, Session.CurrentUser.UserID, "Clerk", username, "secret", "", 1);
            Live.Run(saveuser, x => x.Save());
            ulong clerk = saveuser.Result.InsertID.Value;
            // Two new employers: one receives read access, the other read and write.
            ulong? reader = NewEmployer().EmployerID, writer = NewEmployer().EmployerID;

            // btnSaveAccess_Click: the read box alone gives 1, read and write give 2.
            UserAccess saveuseraccess = new UserAccess();
            // Neither access has an ID, so one Save of the batch inserts two rows.
            Live.Run(saveuseraccess, x => x.Save(new List<UserAccess> { new UserAccess(null, clerk, reader, "", 1), new UserAccess(null, clerk, writer, "", 2) }));
            Assert.Equal(2, saveuseraccess.Result.RowsInserted);

            // getuseraccess_RequestCompleted2 loads the clerk's own accesses, which button_Click
            // reads as AccessRights.Read (1) and AccessRights.Write (2).
            Live.LogInAs(username, username, "secret");
            UserAccess getuseraccessself = new UserAccess();
            // Select(false) reads the accesses of the signed-in user, now the clerk. Levels come
            // back as ulong values, 1 and 2, one per employer.
            Live.Run(getuseraccessself, x => x.Select(false));
            Assert.Equal(1UL, getuseraccessself.UserAccesses.Single(a => a.EmployerID == reader).AccessLevel);
            Assert.Equal(2UL, getuseraccessself.UserAccesses.Single(a => a.EmployerID == writer).AccessLevel);
        }

        [Fact]
        public void SavedSettingsComeBackWithTheNextSession()
        {
            Live.LogIn();
            // btnSaveSettings_Click stores the sliders' minutes as seconds.
            Session.CurrentSession.EnquiryInterval = 2 * 60;
            Session.CurrentSession.ContraventionInterval = 3 * 60;
            Session.CurrentSession.MessageInterval = 4 * 60;
            Live.Run(Session.CurrentSession, x => x.Save());
            // The session's settings row already exists, so saving updates one row.
            Assert.Equal(1, Session.CurrentSession.Result.RowsUpdated);

            // The intervals are read after a fresh sign-in and must match the seconds saved above.
            Live.LogInAs("admin", "admin", "admin");
            Assert.Equal(120, Session.CurrentSession.EnquiryInterval);
            Assert.Equal(180, Session.CurrentSession.ContraventionInterval);
            Assert.Equal(240, Session.CurrentSession.MessageInterval);
        }
    }
}
