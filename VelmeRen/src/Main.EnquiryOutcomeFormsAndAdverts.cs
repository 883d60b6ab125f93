using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Serialization;
using mitedex;
using PdfSharpCore.Pdf;

namespace VelmeRen
{
    public partial class Main : Window
    {
        #region PostponementEnquiry

        private void btnPostponeComplete_Click(object sender, RoutedEventArgs e)
        {
            grdPostponeEnquiry.Visibility = Visibility.Hidden;

            int notifscheduled = 1;
            if (cboPostponementSuspend.Visibility == Visibility.Visible)
            {
                // Selected indexes 0, 1 and 2 map to 1, 2 and 3. Any other index, such as -1 when
                // nothing is chosen, keeps the default of 1. So does a hidden combo box.
                switch (cboPostponementSuspend.SelectedIndex)
                {
                    case 0:
                        {
                            notifscheduled = 1;
                        } break;
                    case 1:
                        {
                            notifscheduled = 2;
                        } break;
                    case 2:
                        {
                            notifscheduled = 3;
                        } break;
                }
            }
            // A cleared date picker falls back to today. The date is sent as text in yyyy-MM-dd
            // form.
            DateTime arrDate = (dtpPostponementArrDate.SelectedDate == null) ? DateTime.Today : dtpPostponementArrDate.SelectedDate.Value;
            // The suspend date is sent only while its picker holds one; a hidden picker is cleared.
            string suspendFrom = (dtpPostponementSuspendFrom.SelectedDate == null) ? "" : dtpPostponementSuspendFrom.SelectedDate.Value.ToString("yyyy-MM-dd");

            // The last argument differs by outcome: 3 here, 2 for refusal, 4 for held in absentia
            // and 5 for dismissal. Keep these values distinct when adding another outcome.
            Enquiry saveenquirydetails = new Enquiry(null, saveemployee.EmployeeID, saveemployer.EmployerID, Session.CurrentEnquiry.EnquiryID,
                3, arrDate.ToString("yyyy-MM-dd"), txtPostponementArrTime.Text, notifscheduled, suspendFrom, txtPostponementArrPlace.Text, txtPostponementArrChairperson.Text, txtPostponementArrComplainant.Text,
                Session.CurrentEnquiry.OffenceDate, "", 1, "",
                Session.CurrentEnquiry.EnquiryDate, Session.CurrentEnquiry.EnquiryTime, Session.CurrentEnquiry.Place, "Scheduled", 3);

            // Outcome must be set before saveenquiry.Save, because the current enquiry object
            // itself is the first item in the saved list.
            Session.CurrentEnquiry.Outcome = new TextRange(rtbpostponementreason.Document.ContentStart, rtbpostponementreason.Document.ContentEnd).Text;

            initSaveWindow("Saving Postponement...", true);

            // The contravention status and the enquiry list are saved as two separate requests,
            // and each one reports to its own completion handler.
            Session.CurrentContravention.ContraventionStatus = "Postponed";
            Session.CurrentContravention.RequestCompleted += CurrentContravention_RequestCompleted;
            Session.CurrentContravention.Save();

            // A new Enquiry per save keeps handlers attached elsewhere, such as the wizard's, off
            // this request.
            saveenquiry = new Enquiry();
            saveenquiry.RequestCompleted += saveenquiryupdate_RequestCompleted;
            // Both the updated current enquiry and the new follow-up enquiry go out in a single
            // Save call, with the current one first.
            List<Enquiry> savelist = new List<Enquiry>();
            savelist.Add(Session.CurrentEnquiry);
            savelist.Add(saveenquirydetails);
            saveenquiry.Save(savelist);

            // One flag per request: index 0 is set by the contravention save and index 1 by the
            // enquiry save.
            outcomesaveparts = new bool[2];
            outcomesavemessage = "Postponement Saved.";

            clearPostponeEnquiry();
        }

