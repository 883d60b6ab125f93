/*
 * Handles the notification inbox buttons and the user and access management screens of the main
 * window. Buttons carry record IDs in their Name after a fixed prefix, and each handler strips
 * that prefix to find the matching message, user, access entry or employer. Opening user
 * management starts a user fetch. When the access fetch completes, UserAccessDictionary is
 * rebuilt, grouped by user, and a second fetch for the current user's own access is started. The
 * user click handlers read UserAccessDictionary and getemployer.Employers, so both must be filled
 * before users are clicked. PopulateAccess builds one row per employer with paired write and read
 * checkboxes, and two handlers keep each pair consistent.
 */
using System.Windows.Media.Animation;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using mitedex;
using System.Windows.Resources;
using System.Net;
using System.Windows;
using System.Windows.Documents;
using System.Text;
using System.Linq;
using VelmeRen;
using PdfSharpCore.Pdf;
using System.Windows.Input;
using System.Windows.Media;
namespace VelmeRen
{
/// <summary>
/// Interaction logic for Main.xaml
/// </summary>
    public partial class Main : Window
    {  

        /// <summary>
        /// Opens a notification in the reading pane. The clicked button is removed first. The
        /// message whose NotificationID text equals the button name minus "btnNot_" is then shown,
        /// so "btnNot_42" matches ID 42. The loop has no break, so every message with that ID goes
        /// through the same steps.
        /// </summary>
        private void B1_MouseDoubleClick(object sender, RoutedEventArgs e)
        {
            
            Button b = sender as Button;

            stpNotifications1.Children.Remove(b);
            foreach(Message m in NotificationManager.InboxMessages)
            {
                if((m.NotificationID).ToString() == b.Name.Replace("btnNot_","") )
                {
                    menuslideout.From = stpNotifications.Width;
                    // Collapses the notification panel by animating its width with the
                    // notislideout animation.
                    stpNotifications.BeginAnimation(StackPanel.WidthProperty, notislideout);
                    Deselect();
                    showhide();
                    txbNInbox.Background = new SolidColorBrush(Color.FromArgb(255, 147, 144, 144));
                    clickads = false;
                    grdReadSender.Text = m.From;
                    grdReadSubject.Text = m.Subject;
                    grdReadSentDateTime.Text = m.SentTime;
                    grdReadMessageContent.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    grdReadMessageContent.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    FlowDocument fd = new FlowDocument();

                    // Puts the message text into a single Run inside one Paragraph, so it is shown
                    // as plain text with no markup.
                    fd.Blocks.Add(new Paragraph(new Run(m.Content)));
                    grdReadMessageContent.Document = fd;
                    grdRead.Visibility = Visibility.Visible;
                    stpNotificationOption.Visibility = Visibility.Visible;
                    txbNotification.Style =(Style)FindResource("NotificationExpanderRight");
                    // Marks the message read. The handler is removed before it is added so it
                    // stays attached once; without the removal, each opened message would add
                    // another handler and start another mailbox refetch per update.
                    NotificationManager.MarkMessageAs(m, MessageStatus.Read);
                    NotificationManager.UpdateComplete -= new RequestCompleteDelegate(NotificationManager_UpdateComplete);
                    NotificationManager.UpdateComplete += new RequestCompleteDelegate(NotificationManager_UpdateComplete);
                    CurrentMessage = m;
                }
            }

        }
        /// <summary>
        /// Dismisses a notification on a single click. It removes the button and marks every
        /// matching message read without opening the reading pane. Matching uses the same "btnNot_"
        /// prefix rule as the double-click handler.
        /// </summary>
        private void B1_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            stpNotifications1.Children.Remove(b);
            foreach (Message m in NotificationManager.InboxMessages)
            {
                if ((m.NotificationID).ToString() == b.Name.Replace("btnNot_", ""))
                {
                    NotificationManager.MarkMessageAs(m, MessageStatus.Read);
                    // Remove-then-add keeps exactly one subscription however many notifications
                    // are dismissed.
                    NotificationManager.UpdateComplete -= new RequestCompleteDelegate(NotificationManager_UpdateComplete);
                    NotificationManager.UpdateComplete += new RequestCompleteDelegate(NotificationManager_UpdateComplete);
                }
            }

        }

