/*
 * Runs the main window's messaging, notification lists, report output and the contravention
 * wizard's choice of offenders and offence. Inbox and sent grids index straight into
 * NotificationManager's message lists. The inbox message opened last becomes CurrentMessage for
 * replies, and recipients collect in NotificationManager.Recipients until a send. Each report
 * accept handler starts a query object, waits for its RequestComplete, then returns to the UI
 * thread to write a PDF through createReport. The wizard lists employees as DragButtons, takes the
 * ones dragged into the offender list plus one chosen offence, and hands one Contravention for
 * each offender to ContraventionWizard.ClassifyContraventions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using mitedex;

namespace VelmeRen
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : Window
    {
        /// <summary>
        /// Opens the double-clicked inbox message in the read panel and keeps it as CurrentMessage,
        /// which btnReply_Click, btnReplySend_Click and btnMarkRecievedmsgRead_Click rely on.
        /// </summary>
        private void grdvInbox_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // SelectedIndex is -1 when no row is selected, so a double-click on empty grid space
            // does nothing.
            if (this.grdvInbox.SelectedIndex > -1)
            {
                // The grid row index is used directly as the index into InboxMessages, so the grid
                // rows must stay in the same order as that list.
                Message m = NotificationManager.InboxMessages[this.grdvInbox.SelectedIndex];

                grdReadSender.Text = m.From;
                grdReadSubject.Text = m.Subject;
                grdReadSentDateTime.Text = m.SentTime;
                // The message body is shown as plain text: one FlowDocument holding a single
                // Paragraph with one Run, aligned to the top-left of the box.
                grdReadMessageContent.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                grdReadMessageContent.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                FlowDocument doc = new FlowDocument();
                doc.Blocks.Add(new Paragraph(new Run(m.Content)));
                grdReadMessageContent.Document = doc;

                // Hiding the inbox grid while showing the read grid swaps one panel for the other
                // in the same space.
                grdInbox.Visibility = System.Windows.Visibility.Hidden;
                grdRead.Visibility = System.Windows.Visibility.Visible;

                //mark message as read
                NotificationManager.MarkMessageAs(m, MessageStatus.Read);

                //set current message
                CurrentMessage = m;
                Console.WriteLine(CurrentMessage.From);
            }
        }

        /// <summary>
        /// Shows the double-clicked sent message read-only; unlike the inbox view it neither marks
        /// the message nor sets CurrentMessage.
        /// </summary>
        private void grdvSentbox_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.grdvSentbox.SelectedIndex > -1)
            {
                // As in the inbox, the grid's row index is the index into SentboxMessages.
                Message m = NotificationManager.SentboxMessages[grdvSentbox.SelectedIndex];

                // The recipients box is filled from the message's From value.
                grdSentRecievers.Text = m.From;
                grdSentSubject.Text = m.Subject;
                grdSentSentDateTime.Text = m.SentTime;
                grdSentMessageContent.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                grdSentMessageContent.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                FlowDocument doc = new FlowDocument();
                doc.Blocks.Add(new Paragraph(new Run(m.Content)));
                grdSentMessageContent.Document = doc;

                grdSentMain.Visibility = System.Windows.Visibility.Hidden;
                grdSentView.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Each notification menu handler below follows the same order: it starts the notislideout
        /// animation on the notification strip, then calls Deselect and showhide, and only after
        /// that sets its own panel's visibility and data, so its settings are the last ones
        /// applied.
        /// </summary>
        private void txbNSent_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Width is read at click time so the animation starts from the strip's current width
            // rather than a fixed value.
            menuslideout.From = stpNotifications.Width;
            stpNotifications.BeginAnimation(FrameworkElement.WidthProperty, notislideout);

            Deselect();
            showhide();
            // The Sent menu item is highlighted with a fully opaque grey brush.
            txbNSent.Background = new SolidColorBrush(Color.FromArgb(255, 147, 144, 144));
            grdSentMain.Visibility = System.Windows.Visibility.Visible;
            clickads = false;
        }

        /// <summary>
        /// Opens the contraventions panel and fills it with one line for each contravention, for
        /// example "[date] status: details".
        /// </summary>
        private void txbNContravention_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            menuslideout.From = stpNotifications.Width;
            stpNotifications.BeginAnimation(FrameworkElement.WidthProperty, notislideout);

            Deselect();
            showhide();
            grdContraventions.Visibility = System.Windows.Visibility.Visible;
            populateNotificationList(stpNContraventions, NotificationManager.Contraventions.Select(c => "[" + c.ContraventionDate + "] " + c.ContraventionStatus + ": " + c.Details));
            clickads = false;
        }

        /// <summary>
        /// Opens the enquiries panel; each line reads "[date time] status: place" for one enquiry.
        /// </summary>
        private void txbNEnquiries_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            menuslideout.From = stpNotifications.Width;
            stpNotifications.BeginAnimation(FrameworkElement.WidthProperty, notislideout);

            Deselect();
            showhide();
            grdEnquiries.Visibility = System.Windows.Visibility.Visible;
            populateNotificationList(stpNEnquiries, NotificationManager.Enquiries.Select(q => "[" + q.EnquiryDate + " " + q.EnquiryTime + "] " + q.EnquiryStatus + ": " + q.Place));
            clickads = false;
        }

        /// <summary>
        /// Opens the system panel; each entry puts "[start date] Information: subject" on its first
        /// line and the message content after a line break.
        /// </summary>
        private void txbNSystem_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            menuslideout.From = stpNotifications.Width;
            stpNotifications.BeginAnimation(FrameworkElement.WidthProperty, notislideout);

            Deselect();
            showhide();
            grdSystem.Visibility = System.Windows.Visibility.Visible;
            populateNotificationList(stpNSystem, NotificationManager.SystemMessages.Select(m => "[" + m.StartDate + "] Information: " + m.Subject + "\n" + m.MessageContent));
            clickads = false;
        }

        /// <summary>
        /// Shared by the three notification handlers above: the caller supplies the target
        /// StackPanel and the lines already formatted.
        /// </summary>
        private void populateNotificationList(StackPanel Panel, IEnumerable<string> Lines)
        {
            // The panel is refilled with one line for each notification gathered.
            Panel.Children.Clear();
            foreach (string line in Lines)
            {
                // Wrapping lets a long line, or the two-line system entries, grow downward instead
                // of being clipped.
                Panel.Children.Add(new TextBlock() { Text = line, TextWrapping = TextWrapping.Wrap });
            }
        }
        /// <summary>
        /// Opens a blank compose panel; recipients are added through the address book and sent with
        /// btnSendMessage_Click.
        /// </summary>
        private void btnNewMessage_Click(object sender, RoutedEventArgs e)
        {
            showhide();
            Deselect();
            grdMessage.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Cancelling a message returns to the inbox by calling the inbox menu handler directly,
        /// with null event arguments.
        /// </summary>
        private void CancelMessage_Click(object sender, RoutedEventArgs e)
        {
              txbNInbox_MouseDown(this, null);
        }

        /// <summary>
        /// Cancelling the draft choice starts a new message, by the same steps as
        /// btnNewMessage_Click.
        /// </summary>
        private void btnSelectDraftCancel_Click(object sender, RoutedEventArgs e)
        {//start a new message
                showhide();
                Deselect();
                grdMessage.Visibility = System.Windows.Visibility.Visible;
        }

        private void btnRecievedmgsCancel_Click(object sender, RoutedEventArgs e)
        {
            //inbox
                txbNInbox_MouseDown(this, null);
        }



        /// <summary>
        /// Only opens the delete confirmation panel; the deletion itself happens in
        /// btnDeleteRecieved_Click.
        /// </summary>
        private void btnDeleteInbox_Click(object sender, RoutedEventArgs e)
        {
            showhide();
            Deselect();
            grdDeleteRecieved.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Builds the reply panel from CurrentMessage, so an inbox message must have been opened
        /// first; before that CurrentMessage is not set.
        /// </summary>
        private void btnReply_Click(object sender, RoutedEventArgs e)
        {
            //reply to message
                showhide();
                Deselect();
                // The boxes hold labelled text; btnReplySend_Click sends txtReplySubject.Text as
                // it stands, so the subject sent begins with "Subject RE: ".
                this.txtReplyName.Text = "Name of sender " + CurrentMessage.From;
                this.txtReplySubject.Text = "Subject RE: " + CurrentMessage.Subject;
                this.txtReplyDate.Text="Date " + DateTime.Now.ToShortDateString();
                
                // The reply box is emptied each time and the original text shown as history
                // beneath it.
                this.txtReply.Text="";
                this.txtReplyHistory.Text = CurrentMessage.Content;

                this.txtReply.Background = Brushes.Transparent;

                grdReply.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Cancelling a reply goes back to the read panel, where CurrentMessage is still shown.
        /// </summary>
        private void btnReplyCancel_Click(object sender, RoutedEventArgs e)
        {//cancel reply
                showhide();
                Deselect();
                grdRead.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Sends the reply to the sender of CurrentMessage by rebuilding the recipient list from
        /// scratch.
        /// </summary>
        private void btnReplySend_Click(object sender, RoutedEventArgs e)
        {//send 
            // Clearing first drops any recipients left over from an earlier compose.
            NotificationManager.Recipients.Clear();

            // Each inbox notification whose NotificationID equals CurrentMessage's adds its UserID
            // as a recipient, with the flag true; if none match, the mail is still handed to
            // SaveAndSendMail with no recipients.
            foreach (Notification n in NotificationManager.Inbox)
            {
                if (
                    n.NotificationID==CurrentMessage.NotificationID
                    )
                {   NotificationManager.AddToRecipients((ulong)n.UserID, true); Console.WriteLine(CurrentMessage.From);
                    Console.WriteLine((ulong)n.UserID);
                }
            }
            // The new notification carries the current user's ID, the subject and the reply text;
            // after it is handed over, the view returns to the inbox.
            NotificationManager.SaveAndSendMail(new Notification(null, Session.CurrentUser.UserID, this.txtReplySubject.Text, 'N', this.txtReply.Text));
            txbNInbox_MouseDown(this, null);
        }

        /// <summary>
        /// With no row selected it only returns to the inbox.
        /// </summary>
        private void btnDeleteRecieved_Click(object sender, RoutedEventArgs e)
        {
            // The message selected in the inbox is marked deleted; the boxes reload once it is saved.
            if (this.grdvInbox.SelectedIndex > -1)
            {
                NotificationManager.MarkMessageAs(NotificationManager.InboxMessages[this.grdvInbox.SelectedIndex], MessageStatus.Deleted);
                // Removing the handler before adding it keeps it subscribed exactly once, however
                // many times deletes or marks are clicked; the same pair appears in the mark-read
                // and sent-delete handlers.
                NotificationManager.UpdateComplete -= new RequestCompleteDelegate(NotificationManager_UpdateComplete);
                NotificationManager.UpdateComplete += new RequestCompleteDelegate(NotificationManager_UpdateComplete);
            }
            txbNInbox_MouseDown(this, null);
        }
        private void btnFoward_Click(object sender, RoutedEventArgs e)
        {
            // Fills the compose panel with the selected inbox message.
            showhide();
            Deselect();
            // The selected message goes into the compose panel, where its recipients are picked
            // and btnSendMessage_Click sends it.
            if (this.grdvInbox.SelectedIndex > -1)
            {
                // With no selection the compose panel opens with whatever subject and content it
                // already held.
                Message m = NotificationManager.InboxMessages[this.grdvInbox.SelectedIndex];
                // The subject gets an "FW: " prefix and the body is copied as one plain paragraph.
                this.txtNewMessageSubject.Text = "FW: " + m.Subject;
                this.rtbxNewMessageContent.Document = new FlowDocument(new Paragraph(new Run(m.Content)));
            }
            grdMessage.Visibility = System.Windows.Visibility.Visible;
        }

        private void btnCancelFoward_Click(object sender, RoutedEventArgs e)
        {//cancel forward
            // Cancelling a forward returns to the inbox.
            txbNInbox_MouseDown(this, null);
        }

        /// <summary>
        /// Cancelling a sent-message delete goes back to the sent list.
        /// </summary>
        private void btnCancelDeleteSent_Click(object sender, RoutedEventArgs e)
        {//cancel deletion of sent messages
                showhide();
                Deselect();
                grdSentMain.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Sends the composed message to everyone now in NotificationManager.Recipients.
        /// </summary>
        private void btnSendMessage_Click(object sender, RoutedEventArgs e)
        {//send a new message
            // At least one recipient is required; otherwise only an information box appears.
            if (NotificationManager.Recipients.Count > 0)
            {
                // The rich text box's whole content, from ContentStart to ContentEnd, is flattened
                // to plain text for the message body.
                NotificationManager.SaveAndSendMail(new Notification(null, Session.CurrentUser.UserID,
                this.txtNewMessageSubject.Text, 'N', new TextRange(this.rtbxNewMessageContent.Document.ContentStart, this.rtbxNewMessageContent.Document.ContentEnd).Text));

                // After sending, menuright decides the strip's state: true shows the options and
                // animates with menuslideout under the right-hand expander style; false collapses
                // the options and animates with notislidein under the left-hand style.
                if (menuright)
                {
                    stpNotificationOption.Visibility = Visibility.Visible;
                    menuslideout.From = stpNotifications.Width;
                    stpNotifications.BeginAnimation(FrameworkElement.WidthProperty, menuslideout);
                    txbNotification.Style = (Style)this.FindResource("NotificationExpanderRight");
                }
                else
                {
                    stpNotificationOption.Visibility = Visibility.Collapsed;
                    notislidein.From = stpNotifications.Width;
                    stpNotifications.BeginAnimation(FrameworkElement.WidthProperty, notislidein);
                    txbNotification.Style = (Style)this.FindResource("NotificationExpanderLeft");
                }
                // Runs last, after the send call and the strip update.
                initSaveWindow("Sending Message");
            }
            else
            {
                MessageBox.Show("No recipients selected.", "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void txbNRefresh_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The "Loading..." text is queued on the UI thread while the request for every mailbox
            // (MailBox.All) goes out.
            txbNRefresh.Dispatcher.BeginInvoke(new ChangeText(txbRefreshText), "Loading...");
            NotificationManager.getMailNow(MailBox.All);
        }

        /// <summary>
        /// Opens the address book; its list is filled by AddressBookPopulate, queued to run after
        /// this handler returns.
        /// </summary>
        private void txbTo_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            stpAddressBook.Dispatcher.BeginInvoke(new AssignDelegate(AddressBookPopulate));

            grdAddressBook.Visibility = System.Windows.Visibility.Visible;
            // A transparent background keeps the rest of the window visible behind the address
            // book panel.
            grdAddressBook.Background = Brushes.Transparent;
        }

        /// <summary>
        /// Paired with populateRecipientList, which adds buttons without clearing; callers queue
        /// this first.
        /// </summary>
        private void clearRecipientList()
        {
            stpAddressSentList.Children.Clear();
        }

        /// <summary>
        /// Adds one button for each current recipient; clicking a button removes that recipient.
        /// </summary>
        private void populateRecipientList()
        {
            Button btn;
            foreach (KeyValuePair<ulong, UserContact> u in NotificationManager.Recipients)
            {
                btn = new Button();
                btn.Content = u.Value.Fullname;
                btn.FontSize = 14;
                btn.Height = 23;
                btn.Background = Brushes.Transparent;
                // The recipient's dictionary key is stored in the button name after the
                // 13-character prefix "btnrecipient_", and btnrecipient_Click reads it back from
                // there.
                btn.Name = "btnrecipient_" + u.Key.ToString();
                btn.Click += new RoutedEventHandler(btnrecipient_Click);
                btn.FontFamily = new FontFamily("Exo 2.0");
                btn.Foreground = Brushes.White;

                stpAddressSentList.Children.Add(btn);
            }
        }

        /// <summary>
        /// Fills the compose panel's To list with one label for each recipient; it clears first, so
        /// it can be called again after the address book changes.
        /// </summary>
        private void populateToRecipientList()
        {
            stpToRecipients.Children.Clear();
            Label lbl;
            foreach (KeyValuePair<ulong, UserContact> u in NotificationManager.Recipients)
            {
                lbl = new Label();
                lbl.Content = u.Value.Fullname;
                lbl.Foreground = Brushes.White;
                lbl.Background = Brushes.Transparent;
                lbl.FontSize = 14;
                lbl.Height = 30;
                lbl.FontFamily = new FontFamily("Exo 2.0");

                stpToRecipients.Children.Add(lbl);
            }
        }

        /// <summary>
        /// Removes the recipient whose key is encoded in the clicked button's name, then rebuilds
        /// the button list.
        /// </summary>
        private void btnrecipient_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;
            StringBuilder sb = new StringBuilder();
            int i;
            // Starting at index 13 skips "btnrecipient_", so "btnrecipient_42" yields "42", which
            // is then parsed as a ulong key.
            for (i = 13; i < b.Name.Length; i++)
            {
                sb.Append(b.Name[i]);
            }

            NotificationManager.RemoveFromRecipients(ulong.Parse(sb.ToString()));

            // Both calls are queued at the same priority on one dispatcher, so the clear always
            // runs before the refill.
            stpAddressSentList.Dispatcher.BeginInvoke(new AssignDelegate(clearRecipientList));
            stpAddressSentList.Dispatcher.BeginInvoke(new AssignDelegate(populateRecipientList));
        }

        /// <summary>
        /// The selected row's index is cast to ulong and passed as the key to AddToRecipients; then
        /// the recipient buttons are rebuilt.
        /// </summary>
        private void stpAddressBook_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if(this.stpAddressBook.SelectedIndex>-1)
                NotificationManager.AddToRecipients((ulong)this.stpAddressBook.SelectedIndex);
            

            stpAddressSentList.Dispatcher.BeginInvoke(new AssignDelegate(clearRecipientList));
            stpAddressSentList.Dispatcher.BeginInvoke(new AssignDelegate(populateRecipientList));
        }

        /// <summary>
        /// Closing the address book copies the chosen recipients into the compose panel's To list.
        /// </summary>
        private void btnAddressBookAccept_Click(object sender, RoutedEventArgs e)
        {
            grdAddressBook.Visibility = System.Windows.Visibility.Hidden;
            stpToRecipients.Dispatcher.BeginInvoke(new AssignDelegate(populateToRecipientList));
        }

        /// <summary>
        /// Marks CurrentMessage as read and waits once for the update to complete.
        /// </summary>
        private void btnMarkRecievedmsgRead_Click(object sender, RoutedEventArgs e)
        {
            NotificationManager.MarkMessageAs(CurrentMessage, MessageStatus.Read);
            NotificationManager.UpdateComplete -= new RequestCompleteDelegate(NotificationManager_UpdateComplete);
            NotificationManager.UpdateComplete += new RequestCompleteDelegate(NotificationManager_UpdateComplete);
        }

        /// <summary>
        /// Marks the selected sent message as deleted; with no selection nothing happens.
        /// </summary>
        private void btnDeleteSent_Click(object sender, RoutedEventArgs e)
        {
            if (this.grdvSentbox.SelectedIndex > -1)
            {
                NotificationManager.MarkMessageAs(NotificationManager.SentboxMessages[this.grdvSentbox.SelectedIndex], MessageStatus.Deleted);
                NotificationManager.UpdateComplete -= new RequestCompleteDelegate(NotificationManager_UpdateComplete);
                NotificationManager.UpdateComplete += new RequestCompleteDelegate(NotificationManager_UpdateComplete);
            }
        }

        /// <summary>
        /// Returns from a single sent message to the sent list.
        /// </summary>
        private void btnSentViewClose_Click(object sender, RoutedEventArgs e)
        {
            grdSentView.Visibility = System.Windows.Visibility.Hidden;
            grdSentMain.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Rebuilds the wizard's employee list from getemployee.Employees, filtered by the search
        /// box and search type; it also empties the offender list, so each rebuild starts with no
        /// offenders chosen.
        /// </summary>
        private void populateCWEmployeeList()
        {
            // Nothing happens while the list panel is still null.
            if (stpContraventionEmployeeList != null)
            {
                stpContraventionEmployeeList.Children.Clear();
                stpOffenderList.Children.Clear();

                List<DragButton> buttons = new List<DragButton>();
                if (getemployee.Employees.Count > 0)
                {
                    foreach (Employee e in getemployee.Employees)
                    {
                        DragButton btn = new DragButton(e);
                        btn.FontFamily = new FontFamily("Exo 2.0");
                        btn.FontSize = 14;
                        btn.Name = "btnemployee_" + e.EmployeeID;

                   

                        // The search type picks the field that is matched: 0 ID number (label
                        // shows the ID number), 1 names, 2 surname, 3 employee number (those three
                        // labels show the employee number). Any other index, including -1, matches
                        // no one.
                        switch (cboSearchType.SelectedIndex)
                        {
                            case 0:
                                if (search(txtSearchEmployee.Text, e.IDNumber))
                                {
                                    btn.Content = e.IDNumber + " - " + e.FullName;
                                    buttons.Add(btn);
                                }
                                break;
                            case 1:
                                if (search(txtSearchEmployee.Text, e.Names))
                                {
                                    btn.Content = e.EmployeeNumber + " - " + e.FullName;
                                    buttons.Add(btn);
                                }
                                break;
                            case 2:
                                if (search(txtSearchEmployee.Text, e.Surname))
                                {
                                    btn.Content = e.EmployeeNumber + " - " + e.FullName;
                                    buttons.Add(btn);
                                }
                                break;
                            case 3:
                                if (search(txtSearchEmployee.Text, e.EmployeeNumber))
                                {
                                    btn.Content = e.EmployeeNumber + " - " + e.FullName;
                                    buttons.Add(btn);
                                }
                                break;

                        }
                    }


                }

                // Matching buttons are collected first and then added, so the panel gets all of
                // them in list order.
                foreach (DragButton btn in buttons)
                {
                    stpContraventionEmployeeList.Children.Add(btn);
                }

                // The wizard button is shown even when no employee matched.
                btnShowContraventionWizard.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The Move effect is offered only when the drag carries data in the "Object" format.
        /// </summary>
        private void panel_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("Object"))
                e.Effects = DragDropEffects.Move;
        }

        /// <summary>
        /// Moves a dragged element from the panel that holds it into the panel it was dropped on;
        /// this is how employees get from the employee list to the offender list and back.
        /// </summary>
        private void panel_Drop(object sender, DragEventArgs e)
        {
            // Get the Panel that the user dragged the element over

            if (!e.Handled)
            {
                Panel parentpanel = (Panel)sender;
                UIElement transferdata = (UIElement)e.Data.GetData("Object");
                // Nothing moves if the sender is not set or the drag carried no "Object" data.
                if (parentpanel != null && transferdata != null)
                {
                    // Get the original location of the element
                    Panel userpanel = (Panel)VisualTreeHelper.GetParent(transferdata);
                    if (userpanel != null)
                    {
                        // The move happens only if the drag source allowed Move.
                        if (e.AllowedEffects.HasFlag(DragDropEffects.Move))
                        {
                            // Takes the element out of its current panel and puts it in the panel the user desired
                            userpanel.Children.Remove(transferdata);
                            // The element is removed from its old panel before being added,
                            // because a UIElement can have only one parent panel at a time and
                            // adding it while still parented throws.
                            parentpanel.Children.Add(transferdata);
                            e.Effects = DragDropEffects.Move;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the contravention wizard with no offence chosen and Accept hidden and disabled
        /// until btnOffence_Click picks one.
        /// </summary>
        private void btnShowContraventionWizard_Click(object sender, RoutedEventArgs e)
        {
            this.showhide();
            grdContraventionWizzard.Visibility = System.Windows.Visibility.Visible;

            // A blank Offence is shown first, so the selected-offence text shows its empty
            // description.
            getoffence = new Offence();
            txbSelectedOffence.Dispatcher.BeginInvoke(new AssignDelegate(showSelectedOffence));
            btnContraventionAccept.Dispatcher.BeginInvoke(new EnableElement(EnableContraventionNext),false);

            // The employee list is rebuilt on the UI thread after this handler returns, which also
            // empties the offender list.
            stpContraventionEmployeeList.Dispatcher.BeginInvoke(new AssignDelegate(populateCWEmployeeList));

            ContraventionWizard.Mode = WizardMode.Classify;
            // The wizard keys held precautionary suspensions by EmployeeID; the history's, keyed
            // by PrecautionID, are reloaded when the history opens.
            Session.CurrentPrecautionarySuspensions = new Dictionary<ulong, PrecautionarySuspension>();

            // The session's last-active date is parsed from text and becomes both the
            // contravention date's default and its latest allowed value, so no later date can be
            // picked.
            DateTime lastactive=DateTime.Parse(Session.CurrentSession.LastActive);

            dtpContravention.SelectedDate=lastactive;
            dtpContravention.DisplayDateEnd=lastactive;
        }

        private void btnShowReports_Click(object sender, RoutedEventArgs e)
        {
            this.showhide();
            grdReports.Visibility = System.Windows.Visibility.Visible;
            clickads = false;
        }

        #region Reports
        /// <summary>
        /// Holds the data request for the disciplinary history and certificate reports while their
        /// RequestComplete is awaited.
        /// </summary>
        private ManagementReportData reportdata;

        /// <summary>
        /// Writes a report the way letters are written, into the temporary documents folder with
        /// the employer's logo (temporaryLogoPath); PDFSharp_Saved_Temp shows it in the viewer.
        /// </summary>
        private void createReport(string Name, Action<string> Build)
        {
            this.showhide();
            // The report goes to the temporary documents folder as Name plus ".pdf", for example
            // "MonthReport.pdf".
            PDFSharp.filepath = System.IO.Path.Combine(new DataConnection().temporarydocumt, Name + ".pdf");
            PDFSharp.fontS = this.Font;
            // The Saved handler is detached and re-attached so it stays subscribed exactly once
            // however many reports are made.
            PDFSharp.Saved -= new EventHandler(this.PDFSharp_Saved_Temp);
            PDFSharp.Saved += new EventHandler(this.PDFSharp_Saved_Temp);
            // Build receives the logo path and makes the PDFSharp call for the specific report.
            Build(temporaryLogoPath());
        }

        /// <summary>
        /// Opens a report's panel over the report list; the month combos offer mitedex.Month,
        /// cboResolved the unresolved or the resolved issues.
        /// </summary>
        private void showReportPanel(Grid Panel)
        {
            grdReports.Visibility = Visibility.Hidden;
            Panel.Visibility = Visibility.Visible;
            // Both month combos list every Month value and start at the current month, cast from
            // DateTime.Today.Month.
            foreach (ComboBox c in new ComboBox[] { cboMonthReport, cboProcesses })
            {
                c.ItemsSource = Enum.GetValues(typeof(Month));
                c.SelectedItem = (Month)DateTime.Today.Month;
            }
            // Index 0 is "Unresolved" and index 1 "Resolved"; btnResolvedAccept_Click reads index
            // 1 as resolved.
            cboResolved.ItemsSource = new string[] { "Unresolved", "Resolved" };
            cboResolved.SelectedIndex = 0;
            // The offence time-frame range defaults to the past month, ending today.
            dtpOTFrom.SelectedDate = DateTime.Today.AddMonths(-1);
            dtpOTTo.SelectedDate = DateTime.Today;
        }

        /// <summary>
        /// Hides a report panel and shows the report list again.
        /// </summary>
        private void closeReportPanel(Grid Panel)
        {
            Panel.Visibility = Visibility.Hidden;
            grdReports.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Each close button hides its own report panel.
        /// </summary>
        private void btnCloseOFTO_Click(object sender, RoutedEventArgs e) { closeReportPanel(grdOffenceTimeFrame); }
        private void btnCloseMonthReport_Click(object sender, RoutedEventArgs e) { closeReportPanel(grdMonthReport); }
        private void btnCloseResolved_Click(object sender, RoutedEventArgs e) { closeReportPanel(grdResolved); }
        private void btnCloseProcesses_Click(object sender, RoutedEventArgs e) { closeReportPanel(grdProcesses); }

        /// <summary>
        /// Each report button opens its own panel and resets that panel's defaults through
        /// showReportPanel.
        /// </summary>
        private void btnReportOffenceTimeFrame_Click(object sender, RoutedEventArgs e) { showReportPanel(grdOffenceTimeFrame); }
        private void btnReportMonth_Click(object sender, RoutedEventArgs e) { showReportPanel(grdMonthReport); }
        private void btnReportResolvedUnresolved_Click(object sender, RoutedEventArgs e) { showReportPanel(grdResolved); }
        private void btnReportDisciplinaryProcesses_Click(object sender, RoutedEventArgs e) { showReportPanel(grdProcesses); }

        /// <summary>
        /// Each accept handler below has the same shape: build the query object, subscribe to
        /// RequestComplete, then call Select, so the subscription is in place before the request
        /// starts.
        /// </summary>
        private void btnOTFAccept_Click(object sender, RoutedEventArgs e)
        {
            // SelectedDate.Value throws when a picker has been cleared, so both dates must be set.
            offencetimeframereport = new OffenceTimeFrame(dtpOTFrom.SelectedDate.Value, dtpOTTo.SelectedDate.Value, saveemployer);
            // RequestComplete may be raised off the UI thread, so the PDF step is posted through
            // the window's Dispatcher.
            offencetimeframereport.RequestComplete += (s, a) => this.Dispatcher.BeginInvoke(new Action(() =>
                createReport("OffenceTimeFrame", logo => PDFSharp.CreatePDFreportOffenceTimeFrame(saveemployer, saveemployeraddress, saveemployercontact, logo, offencetimeframereport))));
            offencetimeframereport.Select();
        }

        private void btnMonthReportAccept_Click(object sender, RoutedEventArgs e)
        {
            // The month report uses the chosen month with SearchByDate.StartDate.
            monthreport = new MonthReport(saveemployer, (Month)cboMonthReport.SelectedItem, SearchByDate.StartDate);
            monthreport.RequestComplete += (s, a) => this.Dispatcher.BeginInvoke(new Action(() =>
                createReport("MonthReport", logo => PDFSharp.CreatePDFreportMonthly(saveemployer, saveemployeraddress, saveemployercontact, logo, monthreport))));
            monthreport.Select();
        }

        private void btnResolvedAccept_Click(object sender, RoutedEventArgs e)
        {
            // The resolved choice is read into a local at click time and is the value the PDF step
            // later uses.
            bool resolved = cboResolved.SelectedIndex == 1;
            disciplinaryprocesses = new DisciplinaryProcesses(saveemployer);
            disciplinaryprocesses.RequestComplete += (s, a) => this.Dispatcher.BeginInvoke(new Action(() =>
                createReport("ResolvedUnresolved", logo => PDFSharp.CreatePDFreportResolvedUnresolved(saveemployer, saveemployeraddress, saveemployercontact, logo, disciplinaryprocesses, resolved))));
            disciplinaryprocesses.Select();
        }

        private void btnProcessAccept_Click(object sender, RoutedEventArgs e)
        {
            Month month = (Month)cboProcesses.SelectedItem;
            // IsChecked is a nullable bool, so only a definite true counts as year to date.
            bool ytd = chkProcessesYTD.IsChecked == true;
            disciplinaryprocesses = new DisciplinaryProcesses(saveemployer, month, ytd);
            // The report heading is the month's enum name, with "Year to date: " in front when the
            // box was ticked.
            disciplinaryprocesses.RequestComplete += (s, a) => this.Dispatcher.BeginInvoke(new Action(() =>
                createReport("DisciplinaryProcesses", logo => PDFSharp.CreatePDFreportDisciplinaryProcesses(saveemployer, saveemployeraddress, saveemployercontact, logo, disciplinaryprocesses, (ytd ? "Year to date: " : "") + month))));
            disciplinaryprocesses.Select();
        }

        private void btnReportDisciplinaryHistory_Click(object sender, RoutedEventArgs e)
        {
            // The employee is captured at click time, so the file name and report use that
            // employee even if saveemployee changes before the data arrives.
            Employee employee = saveemployee;
            reportdata = new ManagementReportData(employee);
            // The file is named from the employee's surname plus "_History".
            reportdata.RequestComplete += (s, a) => this.Dispatcher.BeginInvoke(new Action(() =>
                createReport(employee.Surname + "_History", logo => PDFSharp.CreatePDFreportDisciplinaryHistoryShortlist(saveemployer, saveemployeraddress, saveemployercontact, logo, employee))));
            reportdata.getDisciplinaryHistoryData();
        }

        private void btnReportCertificateOfEmployment_Click(object sender, RoutedEventArgs e)
        {
            Employee employee = saveemployee;
            reportdata = new ManagementReportData(employee);
            // The file is named from the employee's surname plus "_Certificate".
            reportdata.RequestComplete += (s, a) => this.Dispatcher.BeginInvoke(new Action(() =>
                createReport(employee.Surname + "_Certificate", logo => PDFSharp.CreatePDFreportCertificateOfEmployment(saveemployer, saveemployeraddress, saveemployercontact, logo, employee))));
            reportdata.getCertificateOfEmploymentData();
        }
        #endregion

        /// <summary>
        /// Leaving the wizard shows the employer manager panel.
        /// </summary>
        private void btnCloseCW_Click(object sender, RoutedEventArgs e)
        {
            this.showhide();
            grdEmployerManager.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Lists the offences of one category as buttons; CategoryID 0 only clears the list.
        /// </summary>
        private void populateCategory(ulong CategoryID)
        {
            stpCWOffences.Children.Clear();

            if (CategoryID != 0)
            {
                // Category IDs 1 to 6 come from the category buttons below and must be keys of
                // OffencesByCategory.
                foreach (Offence o in ContraventionWizard.OffencesByCategory[CategoryID])
                {
                    //Create button
                    Button btnoffence = new Button();
                    btnoffence.Style = this.FindResource("listbutton") as Style;
                    // A wrapping TextBlock with NaN (Auto) size lets a long description wrap and
                    // grow the button.
                    btnoffence.Content = new TextBlock()
                    {
                        FontSize = 14,
                        Text = o.Description,
                        TextAlignment = TextAlignment.Center,
                        TextWrapping = TextWrapping.Wrap,
                        Foreground = Brushes.Black,
                        FontFamily = new FontFamily("Exo 2.0"),
                        Height = double.NaN,
                        Width = double.NaN,
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Center
                    };
                    btnoffence.Height = double.NaN;
                    // The offence ID follows the 11-character prefix "btnOffence_", and
                    // btnOffence_Click parses it back out.
                    btnoffence.Name = "btnOffence_" + o.OffenceID;
                    btnoffence.Click += new RoutedEventHandler(btnOffence_Click);
                    btnoffence.Foreground = Brushes.Black;
                    btnoffence.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                    btnoffence.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    stpCWOffences.Children.Add(btnoffence);
                }
            }
        }

        /// <summary>
        /// The ID is written as 1UL because BeginInvoke passes arguments as objects without
        /// converting, and populateCategory takes a ulong; a plain int would not match. The other
        /// category buttons do the same with 2UL to 6UL.
        /// </summary>
        private void btnTimeKeeping_Click(object sender, RoutedEventArgs e)
        {
            stpCWOffences.Dispatcher.BeginInvoke(new AssignToListElementInteger(populateCategory), 1UL);
            txbCWSelectedCategory.Dispatcher.BeginInvoke(new ChangeText(txbCWSelectedCategorychange), "Time Keeping Offences");
        }

        private void btnWorkOutput_Click(object sender, RoutedEventArgs e)
        {
            stpCWOffences.Dispatcher.BeginInvoke(new AssignToListElementInteger(populateCategory), 2UL);
            txbCWSelectedCategory.Dispatcher.BeginInvoke(new ChangeText(txbCWSelectedCategorychange), "Work Output Offences");
        }

        private void btnQualityWork_Click(object sender, RoutedEventArgs e)
        {
            stpCWOffences.Dispatcher.BeginInvoke(new AssignToListElementInteger(populateCategory), 3UL);
            txbCWSelectedCategory.Dispatcher.BeginInvoke(new ChangeText(txbCWSelectedCategorychange), "Quality Of Work Offences");
        }

        private void btnSocial_Click(object sender, RoutedEventArgs e)
        {
            stpCWOffences.Dispatcher.BeginInvoke(new AssignToListElementInteger(populateCategory), 4UL);
            txbCWSelectedCategory.Dispatcher.BeginInvoke(new ChangeText(txbCWSelectedCategorychange), "Social Offences");
        }

        private void btnAttitudinal_Click(object sender, RoutedEventArgs e)
        {
            stpCWOffences.Dispatcher.BeginInvoke(new AssignToListElementInteger(populateCategory), 5UL);
            txbCWSelectedCategory.Dispatcher.BeginInvoke(new ChangeText(txbCWSelectedCategorychange), "Attitudinal Offences");
        }

        private void btnOtherOffences_Click(object sender, RoutedEventArgs e)
        {
            stpCWOffences.Dispatcher.BeginInvoke(new AssignToListElementInteger(populateCategory), 6UL);
            txbCWSelectedCategory.Dispatcher.BeginInvoke(new ChangeText(txbCWSelectedCategorychange), "Other Offences");
        }

        /// <summary>
        /// Setting NaN (Auto) width and height lets the selected-offence text box size itself to
        /// the description.
        /// </summary>
        private void txboffenceselect()
        {
            txbSelectedOffence.Width = double.NaN;
            txbSelectedOffence.Height = double.NaN;
        }

        /// <summary>
        /// Sets getoffence from the clicked button and enables Accept.
        /// </summary>
        private void btnOffence_Click(object sender, RoutedEventArgs e)
        {
            txbSelectedOffence.Dispatcher.BeginInvoke(new AssignDelegate(txboffenceselect));
            
            Button btn = (Button)sender;
            StringBuilder sb = new StringBuilder();
            int i;
            // Starting at index 11 skips "btnOffence_", so "btnOffence_17" yields "17", which is
            // looked up in ContraventionWizard.Offences.
            for (i = 11; i < btn.Name.Length; i++)
            {
                sb.Append(btn.Name[i]);
            }
            getoffence = ContraventionWizard.Offences[Convert.ToUInt64(sb.ToString())];
            // The description is shown, and Accept enabled, only after getoffence has been set.
            txbSelectedOffence.Dispatcher.BeginInvoke(new AssignDelegate(showSelectedOffence));
            btnContraventionAccept.Dispatcher.BeginInvoke(new EnableElement(EnableContraventionNext), true);
        }

        private void showSelectedOffence()
        {
            txbSelectedOffence.Text = getoffence.Description;
        }

        /// <summary>
        /// Hidden, unlike Collapsed, keeps the button's space in the layout, so disabling it does
        /// not shift the panel.
        /// </summary>
        private void EnableContraventionNext(bool Enable)
        {
            btnContraventionAccept.Visibility = Enable ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            btnContraventionAccept.IsEnabled = Enable;
        }

        /// <summary>
        /// Makes one Contravention for each employee in the offender list, all with the chosen
        /// offence and contravention date, and sends them for classification.
        /// </summary>
        private void btnContraventionAccept_Click(object sender, RoutedEventArgs e)
        {
            List<Contravention> Classifications = new List<Contravention>();
            // The cast needs a date in the picker; the wizard opens with the last-active date
            // already selected.
            DateTime contraventionDate = (DateTime)dtpContravention.SelectedDate;

            // Every child of the offender list is taken as a DragButton, which holds while only
            // DragButtons are dragged into it.
            foreach (DragButton btn in stpOffenderList.Children)
            {
                // The date is written as yyyy-MM-dd, for example 2 March of a year becomes
                // "YYYY-03-02" with that year's digits.
                Contravention c = new Contravention(null, btn.Employee.EmployeeID, saveemployer.EmployerID, null, getoffence.OffenceID, null, null, contraventionDate.ToString("yyyy-MM-dd"));
                Classifications.Add(c);
            }

            if (Classifications.Count > 0)
            {
                // The new lists start at their first entry, also after a run closed part-way.
                currentcontravention = 0;
                currentenquiry = 0;
                // The wizard keys suspensions by EmployeeID; the history's list is keyed by
                // PrecautionID and is loaded again when the history opens.
                Session.CurrentPrecautionarySuspensions = new Dictionary<ulong, PrecautionarySuspension>();
                // Classification runs only with at least one offender; an empty list gets the
                // drag-and-drop hint instead.
                ContraventionWizard.ClassifyContraventions((ulong)saveemployer.EmployerID, Classifications);
            }
            else
            {
                MessageBox.Show("Please click and drag employees to the offenders list.", "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
    }
}
