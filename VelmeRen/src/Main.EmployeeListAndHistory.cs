/*
 * Drives the employee tab and the employee history view of the main window. The search box and the
 * search-type combo rebuild a list of employee buttons from the loaded employees. Clicking a
 * button looks the employee up in Session.CurrentEmployees, shows their details and starts two
 * asynchronous requests whose completion handlers fill in the address and contact. The chosen
 * employee, address and contact live in the shared fields saveemployee, saveemployeeaddress and
 * saveemployeecontact, which both the display labels and the edit form read. The history part
 * binds contraventions, suspensions and repudiations or terminations to list controls, and on a
 * click looks the chosen record up in a Session dictionary, following a contravention's chain of
 * enquiries to its last one.
 */
namespace VelmeRen {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using mitedex;

    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : Window {
        /// <summary>
        /// Rebuilds the employee list from getemployee.Employees, keeping only those that pass the
        /// current search. It runs when the employee request completes and on every change to the
        /// search text. The null check skips all work if the panel has not been created yet.
        /// </summary>
        private void PopulateEmployeeList() {
            //ensure that the employee stack panel has been initialised
            if (stpTabEmployees != null) {
                //clear the employee list
                //nothing should be open while searching
                stpTabEmployees.Children.Clear();
                // Clearing the details, address and contact here means nothing still looks
                // selected once the list is rebuilt, since the previously selected button has been
                // removed.
                ClearEmployeeDetails();
                ClearEmployeeAddress();
                ClearEmployeeContact();

                //contains employee buttons matching search criteria
                List<Button> EmployeeButtons = new List<Button>();

                //create a button for each employee
                if (getemployee.Employees.Count > 0) {
                    // A button is built for every employee, but only those that match are added;
                    // the others are simply dropped.
                    foreach (Employee currentemployee in getemployee.Employees) {
                        //only add employee if it matches the search

                        Button btnEmployee = new Button();
                        btnEmployee.Style = listbuttonstyle;
                        btnEmployee.Click += new System.Windows.RoutedEventHandler(btnEmployee_Click);
                        // The name carries the employee id after the fixed prefix "btnemployee_",
                        // and btnEmployee_Click reads the id back from character 12 onward, so the
                        // prefix and that offset must change together.
                        btnEmployee.Name = "btnemployee_" + currentemployee.EmployeeID;

                        // The search type picks the field that is matched: 0 the ID number, 1 the
                        // names, 2 the surname and 3 the employee number. Any other index matches
                        // nothing, so the list comes out empty.
                        switch (cboSearchType.SelectedIndex) {
                            case 0: {
                                if (search(txtSearchEmployee.Text, currentemployee.IDNumber)) {
                                    // In this case the button text leads with the ID number, while
                                    // the other cases lead with the employee number.
                                    btnEmployee.Content = currentemployee.IDNumber + " - " + currentemployee.FullName;
                                    EmployeeButtons.Add(btnEmployee);
                                }
                            }
                            break;
                            case 1: {
                                if (search(txtSearchEmployee.Text, currentemployee.Names)) {
                                    btnEmployee.Content = currentemployee.EmployeeNumber + " - " + currentemployee.FullName;
                                    EmployeeButtons.Add(btnEmployee);
                                }
                            }
                            break;
                            case 2: {
                                if (search(txtSearchEmployee.Text, currentemployee.Surname)) {
                                    btnEmployee.Content = currentemployee.EmployeeNumber + " - " + currentemployee.FullName;
                                    EmployeeButtons.Add(btnEmployee);
                                }
                            }
                            break;
                            case 3: {
                                if (search(txtSearchEmployee.Text, currentemployee.EmployeeNumber)) {
                                    btnEmployee.Content = currentemployee.EmployeeNumber + " - " + currentemployee.FullName;
                                    EmployeeButtons.Add(btnEmployee);
                                }
                            }
                            break;
                        }
                    }
                }

                //populate the employee listbox
                foreach (Button btnEmployee in EmployeeButtons) {
                    stpTabEmployees.Children.Add(btnEmployee);
                }

                // The wizard and report buttons are shown every time the list is rebuilt, even
                // when no employee matched the search.
                btnShowContraventionWizard.Visibility = Visibility.Visible;
                btnShowReports.Visibility = Visibility.Visible;
            }
        }

        private void ClearEmployeeDetails() {
            lblEmployeeDepartment.Content = "";
            lblEmployeePosition.Content = "";
            lblEmployeeNumber.Content = "";
            lblEmployeeNatureOfPerson.Content = "";
            lblEmployeeIDNumber.Content = "";
            lblEmployeePassportNumber.Content = "";
            lblEmployeeNames.Content = "";
            lblEmployeeSurname.Content = "";
            lblEmployeeTitle.Content = "";
            lblEmployeeGender.Content = "";
            lblEmployeeStatus.Content = "";
            lblEmployeeDateOfBirth.Content = "";
            lblEmployeeDateEmployed.Content = "";
            lblEmployeeDateResigned.Content = "";
        }

        /// <summary>
        /// Fills the detail labels from saveemployee, the employee chosen in btnEmployee_Click. The
        /// department and position lookups fall back to "None" rather than failing.
        /// </summary>
        private void ShowEmployeeDetails() {
            // A department that is not in the dictionary, or none at all, shows as "None" instead
            // of failing the lookup.
            if (getdepartment.DictionaryDepartments.ContainsKey(saveemployee.DepartmentID ?? 0)) {
                lblEmployeeDepartment.Content = getdepartment.DictionaryDepartments[(ulong)saveemployee.DepartmentID].DepartmentName;
            }
            else {
                lblEmployeeDepartment.Content = "None";
            }
            lblEmployeePosition.Content = "None";
            // Scans every position without breaking out, so if two positions share an id the last
            // one wins, and no match leaves the label at "None".
            foreach (Position position in getposition.Positions) {
                if (position.PositionID == saveemployee.PositionID) {
                    lblEmployeePosition.Content = position.PositionName;
                }
            }
            lblEmployeeNumber.Content = saveemployee.EmployeeNumber;
            lblEmployeeNatureOfPerson.Content = saveemployee.NatureOfPerson.ToString();
            lblEmployeeIDNumber.Content = saveemployee.IDNumber;
            lblEmployeePassportNumber.Content = saveemployee.PassportNumber;
            lblEmployeeNames.Content = saveemployee.Names;
            lblEmployeeSurname.Content = saveemployee.Surname;
            lblEmployeeTitle.Content = saveemployee.Title;
            lblEmployeeGender.Content = saveemployee.Gender.ToString();
            lblEmployeeStatus.Content = saveemployee.Status.ToString();
            lblEmployeeDateOfBirth.Content = saveemployee.DateOfBirth.ToString();
            lblEmployeeDateEmployed.Content = saveemployee.DateEmployed;
            lblEmployeeDateResigned.Content = saveemployee.DateResigned;
        }

        private void ClearEmployeeAddress() {
            lblEmployeeAddrUnitNumber.Content = "";
            lblEmployeeAddrComplexName.Content = "";
            lblEmployeeAddrStreetNumber.Content = "";
            lblEmployeeAddrStreetName.Content = "";
            lblEmployeeAddrSuburb.Content = "";
            lblEmployeeAddrCity.Content = "";
            lblEmployeeAddrPostalCode.Content = "";
        }

        /// <summary>
        /// Reads saveemployeeaddress, which getemployeeaddress_RequestCompleted sets just before it
        /// calls this method.
        /// </summary>
        private void ShowEmployeeAddress() {
            lblEmployeeAddrUnitNumber.Content = saveemployeeaddress.UnitNumber;
            lblEmployeeAddrComplexName.Content = saveemployeeaddress.ComplexName;
            lblEmployeeAddrStreetNumber.Content = saveemployeeaddress.StreetNumber;
            lblEmployeeAddrStreetName.Content = saveemployeeaddress.StreetName;
            lblEmployeeAddrSuburb.Content = saveemployeeaddress.Suburb;
            lblEmployeeAddrCity.Content = saveemployeeaddress.City;
            lblEmployeeAddrPostalCode.Content = saveemployeeaddress.PostalCode;
        }

        private void ClearEmployeeContact() {
            lblEmployeeContactEmail.Content = "";
            lblEmployeeContactTelNumber.Content = "";
            lblEmployeeContactWorkNumber.Content = "";
            lblEmployeeContactCellphone.Content = "";
            lblEmployeeContactFaxNumber.Content = "";
        }

        private void ShowEmployeeContact() {
            lblEmployeeContactEmail.Content = saveemployeecontact.Email;
            lblEmployeeContactTelNumber.Content = saveemployeecontact.TelNumber;
            lblEmployeeContactWorkNumber.Content = saveemployeecontact.WorkNumber;
            lblEmployeeContactCellphone.Content = saveemployeecontact.CellNumber;
            lblEmployeeContactFaxNumber.Content = saveemployeecontact.FaxNumber;
        }

        /// <summary>
        /// Gives the clicked button the selected style, recovers the employee id from its name and
        /// loads that employee. For example, the name "btnemployee_42" yields the text "42" and the
        /// id 42. Convert.ToUInt64 throws if the suffix is not a number.
        /// </summary>
        private void btnEmployee_Click(object sender, RoutedEventArgs e) {
            Button btnEmployee = (Button)sender;
            unsetSelected(stpTabEmployees);
            btnEmployee.Style = listbuttonselected;

            //get the employee id of the button clicked
            System.Text.StringBuilder employeeid = new System.Text.StringBuilder();
            for (int i = 12; i < btnEmployee.Name.Length; i++) {
                employeeid.Append(btnEmployee.Name[i]);
            }

            ulong currentemployeeid = Convert.ToUInt64(employeeid.ToString());

            // When no employees are loaded, saveemployee and the labels stay as they were, but the
            // detail grid is still made visible.
            if (Session.CurrentEmployees.Count > 0) {
                if (Session.CurrentEmployees.ContainsKey(currentemployeeid)) {
                    saveemployee = (Employee)Session.CurrentEmployees[currentemployeeid];
                    // New request objects are built on each click, and their handlers are attached
                    // before Select so that completion is caught. Either request may finish first,
                    // and each handler touches only its own labels, so the order does not matter.
                    getemployeeaddress = new EmployeeAddress(null, saveemployee.EmployeeID);
                    getemployeeaddress.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(getemployeeaddress_RequestCompleted);
                    getemployeecontact = new EmployeeContact(null, saveemployee.EmployeeID);
                    getemployeecontact.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(getemployeecontact_RequestCompleted);
                    // Clearing before the requests start keeps the previous employee's address and
                    // contact from staying on screen when the new employee has none.
                    ClearEmployeeAddress();
                    ClearEmployeeContact();
                    getemployeecontact.Select();
                    getemployeeaddress.Select();
                }
                else {
                    // An id missing from the session gives an empty Employee, so the labels show
                    // its default values.
                    saveemployee = new Employee();
                }
                ShowEmployeeDetails();
            }
            grdEmployeeDetailShow.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Runs when the contact request returns. It reads getemployeecontact, the request made by
        /// the latest click, and keeps the first contact whose EmployeeID equals the selected
        /// employee's. With no match, the contact labels stay cleared and saveemployeecontact keeps
        /// its earlier value.
        /// </summary>
        private void getemployeecontact_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e) {
            //get the current users contact details...
            if (getemployeecontact.EmployeeContacts.Count > 0) {
                foreach (EmployeeContact employeecontact in getemployeecontact.EmployeeContacts) {
                    if (employeecontact.EmployeeID == saveemployee.EmployeeID) {
                        saveemployeecontact = employeecontact;
                        ShowEmployeeContact();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Works like the contact handler: the first address whose EmployeeID matches the selected
        /// employee is stored and shown, and with no match the address labels stay cleared.
        /// </summary>
        private void getemployeeaddress_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e) {
            //get the current users address...
            if (getemployeeaddress.EmployeeAddresses.Count > 0) {
                foreach (EmployeeAddress employeeaddress in getemployeeaddress.EmployeeAddresses) {
                    if (employeeaddress.EmployeeID == saveemployee.EmployeeID) {
                        saveemployeeaddress = employeeaddress;
                        ShowEmployeeAddress();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The dictionary goes into Session before the list is rebuilt because btnEmployee_Click
        /// looks the clicked ids up there.
        /// </summary>
        private void getemployee_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e) {
            Session.CurrentEmployees = getemployee.EmployeeDictionary;
            PopulateEmployeeList();
        }

        /// <summary>
        /// Resets the edit form. The department items are removed here because populateEmployeeEdit
        /// appends "None" and every department, so it must run after this or the combo fills with
        /// duplicates.
        /// </summary>
        private void clearEmployeeEdit() {
            cboDepartment.Items.Clear();

            cboDepartment.SelectedIndex = 0;

            cboPosition.SelectedIndex = 0;

            cboNatureOfPerson.SelectedIndex = 0;

            txtIDnumber.Text = "";
            txtPassportNumber.Text = "";
            cboEmployeeStatus.SelectedIndex = 0;

            dtpDateOfBirth.SelectedDate = null;
            // The date employed defaults to the current local date and time.
            dtpDateEmployed.SelectedDate = DateTime.Now;

            txtEmployeeNumber.Text = "";
            txtEmployeeName.Text = "";
            txtEmployeeSurname.Text = "";
            cboEmployeeTitle.SelectedIndex = 0;
            cboEmployeeGender.SelectedIndex = 0;

            txtEmployeeAddr_UnitNumber.Text = "";
            txtEmployeeAddr_ComplexName.Text = "";
            txtEmployeeAddr_StreetNumber.Text = "";
            txtEmployeeAddr_StreetName.Text = "";
            txtEmployeeAddr_Suburb.Text = "";
            txtEmployeeAddr_City.Text = "";
            txtEmployeeAddr_PostalCode.Text = "";

            txtEmployeeContact_Email.Text = "";
            txtEmployeeContact_Tel.Text = "";
            txtEmployeeContact_Work.Text = "";
            txtEmployeeContact_Cell.Text = "";
            txtEmployeeContact_Fax.Text = "";
        }

        /// <summary>
        /// Loads the given employee into the edit form. The department match compares against
        /// saveemployee rather than the parameter, and the address and contact fields come from
        /// saveemployeeaddress and saveemployeecontact.
        /// </summary>
        private void populateEmployeeEdit(Employee Employee) {
            // i is the combo index of each department and starts at 1 because index 0 is "None".
            // For example, with departments Sales then Finance and the employee in Finance, the
            // index is 2; with no match the selection stays as it was.
            int i = 1;
            cboDepartment.Items.Add("None");
            foreach (Department department in getdepartment.Departments) {
                cboDepartment.Items.Add(department.DepartmentName);
                if (department.DepartmentID == saveemployee.DepartmentID) {
                    cboDepartment.SelectedIndex = i;
                }
                i++;
            }

            cboNatureOfPerson.SelectedIndex = 0;

            txtIDnumber.Text = Employee.IDNumber;
            txtPassportNumber.Text = Employee.PassportNumber;
            // A status that is null or 'A' selects index 0; any other value selects index 1.
            cboEmployeeStatus.SelectedIndex = (Employee.Status != null && Employee.Status != 'A') ? 1 : 0;

            // The session's last-active time is cut to midnight and set as the calendar's end
            // date, so no later day can be shown. DateTime.Parse throws if this text, or
            // DateEmployed below, is not a parseable date.
            DateTime serverdate = DateTime.Parse(Session.CurrentSession.LastActive);
            serverdate = new DateTime(serverdate.Year, serverdate.Month, serverdate.Day);
            dtpDateEmployed.DisplayDateEnd = serverdate;

            dtpDateEmployed.SelectedDate = DateTime.Parse(Employee.DateEmployed);

            txtEmployeeNumber.Text = Employee.EmployeeNumber;
            txtEmployeeName.Text = Employee.Names;
            txtEmployeeSurname.Text = Employee.Surname;
            // The items are Mr., Ms., Mrs. and Dr.; another title shows the first.
            cboEmployeeTitle.SelectedIndex = Math.Max(0, Array.IndexOf(new[] { "Mr.", "Ms.", "Mrs.", "Dr." }, Employee.Title));
            // Gender 'M' selects index 0; any other value selects index 1.
            cboEmployeeGender.SelectedIndex = Employee.Gender == 'M' ? 0 : 1;

            // These fields hold whatever the last address and contact requests stored, so if those
            // requests have not returned yet they still hold the earlier employee's values.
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

        private void txtSearchEmployee_TextChanged(object sender, TextChangedEventArgs e) {
            PopulateEmployeeList();
        }

        /// <summary>
        /// Closing the history hides its grid and shows the employer manager grid in its place.
        /// </summary>
        private void btnCloseEmployeeHistory_Click(object sender, RoutedEventArgs e) {
            grdEmployeeHistory.Visibility = Visibility.Hidden;
            grdEmployerManager.Visibility = Visibility.Visible;
        }

        private void clearspehdetails() {
            stpEHdetails.Children.Clear();
            txbContraventionStatus.Text = "";
        }

        /// <summary>
        /// BeginInvoke queues the update on the text block's dispatcher and returns at once, so the
        /// text can change after this method has returned.
        /// </summary>
        private void clearEmployeeHistory() {
            txbEHEmployeeDetails.Dispatcher.BeginInvoke((ChangeText)setEmployeeHistoryName, "");
        }

        private void setEmployeeHistoryName(string name) {
            txbEHEmployeeDetails.Text = name;
        }

        /// <summary>
        /// Merges repudiations and terminations into one list typed by ITerminate, with
        /// repudiations first, and binds it to the list control. stpEmployeeRepudiations_MouseDown
        /// tells the two kinds apart by item type.
        /// </summary>
        private void populateEmployeeRepudiationHistory() {
            List<ITerminate> employeerepudiations = new List<ITerminate>();

            //update list 
            foreach (Repudiation currentrepudiation in getrepudiation.Repudiations) {
                employeerepudiations.Add(new RepudiationItem(currentrepudiation));
            }

            foreach (TerminationOfService currenttermination in gettermination.TerminationsOfService) {
                employeerepudiations.Add(new TerminationItem(currenttermination));
            }

            // A List<T> raises no change events, so the control only shows what the list held when
            // it was assigned, and refreshing means assigning a new list.
            stpEmployeeRepudiations.ItemsSource = employeerepudiations;

            stpEmployeeRepudiations.Foreground = Brushes.Black;
            stpEmployeeRepudiations.Background = Brushes.Gray;
            stpEmployeeRepudiations.FontSize = 10;
        }

        /// <summary>
        /// Merges precautionary suspensions and suspensions into one ISuspendable list, with
        /// precautionary ones first, and binds it. stpEmployeeSuspensions_MouseDown tells the two
        /// kinds apart by item type.
        /// </summary>
        private void populateEmployeeSuspensionHistory() {
            List<ISuspendable> employeesuspensions = new List<ISuspendable>();

            //update list 
            foreach (PrecautionarySuspension currentsuspension in getprecautionary.PrecautionarySuspensions) {
                employeesuspensions.Add(new PrecautionarySuspensionItem(currentsuspension));
            }

            foreach (Suspension currentsuspension in getsuspension.Suspensions) {
                employeesuspensions.Add(new SuspensionItem(currentsuspension));
            }

            stpEmployeeSuspensions.ItemsSource = employeesuspensions;

            stpEmployeeSuspensions.Foreground = Brushes.Black;
            stpEmployeeSuspensions.Background = Brushes.Gray;
            stpEmployeeSuspensions.FontSize = 10;
        }

        /// <summary>
        /// Shows the employee's heading, records each contravention in
        /// Session.CurrentContraventions by id, binds them to the list and then requests the
        /// enquiry links for all of them at once.
        /// </summary>
        private void populateEmployeeHistory() {
            txbEHEmployeeDetails.Dispatcher.BeginInvoke((ChangeText)setEmployeeHistoryName, saveemployee.EmployeeNumber + "\t" + saveemployee.FullName);

            // A fresh dictionary keeps ids from an earlier employee out of the lookup that
            // txbcontravention_MouseDown uses. Add throws if two contraventions share an id.
            Session.CurrentContraventions = new Dictionary<ulong, Contravention>();

            List<ContraventionItem> employeecontraventions = new List<ContraventionItem>();

            // The handler is attached before Select is called further down, so the reply is not
            // missed.
            getenquirycontraventionlink = new EnquiryContraventionLink();
            getenquirycontraventionlink.RequestCompleted += new System.Net.UploadStringCompletedEventHandler(getenquirycontraventionlink_RequestCompleted);

            bool first = true;
            // Builds a quoted, comma-separated id list, and the first flag keeps out a leading
            // comma. For example, ids 5, 9 and 12 give '5,9,12', and no contraventions give ''.
            System.Text.StringBuilder collectionstring = new System.Text.StringBuilder("'");

            //update list - also make a contravention collection string
            foreach (Contravention currentcontravention in getcontravention.Contraventions) {
                Session.CurrentContraventions.Add((ulong)currentcontravention.ContraventionID, currentcontravention);
                employeecontraventions.Add(new ContraventionItem(currentcontravention));

                if (first) {
                    first = false;
                }
                else {
                    collectionstring.Append(",");
                }

                collectionstring.Append(currentcontravention.ContraventionID.ToString());
            }

            stpEmployeeContraventions.ItemsSource = employeecontraventions;

            stpEmployeeContraventions.Foreground = Brushes.Black;
            stpEmployeeContraventions.Background = Brushes.Gray;
            stpEmployeeContraventions.FontSize = 10;

            collectionstring.Append("'");
            getenquirycontraventionlink.ContraventionCollection = collectionstring.ToString();
            getenquirycontraventionlink.Select();
        }

        /// <summary>
        /// Replaces the session's link dictionary with the returned links keyed by LinkID; a
        /// repeated LinkID makes Add throw.
        /// </summary>
        private void getenquirycontraventionlink_RequestCompleted(object sender, System.Net.UploadStringCompletedEventArgs e) {
            Session.CurrentEnquiryContraventionLinks = new Dictionary<ulong, EnquiryContraventionLink>();
            foreach (EnquiryContraventionLink link in getenquirycontraventionlink.EnquiryContraventionLinks) {
                Session.CurrentEnquiryContraventionLinks.Add((ulong)link.LinkID, link);
            }
        }

        /// <summary>
        /// Removes the hover highlight that txbcontravention_MouseEnter sets.
        /// </summary>
        private void txbcontravention_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
            TextBlock txbcontravention = (TextBlock)sender;
            txbcontravention.Background = Brushes.Transparent;
        }

        /// <summary>
        /// Darkens the text block under the mouse as a hover highlight.
        /// </summary>
        private void txbcontravention_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) {
            TextBlock txbcontravention = (TextBlock)sender;
            txbcontravention.Background = Brushes.DarkGray;
        }

        /// <summary>
        /// Works from the list's selected item, not from the sender. It looks that item up in
        /// Session.CurrentContraventions, which populateEmployeeHistory filled, and the indexer
        /// throws if the id is missing.
        /// </summary>
        private void txbcontravention_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            if (stpEmployeeContraventions.SelectedIndex > -1) {
                ContraventionItem selecteditem = (ContraventionItem)stpEmployeeContraventions.SelectedItem;
                Session.CurrentContravention = Session.CurrentContraventions[(ulong)selecteditem.ContraventionID];

                // The current enquiry is resolved only at penalty level 4, and it is set before
                // displayContraventionDetails runs so that call can see it.
                if (Session.CurrentContravention.PenaltyLevel == 4) {
                    getCurrentEnquiry(Session.CurrentContravention);
                }

                displayContraventionDetails((ulong)selecteditem.ContraventionID, HistoryDetails.Contravention);
            }
        }

        /// <summary>
        /// Both type checks run, but an item is only one of the two types, so at most one branch
        /// acts. Each branch reads its Session dictionary through the indexer, which throws if the
        /// id is absent.
        /// </summary>
        private void stpEmployeeSuspensions_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            if (stpEmployeeSuspensions.SelectedIndex > -1) {
                //it's either a precautionary suspension or a normal suspension
                if (stpEmployeeSuspensions.SelectedItem is PrecautionarySuspensionItem) {
                    PrecautionarySuspensionItem selecteditem = (PrecautionarySuspensionItem)stpEmployeeSuspensions.SelectedItem;
                    Session.CurrentPrecautionarySuspension = Session.CurrentPrecautionarySuspensions[selecteditem.PrecautionID];
                    displayContraventionDetails(selecteditem.PrecautionID, HistoryDetails.PrecautionarySuspension);
                }
                if (stpEmployeeSuspensions.SelectedItem is SuspensionItem) {
                    SuspensionItem selecteditem = (SuspensionItem)stpEmployeeSuspensions.SelectedItem;
                    Session.CurrentSuspension = Session.CurrentSuspensions[selecteditem.SuspensionID];
                    displayContraventionDetails(selecteditem.SuspensionID, HistoryDetails.Suspension);
                }
            }
        }

        /// <summary>
        /// Both type checks run, but an item is only one of the two types, so at most one branch
        /// acts. Each branch reads its Session dictionary through the indexer, which throws if the
        /// id is absent.
        /// </summary>
        private void stpEmployeeRepudiations_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            if (stpEmployeeRepudiations.SelectedIndex > -1) {
                //it's either a repudiation or a termination of service
                if (stpEmployeeRepudiations.SelectedItem is RepudiationItem) {
                    RepudiationItem selecteditem = (RepudiationItem)stpEmployeeRepudiations.SelectedItem;
                    Session.CurrentRepudiation = Session.CurrentRepudiations[selecteditem.RepudiationID];
                    displayContraventionDetails(selecteditem.RepudiationID, HistoryDetails.Repudiation);
                }
                if (stpEmployeeRepudiations.SelectedItem is TerminationItem) {
                    TerminationItem selecteditem = (TerminationItem)stpEmployeeRepudiations.SelectedItem;
                    Session.CurrentTermination = Session.CurrentTerminations[selecteditem.TerminationID];
                    displayContraventionDetails(selecteditem.TerminationID, HistoryDetails.Termination);
                }
            }
        }

        /// <summary>
        /// Follows a chain of enquiries, each referring to the one before it by EnquiryID with the
        /// enquiry reference type, and returns the last one. For example, with enquiry 11 referring
        /// to 10 and enquiry 12 referring to 11, starting at 10 returns 12. If several enquiries
        /// refer to the same one, the first the dictionary yields is followed.
        /// </summary>
        private Enquiry getCurrentEnquiryRecursive(Enquiry Enquiry) {
            //default enquiry
            Enquiry enquiry = Enquiry;

            foreach (KeyValuePair<ulong, Enquiry> enquiryentry in Session.CurrentEnquiries) {
                //get the child enquiry of this enquiry
                if (enquiryentry.Value.Reference == Enquiry.EnquiryID && enquiryentry.Value.TypeReference == (long)ReferenceType.EnquiryReference) {
                    //return it
                    return getCurrentEnquiryRecursive(enquiryentry.Value);
                }
            }

            //or we're the end of the tree, and return the current enquiry
            return enquiry;
        }

        /// <summary>
        /// Finds the first enquiry that refers to the contravention and stores the end of its chain
        /// in Session.CurrentEnquiry. If no enquiry refers to it, Session.CurrentEnquiry keeps its
        /// earlier value.
        /// </summary>
        private void getCurrentEnquiry(Contravention Contravention) {
            foreach (KeyValuePair<ulong, Enquiry> enquiryentry in Session.CurrentEnquiries) {
                //get the link with the corresponding contravention id
                if (enquiryentry.Value.Reference == Contravention.ContraventionID && enquiryentry.Value.TypeReference == (long)ReferenceType.ContraventionReference) {
                    //once found, get the all the enquiries in a row and set the most recent one as the current enquiry
                    Session.CurrentEnquiry = getCurrentEnquiryRecursive(enquiryentry.Value);

                    return;
                }
            }
        }

        /// <summary>
        /// Runs the same search as getCurrentEnquiry but returns the result instead of storing it
        /// in the session. With no matching enquiry, a new default Enquiry is returned.
        /// </summary>
        private Enquiry getCurrentLinkEnquiry(Contravention Contravention) {
            //default enquiry
            Enquiry enquiry = new Enquiry();

            foreach (KeyValuePair<ulong, Enquiry> enquiryentry in Session.CurrentEnquiries) {
                //get the link with the corresponding contravention id
                if (enquiryentry.Value.Reference == Contravention.ContraventionID && enquiryentry.Value.TypeReference == (long)ReferenceType.ContraventionReference) {
                    //once found, get the all the enquiries in a row and return the most recent one
                    enquiry = getCurrentEnquiryRecursive(enquiryentry.Value);
                    return enquiry;
                }
            }

            return enquiry;
        }
    }
}
