/*
 * Handles the main window's user management, user access grants, precautionary suspension entry
 * and department or position creation. Most actions follow one pattern: a click copies form fields
 * into a shared request object (saveuser, saveuseraccess, savedepartment, saveposition), calls
 * Save and opens the save window. The completion handler then posts "Completed." or the failure
 * state to txbSaveDescription through its dispatcher and starts saveclosetimer. The user forms
 * share saveuser, getuseremployee and useremployeelist, so the employer and employee combos must
 * stay index-aligned with getemployer.Employers and the latest employee request. Suspensions are
 * kept in memory in Session.CurrentPrecautionarySuspensions, one per employee ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Automation;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps;
using System.Windows.Threading;
using System.Net;
using mitedex;
using System.Security.Cryptography;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using PdfSharpCore.Drawing;

namespace VelmeRen
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : Window
    {
        /// <summary>
        /// Rebuilds UserAccessDictionarySelf from scratch, keyed by user ID. It reads getemployer
        /// and getuseraccessself rather than the event arguments, so both must be loaded before
        /// this runs. At UserLevel 3 or higher, the stored access rows are ignored and the current
        /// user gets a synthetic level-2 access for every loaded employer. Below that, the rows are
        /// grouped by user.
        /// </summary>
        private void getuseraccess_RequestCompleted2(object sender, UploadStringCompletedEventArgs e)
        {
            UserAccessDictionarySelf = new Dictionary<ulong, List<UserAccess>>();
            if (Session.CurrentUser.UserLevel >= 3)
            {
                List<UserAccess> userAccessList = new List<UserAccess>();
                UserAccessDictionarySelf.Clear();

                // Example: with three loaded employers, this produces one key (the current user)
                // mapped to a list of three level-2 accesses.
                foreach (KeyValuePair<ulong, Employer> empl in getemployer.Employers)
                {
                    UserAccess userAccess = new UserAccess(null, Session.CurrentUser.UserID, empl.Key, "", 2);
                    userAccessList.Add(userAccess);
                }
                UserAccessDictionarySelf.Add((ulong)Session.CurrentUser.UserID, userAccessList);
            }
            else
            {
                // Grouping example: rows for user 7 on employers 1 and 2 and for user 9 on
                // employer 1 give key 7 with two entries and key 9 with one.
                foreach (UserAccess useraccess in getuseraccessself.UserAccesses)
                {
                    ulong key = (ulong)useraccess.UserID;
                    if (UserAccessDictionarySelf.ContainsKey(key))    //if this key (user) is already in the Dictionary
                    {
                        UserAccessDictionarySelf[key].Add(useraccess);     //then add the access
                    }
                    else       //else first add the user, then add this access
                    {

                        List<UserAccess> userAccessList = new List<UserAccess>();
                        userAccessList.Add(useraccess);     //then add the access
                        UserAccessDictionarySelf.Add(key, userAccessList);     //then add the key and the list
                    }
                }
            }
            // An empty dictionary (a low-level user with no access rows) leaves the employer
            // buttons as they were. BeginInvoke queues the change on the thread that owns
            // stpEmployers, so the UI update runs there and not in this callback.
            if (UserAccessDictionarySelf.Count > 0)
            {
                stpEmployers.Dispatcher.BeginInvoke(new AssignDelegate(enableEmployerButtons));
            }

        }

        /// <summary>
        /// Only Button children are made visible and other element kinds are left alone. Nothing
        /// here hides a button again.
        /// </summary>
        private void enableEmployerButtons()
        {
            foreach (UIElement elem in stpEmployers.Children)
            {
                if (elem is Button)
                {
                    elem.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// The request's own result is not read here; the list is rebuilt by PopulateUserList.
        /// </summary>
        private void getuser_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            PopulateUserList();
        }

        private void btnCloseUM_Click(object sender, RoutedEventArgs e)
        {
            grdUserManagement.Visibility = Visibility.Collapsed;
        }

        private void btnCloseAddUser_Click(object sender, RoutedEventArgs e)
        {
            grdAddUser.Visibility = Visibility.Collapsed;
            grdUserManagement.Visibility = Visibility.Visible;
        }

        private void btnCloseAddAccess_Click(object sender, RoutedEventArgs e)
        {
            grdAddAccess.Visibility = Visibility.Collapsed;
            grdUserManagement.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// clearAddUser runs after the grid is shown, so the form never shows values from a
        /// previous entry.
        /// </summary>
        private void btnAddUser_Click(object sender, RoutedEventArgs e)
        {
            grdAddUser.Visibility = Visibility.Visible;
            grdUserManagement.Visibility = Visibility.Collapsed;
            clearAddUser();
        }

        /// <summary>
        /// One handler serves the toolbar button named exactly "btnAddAccess", which does nothing
        /// here, and the per-user buttons named "btnAddAccess_&lt;id&gt;". Example:
        /// "btnAddAccess_42" gives user 42. That user is paired with every loaded employer, so the
        /// access form lists one user against all employers. The ID is parsed as int before
        /// widening to ulong, so the suffix must be a decimal that fits in an int.
        /// </summary>
        private void btnAddAccess_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn.Name != "btnAddAccess")
            {
                grdAddAccess.Visibility = Visibility.Visible;
                grdUserManagement.Visibility = Visibility.Collapsed;
                ulong userid = (ulong)int.Parse(btn.Name.Replace("btnAddAccess_", ""));


                List<ulong> userids = new List<ulong>();
                userids.Add(userid);

                List<ulong> employerids = new List<ulong>();
                foreach (KeyValuePair<ulong, Employer> employer in getemployer.Employers)
                {
                    employerids.Add((ulong)employer.Value.EmployerID);
                }
                PopulateAccess(userids, employerids);
            }
        }

        /// <summary>
        /// The level list depends on the signed-in user. Above level 3 it offers three entries,
        /// which btnSaveUser_Click maps by index to levels 3, 2 and 1. Otherwise it offers two
        /// entries, mapped to 2 and 1. Index 1 is preselected, which is "Administrator" in the long
        /// list and "User" in the short one.
        /// </summary>
        private void clearAddUser()
        {
            cboUserEmployee.Items.Clear();
            cboUserEmployer.Items.Clear();
            populateUserEmployers(cboUserEmployer, null);
            txtUserFullname.Text = "";
            txtUserUsername.Text = "";
            txtUserIDNumber.Text = "";
            cboUserLevel.Items.Clear();
            if (Session.CurrentUser.UserLevel > 3)
            {
                cboUserLevel.Items.Add("Consultant");
                cboUserLevel.Items.Add("Administrator");
                cboUserLevel.Items.Add("User");
            }
            else
            {
                cboUserLevel.Items.Add("Administrator");
                cboUserLevel.Items.Add("User");
            }
            cboUserLevel.SelectedIndex = 1;
            pwbUserPassword.Password = "";
        }

        /// <summary>
        /// The level combo keeps its items and is only reset to index 0. populateEditUser rebuilds
        /// the items each time the edit form is filled.
        /// </summary>
        private void clearEditUser()
        {
            cboUserEditEmployee.Items.Clear();
            cboUserEditEmployer.Items.Clear();
            txtUserEditFullname.Text = "";
            txtUserEditUsername.Text = "";
            txtUserEditIDNumber.Text = "";
            cboUserEditLevel.SelectedIndex = 0;
            pwbUserEditPassword.Password = "";
        }

        /// <summary>
        /// saveuser must already hold the user being edited, because every field and both combos
        /// are read from it. The employer combo's selection raises SelectionChanged, which requests
        /// that employer's employees. getuseremployee_RequestCompleted later selects
        /// saveuser.EmployeeID.
        /// </summary>
        private void populateEditUser()
        {
            cboUserEditEmployee.Items.Clear();
            cboUserEditEmployer.Items.Clear();
            populateUserEmployers(cboUserEditEmployer, saveuser.EmployerID);
            txtUserEditFullname.Text = saveuser.FullName;
            txtUserEditUsername.Text = saveuser.UserName;
            txtUserEditIDNumber.Text = saveuser.IDnumber;
            cboUserEditLevel.Items.Clear();
            if (Session.CurrentUser.UserLevel > 3)
            {
                cboUserEditLevel.Items.Add("Consultant");
                cboUserEditLevel.Items.Add("Administrator");
                cboUserEditLevel.Items.Add("User");
                // This is the inverse of the save mapping: level 1 goes to index 2, level 2 to
                // index 1 and level 3 to index 0. A level with no case leaves nothing selected
                // after Items.Clear. btnSaveEditUser_Click's switch then has no matching case, so
                // the stored level is kept.
                switch (saveuser.UserLevel)
                {
                    case 1:
                        cboUserEditLevel.SelectedIndex = 2;
                        break;
                    case 2:
                        cboUserEditLevel.SelectedIndex = 1;
                        break;
                    case 3:
                        cboUserEditLevel.SelectedIndex = 0;
                        break;
                }
            }
            else
            {
                cboUserEditLevel.Items.Add("Administrator");
                cboUserEditLevel.Items.Add("User");
                // In the two-entry list a level-3 user has no case, so the combo stays unselected
                // and saving leaves UserLevel as loaded.
                switch (saveuser.UserLevel)
                {
                    case 1:
                        cboUserEditLevel.SelectedIndex = 1;
                        break;
                    case 2:
                        cboUserEditLevel.SelectedIndex = 0;
                        break;
                }
            }
            pwbUserEditPassword.Password = "";
        }

        /// <summary>
        /// Holds the latest employee request. setUserEmployer indexes its Employees list, so the
        /// employee combo must have been filled from this same object.
        /// </summary>
        private Employee getuseremployee = new Employee();
        /// <summary>
        /// The combo that the pending employee request will fill: cboUserEmployee or
        /// cboUserEditEmployee, whichever form's employer combo changed last.
        /// </summary>
        private ComboBox useremployeelist;

        /// <summary>
        /// Offers "None" and then every loaded employer in the order of getemployer.Employers,
        /// selecting EmployerID's; cboUserEmployer_SelectionChanged then offers its employees.
        /// </summary>
        private void populateUserEmployers(ComboBox Employers, ulong? EmployerID)
        {
            // Item i above 0 corresponds to getemployer.Employers.Values.ElementAt(i - 1).
            // Example: with employers A, B and C and an ID matching B, index 2 is selected. If no
            // ID matches, "None" stays selected.
            Employers.Items.Add("None");
            Employers.SelectedIndex = 0;
            foreach (Employer employer in getemployer.Employers.Values)
            {
                Employers.Items.Add(employer.TradingName);
                if (employer.EmployerID == EmployerID)
                    Employers.SelectedIndex = Employers.Items.Count - 1;
            }
        }

        /// <summary>
        /// Shared by cboUserEmployer and cboUserEditEmployer: loads the chosen employer's
        /// employees into the employee combo of the same form.
        /// </summary>
        private void cboUserEmployer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox employers = (ComboBox)sender;
            useremployeelist = employers == cboUserEmployer ? cboUserEmployee : cboUserEditEmployee;
            // The employee list is cleared right away, so choosing "None" (index 0) leaves it
            // empty and sends no request.
            useremployeelist.Items.Clear();
            if (employers.SelectedIndex > 0)
            {
                // Example: SelectedIndex 2 picks ElementAt(1), the second employer. A fresh
                // Employee replaces getuseremployee on every change. The completion handler reads
                // that field rather than sender, so it lists the employees of the most recent
                // request.
                getuseremployee = new Employee(null, getemployer.Employers.Values.ElementAt(employers.SelectedIndex - 1).EmployerID);
                getuseremployee.RequestCompleted += new UploadStringCompletedEventHandler(getuseremployee_RequestCompleted);
                getuseremployee.Select();
            }
        }

        /// <summary>
        /// "None" takes index 0 and the employees follow in the order of getuseremployee.Employees.
        /// Only the edit form selects the user's own employee.
        /// </summary>
        private void getuseremployee_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // The list is rebuilt from scratch on every completion, so a later response fully
            // replaces an earlier one.
            useremployeelist.Items.Clear();
            useremployeelist.Items.Add("None");
            useremployeelist.SelectedIndex = 0;
            foreach (Employee employee in getuseremployee.Employees)
            {
                useremployeelist.Items.Add(employee.FullName);
                // The check against saveuser only applies to the edit form, where saveuser holds
                // the user being edited.
                if (useremployeelist == cboUserEditEmployee && employee.EmployeeID == saveuser.EmployeeID)
                    useremployeelist.SelectedIndex = useremployeelist.Items.Count - 1;
            }
        }

        /// <summary>
        /// Sets saveuser's employer and employee from a form's two combos; "None" leaves them empty.
        /// </summary>
        private void setUserEmployer(ComboBox Employers, ComboBox Employees)
        {
            // Example: employer index 3 gives ElementAt(2).EmployerID, and employee index 1 gives
            // Employees[0].EmployeeID. Both rely on the combos still matching
            // getemployer.Employers and getuseremployee.
            saveuser.EmployerID = Employers.SelectedIndex > 0 ? getemployer.Employers.Values.ElementAt(Employers.SelectedIndex - 1).EmployerID : null;
            saveuser.EmployeeID = Employees.SelectedIndex > 0 ? getuseremployee.Employees[Employees.SelectedIndex - 1].EmployeeID : null;
        }

        /// <summary>
        /// Every click builds a new User, passing the signed-in user's ID, and subscribes the
        /// insert handler before validating. A full name, a user name and a password of at least
        /// five characters are required; the ID number may be empty. If validation fails, nothing
        /// is sent and no message is shown.
        /// </summary>
        private void btnSaveUser_Click(object sender, RoutedEventArgs e)
        {
            saveuser = new User(null, null, null, Session.CurrentUser.UserID);
            saveuser.RequestCompleted += saveuser_RequestCompleted;
            if (txtUserFullname.Text != "" && txtUserUsername.Text != "" && pwbUserPassword.Password.Length >= 5)
            {
                saveuser.FullName = txtUserFullname.Text;
                saveuser.UserName = txtUserUsername.Text;
                saveuser.Password = pwbUserPassword.Password;
                saveuser.IDnumber = txtUserIDNumber.Text;
                setUserEmployer(cboUserEmployer, cboUserEmployee);
                if (Session.CurrentUser.UserLevel > 3)
                {
                    // Example: in the three-entry list, index 0 ("Consultant") gives level 3 and
                    // index 2 ("User") gives level 1. This must stay the reverse of the lists
                    // built in clearAddUser.
                    switch (cboUserLevel.SelectedIndex)
                    {
                        case 0:
                            saveuser.UserLevel = 3;
                            break;
                        case 1:
                            saveuser.UserLevel = 2;
                            break;
                        case 2:
                            saveuser.UserLevel = 1;
                            break;
                    }
                }
                else
                {
                    switch (cboUserLevel.SelectedIndex)
                    {
                        case 0:
                            saveuser.UserLevel = 2;
                            break;
                        case 1:
                            saveuser.UserLevel = 1;
                            break;
                    }
                }
                // The request goes out first and the save window opens right after. The completion
                // handler then replaces the window's text and starts its close timer.
                saveuser.Save();
                initSaveWindow("Saving User...", false);
            }
        }

        /// <summary>
        /// Compares the checkbox rows of the access form with UserAccessDictionary and builds two
        /// lists. Existing rows for an employer have their AccessLevel updated: 2 for read and
        /// write, 1 for write only, 0 otherwise. New rows are created only when write is checked.
        /// Both lists are merged into one Save call.
        /// </summary>
        private void btnSaveAccess_Click(object sender, RoutedEventArgs e)
        {
            saveuseraccess = new UserAccess();
            List<UserAccess> useraccessListEdit = new List<UserAccess>();
            List<UserAccess> useraccessListNew = new List<UserAccess>();
            saveuseraccess.RequestCompleted += saveuseraccess_RequestCompleted;

            string savingUserID = "";
            string savingEmployerID = "";
            // Only the last child's ID survives this loop, so the form saves for one user. If the
            // panel is empty, savingUserID stays "" and the first ulong.Parse below throws.
            foreach (UIElement elem1 in stpAddAccessUsers.Children)
            {
                Button user_button = (Button)elem1;
                savingUserID = user_button.Name.Replace("btn_accessuser_", "");
            }
            foreach (UIElement elem2 in stpAddAccessEmployers.Children)
            {
                // Each employer row must be a Grid whose children 0, 1 and 2 are the employer
                // button, the read checkbox and the write checkbox. The casts throw on any other
                // layout.
                Grid userEmployersBtnCntr = (Grid)elem2;
                Button employer_button = (Button)userEmployersBtnCntr.Children[0];
                savingEmployerID = employer_button.Name.Replace("btn_accessemployer_", "");
                CheckBox readCheckbox = (CheckBox)userEmployersBtnCntr.Children[1];
                CheckBox writeCheckbox = (CheckBox)userEmployersBtnCntr.Children[2];
                if (!UserAccessDictionary.ContainsKey(ulong.Parse(savingUserID)))      //if this user wasn't assigned access to anything, it will not appear in the UserAccessDictionary
                {
                    // Read alone, or neither box checked, creates nothing for a user who has no
                    // access rows yet.
                    if (readCheckbox.IsChecked == true && writeCheckbox.IsChecked == true)
                    {
                        UserAccess userAccessNew = new UserAccess(null, ulong.Parse(savingUserID), ulong.Parse(savingEmployerID), "", 2);
                        useraccessListNew.Add(userAccessNew);
                    }
                    else if (writeCheckbox.IsChecked == true)     //This is possible, if the super user gives write rights to a user, without readrights.
                    {
                        UserAccess userAccessNew = new UserAccess(null, ulong.Parse(savingUserID), ulong.Parse(savingEmployerID), "", 1);
                        useraccessListNew.Add(userAccessNew);
                    }
                }
                else
                {
                    // For each existing access, a matching employer is updated in place. Every
                    // non-matching access proposes a new row for this employer. Example: a user
                    // with accesses on employers 1 and 2 and a fully checked row for employer 3
                    // yields two identical new rows. For the employer 1 row, it updates access 1
                    // and also proposes a new row for employer 1.
                    foreach (UserAccess userAccess in UserAccessDictionary[ulong.Parse(savingUserID)])
                    {
                        if (userAccess.EmployerID == ulong.Parse(savingEmployerID))
                        {
                            if (readCheckbox.IsChecked == true && writeCheckbox.IsChecked == true)
                            {
                                userAccess.AccessLevel = 2;
                                useraccessListEdit.Add(userAccess);
                            }
                            else if (writeCheckbox.IsChecked == true)
                            {
                                userAccess.AccessLevel = 1;
                                useraccessListEdit.Add(userAccess);
                            }
                            else
                            {
                                userAccess.AccessLevel = 0;
                                useraccessListEdit.Add(userAccess);
                            }
                        }
                        else
                        {
                            if (readCheckbox.IsChecked == true && writeCheckbox.IsChecked == true)
                            {
                                UserAccess userAccessNew = new UserAccess(null, ulong.Parse(savingUserID), ulong.Parse(savingEmployerID), "", 2);
                                useraccessListNew.Add(userAccessNew);
                            }
                            else if (writeCheckbox.IsChecked == true)
                            {
                                UserAccess userAccessNew = new UserAccess(null, ulong.Parse(savingUserID), ulong.Parse(savingEmployerID), "", 1);
                                useraccessListNew.Add(userAccessNew);
                            }
                        }


                    }
                }
            }

            // The merge drops any new row whose employer and user pair is already in the edit
            // list. Because accepted rows join that list, later duplicates are dropped too. In the
            // example, employer 3 is added once and the extra employer 1 proposal is discarded.
            foreach (UserAccess useraccessNew in useraccessListNew)
            {
                bool found = false;
                foreach (UserAccess useraccessEdit in useraccessListEdit)
                {
                    if (useraccessEdit.EmployerID == useraccessNew.EmployerID && useraccessEdit.UserID == useraccessNew.UserID)
                    { 
                        found = true; 
                    }
                }
                if (!found)
                {
                    useraccessListEdit.Add(useraccessNew);
                }
            }
            saveuseraccess.Save(useraccessListEdit);
            initSaveWindow("Saving User Accesses", false);
        }

        /// <summary>
        /// Any inserted or updated row counts as success. Success reloads all accesses through
        /// getuseraccess and closes the access form. Failure shows OperationState. The close timer
        /// starts either way.
        /// </summary>
        private void saveuseraccess_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (saveuseraccess.Result.RowsInserted > 0 || saveuseraccess.Result.RowsUpdated > 0)
            {
                getuseraccess = new UserAccess();
                getuseraccess.RequestCompleted += getuseraccess_RequestCompleted;
                getuseraccess.Select(true);
                grdAddAccess.Visibility = Visibility.Collapsed;
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Completed.");
            }
            else
            {
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Failure: " + saveuseraccess.Result.OperationState);
            }
            saveclosetimer.Start();


        }

        /// <summary>
        /// Only an insert counts as success for a new user. The add form is then cleared, and the
        /// user-management menu handler is rerun with null arguments to return to the user list.
        /// </summary>
        private void saveuser_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (saveuser.Result.RowsInserted > 0)
            {
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Completed.");
                grdAddUser.Visibility = Visibility.Collapsed;
                clearAddUser();
                txbNUserManagement_MouseDown(null, null);
            }
            else
            {
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Failure: " + saveuser.Result.OperationState);
            }
            saveclosetimer.Start();
        }

        private void btnCloseEditUser_Click(object sender, RoutedEventArgs e)
        {
            grdEditUser.Visibility = Visibility.Collapsed;
            grdUserManagement.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Reuses the saveuser object filled for editing, so the ID it was loaded with is what Save
        /// updates. The user name box is not copied back, so the saved name stays as loaded. The
        /// validation and level mapping match btnSaveUser_Click, including the five-character
        /// password minimum.
        /// </summary>
        private void btnSaveEditUser_Click(object sender, RoutedEventArgs e)
        {
            saveuser.RequestCompleted += saveedituser_RequestCompleted;
            if (txtUserEditFullname.Text != "" && txtUserEditUsername.Text != "" && pwbUserEditPassword.Password.Length >= 5)
            {
                saveuser.FullName = txtUserEditFullname.Text;
                saveuser.Password = pwbUserEditPassword.Password;
                saveuser.IDnumber = txtUserEditIDNumber.Text;
                setUserEmployer(cboUserEditEmployer, cboUserEditEmployee);
                if (Session.CurrentUser.UserLevel > 3)
                {
                    switch (cboUserEditLevel.SelectedIndex)
                    {
                        case 0:
                            saveuser.UserLevel = 3;
                            break;
                        case 1:
                            saveuser.UserLevel = 2;
                            break;
                        case 2:
                            saveuser.UserLevel = 1;
                            break;
                    }
                }
                else
                {
                    switch (cboUserEditLevel.SelectedIndex)
                    {
                        case 0:
                            saveuser.UserLevel = 2;
                            break;
                        case 1:
                            saveuser.UserLevel = 1;
                            break;
                    }
                }
                saveuser.Save();
                initSaveWindow("Saving User...", false);
            }
        }

        /// <summary>
        /// An edit succeeds only on an updated row. The form is cleared after the menu handler
        /// runs.
        /// </summary>
        private void saveedituser_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (saveuser.Result.RowsUpdated > 0)
            {
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Completed.");
                grdEditUser.Visibility = Visibility.Collapsed;
                txbNUserManagement_MouseDown(null, null);
                clearEditUser();
            }
            else
            {
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Failure: " + saveuser.Result.OperationState);
            }
            saveclosetimer.Start();


        }

        /// <summary>
        /// The grids switch before the dates are read, and SelectedDate.Value throws if any of the
        /// three pickers is empty. The dates are stored as "yyyy-MM-dd" strings and the details as
        /// the plain text of the whole rich text box.
        /// </summary>
        private void btnSuspensionNext_Click(object sender, RoutedEventArgs e)
        {
            grdSuspensionForm.Visibility = Visibility.Collapsed;
            grdDisciplinaryEnquiry.Visibility = Visibility.Visible;
            DateTime dtstart = dtpSuspensionStart.SelectedDate.Value;
            DateTime dtend = dtpSuspensionEnd.SelectedDate.Value;
            DateTime dtreport = dtpSuspensionReport.SelectedDate.Value;
            enquirysuspension.ReportPerson = txtSuspensionReprotTo.Text;
            enquirysuspension.Details = new TextRange(rtbSuspensionDetails.Document.ContentStart, rtbSuspensionDetails.Document.ContentEnd).Text;
            enquirysuspension.StartDate = dtstart.ToString("yyyy-MM-dd");
            enquirysuspension.EndDate = dtend.ToString("yyyy-MM-dd");
            enquirysuspension.ReportDate = dtreport.ToString("yyyy-MM-dd");


            //Save the enquirysuspension to the current session - memory
            ulong EmployeeID = ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID.Value;
            if (Session.CurrentPrecautionarySuspensions == null)
            {
                Session.CurrentPrecautionarySuspensions = new Dictionary<ulong, PrecautionarySuspension>();
            }
            // Only one suspension is kept per employee, so saving again for the same employee
            // replaces the earlier one instead of adding a second.
            if (Session.CurrentPrecautionarySuspensions.ContainsKey(EmployeeID))
            {
                Session.CurrentPrecautionarySuspensions[EmployeeID] = enquirysuspension;
            }
            else
            {
                Session.CurrentPrecautionarySuspensions.Add(EmployeeID, enquirysuspension);
            }
            // The form is cleared after the object is stored. populateSuspensionDetails then reads
            // the stored copy back for the enquiry view.
            clearSuspension();
            populateSuspensionDetails();
        }

        /// <summary>
        /// Shows the document button and a one-line summary only when the current contravention's
        /// employee has a stored suspension. The text reads "From: &lt;start&gt; To: &lt;end&gt;
        /// Report to &lt;person&gt; on &lt;date&gt; Details: &lt;text&gt;".
        /// </summary>
        private void populateSuspensionDetails()
        {
            btnSuspensionDocument.Visibility = Visibility.Collapsed;
            txbSuspensionDetails.Text = "";
            if (Session.CurrentPrecautionarySuspensions != null)
            {
                if (Session.CurrentPrecautionarySuspensions.ContainsKey(ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID.Value))
                {
                    btnSuspensionDocument.Visibility = Visibility.Visible;
                    PrecautionarySuspension selsus = Session.CurrentPrecautionarySuspensions[ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID.Value];
                    txbSuspensionDetails.Text = "From: " + selsus.StartDate + " To: " + selsus.EndDate + " Report to " + selsus.ReportPerson + " on " + selsus.ReportDate +
                        " Details: " + selsus.Details;
                }
            }
        }

        /// <summary>
        /// Reopens the employee's stored suspension for editing, or starts a new one with status
        /// "Created". The new one takes its employer from Session.CurrentEmployees, so the employee
        /// must be there with an EmployerID. A new object is only stored in the session when
        /// btnSuspensionNext_Click runs.
        /// </summary>
        private void btnSuspensionForm_Click(object sender, RoutedEventArgs e)
        {
            grdDisciplinaryEnquiry.Visibility = Visibility.Collapsed;
            grdSuspensionForm.Visibility = Visibility.Visible;
            clearSuspension();
            ulong EmployeeID = ContraventionWizard.ClassifiedContraventions[currentcontravention].EmployeeID.Value;

            if (Session.CurrentPrecautionarySuspensions == null)
            {
                Session.CurrentPrecautionarySuspensions = new Dictionary<ulong, PrecautionarySuspension>();
            }
            if (Session.CurrentPrecautionarySuspensions.ContainsKey(EmployeeID))
            {
                enquirysuspension = Session.CurrentPrecautionarySuspensions[EmployeeID];
            }
            else
            {
                enquirysuspension = new PrecautionarySuspension(null, EmployeeID, Session.CurrentEmployees[EmployeeID].EmployerID.Value, null, "", "", null, "", "", "Created");
            }

            populateSuspension();
        }

        /// <summary>
        /// Any choice after the first item shows the suspension form button.
        /// </summary>
        private void cboSuspend_SelectionChange(object sender, SelectionChangedEventArgs e)
        {
            if (cboSuspend.SelectedIndex > 0)
            {
                btnSuspensionForm.Visibility = Visibility.Visible;
            }
            else
            {
                btnSuspensionForm.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// SelectionChanged can fire while the window is still being built, before these named
        /// fields are assigned, hence the null check. Only items 1 and 2 show the button; every
        /// other index, including -1, hides it.
        /// </summary>
        private void cboSuspend_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboSuspend != null && btnSuspensionForm != null)
            {
                switch (cboSuspend.SelectedIndex)
                {
                    case 1:
                    case 2:
                        btnSuspensionForm.Visibility = Visibility.Visible;
                        break;
                    default:
                        btnSuspensionForm.Visibility = Visibility.Collapsed;
                        break;
                }
            }
        }

        /// <summary>
        /// Opens the new-department form for a position; btnSaveNewDeparment_Click saves a position
        /// while the Positions tab is the selected one.
        /// </summary>
        private void btnCreatePosition_Click(object sender, RoutedEventArgs e)
        {
            grdEmployerManager.Visibility = Visibility.Collapsed;
            grdnewDepartment.Visibility = Visibility.Visible;
            txbNewDepTitle.Text = "New position";
            populateNewDepartment();
        }

        /// <summary>
        /// Uses the same form as a new position, told apart only by its title.
        /// btnSaveNewDeparment_Click chooses by the selected tab.
        /// </summary>
        private void btnCreateDepartment_Click(object sender, RoutedEventArgs e)
        {
            grdEmployerManager.Visibility = Visibility.Collapsed;
            grdnewDepartment.Visibility = Visibility.Visible;
            txbNewDepTitle.Text = "New department";
            populateNewDepartment();
        }

        /// <summary>
        /// Fires both when the manager grid is shown and when it is hidden, and resyncs the create
        /// buttons with the current tab. The handler ignores its arguments, so nulls are fine.
        /// </summary>
        private void grdEmployerManager_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            tbcEmployerManagement_SelectionChanged(null, null);
        }

        private void tbcEmployerManagement_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Exactly one create button stays visible for each of the three tabs. Any other index
            // leaves the buttons unchanged.
            switch (tbcEmployerManagement.SelectedIndex)
            {
                case 0:         //Employees selected
                    btnCreateEmployee.Visibility = Visibility.Visible;
                    btnCreateDepartment.Visibility = Visibility.Collapsed;
                    btnCreatePosition.Visibility = Visibility.Collapsed;
                    break;
                case 1:         //Departments selected
                    btnCreateEmployee.Visibility = Visibility.Collapsed;
                    btnCreateDepartment.Visibility = Visibility.Visible;
                    btnCreatePosition.Visibility = Visibility.Collapsed;
                    break;
                case 2:         //Positions selected
                    btnCreateEmployee.Visibility = Visibility.Collapsed;
                    btnCreateDepartment.Visibility = Visibility.Collapsed;
                    btnCreatePosition.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void btnSaveNewDeparment_Click(object sender, RoutedEventArgs e)
        {
            // Only the Positions tab shows btnCreatePosition, so the form was opened for a position.
            if (tbcEmployerManagement.SelectedIndex == 2)
            {
                saveposition = new Position(null, saveemployer.EmployerID, txtDepnewName.Text);
                saveposition.RequestCompleted += saveposition_RequestCompleted;
                initSaveWindow("Saving Position...", false);
                saveposition.Save();
                return;
            }
            // On any other tab a department is saved for saveemployer, which must already be the
            // employer being managed.
            savedepartment = new Department();
            savedepartment.RequestCompleted += savedepartment_RequestCompleted;
            savedepartment.EmployerID = saveemployer.EmployerID;
            savedepartment.DepartmentName = txtDepnewName.Text;
            initSaveWindow("Saving Department...", false);
            savedepartment.Save();
        }

        /// <summary>
        /// Empties both the name box and the employer label. Both save handlers call this after a
        /// successful insert.
        /// </summary>
        private void clearNewDepartment()
        {
            txtDepnewName.Clear();
            txbNewDepEmployer.Text = "";
        }

        /// <summary>
        /// Fills only the employer label. The name box starts empty for a new entry.
        /// </summary>
        private void populateNewDepartment()
        {
            txtDepnewName.Clear();
            txbNewDepEmployer.Text = saveemployer.TradingName;
        }

        private void clearEditDepartment()
        {
            txtDepeditName.Clear();
            txbeditDepEmployer.Text = "";
        }

        /// <summary>
        /// Needs savedepartment and saveemployer to be set before it runs, because both are read
        /// directly.
        /// </summary>
        private void populateEditDepartment()
        {
            txtDepeditName.Text = savedepartment.DepartmentName;
            txbeditDepEmployer.Text = saveemployer.TradingName;
        }

        private void btnSaveEditDepartment_Click(object sender, RoutedEventArgs e)
        {
            // savedepartment holds the department opened by btnDepartment_Click.
            savedepartment.RequestCompleted -= savedepartment_RequestCompleted;
            // Removing first means exactly one subscription, however many times this is clicked.
            // Removing a handler that was never attached has no effect.
            savedepartment.RequestCompleted += savedepartment_RequestCompleted;
            savedepartment.DepartmentName = txtDepeditName.Text;
            initSaveWindow("Saving Department...", false);
            savedepartment.Save();
        }

        private void btnCloseNewDepartment_Click(object sender, RoutedEventArgs e)
        {
            grdnewDepartment.Visibility = Visibility.Collapsed;
            grdEmployerManager.Visibility = Visibility.Visible;
        }

        private void btnCloseEditDepartment_Click(object sender, RoutedEventArgs e)
        {
            grdEditDepartment.Visibility = Visibility.Collapsed;
            grdEmployerManager.Visibility = Visibility.Visible;
        }

        private void savedepartment_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Success here means an insert from the new form or an update from the edit form. The
            // department list for the same employer is then reloaded.
            if (savedepartment.Result.RowsInserted > 0 || savedepartment.Result.RowsUpdated > 0)
            {
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Completed.");
                grdnewDepartment.Visibility = Visibility.Collapsed;
                grdEditDepartment.Visibility = Visibility.Collapsed;
                grdEmployerManager.Visibility = Visibility.Visible;
                clearNewDepartment();
                // Departments are reloaded for the same employer after both inserts and edits.
                // Their display is handled by getdepartment_RequestCompleted.
                getdepartment = new Department(null, saveemployer.EmployerID);
                getdepartment.RequestCompleted += getdepartment_RequestCompleted;
                getdepartment.Select();
            }
            else
            {
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Failure: " + savedepartment.Result.OperationState);
            }
            // The close timer starts on both success and failure, so the save window closes after
            // showing either message.
            saveclosetimer.Start();


        }

        private void saveposition_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // As for a new department: on an insert the form closes and the positions reload.
            if (saveposition.Result.RowsInserted > 0)
            {
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Completed.");
                grdnewDepartment.Visibility = Visibility.Collapsed;
                grdEmployerManager.Visibility = Visibility.Visible;
                clearNewDepartment();
                // A fresh Position request reloads the list for the same employer. The close timer
                // below then starts whatever the outcome.
                getposition = new Position(null, saveemployer.EmployerID);
                getposition.RequestCompleted += getposition_RequestCompleted;
                getposition.Select();
            }
            else
            {
                this.txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(this.changeSaveWindowDescription), "Failure: " + saveposition.Result.OperationState);
            }
            saveclosetimer.Start();
        }

    }
}
