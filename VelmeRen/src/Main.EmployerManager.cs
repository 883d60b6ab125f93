/*
 * Handles the employer manager side of the Main window: moving between its grids, editing and
 * saving an employer with its address and contact, and creating, editing, saving and deleting that
 * employer's employees. Data passes between form controls and shared fields such as saveemployer,
 * saveemployee, saveemployeeaddress and saveemployeecontact, which the form fillers read and the
 * save handlers write. Saves, selects and deletes are asynchronous: the call returns at once and
 * the work continues in a RequestCompleted handler, which marks its slot in employersaveparts or
 * employeesaveparts and moves the save window's progress bar. employeesavecompleted runs after
 * each employee part and acts only once all three flags are set. Departments are listed as buttons
 * whose names carry the department ID, which is read back when one is clicked.
 */
using System;

using System.IO;

using System.Windows;

using System.Windows.Controls;



using mitedex;



using System.Windows.Media.Imaging;


using System.Windows.Shapes;

using System.Net;

using PdfSharpCore.Drawing;

using PdfSharpCore.Pdf;

using System.Windows.Media.Effects;

using System.Windows.Media.Animation;


using System.Text;

using System.Windows.Threading;

namespace VelmeRen
{
    public partial class Main : Window
    {
#region Stating the Various Methods that are Used In the Application
    /// <summary>
    /// Stores the loaded address in Session only when the query returned exactly one; with none or
    /// several, Session.CurrentEmployerAddress keeps its earlier value. populateEmployerManagement
    /// searches this same getemployeraddress list for the current employer.
    /// </summary>
    private void getemployeraddress_RequestCompleted(Object sender, UploadStringCompletedEventArgs e)
            {
                if (getemployeraddress.EmployerAddresses.Count == 1)
                {
                    Session.CurrentEmployerAddress = getemployeraddress.EmployerAddresses[0];
                }
            }
        private void btnSelectEmployer_Click(Object sender, RoutedEventArgs e)
            {
                // Like the other navigation handlers here, showhide and Deselect run first and
                // then the single target grid is made visible.
                showhide();
                Deselect();
                grdEmployerManager.Visibility = Visibility.Visible;
            }
        private void btnCloseEM_Click(Object sender, RoutedEventArgs e)
            {
                showhide();
                Deselect();
                grdEmployerSelect.Visibility = Visibility.Visible;
                // clearEmployerManager resets the employee objects and empties the tab panels, so
                // reopening the manager for another employer does not show this one's employees,
                // departments or positions.
                clearEmployerManager();
                // Reenables Add New Employer
                clickads = true;
            }
        /// <summary>
        /// Returns to the employer manager grid; unlike btnCloseEM_Click it keeps the current
        /// employee objects and tab lists.
        /// </summary>
        private void btnCloseR_Click(Object sender, RoutedEventArgs e)
            {
                showhide();
                Deselect();
                grdEmployerManager.Visibility = Visibility.Visible;
            }

