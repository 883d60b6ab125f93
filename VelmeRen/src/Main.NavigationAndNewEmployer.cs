/*
 * Drives the main window's left menu, notification panel, settings and employer screens, and saves
 * new employers through asynchronous requests. Each menu handler first clears the menu highlights
 * with Deselect and, for most screens, hides every content grid with showhide before showing its
 * own grid. Opening an employer fires seven lookups whose completion handlers each fill part of
 * the manager screen. Saving an employer chains work from its completion handler: the new ID is
 * taken from the result and then passed to the registration unit, logo, address and contact saves,
 * while a shared flag array and the save window track progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Text;
using System.Net;
using mitedex;
using System.Net.Mail;
using System.Net.Sockets;

using System.Windows.Input;




using static mitedex.CSVImport;
using Image = mitedex.Image;

namespace VelmeRen
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : Window
    {
        #region Methods
        #region Setup Notification

        /// <summary>
        /// Slides the menu back using menuslideout from its current width, clears the other
        /// highlights and hides all content grids before showing the employer selection grid.
        /// </summary>
        private void txbNEmployerSelect_MouseDown(object sender, MouseButtonEventArgs e)
        {
            menuslideout.From = stpMenu.Width;
            stpMenu.BeginAnimation(Grid.WidthProperty, menuslideout);
            Deselect();
            showhide();
            txbNEmployerSelect.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 147, 144, 144));
            grdEmployerSelect.Visibility = Visibility.Visible;
            clickads = true;
        }
        #endregion

        #region CSVImport
        /// <summary>
        /// Imports the employees of the open employer from three CSV files, chosen in turn: the
        /// employees, their addresses and their contacts. A cancelled dialog imports nothing.
        /// </summary>
        private void btnImportEmployees_Click(object sender, RoutedEventArgs e)
        {
            List<string> files = new List<string>();
            // The three dialogs run in this order, and the three files are used by index in the
            // same order: 0 employees, 1 addresses, 2 contacts.
            foreach (string title in new string[] { "Employees", "Employee addresses", "Employee contacts" })
            {
                Microsoft.Win32.OpenFileDialog csv = new Microsoft.Win32.OpenFileDialog();
                csv.Title = title;
                csv.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
                // The dialog result is ignored; the empty FileName check below stands for a
                // cancelled dialog, so cancelling the second dialog discards the first file too.
                csv.ShowDialog();
                if (csv.FileName == "")
                    return;
                files.Add(csv.FileName);
            }
            // Completed is reached through the class name, so the handler is removed before it is
            // added; repeated imports then leave one subscription and one message per import.
            CSVImport.Completed -= CSVImport_Completed;
            CSVImport.Completed += CSVImport_Completed;
            // All three parsers are given the open employer's ID, so the imported rows belong to
            // the employer last opened through button_Click or saved.
            CSVImport.SaveEmployee(CSVImport.ImportEmployee(files[0], saveemployer.EmployerID),
                CSVImport.ImportEmployeeAddress(files[1], saveemployer.EmployerID),
                CSVImport.ImportEmployeeContact(files[2], saveemployer.EmployerID));
        }

        void CSVImport_Completed(object sender, mitedex.NotificationEventArgs e)
        {
            // Shows only the inserted row count as a bare number.
            MessageBox.Show(EmployeeImportResult.RowsInserted.ToString());
            // The employee list is reloaded as after a save.
            getemployee = new Employee(null, saveemployer.EmployerID);
            // The same completion handler as opening an employer refills the employee list for
            // saveemployer.
            getemployee.RequestCompleted += new UploadStringCompletedEventHandler(getemployee_RequestCompleted);
            getemployee.Select();
        }
        #endregion

        #region NavigationButtonEvents
        /// <summary>
        /// Unlike the employer selection handler, this one does not call showhide, so the settings
        /// grid is shown over whatever grid was already visible.
        /// </summary>
        private void txbNSettings_MouseDown(object sender, MouseButtonEventArgs e)
        {
            menuslideout.From = stpMenu.Width;
            stpMenu.BeginAnimation(Grid.WidthProperty, menuslideout);
            Deselect();

            txbNSettings.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 147, 144, 144));

            // Session intervals are held in seconds and the sliders show minutes, so 300 seconds
            // puts a slider at 5.
            sldContraventions.Value = Session.CurrentSession.ContraventionInterval.Value / 60d;
            sldEnquiries.Value = Session.CurrentSession.EnquiryInterval.Value / 60d;
            sldMessages.Value = Session.CurrentSession.MessageInterval.Value / 60d;

            clickads = false;
            grdSettings.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// menuleft flips on each click, so clicks alternate between opening and closing the menu,
        /// with the expander style swapped to match.
        /// </summary>
        private void txbMenu_MouseDown(object sender, MouseButtonEventArgs e)
        {
            menuleft = !menuleft;
            if (menuleft)
            {
                menuslideout.From = grdMenu.Width;
                grdMenu.BeginAnimation(Grid.WidthProperty, menuslideout);
                grdMenuContent.Visibility = Visibility.Visible;
                txbMenu.Style = (Style)FindResource("MenuExpanderRight");

            }
            else
            {

                menuslidein.From = grdMenu.Width;
                grdMenu.BeginAnimation(StackPanel.WidthProperty, menuslidein);
                grdMenuContent.Visibility = Visibility.Hidden;

                // Closing the menu also hides the settings grid, which sits inside the menu's
                // area.
                grdSettings.Visibility = Visibility.Hidden;
                txbMenu.Style = (Style)FindResource("MenuExpanderLeft");

            }

        }

        private void taxbNotification_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // menuright flips on each click; opening shows the option panel and slides the
            // notification panel out from its current width.
            menuright = !menuright;
            if (menuright)
            {
                stpNotificationOption.Visibility = Visibility.Visible;
                menuslideout.From = stpNotifications.Width;
                stpNotifications.BeginAnimation(StackPanel.WidthProperty, menuslideout);
                taxbNotification.Style = (Style)FindResource("NotificationExpanderLeft");



            }
            else
            {
                // Collapsed rather than Hidden, so the option panel takes no layout space while
                // the panel is closed.
                stpNotificationOption.Visibility = Visibility.Collapsed;
                notislidein.From = stpNotifications.Width;
                stpNotifications.BeginAnimation(StackPanel.WidthProperty, notislidein);
                stpNotifications.BeginAnimation(StackPanel.WidthProperty, menuslidein);
                taxbNotification.Style = (Style)FindResource("NotificationExpanderRight");

            }

        }



        /// <summary>
        /// Resets the seven navigation item highlights; each handler calls this before it
        /// highlights its own item.
        /// </summary>
        private void Deselect()
        {
            txbNInbox.Background = Brushes.Transparent;
            txbNSent.Background = Brushes.Transparent;
            txbNEmployerSelect.Background = Brushes.Transparent;
            txbNSettings.Background = Brushes.Transparent;
            txbNLogout.Background = Brushes.Transparent;
            txbNExit.Background = Brushes.Transparent;
            txbNUserManagement.Background = Brushes.Transparent;
        }
        #endregion

        #region HideShow
        /// <summary>
        /// Hides each known content grid so the caller can show exactly one afterwards.
        /// </summary>
        private void showhide()
        {

            grdInbox.Visibility = Visibility.Hidden;
            grdMessage.Visibility = Visibility.Hidden;
            grdRead.Visibility = Visibility.Hidden;
            grdSentMain.Visibility = Visibility.Hidden;
            grdReply.Visibility = Visibility.Hidden;
            grdDeleteRecieved.Visibility = Visibility.Hidden;
            grdFoward.Visibility = Visibility.Hidden;
            grdContraventions.Visibility = Visibility.Hidden;
            grdEnquiries.Visibility = Visibility.Hidden;
            grdSystem.Visibility = Visibility.Hidden;
            grdEmployerSelect.Visibility = Visibility.Hidden;

            grdEmployerManager.Visibility = Visibility.Hidden;
            grdSettings.Visibility = Visibility.Hidden;
            grdEmployerEdit.Visibility = Visibility.Hidden;
            grdEmployerEdit2.Visibility = Visibility.Hidden;
            grdEmployeeManager.Visibility = Visibility.Hidden;
            grdAddressBook.Visibility = Visibility.Hidden;
            grdSentView.Visibility = Visibility.Hidden;
            grdContraventionWizzard.Visibility = Visibility.Hidden;
            grdUserManagement.Visibility = Visibility.Hidden;
            grdEmployeeHistory.Visibility = Visibility.Hidden;
            grdAddAccess.Visibility = Visibility.Hidden;
            grdReports.Visibility = Visibility.Hidden;

            // Besides the grids named above, every Grid directly inside Middle is hidden. Only
            // Beltaro is left visible as the base view.
            foreach (UIElement di in Middle.Children)
            {
                if (di is Grid)
                    di.Visibility = Visibility.Hidden;
            }

            // Beltaro is set visible after the loop, so it stays visible even if it is itself a
            // Grid inside Middle.
            Beltaro.Visibility = Visibility.Visible;


        }
        #endregion

        #region Save Window

        private void changeSaveWindowDescription(string Description)
        {
            txbSaveDescription.Text = Description;
        }

        /// <summary>
        /// Takes the percentage straight from the upload progress event, so the bar follows a
        /// single upload from 0 to 100.
        /// </summary>
        private void changeSaveWindowProgress(UploadProgressChangedEventArgs e)
        {
            prgSaveProgress.Value = e.ProgressPercentage;
        }
        private void changeSaveWindowProgress(double Percentage)
        {
            prgSaveProgress.Value = Percentage;
        }
        /// <summary>
        /// Adds to the bar rather than setting it, so several finishing parts can each contribute
        /// their share; two steps of 25 take 25 to 75.
        /// </summary>
        private void addSaveWindowProgress(double PercentageAdd)
        {
            prgSaveProgress.Value += PercentageAdd;
        }

        /// <summary>
        /// Shows the save overlay with the bar reset to 0; without ProgBar the bar is hidden but
        /// its value is still reset.
        /// </summary>
        private void initSaveWindow(string Description, Boolean ProgBar = false)
        {
            grdSaveWindow.Visibility = Visibility.Visible;

            prgSaveProgress.Value = 0;
            txbSaveDescription.Text = Description;

            if (ProgBar)
                prgSaveProgress.Visibility = Visibility.Visible;
            else
                prgSaveProgress.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Resets the bar and text and hides the overlay, so the next initSaveWindow starts from a
        /// clean state.
        /// </summary>
        private void clearSaveWindow()
        {
            prgSaveProgress.Value = 0;
            txbSaveDescription.Text = "";
            grdSaveWindow.Visibility = Visibility.Hidden;
        }

        #endregion
        #endregion

        #region Events

        private void btnSaveSettings_Click(object sender, RoutedEventArgs e)
        {

            // The cast truncates before converting minutes back to seconds: a slider at 5.7 stores
            // 300.
            Session.CurrentSession.EnquiryInterval = ((int)sldEnquiries.Value) * 60;

            Session.CurrentSession.ContraventionInterval = ((int)sldContraventions.Value) * 60;

            Session.CurrentSession.MessageInterval = ((int)sldMessages.Value) * 60;

            // Removing before adding keeps one subscription on the shared session, however many
            // times settings are saved.
            Session.CurrentSession.RequestCompleted -= new UploadStringCompletedEventHandler(CurrentSession_RequestCompleted);
            Session.CurrentSession.RequestCompleted += new UploadStringCompletedEventHandler(CurrentSession_RequestCompleted);
            // The save window opens after Save starts; the completion handler changes its text to
            // Saved.
            Session.CurrentSession.Save();
            initSaveWindow("Saving User Settings...");
        }

        private void CurrentSession_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            changeSaveWindowDescription("Saved");
            // saveclosetimer is started here rather than the window being cleared at once, so the
            // Saved text stays on screen until the timer runs.
            saveclosetimer.Start();

            clickads = true;
            Deselect();

            grdSettings.Visibility = Visibility.Hidden;
        }
        #endregion



        #region EmployerManagement

        #region CreateEmployer

        /// <summary>
        /// Setting saveimage.Filename is what later makes saveemployer_RequestCompleted upload a
        /// logo; with no file chosen, Filename keeps its earlier value.
        /// </summary>
        private void btnChooseLogo2_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog logo = new Microsoft.Win32.OpenFileDialog();
            logo.ShowDialog();
            if (logo.FileName != "")
            {
                imgEmployerEditLogo2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(logo.FileName));
                saveimage.Filename = logo.FileName;
                // The dialog's FileName is cleared after it has been copied into saveimage.
                logo.FileName = "";

            }
        }

        /// <summary>
        /// Rebuilds the employer list from scratch on each completion, keeping only employers whose
        /// trading name passes search against the current search box text.
        /// </summary>
        private void getemployercompleted(object sender, UploadStringCompletedEventArgs e)
        {
            stpEmployers.Children.Clear();
            SortedDictionary<string, Button> sBtnList = new SortedDictionary<string, Button>();
            if (getemployer.Employers.Count > 0)
                foreach (KeyValuePair<ulong, Employer> emp in getemployer.Employers)
                {
                    if (search(txtEmployerSearch.Text, emp.Value.TradingName))
                    {
                        Button btnemployer = new Button();
                        btnemployer.Style = listbuttonstyle;
                        btnemployer.Margin = new Thickness(10, 0, 0, 0);
                        btnemployer.FontFamily = new System.Windows.Media.FontFamily("Exo 2.0");
                        btnemployer.Content = emp.Value.TradingName;
                        btnemployer.Click += new RoutedEventHandler(button_Click);
                        btnemployer.Foreground = Brushes.White;
                        btnemployer.Visibility = Visibility.Visible;
                        btnemployer.FontSize = 14;
                        // The name carries the employer ID after a fixed 12-character prefix,
                        // which button_Click reads back.
                        btnemployer.Name = "btnemployer_" + emp.Value.EmployerID;
                        // Keying by trading name makes the buttons appear alphabetically; the
                        // employer ID after it keeps employers with the same trading name apart.
                        sBtnList.Add(emp.Value.TradingName + "\0" + emp.Value.EmployerID, btnemployer);
                    }
                }

            // SortedDictionary enumerates in key order, so the buttons are added alphabetically by
            // trading name.
            foreach (KeyValuePair<string, Button> btn in sBtnList)
            {
                stpEmployers.Children.Add(btn.Value);
            }

        }


        private void button_Click(object sender, RoutedEventArgs e)
        {
            clickads = false;
            Button temp = (Button)sender;
            StringBuilder sb = new StringBuilder();
            // Skips the 12 characters of "btnemployer_", so a button named btnemployer_42 yields
            // "42".
            for (int i = 12; i < temp.Name.Length; i++)
                sb.Append(temp.Name[i]);

            ulong Id = Convert.ToUInt64(sb.ToString());

            try
            {
                // Only users below level 3 have buttons set from their access list; other users
                // leave the buttons in their current state.
                if (Session.CurrentUser.UserLevel < 3)
                {
                    // The first access entry for this employer decides: Read disables the edit,
                    // create, wizard and report buttons, and Write enables them. With no entry for
                    // the employer, the buttons keep their earlier state.
                    foreach (UserAccess access in UserAccessDictionarySelf[Session.CurrentUser.UserID.Value])
                    {
                        if (access.EmployerID == ulong.Parse(sb.ToString()) && access.AccessLevel == (ulong)AccessRights.Read)
                        {
                            btnEditEmployee.IsEnabled = false;
                            btnCreateEmployee.IsEnabled = false;
                            btnCreatePosition.IsEnabled = false;
                            btnCreateDepartment.IsEnabled = false;

                            btnEditEmployer.IsEnabled = false;

                            btnShowContraventionWizard.IsEnabled = false;

                            btnShowReports.IsEnabled = false;
                            break;
                        }
                        else if (access.EmployerID == ulong.Parse(sb.ToString()) && access.AccessLevel == (ulong)AccessRights.Write)
                        {
                            btnEditEmployee.IsEnabled = true;
                            btnCreateEmployee.IsEnabled = true;
                            btnCreatePosition.IsEnabled = true;
                            btnCreateDepartment.IsEnabled = true;

                            btnEditEmployer.IsEnabled = true;

                            btnShowContraventionWizard.IsEnabled = true;

                            btnShowReports.IsEnabled = true;
                            break;
                        }
                    }
                }

                // Nothing is shown unless the ID parsed from the button name is still in the
                // loaded employer list.
                if (getemployer.Employers.ContainsKey(Id))
                {

                    imgEmployerManagerLogo.Source = null;
                    // The previous employer's selected employee and lists go too, as when the
                    // manager is closed, so Edit cannot move that employee to this employer.
                    clearEmployerManager();
                    grdEmployerSelect.Visibility = Visibility.Hidden;
                    grdEmployerManager.Visibility = Visibility.Visible;
                    // saveemployer and the session share the selected employer, so later saves and
                    // imports use this employer's ID.
                    saveemployer = Session.CurrentEmployer = getemployer.Employers[Id];
                    // The session address and contact are reset to empty objects so the previous
                    // employer's details are not kept while the new lookups run.
                    Session.CurrentEmployerAddress = new EmployerAddress();
                    Session.CurrentEmployerContact = new EmployerContact();
                    // Seven lookups start here and may complete in any order. Each completion
                    // handler fills only its own part of the screen.
                    getimage = new Image(null, saveemployer.EmployerID);
                    getimage.RequestCompleted += new UploadStringCompletedEventHandler(getimage_RequestCompleted);
                    getimage.Select();
                    populateEmployerManagement(saveemployer);
                    getemployee = new Employee(null, saveemployer.EmployerID);
                    getemployee.RequestCompleted += new UploadStringCompletedEventHandler(getemployee_RequestCompleted);
                    getemployee.Select();
                    getdepartment = new Department(null, saveemployer.EmployerID);
                    getdepartment.RequestCompleted += new UploadStringCompletedEventHandler(getdepartment_RequestCompleted);
                    getdepartment.Select();
                    getposition = new Position(null, saveemployer.EmployerID);
                    getposition.RequestCompleted += new UploadStringCompletedEventHandler(getposition_RequestCompleted);
                    getposition.Select();
                    getemployeraddress = new EmployerAddress(null, Session.CurrentEmployer.EmployerID);
                    getemployeraddress.RequestCompleted += new UploadStringCompletedEventHandler(getemployeraddress_RequestCompleted);
                    getemployeraddress.Select();
                    getemployercontact = new EmployerContact(null, Session.CurrentEmployer.EmployerID);
                    getemployercontact.RequestCompleted += new UploadStringCompletedEventHandler(getemployercontact_RequestCompleted);
                    getemployercontact.Select();
                    // The document lookup is filtered only by employer, with the first two
                    // arguments left null.
                    getdocument = new Document(null, null, Session.CurrentEmployer.EmployerID);
                    getdocument.RequestCompleted += new UploadStringCompletedEventHandler(getdocument_RequestCompleted);
                    getdocument.Select();
                }


            }
            catch (Exception)
            {
            }
        }

        #region Department
        /// <summary>
        /// The department dictionary is stored in the session before PopulateDepartmentList, which
        /// reads it from there.
        /// </summary>
        private void getdepartment_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            Session.CurrentDepartments = getdepartment.DictionaryDepartments;
            PopulateDepartmentList();


        }

        /// <summary>
        /// Lists the employer's positions in the Positions tab, one button each.
        /// </summary>
        private void getposition_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Cleared first so that reopening an employer does not append to the previous
            // employer's positions.
            stpTabPositions.Children.Clear();
            foreach (Position p in getposition.Positions)
            {
                Button btn = new Button();
                btn.Style = listbuttonstyle;
                btn.Content = p.PositionName;
                stpTabPositions.Children.Add(btn);
            }
        }


        #endregion
        #region Load Logo
        /// <summary>
        /// The cached logo file is named ID_filename.extension in the temporary images folder, so a
        /// logo is downloaded only when it has no cached copy or the server check reports one is
        /// needed.
        /// </summary>
        private void getimage_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            imgEmployerEditLogo.Source = null;
            if (getimage.Images.Count > 0)
            {
                // Both getimage and saveimage now refer to the first stored image, so a later save
                // in this session writes over that image.
                getimage = saveimage = getimage.Images[0];
                Session.CurrentLogo = saveimage;
                String temp = Path.Combine(new DataConnection().temporaryimages, getimage.ImageID + "_" + getimage.Filename + getimage.Extension);
                if (!File.Exists(temp))
                {
                    getimage.DownloadCompleted += new System.ComponentModel.AsyncCompletedEventHandler(getimage_DownloadCompleted);
                    getimage.DownloadProgress += new DownloadProgressChangedEventHandler(getimage_DownloadProgress);
                    getimage.Download();
                }
                else
                {
                    FileInfo fi = new FileInfo(temp);

                    // A zero-length cached file takes neither branch, so the logo stays empty.
                    if (fi.Length > 0)
                    {
                        // When DownloadFromServer reports true, the logo is downloaded again
                        // through the image object instead of being read from the cache.
                        if (FileManager.DownloadFromServer(temp, Server.Connection + "Logo/" + getimage.ImageID + getimage.Extension))
                        {
                            getimage.DownloadCompleted += new System.ComponentModel.AsyncCompletedEventHandler(getimage_DownloadCompleted);
                            getimage.DownloadProgress += new DownloadProgressChangedEventHandler(getimage_DownloadProgress);
                            getimage.Download();
                        }
                        else
                        {
                            // The file is decoded through System.Drawing so its bytes can be kept
                            // in the session in the original format, then shown in WPF from its
                            // path.
                            using (System.Drawing.Image img = System.Drawing.Image.FromFile(temp))
                            using (MemoryStream msLogo = new MemoryStream())
                            {
                                // Save to bytes - as an additional copy
                                img.Save(msLogo, img.RawFormat);
                                Session.CurrentLogoBytes = msLogo.ToArray();
                            }
                            imgEmployerManagerLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(temp));
                        }
                    }
                }
            }
            else
            {
                // With no stored logo, a blank image tied to the open employer is prepared so a
                // logo chosen later is saved against it.
                saveimage = new Image(null, saveemployer.EmployerID);
            }
        }

        /// <summary>
        /// RawFormat re-encodes the image in the format it was loaded from, so a PNG stays PNG.
        /// </summary>
        public byte[] imageToByteArray(System.Drawing.Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            imageIn.Save(ms, imageIn.RawFormat);
            return ms.ToArray();
        }

        /// <summary>
        /// The stream is not disposed because System.Drawing reads from it for as long as the
        /// returned image is in use.
        /// </summary>
        public System.Drawing.Image byteArrayToImage(byte[] byteArrayIn)
        {
            MemoryStream ms = new MemoryStream(byteArrayIn);
            System.Drawing.Image returnImage = System.Drawing.Image.FromStream(ms);
            return returnImage;
        }


        void getimage_DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
        {
        }
        /// <summary>
        /// Rebuilds the same cache path as the request handler, so the two must stay in step.
        /// </summary>
        private void getimage_DownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            String temp = Path.Combine(new DataConnection().temporaryimages, getimage.ImageID + "_" + getimage.Filename + getimage.Extension);
            FileInfo fi = new FileInfo(temp);
            if (fi.Length > 0)
            {
                using (System.Drawing.Image img = System.Drawing.Image.FromFile(temp))
                using (MemoryStream msLogo = new MemoryStream())
                {
                    // Save to bytes - as an additional copy
                    img.Save(msLogo, img.RawFormat);
                    Session.CurrentLogoBytes = msLogo.ToArray();
                }


                imgEmployerManagerLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(temp));
            }
            else
            {
                // When the download left an empty file, the image is recreated with the request
                // handler subscribed once, so its completion runs the cache and download check
                // again.
                getimage.RequestCompleted -= new UploadStringCompletedEventHandler(getimage_RequestCompleted);
                getimage.RequestCompleted += new UploadStringCompletedEventHandler(getimage_RequestCompleted);
                getimage.ReCreate();
            }
        }


        #endregion
        #region Save Employer
        private void btnCreateEmployer_Click(object sender, RoutedEventArgs e)
        {

            // Hides all grids and highlights before showing the new-employer form.
            showhide();
            Deselect();
            saveemployer = new Employer();
            // A fresh image, so a logo chosen here is not saved over the last opened employer's.
            saveimage = new Image();
            grdEmployerEdit2.Visibility = Visibility.Visible;

            // This subscription is on the Employer created here; btnNewEmployerSave_Click saves a
            // fresh Employer with its own subscription.
            saveemployer.RequestCompleted += new UploadStringCompletedEventHandler(saveemployer_RequestCompleted);
            clearNewEmployer();



            clickads = false;
            txtTradingName.Clear();
            txtRegisterNumber.Clear();
            txtPAYeNumber.Clear();
            txtReference.Clear();
            txtRate.Clear();

            txtUnitNumber.Clear();
            txtComplexName.Clear();
            txtStreetNumber.Clear();
            txtStreetName.Clear();
            txtSuburb.Clear();
            txtSuburb.Clear();
            txtCity.Clear();
            txtPostalAddress.Clear();

            txtEmail.Clear();
            txtTelNumber.Clear();
            txtCellNumber.Clear();
            txtFaxNumber.Clear();
        }

        private void btnNewEmployerSave_Click(object sender, RoutedEventArgs e)
        {
            // A fresh Employer, address and contact are built on each save, so a repeated click
            // inserts a new employer rather than updating the last one.
            saveemployer = new Employer();
            saveemployer.RequestCompleted += new UploadStringCompletedEventHandler(saveemployer_RequestCompleted);

            saveemployeraddress = new EmployerAddress();
            saveemployercontact = new EmployerContact();

            saveemployer.TradingName = txtTradingName.Text;
            saveemployer.RegisterNumber = txtRegisterNumber.Text;
            saveemployer.PAYENumber = txtPAYeNumber.Text;
            saveemployer.Reference = txtReference.Text;

            decimal parse = new decimal();
            // TryParse leaves 0 when the rate text is not a number, so a blank or invalid rate is
            // saved as 0.
            Decimal.TryParse(txtRate.Text, out parse);
            saveemployer.Rate = parse;

            saveemployeraddress.UnitNumber = txtUnitNumber.Text;
            saveemployeraddress.ComplexName = txtComplexName.Text;
            saveemployeraddress.StreetNumber = txtStreetNumber.Text;
            saveemployeraddress.StreetName = txtStreetName.Text;
            saveemployeraddress.Suburb = txtSuburb.Text;
            saveemployeraddress.City = txtCity.Text;
            saveemployeraddress.PostalCode = txtPostalAddress.Text;

            saveemployercontact.Email = txtEmail.Text;
            saveemployercontact.TelNumber = txtTelNumber.Text;
            saveemployercontact.CellNumber = txtCellNumber.Text;
            saveemployercontact.FaxNumber = txtFaxNumber.Text;


            if (imgEmployerEditLogo2.Source != null)
            {
                // Kept so the manager screen can show the chosen logo after the save without
                // waiting for a download.
                tempimage = imgEmployerEditLogo2.Source.ToString();
            }

            // Tells the completion handler that this is a new employer, so it adds one
            // registration unit.
            register = true;

            saveemployer.Save();
            // There are four completion flags. Index 0 is set when the employer saves and index 1
            // when a logo save completes, or at once when there is no logo. employersavecomplete
            // reports success only once all four are true.
            employersaveparts = new Boolean[] { false, false, false, false };
            initSaveWindow("Saving Employer...", true);
        }
        #endregion

        #region Edit Employer

        /// <summary>
        /// Restores the manager logo from tempimage and discards any logo picked on the edit screen
        /// by starting a fresh saveimage.
        /// </summary>
        private void btnEditEmployerCancel(object sender, RoutedEventArgs e)
        {
            showhide();
            Deselect();
            saveimage = new Image();
            imgEmployerManagerLogo.Source = tempimage == "" ? null : new System.Windows.Media.Imaging.BitmapImage(new Uri(tempimage));
            imgEmployerEditLogo.Source = null;
            grdEmployerManager.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Clears only TextBoxes placed directly in the grid; nested ones are not reached.
        /// </summary>
        private void clearNewEmployer()
        {
            foreach (UIElement child in grdNewEmployerFields.Children)
            {
                if (child is TextBox)
                {
                    TextBox temp = (TextBox)child;
                    temp.Clear();
                }
            }
        }

        /// <summary>
        /// Reports success once, when the last part finishes; earlier calls with a false flag do
        /// nothing.
        /// </summary>
        void employersavecomplete()
        {
            Boolean complete = true;
            foreach (bool part in employersaveparts)
            {
                if (!part)
                {
                    complete = false;
                    break;
                }
            }

            if (complete)
            {
                // The text change is queued on the UI thread through the text block's Dispatcher.
                txbSaveDescription.Dispatcher.BeginInvoke(new ChangeText(changeSaveWindowDescription), "Employer Saved.");

                saveclosetimer.Start();
            }
        }

        void saveemployer_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            employersaveparts[0] = true;
            // The first part moves the bar to 25 and later parts add to it.
            prgSaveProgress.Dispatcher.BeginInvoke(new ChangeSaveProgress(changeSaveWindowProgress), 25d);

            // An employer without an ID is new, so its ID comes from the insert result; the logo,
            // address and contact saves below depend on it.
            if (saveemployer.EmployerID == null || saveemployer.EmployerID == 0)
            {
                saveemployer.EmployerID = saveemployer.Result.InsertID;
            }

            if (register)
            {
                // The registration unit uses today's short date, the trading name and reference;
                // the flag is cleared at once so it is created only once per save.
                Unit Reg = new Unit(null, saveemployer.EmployerID, DateTime.Now.ToShortDateString(), "Registration - " + saveemployer.TradingName, 1, 'B', saveemployer.Reference);
                Reg.RequestCompleted += new UploadStringCompletedEventHandler(registration_RequestCompleted);
                Reg.Save();
                register = false;
            }


            // With no logo file chosen, the logo part is marked done at once and adds nothing to
            // the bar.
            if (saveimage.Filename != null)
            {
                saveimage.EmployerID = saveemployer.EmployerID;
                saveimage.RequestCompleted += new UploadStringCompletedEventHandler(saveimage_RequestCompleted);
                saveimage.Save(saveimage.Filename);
            }
            else
                employersaveparts[1] = true;

            // Address and contact are saved only here, after the employer ID is known.
            saveemployeraddress.EmployerID = saveemployer.EmployerID;
            saveemployeraddress.RequestCompleted += new UploadStringCompletedEventHandler(saveemployeraddress_RequestCompleted);
            saveemployeraddress.Save();

            saveemployercontact.EmployerID = saveemployer.EmployerID;
            saveemployercontact.RequestCompleted += new UploadStringCompletedEventHandler(saveemployercontact_RequestCompleted);
            saveemployercontact.Save();

            if (tempimage != string.Empty)
            {
                imgEmployerManagerLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(tempimage));

            }
            // Reloads the employer list so the new or changed employer appears in the selection
            // screen.
            getemployer = new Employer();
            getemployer.RequestCompleted += new UploadStringCompletedEventHandler(getemployercompleted);
            getemployer.Select();


            showhide();
            Deselect();
            // The manager screen is filled from the saved employer in memory without waiting for
            // the reload.
            populateEmployerManagement(saveemployer);

            grdEmployerManager.Visibility = Visibility.Visible;

            employersavecomplete();
        }


        #endregion
        void registration_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {

        }

        /// <summary>
        /// The logo part adds 25 to the bar and then checks whether the whole save is complete.
        /// </summary>
        void saveimage_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            employersaveparts[1] = true;
            prgSaveProgress.Dispatcher.BeginInvoke(new ChangeSaveProgress(addSaveWindowProgress), 25d);
            employersavecomplete();
        }
        #endregion
        #endregion
    }
}