        /// <summary>
        /// After each status update the boxes are fetched again, so InboxMessages and
        /// SentboxMessages reflect the server's state.
        /// </summary>
        private void NotificationManager_UpdateComplete(object sender, NotificationEventArgs e)
        {
            NotificationManager.getMailNow(MailBox.All);
        }
        private void txtEmployerSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            

            // Reuses the employer-fetch completion handler with null event args, so that handler
            // runs on every keystroke and must accept a null argument.
            getemployercompleted(this, null);
        }

        private void txbTo_MouseEnter(object sender, MouseEventArgs e)
        {

            // Shows a black border while the pointer is over the recipient box; the leave handler
            // makes it transparent again.
            txbTo.BorderBrush = Brushes.Black;
        }

        private void txbTo_MouseLeave(object sender, MouseEventArgs e)
        {

            txbTo.BorderBrush = Brushes.Transparent;
        }

        

        private void cboSearchType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {  
            

            // Rebuilds the employee list whenever the search type changes.
            PopulateEmployeeList();
        }

        private void stpOffenderList_Drop(object sender, DragEventArgs e)
        {
            
        }

        private void btnInvestingFormNext_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void gridBack_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts the advert presentation as soon as the background grid has loaded.
            AdvertManager.StartPresentation(30);
        }

        /// <summary>
        /// Rebuilds the user list from getuser.Users and leaves out the signed-in user. Each button
        /// is named "btn_userview_" plus the UserID. That prefix is 13 characters long, and both
        /// user button handlers rely on that length to recover the ID.
        /// </summary>
        private void PopulateUserList()
        {
            stpUsers.Children.Clear();
            foreach(User u in getuser.Users)
            {
                if (u.UserID != Session.CurrentUser.UserID)
                {
                    Button b = new Button();
                    b.Style = listbuttonstyle;
                    string type = "";
                    // Level 1 and any unlisted level show as "User". The shorter label gets two
                    // tabs so the names line up after the level text.
                    switch (u.UserLevel)
                    {
                        case 1:
                        default:
                            type = "User \t\t";
                            break;
                        case 2:
                            type = "Administrator \t";
                            break;
                        case 3: type = "Consultant \t";
                            break; 
                        case 4: type = "Super User \t";
                            break;
                    }
                    b.Content = type + u.FullName + " - " + u.UserName;
                    b.Name = "btn_userview_" + u.UserID;
                    b.Click += new RoutedEventHandler(usereditbutton_Click);
                    b.MouseDoubleClick += new MouseButtonEventHandler(usereditbutton_MouseDoubleClick);
                    stpUsers.Children.Add(b);
                }
            }
        }
        /// <summary>
        /// Only empties the access-level panel.
        /// </summary>
        private void populateUserAccessList()
        {
            stpAccessLevels.Children.Clear();
        }

        /// <summary>
        /// Opens the edit screen for a user. Every character after the first 13 is copied, which
        /// removes "btn_userview_", so "btn_userview_57" gives "57" and then 57. The matching user
        /// is kept in saveuser before populateEditUser runs. The suffix must be numeric or
        /// Convert.ToUInt64 throws.
        /// </summary>
        private void usereditbutton_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Button b = (Button)sender;
            StringBuilder num = new StringBuilder();
            for (int i = 13; i < b.Name.Length; i++)
            {
                num.Append(b.Name[i]);
            }
            foreach (User u in getuser.Users)
            {
                // The ID text is converted again on each pass, and the loop stops at the first
                // match.
                if (u.UserID == Convert.ToUInt64(num.ToString()))
                {
                    saveuser = u;
                    populateEditUser();
                    grdUserManagement.Visibility = Visibility.Hidden;
                    grdEditUser.Visibility = Visibility.Visible;
                    break;
                }
            }

        }
        /// <summary>
        /// Resets every Button child of the panel to the normal list style and ignores other
        /// children. The click handler uses this to clear the highlight before marking a new
        /// selection.
        /// </summary>
        private void unsetSelected(StackPanel StackPanel)
        {
            foreach (Object o in StackPanel.Children)
            {
                if (o is Button)
                {
                    Button b = (Button)o;
                    b.Style = listbuttonstyle;
                }

            }
        }
        /// <summary>
        /// Selects a user. It highlights the button, parses the ID with the same 13-character
        /// prefix rule and lists that user's employer access entries. Users with no entry in
        /// UserAccessDictionary get an empty panel. Entries whose employer is not in
        /// getemployer.Employers are skipped.
        /// </summary>
        private void usereditbutton_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;

            unsetSelected(stpUsers);
            b.Style = listbuttonselected;

            StringBuilder num = new StringBuilder();
            for (int i = 13; i < b.Name.Length; i++)
            {
                num.Append(b.Name[i]);
            }
            UInt64 id = Convert.ToUInt64(num.ToString());
            // Writes the selected user ID into the add-access button's name so a later handler can
            // read it back from the name.
            btnAddAccess.Name = "btnAddAccess_" + id;
            stpAccessLevels.Children.Clear();
            if (UserAccessDictionary.ContainsKey(id))
            {
                foreach (UserAccess ua in UserAccessDictionary[id])
                {
                    // EmployerID is nullable and .Value throws if an entry has no employer.
                    ulong empid = ua.EmployerID.Value;
                    if (getemployer.Employers.ContainsKey(empid))
                    {
                        Button empbutton = new Button();
                        empbutton.Style = listbuttonstyle;
                        empbutton.Content = getemployer.Employers[empid].TradingName + " - " + ua.AccessLevel;
                        // Access buttons carry AccessID, not the user or employer, and
                        // usereditbutton_Click2 searches by that ID.
                        empbutton.Name = "btn_useraccess_" + ua.AccessID;
                        empbutton.Click += new RoutedEventHandler(usereditbutton_Click2);
                        stpAccessLevels.Children.Add(empbutton);
                    }
                }
            }

        }
        /// <summary>
        /// Opens the add-access grid for one access entry. It strips "btn_useraccess_" to get the
        /// AccessID and searches every user's list for entries with that ID. The employer and user
        /// IDs go into two parallel lists, one element per match, and both lists go to
        /// PopulateAccess. The ID text is parsed with Int32.Parse, so it must fit the int range.
        /// </summary>
        private void usereditbutton_Click2(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;
            string id = b.Name.Replace("btn_useraccess_", "");
            grdAddAccess.Visibility = Visibility.Visible;
            grdUserManagement.Visibility = Visibility.Hidden;
            List<ulong> employers = new List<ulong>();
            List<ulong> users = new List<ulong>();
            foreach (KeyValuePair<ulong, List<UserAccess>> pair in UserAccessDictionary)
            {
                // Converting the key through its string form gives the same key, so the inner loop
                // walks the current pair's list.
                ulong uid = Convert.ToUInt64(pair.Key.ToString());
                foreach (UserAccess ua in UserAccessDictionary[uid])
                {
                    if (ua.AccessID == (ulong)Int32.Parse(id))
                    {
                        ulong empid = ua.EmployerID.Value;
                        employers.Add(empid);
                        ulong userid = Convert.ToUInt64(ua.UserID);
                        users.Add(userid);
                    }
                }
            }
            PopulateAccess(users, employers);

        }

        /// <summary>
        /// Fills the add-access grid. The first loop adds one button per user. It labels the button
        /// with the user's name if the user is found in getuser.Users and with the raw ID
        /// otherwise. seluser ends as the last ID that was found, or stays 0. The second loop adds
        /// a row for each known employer. Its checkboxes are set from seluser's access entries and
        /// from the current user's own entries.
        /// </summary>
        private void PopulateAccess(List<ulong> Users, List<ulong> Employers)
        {
            stpAddAccessUsers.Children.Clear();
            stpAddAccessEmployers.Children.Clear();
            ulong seluser = 0;
            for (int i = 0; i < Users.Count; i++)
            {
                Button ue = new Button();
                ue.Style = listbuttonstyle;

                foreach (User u in getuser.Users)
                {
                    if (u.UserID == Users[i])
                    {
                        ue.Content = u.FullName + " - " + u.UserName;
                        seluser = Users[i];
                        break;
                    }
                    // Runs on each non-matching pass, so the raw ID remains as the label unless a
                    // later user matches and the loop breaks.
                    ue.Content = Users[i].ToString();
                }
                ue.Name = "btn_accessuser_" + Users[i];
                stpAddAccessUsers.Children.Add(ue);
            }
            Dictionary<ulong, ulong> included = new Dictionary<ulong, ulong>();
            for (int i = 0; i < Employers.Count; i++)
            {
                if (getemployer.Employers.ContainsKey(Employers[i]))
                {
                    Button ee = new Button();
                    ee.Style = listbuttonstyle;
                    ee.Content = getemployer.Employers[Employers[i]].TradingName;
                    // Each row is a Grid holding the employer button on the left and two
                    // right-aligned checkboxes. chk1 (write) sits 10 from the right edge and chk2
                    // (read) sits 60 from it.
                    Grid g = new Grid();
                    CheckBox chk1 = new CheckBox();
                    CheckBox chk2 = new CheckBox();
                    chk1.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    chk2.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    ee.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    chk1.Margin = new System.Windows.Thickness(0, 0, 10, 0);
                    // Handlers are attached before IsChecked is set below. They search
                    // stpAddAccessEmployers, which does not yet hold this row, so both boxes are
                    // set explicitly.
                    chk1.Checked += new RoutedEventHandler(chk1_Checked);
                    chk2.Margin = new System.Windows.Thickness(0, 0, 60, 0);
                    chk2.Unchecked += new RoutedEventHandler(chk2_Unchecked);
                    ee.Margin = new System.Windows.Thickness(10, 0, 0, 0);
                    // 0 = nothing ; 1 = read ; 2 = write
                    if (UserAccessDictionary.Count > 0)
                    {
                        // Rows are added here whenever seluser has entries. In the branches below,
                        // a row is added only if the current user's own dictionary is non-empty
                        // and seluser's level is below 3. seluser must be a key of
                        // getuser.UserDictionary, or the lookup throws.
                        if (UserAccessDictionary.ContainsKey(seluser))
                        {
                            // Only users below level 3 get their saved entries shown. Level 2
                            // checks both boxes, level 1 checks only read and level 0 checks
                            // neither.
                            if (getuser.UserDictionary[seluser].UserLevel < 3)
                            {
                                foreach (UserAccess u in UserAccessDictionary[seluser])
                                {
                                    if (u.EmployerID == Employers[i])
                                    {
                                        int access = (int)u.AccessLevel;
                                        // Records employers already set from seluser's entries so
                                        // the loop over the current user's own access skips them.
                                        if (!included.ContainsKey(u.EmployerID.Value))
                                            included.Add(u.EmployerID.Value, 0);
                                        switch (access)
                                        {
                                            case 0:
                                                chk1.IsChecked = false;
                                                chk2.IsChecked = false;
                                                break;
                                            case 1:
                                                chk1.IsChecked = false;
                                                chk2.IsChecked = true;
                                                break;
                                            case 2:
                                                chk1.IsChecked = true;
                                                chk2.IsChecked = true;
                                                break;
                                        }

                                    }
                                }
                            }
                            // For employers the current user can access that seluser has no entry
                            // for, access is 0, which leaves both boxes unchecked. The current
                            // user's ID must be a key of UserAccessDictionarySelf.
                            foreach (UserAccess ua in UserAccessDictionarySelf[Session.CurrentUser.UserID.Value])
                            {
                                if (!included.ContainsKey(ua.EmployerID.Value))
                                {
                                    if (ua.EmployerID == Employers[i])
                                    {
                                        int access = 0;
                                        switch (access)
                                        {
                                            case 0:
                                                chk1.IsChecked = false;
                                                chk2.IsChecked = false;
                                                break;
                                            case 1:
                                                chk1.IsChecked = false;
                                                chk2.IsChecked = true;
                                                break;
                                            case 2:
                                                chk1.IsChecked = true;
                                                chk2.IsChecked = true;
                                                break;
                                        }
                                    }
                                }
                            }
                            // Every name in a row ends with the same employer ID. The checkbox
                            // handlers rely on this to find a row and its sibling box by swapping
                            // prefixes.
                            ee.Name = "btn_accessemployer_" + Employers[i];
                            chk1.Name = "chk_write_" + Employers[i];
                            chk2.Name = "chk_read_" + Employers[i];
                            g.Name = "grd_contain_" + Employers[i];
                            g.Children.Add(ee);
                            g.Children.Add(chk1);
                            g.Children.Add(chk2);
                            stpAddAccessEmployers.Children.Add(g);
                        }
                        else
                        {
                            // seluser has no access entries here, so only the current user's
                            // employers are listed, all unchecked.
                            if (UserAccessDictionarySelf.Count > 0)
                            {
                                if (getuser.UserDictionary[seluser].UserLevel < 3)
                                {
                                    foreach (UserAccess ua in UserAccessDictionarySelf[Session.CurrentUser.UserID.Value])
                                    {
                                        if (ua.EmployerID == Employers[i])
                                        {
                                            int access = 0;
                                            switch (access)
                                            {
                                                case 0:
                                                    chk1.IsChecked = false;
                                                    chk2.IsChecked = false;
                                                    break;
                                                case 1:
                                                    chk1.IsChecked = false;
                                                    chk2.IsChecked = true;
                                                    break;
                                                case 2:
                                                    chk1.IsChecked = true;
                                                    chk2.IsChecked = true;
                                                    break;
                                            }
                                        }
                                    }
                                    ee.Name = "btn_accessemployer_" + Employers[i];
                                    chk1.Name = "chk_write_" + Employers[i];
                                    chk2.Name = "chk_read_" + Employers[i];
                                    g.Name = "grd_contain_" + Employers[i];
                                    g.Children.Add(ee);
                                    g.Children.Add(chk1);
                                    g.Children.Add(chk2);
                                    stpAddAccessEmployers.Children.Add(g);
                                }
                            }
                        }
                    }
                    else
                    {

                        // No access entries are loaded at all; rows are built the same way as in
                        // the branch above.
                        if (UserAccessDictionarySelf.Count > 0)
                        {
                            if (getuser.UserDictionary[seluser].UserLevel < 3)
                            {
                                foreach (UserAccess ua in UserAccessDictionarySelf[Session.CurrentUser.UserID.Value])
                                {
                                    if (ua.EmployerID == Employers[i])
                                    {
                                        int access = 0;
                                        switch (access)
                                        {
                                            case 0:
                                                chk1.IsChecked = false;
                                                chk2.IsChecked = false;
                                                break;
                                            case 1:
                                                chk1.IsChecked = false;
                                                chk2.IsChecked = true;
                                                break;
                                            case 2:
                                                chk1.IsChecked = true;
                                                chk2.IsChecked = true;
                                                break;
                                        }
                                    }
                                }
                                ee.Name = "btn_accessemployer_" + Employers[i];
                                chk1.Name = "chk_write_" + Employers[i];
                                chk2.Name = "chk_read_" + Employers[i];
                                g.Name = "grd_contain_" + Employers[i];
                                g.Children.Add(ee);
                                g.Children.Add(chk1);
                                g.Children.Add(chk2);
                                stpAddAccessEmployers.Children.Add(g);
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Unchecking read also unchecks write in the same row, so write is never left on without
        /// read. For "chk_read_12" it looks for grid "grd_contain_12" and the box "chk_write_12".
        /// </summary>
        void chk2_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox k = sender as CheckBox;
            string fk = k.Name.Replace("read", "write");
            string keyk = k.Name.Replace("chk_read_", "grd_contain_");
            foreach (Object o in stpAddAccessEmployers.Children)
            {
                if (o is Grid)
                {
                    Grid g = (Grid)o;
                    if (g.Name == keyk)
                    {
                        foreach (Object oo in g.Children)
                        {
                            if (oo is CheckBox)
                            {
                                CheckBox c1 = oo as CheckBox;
                                if (c1.Name == fk)
                                {
                                    c1.IsChecked = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checking write also checks read in the same row, the mirror of chk2_Unchecked.
        /// "chk_write_12" maps to "chk_read_12" inside "grd_contain_12". Together the two handlers
        /// keep write as a superset of read.
        /// </summary>
        void chk1_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox k = sender as CheckBox;

            string fk = k.Name.Replace("write", "read");
            string keyk = k.Name.Replace("chk_write_", "grd_contain_");

            foreach (Object o in stpAddAccessEmployers.Children)
            {
                if (o is Grid)
                {
                    Grid g = (Grid)o;
                    if (g.Name == keyk)
                    {
                        foreach (Object oo in g.Children)
                        {
                            if (oo is CheckBox)
                            {
                                CheckBox c1 = oo as CheckBox;
                                if (c1.Name == fk)
                                {
                                    c1.IsChecked = true;
                                }
                            }
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Opens user management. It clears the current selection and creates a user request for
        /// the signed-in user's ID. The completion handler is attached before Select starts the
        /// request, so the result is not missed. The grid is shown at once, before the request
        /// returns.
        /// </summary>
        private void txbNUserManagement_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Deselect();
            showhide();
            getuser = new User(null, null, null, Session.CurrentUser.UserID);
            getuser.RequestCompleted += new UploadStringCompletedEventHandler(getuser_RequestCompleted);
            getuser.Select();
            txbNUserManagement.Background = new SolidColorBrush(Color.FromArgb(255, 147, 144, 144));
            grdUserManagement.Visibility = Visibility.Visible;

        }

        private void grdUserManagement_visibilitychanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Clears the access list on every visibility change, so entries from a previously
            // selected user are not shown again.
            stpAccessLevels.Children.Clear();
        }

        /// <summary>
        /// Rebuilds UserAccessDictionary from scratch, grouping entries by UserID. For example,
        /// (user 5, A), (user 5, B) and (user 7, C) become 5: [A, B] and 7: [C]. A null UserID
        /// makes .Value throw.
        /// </summary>
        private void getuseraccess_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            UserAccessDictionary = new Dictionary<ulong, List<UserAccess>>();
            foreach (UserAccess ua in getuseraccess.UserAccesses)
            {
                ulong uid = ua.UserID.Value;
                if (UserAccessDictionary.ContainsKey(uid))
                {
                    UserAccessDictionary[uid].Add(ua);
                }
                else
                {
                    List<UserAccess> l = new List<UserAccess>();
                    l.Add(ua);
                    UserAccessDictionary.Add(uid, l);
                }

            }

            // The current user's own access is fetched only after this fetch completes. Its result
            // is handled by getuseraccess_RequestCompleted2.
            getuseraccessself = new UserAccess();
            getuseraccessself.RequestCompleted += new UploadStringCompletedEventHandler(getuseraccess_RequestCompleted2);
            getuseraccessself.Select(false);
        }



    }
}