        private void clearEmployerManager()
            {
                // Fresh objects, so the next employer's edit or view starts from an empty employee.
                saveemployee = new Employee();
                saveemployeeaddress = new EmployeeAddress();
                saveemployeecontact = new EmployeeContact();
                // After the employee detail display is cleared, the three tab panels are emptied
                // so the next employer's employee, department and position buttons are added to
                // empty stacks.
                ClearEmployeeDetails();
                stpTabEmployees.Children.Clear();
                stpTabDepartments.Children.Clear();
                stpTabPositions.Children.Clear();
            }
        private void btnEditEmployer_Click(Object sender, RoutedEventArgs e)
            {
                showhide();
                Deselect();
                grdEmployerEdit.Visibility = Visibility.Visible;
                // This expects saveemployer to hold the employer currently shown in the manager.
                // Its stored address and contact are looked up again first, since they may have
                // loaded only after the manager was opened.
                populateEmployerManagement(saveemployer);
                populategrdEmployerEdit(saveemployer);
            }
        /// <summary>
        /// Copies the employer's own fields from the argument but the address and contact from
        /// saveemployeraddress and saveemployercontact, so populateEmployerManagement must run
        /// first to pick the matching ones. Rate is shown as plain decimal text in the current
        /// culture, without the "R " prefix the manager label adds.
        /// </summary>
        private void populategrdEmployerEdit(Employer employer)
            {
                txtTradingNameEdit.Text = employer.TradingName;
                txtRegisterNumberEdit.Text = employer.RegisterNumber;
                txtPAYeNumberEdit.Text = employer.PAYENumber;
                txtReferenceEdit.Text = employer.Reference;
                txtRateEdit.Text = employer.Rate.ToString();
                txtUnitNumberEdit.Text = saveemployeraddress.UnitNumber;
                txtComplexNameEdit.Text = saveemployeraddress.ComplexName;
                txtStreetNumberEdit.Text = saveemployeraddress.StreetNumber;
                txtStreetNameEdit.Text = saveemployeraddress.StreetName;
                txtSuburbEdit.Text = saveemployeraddress.Suburb;
                txtCityEdit.Text = saveemployeraddress.City;
                txtPostalAddressEdit.Text = saveemployeraddress.PostalCode;
                txtEmailEdit.Text = saveemployercontact.Email;
                txtWorkNumberEdit.Text = saveemployercontact.TelNumber;
                txtCellNumberEdit.Text = saveemployercontact.CellNumber;
                txtFaxNumberEdit.Text = saveemployercontact.FaxNumber;
                // The logo is moved, not copied: the edit image takes the manager image's source,
                // its string form is kept in tempimage, and the manager image is cleared. With no
                // manager logo, tempimage is left as it was.
                if (imgEmployerManagerLogo.Source != null)
                {
                    imgEmployerEditLogo.Source = imgEmployerManagerLogo.Source;
                    tempimage = imgEmployerEditLogo.Source.ToString();
                    imgEmployerManagerLogo.Source = null;
                }
            }
        private void btnEditEmployerSave_Click(Object sender, RoutedEventArgs e)
            {
                // The employer handler is detached before it is attached so repeated saves keep it
                // attached once; the address and contact handlers are only detached here.
                saveemployer.RequestCompleted -= new UploadStringCompletedEventHandler(saveemployer_RequestCompleted);
                saveemployer.RequestCompleted += new UploadStringCompletedEventHandler(saveemployer_RequestCompleted);
                saveemployeraddress.RequestCompleted -= new UploadStringCompletedEventHandler(saveemployeraddress_RequestCompleted);
                saveemployercontact.RequestCompleted -= new UploadStringCompletedEventHandler(saveemployercontact_RequestCompleted);
                // Employer Details
                saveemployer.TradingName = txtTradingNameEdit.Text;
                saveemployer.RegisterNumber = txtRegisterNumberEdit.Text;
                saveemployer.PAYENumber = txtPAYeNumberEdit.Text;
                saveemployer.Reference = txtReferenceEdit.Text;
                // TryParse uses the current culture and sets rate to 0 when parsing fails, so
                // "12.50" gives 12.50 while empty or "abc" text saves a rate of 0.
                decimal rate = 0;
                decimal.TryParse(txtRateEdit.Text, out rate);
                saveemployer.Rate = rate;
                // This refreshes the manager labels and replaces saveemployeraddress and
                // saveemployercontact with the stored ones for this employer, or with new empty
                // objects if none match, so the address and contact fields below are written into
                // those objects. It also starts a new employee list query.
                populateEmployerManagement(saveemployer);
                // Address Details
                saveemployeraddress.UnitNumber = txtUnitNumberEdit.Text;
                saveemployeraddress.ComplexName = txtComplexNameEdit.Text;
                saveemployeraddress.StreetNumber = txtStreetNumberEdit.Text;
                saveemployeraddress.StreetName = txtStreetNameEdit.Text;
                saveemployeraddress.Suburb = txtSuburbEdit.Text;
                saveemployeraddress.City = txtCityEdit.Text;
                saveemployeraddress.PostalCode = txtPostalAddressEdit.Text;
                // Contact Details
                saveemployercontact.Email = txtEmailEdit.Text;
                saveemployercontact.TelNumber = txtWorkNumberEdit.Text;
                saveemployercontact.CellNumber = txtCellNumberEdit.Text;
                saveemployercontact.FaxNumber = txtFaxNumberEdit.Text;
                // Only an existing edit logo updates tempimage; without one, tempimage keeps
                // whatever it held before.
                if (imgEmployerEditLogo.Source != null)
                {
                    tempimage = imgEmployerEditLogo.Source.ToString();
                }

                // Initializing the Saving progress window
                initSaveWindow("Saving Employer...", true);
                // Only the employer save starts here; the rest continues in
                // saveemployer_RequestCompleted once the reply arrives.
                saveemployer.Save();
            }
        /// <summary>
        /// Marks the contact as save part 3, adds 25 to the progress bar through its Dispatcher,
        /// and reloads the contacts into a fresh getemployercontact so Session can pick up the
        /// saved one. employersavecomplete is called after this part as after the address part.
        /// </summary>
        private void saveemployercontact_RequestCompleted(Object sender, UploadStringCompletedEventArgs e)
            {
                employersaveparts[3] = true;
                prgSaveProgress.Dispatcher.BeginInvoke(new ChangeSaveProgress(addSaveWindowProgress), 25.0);
                getemployercontact = new EmployerContact();
                getemployercontact.RequestCompleted += new UploadStringCompletedEventHandler(getemployercontact_RequestCompleted);
                getemployercontact.Select();
                employersavecomplete();
            }
        /// <summary>
        /// As with the address, Session.CurrentEmployerContact is replaced only when exactly one
        /// contact came back.
        /// </summary>
        private void getemployercontact_RequestCompleted(Object sender, UploadStringCompletedEventArgs e)
            {
                if (getemployercontact.EmployerContacts.Count == 1)
                {
                    Session.CurrentEmployerContact = getemployercontact.EmployerContacts[0];
                }
            }
        /// <summary>
        /// Marks the address as save part 2 and adds 25 to the progress, then reloads the
        /// addresses; the reload finishes later in getemployeraddress_RequestCompleted.
        /// </summary>
        private void saveemployeraddress_RequestCompleted(Object sender, UploadStringCompletedEventArgs e)
            {
                employersaveparts[2] = true;
                prgSaveProgress.Dispatcher.BeginInvoke(new ChangeSaveProgress(addSaveWindowProgress), 25.0);
                getemployeraddress = new EmployerAddress();
                getemployeraddress.RequestCompleted += new UploadStringCompletedEventHandler(getemployeraddress_RequestCompleted);
                getemployeraddress.Select();
                employersavecomplete();
            }
        /// <summary>
        /// Fills the manager labels and resolves this employer's address and contact from the lists
        /// last loaded into getemployeraddress and getemployercontact, matching on EmployerID and
        /// taking the first match. Both lists must already exist; the lookups run at once and do
        /// not wait for the employee query started here. The rate label puts "R " before the
        /// number, e.g. rate 150 shows "R 150".
        /// </summary>
        private void populateEmployerManagement(Employer employer)
            {
                btnShowContraventionWizard.Visibility = System.Windows.Visibility.Hidden;
                lblTradingName.Content = employer.TradingName;
                lblRegisterNumber.Content = employer.RegisterNumber;
                lblPAYeNumber.Content = employer.PAYENumber;
                lblReference.Content = employer.Reference;
                lblRate.Content = "R " + employer.Rate;
                // New objects first, so an employer with no stored address or contact ends with
                // empty ones rather than the previous employer's.
                saveemployercontact = new EmployerContact();
                saveemployeraddress = new EmployerAddress();
                // A new query object is made on each call and the handler attached to it, so the
                // reply for this employer arrives through getemployee_RequestCompleted.
                getemployee = new Employee(null, employer.EmployerID);
                getemployee.RequestCompleted += new UploadStringCompletedEventHandler(getemployee_RequestCompleted);
                getemployee.Select();
                foreach (EmployerAddress emp in getemployeraddress.EmployerAddresses)
                {
                    if (emp.EmployerID == employer.EmployerID)
                    {
                        saveemployeraddress = emp;
                        break;
                    }
                }
                
                foreach (EmployerContact empc in getemployercontact.EmployerContacts)
                {
                    if (empc.EmployerID == employer.EmployerID)
                    {
                        saveemployercontact = empc;
                        break;
                    }
                }


            }
        /// <summary>
        /// The dialog's result is not checked; an empty FileName stands for no file chosen. The
        /// image then shows a BitmapImage loaded from the chosen path.
        /// </summary>
        private void btnChooseLogo_Click(Object sender, RoutedEventArgs e)
            {
                Microsoft.Win32.OpenFileDialog openlogo = new Microsoft.Win32.OpenFileDialog();
                openlogo.ShowDialog();
                if (openlogo.FileName != "")
                {
                    imgEmployerEditLogo.Source = null;
                    // Setting The Logo Picture to the Chosen Picture
                    imgEmployerEditLogo.Source = new BitmapImage(new Uri(openlogo.FileName));
                    // Saving the Image Path to a variable to use later, when saving.
                    saveimage.Filename = openlogo.FileName;
                    openlogo.FileName = "";
                }
            }
        /// <summary>
        /// Starts a blank employee for saveemployer: the form is cleared, fresh employee, address
        /// and contact objects are made, and the department and position lists are built before the
        /// editor grid is shown.
        /// </summary>
        private void btnCreateEmployee_Click(Object sender, RoutedEventArgs e)
            {
                showhide();
                Deselect();
                clearEmployeeEdit();
                saveemployee = new Employee();
                saveemployeeaddress = new EmployeeAddress();
                saveemployeecontact = new EmployeeContact();
                populateEmployeeEditDepartment();
                populateEmployeeEditPosition();
                grdEmployeeManager.Visibility = Visibility.Visible;
            }
        /// <summary>
        /// Returns true when HKLM\Software holds an Adobe\Acrobat Reader key with at least one
        /// subkey; on a 64-bit system the Wow6432Node view is tried first, falling back to
        /// Software\Adobe. A missing key anywhere along the way gives false.
        /// </summary>
        private bool checkadobe()
            {
                Microsoft.Win32.RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software");
                if (hklm != null)
                {
                    Microsoft.Win32.RegistryKey acrokey = null;
                    if (Environment.Is64BitOperatingSystem)
                    {
                        Microsoft.Win32.RegistryKey six4key = hklm.OpenSubKey("Wow6432Node");
                        if (six4key != null)
                            acrokey = six4key.OpenSubKey("Adobe");
                    }
                    if (acrokey == null)
                        acrokey = hklm.OpenSubKey("Adobe");
                    if (acrokey != null)
                    {
                        Microsoft.Win32.RegistryKey readerkey = acrokey.OpenSubKey("Acrobat Reader");
                        if (readerkey != null)
                        {
                            // The loop returns on its first subkey name, so any subkey counts; a
                            // Reader key with no subkeys falls through to the final return false.
                            string[] versionOfReader = readerkey.GetSubKeyNames();
                            foreach (string vReader in versionOfReader)
                            {
                                return true;
                                
                            }
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                return false;
            }
        private void populateDepartments()
            {
            }
        /// <summary>
        /// Opens the editor for the employee already held in saveemployee, saveemployeeaddress and
        /// saveemployeecontact; populateEmployeeEdit builds the department list itself, so only the
        /// position list is built separately here.
        /// </summary>
        private void btnEditEmployee_Click(Object sender, RoutedEventArgs e)
            {
                showhide();
                Deselect();
                clearEmployeeEdit();
                populateEmployeeEdit();
                populateEmployeeEditPosition();
                grdEmployeeManager.Visibility = Visibility.Visible;

            }
        /// <summary>
        /// Writes the held employee into the editor. Codes map to list positions: NatureOfPerson
        /// 'A', 'B', 'C' to 0, 1, 2; status 'A' to 0 and anything else to 1; gender 'M' to 0 and
        /// anything else to 1. A NatureOfPerson outside those three leaves the combo's selection as
        /// it was.
        /// </summary>
        private void populateEmployeeEdit()
            {
                saveemployee.EmployerID = saveemployer.EmployerID;
                int counter = 1;
                // Department list: "None" at 0, then departments in getdepartment.Departments
                // order from 1, so with Sales and HR and a DepartmentID matching HR the selection
                // becomes 2. btnSaveEmployee_Click maps the index back the same way.
                cboDepartment.Items.Add("None");
                cboDepartment.SelectedIndex = 0;
                if (cboDepartment.SelectedIndex > -1)
                {
                    foreach (Department d in getdepartment.Departments)
                    {
                        cboDepartment.Items.Add(d.DepartmentName);
                        if (d.DepartmentID == saveemployee.DepartmentID)
                            cboDepartment.SelectedIndex = counter;
                        counter++;
                    }
                }

                if (saveemployee.NatureOfPerson == 'A')
                {
                    cboNatureOfPerson.SelectedIndex = 0;
                }
                else if (saveemployee.NatureOfPerson == 'B')
                {
                    cboNatureOfPerson.SelectedIndex = 1;
                }
                else if (saveemployee.NatureOfPerson == 'C')
                {
                    cboNatureOfPerson.SelectedIndex = 2;
                }
                txtIDnumber.Text = saveemployee.IDNumber;
                txtPassportNumber.Text = saveemployee.PassportNumber;
                cboEmployeeStatus.SelectedIndex = saveemployee.Status == 'A' ? 0 : 1;
                // "0000-00-00" is the stored form of no date, written by btnSaveEmployee_Click,
                // and like null leaves the picker empty; any other value goes through
                // DateTime.Parse, which throws on text it cannot read.
                if (saveemployee.DateOfBirth == "0000-00-00" || saveemployee.DateOfBirth == null)
                {
                    dtpDateOfBirth.SelectedDate = null;
                }
                else
                {
                    dtpDateOfBirth.SelectedDate = DateTime.Parse(saveemployee.DateOfBirth);
                }
                if (saveemployee.DateEmployed == "0000-00-00" || saveemployee.DateEmployed == null)
                {
                    dtpDateEmployed.SelectedDate = null;
                }
                else
                {
                    dtpDateEmployed.SelectedDate = DateTime.Parse(saveemployee.DateEmployed);
                }
                if (saveemployee.DateResigned == "0000-00-00" || saveemployee.DateResigned == null)
                {
                    dtpDateResigned.SelectedDate = null;
                }
                else
                {
                    dtpDateResigned.SelectedDate = DateTime.Parse(saveemployee.DateResigned);
                }
                txtEmployeeNumber.Text = saveemployee.EmployeeNumber;
                txtEmployeeName.Text = saveemployee.Names;
                txtEmployeeSurname.Text = saveemployee.Surname;
                // A title outside the four known values selects index 0, "Mr.", so saving the form
                // afterwards stores "Mr." for it.
                switch (saveemployee.Title)
                {

                    case "Mr.":
                        cboEmployeeTitle.SelectedIndex = 0;
                        break;

                    case "Ms.":
                        cboEmployeeTitle.SelectedIndex = 1;
                        break;

                    case "Mrs.":
                        cboEmployeeTitle.SelectedIndex = 2;
                        break;

                    case "Dr.":
                        cboEmployeeTitle.SelectedIndex = 3;
                        break;

                    default:
                        cboEmployeeTitle.SelectedIndex = 0;
                        break;
                }
                cboEmployeeGender.SelectedIndex = saveemployee.Gender == 'M' ? 0 : 1;
                txtEmployeeAddr_UnitNumber.Text = saveemployeeaddress.UnitNumber;
                txtEmployeeAddr_ComplexName.Text = saveemployeeaddress.ComplexName;
                txtEmployeeAddr_StreetNumber.Text = saveemployeeaddress.StreetNumber;
                txtEmployeeAddr_StreetName.Text = saveemployeeaddress.StreetName;
                txtEmployeeAddr_Suburb.Text = saveemployeeaddress.Suburb;
                txtEmployeeAddr_City.Text = saveemployeeaddress.City;
                txtEmployeeAddr_PostalCode.Text = saveemployeeaddress.PostalCode;
                txtEmployeeContact_Email.Text = saveemployeecontact.Email;
                txtEmployeeContact_Tel.Text = saveemployeecontact.TelNumber;
                txtEmployeeContact_Work.Text = saveemployeecontact.WorkNumber;
                txtEmployeeContact_Cell.Text = saveemployeecontact.CellNumber;
                txtEmployeeContact_Fax.Text = saveemployeecontact.FaxNumber;
            }
        /// <summary>
        /// Builds the same department list as populateEmployeeEdit, for a new employee, without
        /// filling the other fields.
        /// </summary>
        private void populateEmployeeEditDepartment()
            {
                int counter = 1;
                cboDepartment.Items.Add("None");
                cboDepartment.SelectedIndex = 0;
                if (cboDepartment.SelectedIndex > -1)
                {
                    foreach (Department d in getdepartment.Departments)
                    {
                        cboDepartment.Items.Add(d.DepartmentName);
                        if (d.DepartmentID == saveemployee.DepartmentID)
                            cboDepartment.SelectedIndex = counter;
                        counter++;
                    }
                }
            }
        private void populateEmployeeEditPosition()
            {
                // "None" takes index 0 and the positions follow in the order of
                // getposition.Positions, which btnSaveEmployee_Click maps back.
                cboPosition.Items.Clear();
                cboPosition.Items.Add("None");
                cboPosition.SelectedIndex = 0;
                foreach (Position p in getposition.Positions)
                {
                    cboPosition.Items.Add(p.PositionName);
                    // The item just added sits at Count - 1, e.g. the third position added is at
                    // index 3 after "None".
                    if (p.PositionID == saveemployee.PositionID)
                        cboPosition.SelectedIndex = cboPosition.Items.Count - 1;
                }
            }
        /// <summary>
        /// Discards the edit by replacing the three employee objects, then shows the employer
        /// manager and hides the employee detail and editor grids; btnEmployeeManagerClose_Click
        /// does the same.
        /// </summary>
        private void btnCancelSaveEmployee_Click(Object sender, RoutedEventArgs e)
            {
                showhide();
                Deselect();
                saveemployee = new Employee();
                saveemployeeaddress = new EmployeeAddress();
                saveemployeecontact = new EmployeeContact();
                grdEmployerManager.Visibility = Visibility.Visible;
                grdEmployeeDetailShow.Visibility = Visibility.Hidden;
                grdEmployeeManager.Visibility = Visibility.Hidden;
            }
        private void btnEmployeeManagerClose_Click(Object sender, RoutedEventArgs e)
            {
                showhide();
                Deselect();
                saveemployee = new Employee();
                saveemployeeaddress = new EmployeeAddress();
                saveemployeecontact = new EmployeeContact();
                grdEmployeeDetailShow.Visibility = Visibility.Hidden;
                grdEmployerManager.Visibility = Visibility.Visible;
                grdEmployeeManager.Visibility = Visibility.Hidden;
            }
        /// <summary>
        /// Reads the whole form back into saveemployee, saveemployeeaddress and
        /// saveemployeecontact, then saves the employee first; its completion handler saves the
        /// address and contact with the new or existing EmployeeID.
        /// </summary>
        private void btnSaveEmployee_Click(Object sender, RoutedEventArgs e)
            {
                // Setting the Employer ID
                saveemployee.EmployerID = saveemployer.EmployerID;
                //Setting the DepartmentID
                int counter = 1;
                // The counter runs alongside the combo index, so index 2 picks the second
                // department in getdepartment.Departments; index 0 ("None") or no selection stores
                // a null DepartmentID. Both lists must be unchanged since the combos were built.
                if (cboDepartment.SelectedIndex > 0)
                {
                    foreach (Department d in getdepartment.Departments)
                    {
                        if (counter == cboDepartment.SelectedIndex)
                        {
                            saveemployee.DepartmentID = d.DepartmentID;
                            break;
                        }
                        counter++;
                    }
                }
                else
                {
                    saveemployee.DepartmentID = null;
                }
                // Setting the PositionID, by the same index offset as the department.
                saveemployee.PositionID = cboPosition.SelectedIndex > 0 ? getposition.Positions[cboPosition.SelectedIndex - 1].PositionID : null;
                // With no selection (-1) the switch matches nothing and NatureOfPerson keeps its
                // old value; the title switch below behaves the same way.
                switch (cboNatureOfPerson.SelectedIndex)
                {

                    case 0:
                        saveemployee.NatureOfPerson = 'A';

                        break;
                    case 1:
                        saveemployee.NatureOfPerson = 'B';

                        break;
                    case 2:
                        saveemployee.NatureOfPerson = 'C';

                        break;
                }
                // Setting the ID Number
                saveemployee.IDNumber = txtIDnumber.Text;
                // Setting the Passport Number
                saveemployee.PassportNumber = txtPassportNumber.Text;
                // Setting the Status
                saveemployee.Status = cboEmployeeStatus.SelectedIndex == 0 ? 'A' : 'R';
                // Setting the date of birth
                if (dtpDateOfBirth.SelectedDate == null)
                {
                    // Dates are stored as "yyyy-MM-dd", e.g. 5 March 1990 becomes "1990-03-05"; an
                    // empty picker stores "0000-00-00", which populateEmployeeEdit reads back as
                    // no date.
                    saveemployee.DateOfBirth = "0000-00-00";
                }
                else
                {
                    DateTime DateOfBirth = (DateTime)dtpDateOfBirth.SelectedDate;
                    saveemployee.DateOfBirth = DateOfBirth.ToString("yyyy-MM-dd");
                }
                // Setting the date employed
                if (dtpDateEmployed.SelectedDate == null)
                {
                    saveemployee.DateEmployed = "0000-00-00";
                }
                else
                {
                    DateTime DateEmployed = (DateTime)dtpDateEmployed.SelectedDate;
                    saveemployee.DateEmployed = DateEmployed.ToString("yyyy-MM-dd");
                }
                // Setting the date resigned
                if (dtpDateResigned.SelectedDate == null)
                {
                    saveemployee.DateResigned = "0000-00-00";
                }
                else
                {
                    DateTime DateResigned = (DateTime)dtpDateResigned.SelectedDate;
                    saveemployee.DateResigned = DateResigned.ToString("yyyy-MM-dd");
                }
                // Setting the Employee Number
                saveemployee.EmployeeNumber = txtEmployeeNumber.Text;
                // Setting the Names
                saveemployee.Names = txtEmployeeName.Text;
                // Setting the Employee Surname
                saveemployee.Surname = txtEmployeeSurname.Text;
                // Setting the Title
                switch (cboEmployeeTitle.SelectedIndex)
                {

                    case 0:
                        saveemployee.Title = "Mr.";
                        break;

                    case 1:
                        saveemployee.Title = "Ms.";
                        break;

                    case 2:
                        saveemployee.Title = "Mrs.";
                        break;

                    case 3:
                        saveemployee.Title = "Dr.";
                        break;
                }
                // Setting the GEnder
                saveemployee.Gender = cboEmployeeGender.SelectedIndex == 0 ? 'M' : 'F';
                // Setting the Employee Address
                saveemployeeaddress.UnitNumber = txtEmployeeAddr_UnitNumber.Text;
                saveemployeeaddress.ComplexName = txtEmployeeAddr_ComplexName.Text;
                saveemployeeaddress.StreetNumber = txtEmployeeAddr_StreetNumber.Text;
                saveemployeeaddress.StreetName = txtEmployeeAddr_StreetName.Text;
                saveemployeeaddress.Suburb = txtEmployeeAddr_Suburb.Text;
                saveemployeeaddress.City = txtEmployeeAddr_City.Text;
                saveemployeeaddress.PostalCode = txtEmployeeAddr_PostalCode.Text;
                // Setting the Employee Contact
                saveemployeecontact.Email = txtEmployeeContact_Email.Text;
                saveemployeecontact.TelNumber = txtEmployeeContact_Tel.Text;
                saveemployeecontact.WorkNumber = txtEmployeeContact_Work.Text;
                saveemployeecontact.CellNumber = txtEmployeeContact_Cell.Text;
                saveemployeecontact.FaxNumber = txtEmployeeContact_Fax.Text;
                // Saving the Employee Details First
                saveemployee.RequestCompleted -= new UploadStringCompletedEventHandler(saveemployee_RequestCompleted);
                saveemployee.RequestCompleted += new UploadStringCompletedEventHandler(saveemployee_RequestCompleted);
                saveemployee.Save();
                // The three flags stand for employee, contact and address, in slots 0, 1 and 2.
                // The array is created after Save() has started, and the completion handlers write
                // to whichever array the field holds when they run.
                employeesaveparts = new bool[3];
                initSaveWindow("Saving Employee...", true);
            }
        /// <summary>
        /// Runs after each save part and does nothing until all three flags are true; then it
        /// reports completion, returns to the employer manager, resets the employee objects,
        /// requests this employer's employee list again and starts saveclosetimer.
        /// </summary>
        private void employeesavecompleted()
            {
                bool completesave = true;
                foreach (bool b in employeesaveparts)
                {
                    if (b == false)
                    {
                        completesave = false;
                        break;
                    }
                }
                if (completesave == true)
                {
                    txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(changeSaveWindowDescription), "Completed.");
                    grdEmployeeManager.Visibility = Visibility.Hidden;
                    grdEmployerManager.Visibility = Visibility.Visible;
                    saveemployee = new Employee();
                    saveemployeeaddress = new EmployeeAddress();
                    saveemployeecontact = new EmployeeContact();
                    getemployee = new Employee(null, saveemployer.EmployerID);
                    getemployee.RequestCompleted += new UploadStringCompletedEventHandler(getemployee_RequestCompleted);
                    getemployee.Select();
                    saveclosetimer.Start();
                }
            }
        private void saveemployee_RequestCompleted(Object sender, UploadStringCompletedEventArgs e)
            {
                // Progress is set here, not added; the contact and address each add 33.3, so a
                // full save reaches 33.4 + 33.3 + 33.3 = 100.
                prgSaveProgress.Dispatcher.BeginInvoke(new ChangeSaveProgress(changeSaveWindowProgress), 33.4);
                employeesaveparts[0] = true;
                // There Must Be The Option To Update Or Save.
                if (saveemployee.EmployeeID != null && saveemployee.EmployeeID != 0)
                {
                    saveemployeeaddress.EmployeeID = saveemployeecontact.EmployeeID = saveemployee.EmployeeID;
                    saveemployeeaddress.RequestCompleted += new UploadStringCompletedEventHandler(saveemployeeaddress_RequestCompleted);
                    saveemployeecontact.RequestCompleted += new UploadStringCompletedEventHandler(saveemployeecontact_RequestCompleted);
                    // Contact and address are saved one after the other without waiting; either
                    // may finish first, since each sets only its own flag.
                    saveemployeecontact.Save();
                    saveemployeeaddress.Save();
                    employeesavecompleted();
                }
                else
                {
                    // The InsertID is stored before it is checked, so a failed insert leaves
                    // EmployeeID at 0 and the next save of this object takes the insert path
                    // again. On failure the address and contact are not saved and
                    // employeesavecompleted is not called, so the editor grid stays shown with the
                    // error text.
                    saveemployee.EmployeeID = saveemployee.Result.InsertID;

                    if (saveemployee.Result.InsertID == 0)
                    {
                        txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(changeSaveWindowDescription), "An error has occurred: " + saveemployee.Result.OperationState.ToString());
                        saveclosetimer.Start();
                    }
                    else
                    {
                        saveemployeeaddress.EmployeeID = saveemployeecontact.EmployeeID = saveemployee.Result.InsertID;
                        saveemployeeaddress.RequestCompleted += new UploadStringCompletedEventHandler(saveemployeeaddress_RequestCompleted);
                        saveemployeecontact.RequestCompleted += new UploadStringCompletedEventHandler(saveemployeecontact_RequestCompleted);
                        saveemployeecontact.Save();
                        saveemployeeaddress.Save();
                        employeesavecompleted();
                    }
                }
                
            }
        private void DeleteEmployee_Click(Object sender, RoutedEventArgs e)
            {
                // Deletes the employee shown in the details, if one is stored.
                if (saveemployee.EmployeeID != null && saveemployee.EmployeeID != 0)
                {
                    // Detach then attach keeps the delete handler attached once even after
                    // repeated clicks.
                    saveemployee.RequestCompleted -= new UploadStringCompletedEventHandler(deleteemployee_RequestCompleted);
                    saveemployee.RequestCompleted += new UploadStringCompletedEventHandler(deleteemployee_RequestCompleted);
                    initSaveWindow("Deleting Employee...", false);
                    saveemployee.Delete();
                }
            }
        private void deleteemployee_RequestCompleted(Object sender, UploadStringCompletedEventArgs e)
            {
                // Detached, so a later save of the same employee does not report here.
                saveemployee.RequestCompleted -= new UploadStringCompletedEventHandler(deleteemployee_RequestCompleted);
                // Success is judged by RowsDeleted alone; zero rows shows "Failure:" with the
                // OperationState. Either way saveclosetimer is started.
                if (saveemployee.Result.RowsDeleted > 0)
                {
                    txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(changeSaveWindowDescription), "Completed.");
                    grdEmployeeDetailShow.Visibility = Visibility.Hidden;
                    saveemployee = new Employee();
                    // The employee list is reloaded without the deleted employee.
                    getemployee = new Employee(null, saveemployer.EmployerID);
                    getemployee.RequestCompleted += new UploadStringCompletedEventHandler(getemployee_RequestCompleted);
                    getemployee.Select();
                }
                else
                {
                    txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(changeSaveWindowDescription), "Failure: " + saveemployee.Result.OperationState);
                }
                saveclosetimer.Start();
            }
        private void saveemployeecontact_RequestCompleted(Object sender, UploadStringCompletedEventArgs e)
            {
                // Contact is slot 1 and adds 33.3 to the progress; employeesavecompleted runs in
                // case this was the last part.
                employeesaveparts[1] = true;
                prgSaveProgress.Dispatcher.BeginInvoke(new ChangeSaveProgress(addSaveWindowProgress), 33.3);
                employeesavecompleted();
            }
        private void saveemployeeaddress_RequestCompleted(Object sender, UploadStringCompletedEventArgs e)
            {
                // Address is slot 2 and adds the other 33.3; as with the contact, the completion
                // check follows.
                employeesaveparts[2] = true;
                prgSaveProgress.Dispatcher.BeginInvoke(new ChangeSaveProgress(addSaveWindowProgress), 33.3);
                employeesavecompleted();
            }
        /// <summary>
        /// Rebuilds the department tab with one button per department in getdepartment.Departments,
        /// all sharing btnDepartment_Click. Each button's Name is "btndepartment_" plus the ID,
        /// e.g. "btndepartment_42", which is how the click handler learns the department. Nothing
        /// happens while stpTabDepartments is null.
        /// </summary>
        private void PopulateDepartmentList()
            {
                if (stpTabDepartments != null)
                {
                    stpTabDepartments.Children.Clear();
                    if (getdepartment.Departments.Count > 0)
                    {
                        foreach (Department d in getdepartment.Departments)
                        {
                            Button btn = new Button();
                            btn.Style = listbuttonstyle;
                            btn.Click += new RoutedEventHandler(btnDepartment_Click);
                            btn.Name = "btndepartment_" + d.DepartmentID;
                            btn.Content = d.DepartmentName;
                            stpTabDepartments.Children.Add(btn);
                        }
                    }
                }
            }
        private void btnDepartment_Click(Object sender, RoutedEventArgs e)
            {
                // Reads the ID back from the button name: "btndepartment_" is 14 characters, so
                // the digits start at index 14, e.g. "btndepartment_42" yields 42.
                // Convert.ToUInt64 throws on text that is not a number.
                Button btn = (Button)sender;
                StringBuilder sb = new StringBuilder();
                for (int i = 14; i < btn.Name.Length; i++)
                {
                    sb.Append(btn.Name[i]);
                }
                UInt64 DepartmentID = Convert.ToUInt64(sb.ToString());
                grdEditDepartment.Visibility = Visibility.Visible;
                grdEmployerManager.Visibility = Visibility.Hidden;
                // An ID missing from DictionaryDepartments leaves savedepartment holding the
                // department chosen before, and the editor is still shown; clearEditDepartment
                // runs before populateEditDepartment so the form is emptied before it is filled.
                if (getdepartment.DictionaryDepartments.ContainsKey(DepartmentID))
                    savedepartment = getdepartment.DictionaryDepartments[DepartmentID];
                clearEditDepartment();
                populateEditDepartment();
            }
#endregion
    }
}