        /// <summary>
        /// This runs once after each save request completes. The success message, the close timer
        /// and the history refresh happen only once every flag in outcomesaveparts is true.
        /// </summary>
        private void OutcomeSaveCompleted()
        {
            bool allsaved = true;
            foreach (bool boo in outcomesaveparts)
            {
                if (boo != true)
                {
                    allsaved = false;
                    break;
                }
            }

            if (allsaved == true)
            {
                txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(changeSaveWindowDescription), outcomesavemessage);
                saveclosetimer.Start();

                btnDisciplinaryHistory_Click(null, null);
                grdEmployeeHistory.Visibility = Visibility.Visible;
            }
        }

        #endregion


        private void CurrentContravention_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (Session.CurrentContravention.Result.RowsInserted + Session.CurrentContravention.Result.RowsUpdated == 0)
            {
                txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(changeSaveWindowDescription), "Failure - " + Session.CurrentContravention.Result.OperationState);
                saveclosetimer.Start();
                return;
            }
            outcomesaveparts[0] = true;
            // Each of the two completions passes 50, so the two saves together pass 100.
            prgSaveProgress.Dispatcher.BeginInvoke(new ChangeSaveProgress(addSaveWindowProgress), 50);
            OutcomeSaveCompleted();
        }

        private void CurrentEnquiryContraventionLink_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Once the request completes, the session link is replaced with a fresh empty one.
            Session.CurrentEnquiryContraventionLink = new EnquiryContraventionLink();
        }

        private void saveenquiryupdate_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (saveenquiry.Result.RowsInserted + saveenquiry.Result.RowsUpdated == 0)
            {
                txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(changeSaveWindowDescription), "Failure - " + saveenquiry.Result.OperationState);
                saveclosetimer.Start();
                return;
            }
            outcomesaveparts[1] = true;
            prgSaveProgress.Dispatcher.BeginInvoke(new ChangeSaveProgress(addSaveWindowProgress), 50);
            OutcomeSaveCompleted();
        }

        private void savenewenquirycontraventionlink_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // After a new link is saved, it is read back before the temporary document is created.
            getenquirycontraventionlink.Select();
        }

        private void getnewenquirycontraventionlink_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            createTempDoc(Session.CurrentContravention, false);
        }

        #region Enquiry Refusal

        private void populateEnquiryRefusal()
        {
            txbRefusalEmployerDetails.Text = saveemployer.TradingName;
            // EmployeeID.Value throws an InvalidOperationException if the current enquiry has no
            // employee ID.
            txbRefusalEmployeeDetails.Text = Session.CurrentEmployees[Session.CurrentEnquiry.EmployeeID.Value].FullName;

            txbrefusalprevdate.Text = Session.CurrentEnquiry.EnquiryDate;
            txbrefusalprevtime.Text = Session.CurrentEnquiry.EnquiryTime;
            txbrefusalprevplace.Text = Session.CurrentEnquiry.Place;

            // A new FlowDocument clears any text left in the details box from a previous refusal.
            rtbrefusaldetails.Document = new FlowDocument();
            dtprefusalnewdate.SelectedDate = DateTime.Now;
            txtrefusalnewtime.Text = "";
            txtrefusalnewplace.Text = "";
        }

        private void clearEnquiryRefusal()
        {
            txbRefusalEmployerDetails.Text = "";
            txbRefusalEmployeeDetails.Text = "";

            txbrefusalprevdate.Text = "";
            txbrefusalprevtime.Text = "";
            txbrefusalprevplace.Text = "";

            rtbrefusaldetails.Document = new FlowDocument();
            dtprefusalnewdate.SelectedDate = DateTime.Now;
            txtrefusalnewtime.Text = "";
            txtrefusalnewplace.Text = "";
        }

        private void btnRefusalNext_Click(object sender, RoutedEventArgs e)
        {
            grdEmployeeRefusingAttend.Visibility = Visibility.Hidden;

            int notifscheduled = 1;

            DateTime arrDate = (dtprefusalnewdate.SelectedDate == null) ? DateTime.Today : dtprefusalnewdate.SelectedDate.Value;

            Enquiry saveenquirydetails = new Enquiry(null, saveemployee.EmployeeID, saveemployer.EmployerID, Session.CurrentEnquiry.EnquiryID,
                3, arrDate.ToString("yyyy-MM-dd"), txtrefusalnewtime.Text, notifscheduled, "", txtrefusalnewplace.Text, Session.CurrentEnquiry.Chairperson, Session.CurrentEnquiry.Complainant,
                Session.CurrentEnquiry.OffenceDate, "", 1, "",
                Session.CurrentEnquiry.EnquiryDate, Session.CurrentEnquiry.EnquiryTime, Session.CurrentEnquiry.Place, "Scheduled", 2);


            // No reason text is entered for a refusal, so a fixed outcome is stored.
            Session.CurrentEnquiry.Outcome = "Employee refused to attend.";

            initSaveWindow("Saving Postponement...", true);

            Session.CurrentContravention.ContraventionStatus = "Postponed";
            Session.CurrentContravention.RequestCompleted += CurrentContravention_RequestCompleted;
            Session.CurrentContravention.Save();

            saveenquiry = new Enquiry();
            saveenquiry.RequestCompleted += saveenquiryupdate_RequestCompleted;
            List<Enquiry> savelist = new List<Enquiry>();
            savelist.Add(Session.CurrentEnquiry);
            savelist.Add(saveenquirydetails);
            saveenquiry.Save(savelist);

            outcomesaveparts = new bool[2];
            outcomesavemessage = "Postponement Saved.";

            clearEnquiryRefusal();
        }
        #endregion

        #region HeldInAbsentia
        private void clearHeldInAbsentia()
        {
            txbAbsentiaEmployerDetail.Text = "";
            txbAbsentiaEmployeeDetail.Text = "";

            // Resetting to index 0 means the next save uses verdict 3 unless the user changes it.
            cboAbsentiaVerdict.SelectedIndex = 0;
            rtbheldinabsentiaOutcome.Document = new FlowDocument();
            dtpheldinabsentiadatemf.SelectedDate = DateTime.Now;
            txbheldinabsentiatimemf.Text = "";
            txbhelidinabsentiamf.Text = "";
        }

        private void populateHeldInAbsentia()
        {
            txbAbsentiaEmployerDetail.Text = saveemployer.TradingName;
            txbAbsentiaEmployeeDetail.Text = Session.CurrentEmployees[Session.CurrentEnquiry.EmployeeID.Value].FullName;
            cboAbsentiaVerdict.SelectedIndex = 0;
            rtbheldinabsentiaOutcome.Document = new FlowDocument();
            dtpheldinabsentiadatemf.SelectedDate = DateTime.Now;
            txbheldinabsentiatimemf.Text = "";
            txbhelidinabsentiamf.Text = "";
        }

        private void btnHeldInAbsentiaNext_Click(object sender, RoutedEventArgs e)
        {
            grdDisciplinaryEnquiryHeldAbsentia.Visibility = Visibility.Hidden;

            int notifscheduled = 1;
            int verdict = 1;


            // Index 0 gives verdict 3 and index 1 gives verdict 2. Any other index keeps the
            // default of 1.
            switch (cboAbsentiaVerdict.SelectedIndex)
            {
                case 0:
                    {
                        verdict = 3;
                    } break;

                case 1:
                    {
                        verdict = 2;
                    } break;
            }


            DateTime arrDate = (dtpheldinabsentiadatemf.SelectedDate == null) ? DateTime.Today : dtpheldinabsentiadatemf.SelectedDate.Value;

            Enquiry saveenquirydetails = new Enquiry(null, saveemployee.EmployeeID, saveemployer.EmployerID, Session.CurrentEnquiry.EnquiryID,
                3, arrDate.ToString("yyyy-MM-dd"), txbheldinabsentiatimemf.Text, notifscheduled, "", txbhelidinabsentiamf.Text, Session.CurrentEnquiry.Chairperson, Session.CurrentEnquiry.Complainant,
                Session.CurrentEnquiry.OffenceDate, "", verdict, "",
                Session.CurrentEnquiry.EnquiryDate, Session.CurrentEnquiry.EnquiryTime, Session.CurrentEnquiry.Place, "Scheduled", 4);

            Session.CurrentEnquiry.Outcome = new TextRange(rtbheldinabsentiaOutcome.Document.ContentStart, rtbheldinabsentiaOutcome.Document.ContentEnd).Text;

            initSaveWindow("Saving Held In Absentia...", true);

            Session.CurrentContravention.ContraventionStatus = "Held in absentia";
            Session.CurrentContravention.RequestCompleted += CurrentContravention_RequestCompleted;
            Session.CurrentContravention.Save();

            saveenquiry = new Enquiry();
            saveenquiry.RequestCompleted += saveenquiryupdate_RequestCompleted;
            List<Enquiry> savelist = new List<Enquiry>();
            savelist.Add(Session.CurrentEnquiry);
            savelist.Add(saveenquirydetails);
            saveenquiry.Save(savelist);

            outcomesaveparts = new bool[2];
            outcomesavemessage = "Held In Absentia Saved.";

            clearHeldInAbsentia();
        }
        #endregion

        #region(Dismissal)
        private void clearDismissal()
        {
            txbDismissalEmployerDetail.Text = "";
            txbDismissalEmployeeDetail.Text = "";

            txtDismissaloffencedetails.Text = "";
            dtpdismissaleffectivefrom.SelectedDate = DateTime.Now;
            dtpdismissalfinaldate.SelectedDate = DateTime.Now;
            txtdismissalhrmanager.Text = "";
        }

        private void populateDismissal()
        {
            txbDismissalEmployerDetail.Text = saveemployer.TradingName;
            txbDismissalEmployeeDetail.Text = Session.CurrentEmployees[Session.CurrentEnquiry.EmployeeID.Value].FullName;

            // OffenceID.Value throws an InvalidOperationException if the current contravention has
            // no offence ID.
            txtDismissaloffencedetails.Text = ContraventionWizard.Offences[Session.CurrentContravention.OffenceID.Value].Description;

            dtpdismissaleffectivefrom.SelectedDate = DateTime.Now;
            dtpdismissalfinaldate.SelectedDate = DateTime.Now;
            txtdismissalhrmanager.Text = "";
        }

        private void btnDismissalnNext_Click(object sender, RoutedEventArgs e)
        {
            grdDismissalForm.Visibility = Visibility.Hidden;

            int notifscheduled = 1;
            // Dismissal saves a fixed value of 3 in the position where the other outcomes pass 1
            // or the chosen verdict.
            int suspend = 3;

            // Each cleared date picker falls back to today.
            DateTime arrDate = (dtpdismissaleffectivefrom.SelectedDate == null) ? DateTime.Today : dtpdismissaleffectivefrom.SelectedDate.Value;

            DateTime effectiveDate = (dtpdismissalfinaldate.SelectedDate == null) ? DateTime.Today : dtpdismissalfinaldate.SelectedDate.Value;

            DateTime enquryDate = DateTime.Today;

            Enquiry saveenquirydetails = new Enquiry(null, saveemployee.EmployeeID, saveemployer.EmployerID, Session.CurrentEnquiry.EnquiryID,
                3, enquryDate.ToString("yyyy-MM-dd"), "", notifscheduled, effectiveDate.ToString("yyyy-MM-dd"), "", txtdismissalhrmanager.Text, "",
                Session.CurrentEnquiry.OffenceDate, arrDate.ToString("yyyy-MM-dd"), suspend, "",
                Session.CurrentEnquiry.EnquiryDate, Session.CurrentEnquiry.EnquiryTime, Session.CurrentEnquiry.Place, "Dismissed", 5);

            Session.CurrentEnquiry.Outcome = "Dismissal";

            initSaveWindow("Saving Dismissal...", true);

            Session.CurrentContravention.ContraventionStatus = "Dismissal";
            Session.CurrentContravention.RequestCompleted += CurrentContravention_RequestCompleted;
            Session.CurrentContravention.Save();

            saveenquiry = new Enquiry();
            saveenquiry.RequestCompleted += saveenquiryupdate_RequestCompleted;
            List<Enquiry> savelist = new List<Enquiry>();
            savelist.Add(Session.CurrentEnquiry);
            savelist.Add(saveenquirydetails);
            saveenquiry.Save(savelist);

            outcomesaveparts = new bool[2];
            outcomesavemessage = "Dismissal Saved.";

            clearDismissal();
        }

        #endregion

        #region AdvertDisplay
        private void makeadvertvisible()
        {
            if (btnAdvert1.Visibility == System.Windows.Visibility.Hidden)
            {
                btnAdvert1.Visibility = Visibility.Visible;
            }
        }


        private void makeadverthidden()
        {
            if (btnAdvert1.Visibility == System.Windows.Visibility.Visible)
            {
                btnAdvert1.Visibility = Visibility.Hidden;
            }
        }

        private void btnAdvert1_Click(object sender, RoutedEventArgs e)
        {
            // Seek has an effect only after Begin has started the storyboard. Pausing straight
            // after the seek keeps the storyboard at the 15-second mark while the advert is open.
            myStoryboard = (Storyboard)this.Resources["storyboardAd1"];
            myStoryboard.Begin();
            myStoryboard.Seek(new TimeSpan(0, 0, 15));

            AdvertManager.PausePresentation();

            myStoryboard.Pause();

            // The image is loaded from the temporary advert folder using the name
            // AdvertisementID_Filename plus Extension. The same name is built wherever advert
            // images are loaded.
            imgViewAdvert.Source = new BitmapImage(new Uri(new DataConnection().temporaryadvert + AdvertManager.Advertisements[currentadvert].AdvertisementID + "_" + AdvertManager.Advertisements[currentadvert].Filename + AdvertManager.Advertisements[currentadvert].Extension));
            lblViewAdvert.Content = AdvertManager.Advertisements[currentadvert].AdName;
            txbViewAdvert.Text = AdvertManager.Advertisements[currentadvert].Details;

            // The blur on the main dock stays until btnCloseViewAdvert_Click sets Effect back to
            // null.
            BlurEffect blur = new BlurEffect();
            blur.Radius = 6.0;
            dockFront.Effect = blur;

            grdViewAdvert.Visibility = Visibility.Visible;
        }

        private void btnCloseViewAdvert_Click(object sender, RoutedEventArgs e)
        {
            dockFront.Effect = null;
            grdViewAdvert.Visibility = Visibility.Hidden;
            // This resumes both the presentation and the storyboard that were paused when the
            // advert was opened.
            AdvertManager.ResumePresentation(14);
            myStoryboard.Resume();
        }

        private void txbAdvertManager_MouseDown(object sender, MouseButtonEventArgs e)
        {
            grdAdvertManager.Visibility = Visibility.Visible;
            // clickads is false while the manager is open. Closing the manager, saving an advert
            // or cancelling the employer screen sets it back to true.
            clickads = false;

            // The panel is cleared first so that reopening the manager does not list the same
            // adverts twice.
            stpAdverts.Children.Clear();

            if (AdvertManager.Advertisements.Count > 0)
            {
                foreach (Advertisement advert in AdvertManager.Advertisements)
                {
                    Button tempb = new Button();
                    // viewadmanage_Click parses the advertisement ID back out of this name, so the
                    // prefix and the parser must change together.
                    tempb.Name = "advertisement_" + advert.AdvertisementID;
                    tempb.Click += new RoutedEventHandler(viewadmanage_Click);

                    StackPanel stp = new StackPanel();
                    System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                    img.Source = new BitmapImage(new Uri(new DataConnection().temporaryadvert + advert.AdvertisementID + "_" + advert.Filename + advert.Extension));
                    Label lbl = new Label();
                    lbl.Content = advert.AdName;
                    stp.Children.Add(img);
                    stp.Children.Add(lbl);
                    tempb.Content = stp;

                    tempb.Width = 350;
                    tempb.HorizontalAlignment = HorizontalAlignment.Left;

                    stpAdverts.Children.Add(tempb);
                }
            }

            grdEmployerSelect.Visibility = Visibility.Hidden;
        }

        private void viewadmanage_Click(object sender, RoutedEventArgs e)
        {
            Button senderButton = (Button)sender;
            StringBuilder sb = new StringBuilder();

            int j = 14;
            // Button names are built as "advertisement_" + AdvertisementID, and that prefix is 14
            // characters long, so copying from index 14 leaves only the ID. For example,
            // "advertisement_42" gives "42", which becomes 42.
            while (j < senderButton.Name.Length)
            {
                sb.Append(senderButton.Name[j]);
                j++;
            }

            // Convert.ToUInt64 throws a FormatException if the characters after the prefix are not
            // digits.
            ulong? id = Convert.ToUInt64(sb.ToString());

            foreach (Advertisement ad in AdvertManager.Advertisements)
            {
                // If no advertisement has this ID, saveadvert keeps whatever it held before, and
                // that object is what gets shown for editing.
                if (ad.AdvertisementID == id)
                {
                    saveadvert = ad;
                    break;
                }
            }
            populateEditAdvert(saveadvert);

            grdAdvertManager.Visibility = Visibility.Hidden;
            grdAdvertEdit.Visibility = Visibility.Visible;
        }
        #endregion

        #region AdvertEditManage


        private void btnCloseAdvertManager_Click(object sender, RoutedEventArgs e)
        {
            grdAdvertManager.Visibility = Visibility.Hidden;
            clickads = true;
        }

        private void btnAddAdvert_Click(object sender, RoutedEventArgs e)
        {
            grdAdvertManager.Visibility = Visibility.Hidden;
            grdAdvertEdit.Visibility = Visibility.Visible;
            saveadvert = new Advertisement();
            clearEditAdvert();
        }

        private void btnSaveAdvert_Click(object sender, RoutedEventArgs e)
        {
            // Removing the handler before adding it keeps repeated saves on the same advert from
            // running saveadvert_RequestCompleted more than once per request.
            saveadvert.RequestCompleted -= saveadvert_RequestCompleted;
            saveadvert.RequestCompleted += saveadvert_RequestCompleted;
            saveadvert.DownloadProgress += saveadvert_DownloadProgress;
            saveadvert.UploadProgress += saveadvert_UploadProgress;

            saveadvert.AdName = txtAdvertname.Text;
            saveadvert.Details = new TextRange(rtbAdvertDescription.Document.ContentStart, rtbAdvertDescription.Document.ContentEnd).Text;
            // The chosen image's source is kept in tempadvert before the save request starts.
            tempadvert = (imgAdvertSave.Source == null) ? null : imgAdvertSave.Source.ToString();
            saveadvert.Save(saveadvert.Filename);


            initSaveWindow("Saving Advertisement...", false);

            clickads = true;
        }


        void saveadvert_UploadProgress(object sender, UploadProgressChangedEventArgs e)
        {
            prgSaveProgress.Dispatcher.BeginInvoke(new ChangeUploadProgress(changeSaveWindowProgress), e);
        }

        void saveadvert_DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
        {

        }

        void saveadvert_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Inserted and updated rows are added together. A total of 0 counts as a failure, and
            // the message shows the result's OperationState.
            int rows = 0;
            rows += saveadvert.Result.RowsInserted;
            rows += saveadvert.Result.RowsUpdated;

            if (rows > 0)
            {
                txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(changeSaveWindowDescription), " Advertisement Saved.");
            }
            else
            {
                txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(changeSaveWindowDescription), "Failure - " + saveadvert.Result.OperationState);
            }

            // The advertisement list is reloaded so that the presentation and the manager list
            // pick up the saved changes.
            AdvertManager.getAdvertisements();

            grdAdvertEdit.Visibility = Visibility.Hidden;

            saveclosetimer.Start();
        }

        private void btnCloseAdvertEdit_Click(object sender, RoutedEventArgs e)
        {
            grdAdvertEdit.Visibility = Visibility.Hidden;
        }

        private void clearEditAdvert()
        {
            txbAdvertiser.Text = "";
            txtAdvertname.Text = "";
            rtbAdvertDescription.Document = new FlowDocument();
            imgAdvertSave.Source = null;
        }

        private void populateEditAdvert(Advertisement Advertisement)
        {
            txbAdvertiser.Text = Advertisement.AdName;
            txtAdvertname.Text = Advertisement.AdName;
            FlowDocument document = new FlowDocument();
            document.Blocks.Add(new Paragraph(new Run(Advertisement.Details)));
            rtbAdvertDescription.Document = document;

            if ((Advertisement.AdvertisementID + "_" + Advertisement.Filename + Advertisement.Extension) == string.Empty)
            {
                imgAdvertSave.Source = null;
            }
            else
            {
                imgAdvertSave.Source = new BitmapImage(new Uri(new DataConnection().temporaryadvert + Advertisement.AdvertisementID + "_" + Advertisement.Filename + Advertisement.Extension));
            }
        }

        private void getadvert_DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
        {
            
        }

        private void getadvert_DownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // The sender is the Advertisement whose download finished. It is registered with the
            // manager so that it can be presented.
            Advertisement a = (Advertisement)sender;
            AdvertManager.RegisterDownloaded(a);
        }

        private void btnChooseAdvertImage_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog fd = new Microsoft.Win32.OpenFileDialog();
            fd.ShowDialog();

            // A cancelled dialog leaves FileName empty, so the preview and the saved filename stay
            // as they were.
            if (fd.FileName != "")
            {
                imgAdvertSave.Source = new BitmapImage(new Uri(fd.FileName));
                // Filename holds the full local path of the chosen file, and btnSaveAdvert_Click
                // passes it to Save.
                saveadvert.Filename = fd.FileName;
                fd.FileName = "";
            }
        }
        #endregion

        private void EECancel_Click(object sender, RoutedEventArgs e)
        {
            showhide();
            Deselect();
            grdEmployerSelect.Visibility = Visibility.Visible;
            clickads = true;
        }

        private void txbNExit_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Window_Closed ends the whole application.
            this.Close();
        }

        /// <summary>
        /// Closed by Exit or by its X, the window ends the program; log out brings the Login
        /// window back before it closes, and the program keeps running.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (!L.loggedIn)
                return;
            // The polling thread is not a background thread, so it is stopped before exit or log out.
            NotificationManager.stopGetMail();
            Session.Logout();
            // Exit ends the whole application after logging out.
            Application.Current.Shutdown();
        }

        private void txbNLogout_MouseDown(object sender, MouseButtonEventArgs e)
        {
            NotificationManager.stopGetMail();
            // The next Main shows the next login's system messages; this closed one must not too.
            NotificationManager.SystemMessageRequestComplete -= new MessageNotificationDelegate(NotificationManager_SystemMessageRequestComplete);
            // Nothing of this user's mail is left for the next one; the book leaves out its own
            // user, so the next user's getMailNow loads it anew.
            NotificationManager.Logout();
            Session.Logout();
            L.loggedIn = false;
            // Logout closes only this window. The application keeps running.
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Handlers are attached before the Select calls so that no completion can be missed.
            getemployer.RequestCompleted += getemployercompleted;
            getemployeraddress.RequestCompleted += getemployeraddress_RequestCompleted;
            getemployercontact.RequestCompleted += getemployercontact_RequestCompleted;

            // The three employer requests are started together, and each fills its part of the
            // data in its own handler.
            getemployer.Select();
            getemployeraddress.Select();
            getemployercontact.Select();

            ContraventionWizard.Initialize();

            //notifications
            // Polls the mail again every MessageInterval seconds of the session's settings. It
            // starts first: its Initialize replaces the request objects, and the fetch below must
            // read its replies from the ones it sent.
            NotificationManager.getMailAutomatic();
            NotificationManager.getMailNow(MailBox.All);
            // A new UserAccess is created on every load, so the handler is attached only to this
            // instance.
            getuseraccess = new UserAccess();
            getuseraccess.RequestCompleted += new UploadStringCompletedEventHandler(getuseraccess_RequestCompleted);
            getuseraccess.Select(true);

            adobereader = checkadobe();
        }

        private void DisplayNotifications()
        {
            // One button for each unread inbox message; B1_Click and B1_MouseDoubleClick read the
            // NotificationID back from its name.
            stpNotifications1.Children.Clear();
            Button btn;
            foreach (Message m in NotificationManager.InboxMessages)
            {
                if (m.Status == "S")
                {
                    btn = new Button();
                    btn.Content = m.From + ": " + m.Subject;
                    btn.Name = "btnNot_" + m.NotificationID;
                    btn.Click += new RoutedEventHandler(B1_Click);
                    btn.MouseDoubleClick += new MouseButtonEventHandler(B1_MouseDoubleClick);
                    stpNotifications1.Children.Add(btn);
                }
            }
        }
    }
}
