/*
 * Runs the data operations of an enquiry: fetching, saving and deleting, plus turning it into text
 * for transfer. Select, Save and Delete each create a new DataConnection, attach one completion
 * handler and start the request. Each handler puts its outcome in Result, or fills Enquiries for a
 * fetch, and then raises RequestCompleted with null event args. SaveSelf first checks the form,
 * then saves the linked contravention. Only after that save succeeds does
 * contravention_RequestCompleted save this enquiry, with SaveSelfEnquiryCompleted reporting to the
 * save window. ToString writes every field in a fixed order between Converter.Start and
 * Converter.End.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Net;
using System.Collections.Generic;
using System.Text;

namespace mitedex
{
    public partial class Enquiry
    {
        #region Select

        /// <summary>
        /// Starts an asynchronous fetch of enquiries that match this object's fields. The list
        /// arrives in Enquiries through SelectEnquiryCompleted. Each call replaces the
        /// dataconnection field with a fresh instance.
        /// </summary>
        public void Select()
        {
            dataconnection = new DataConnection();
            // The handler is attached before RequestEnquiries starts the request, so the
            // completion cannot fire before anyone is listening.
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(this.SelectEnquiryCompleted);
            dataconnection.RequestEnquiries(this);
        }
        #endregion
        #region Save
        /// <summary>
        /// Saves this enquiry exactly as it stands, with no form checks and no contravention step.
        /// Its completion goes to SaveEnquiryCompleted, which, unlike the SaveSelf path, never
        /// writes an insert ID back into EnquiryID.
        /// </summary>
        public void Save()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(this.SaveEnquiryCompleted);
            dataconnection.SaveEnquiries(this);
        }
        /// <summary>
        /// Handles the Next button's save in two stages. It checks the five required form fields,
        /// then saves the contravention, and only when that save succeeds does the callback save
        /// this enquiry.
        /// </summary>
        private void SaveSelf()
        {
            // Gathers one line per missing field, so an empty builder means every check passed.
            // For example, a blank venue and a blank chairperson add two lines, and both appear in
            // a single message box.
            StringBuilder sr = new StringBuilder();
            if (dtpArrDate.SelectedDate == null)
            {
                sr.AppendLine("> Please enter an Enquiry Date.");
            }
            // Only an exactly empty string counts as missing, so text made only of spaces passes
            // this check.
            if (txtArrTime.Text == "")
            {
                sr.AppendLine("> Please enter an Enquiry Time.");
            }
            if (txtArrPlace.Text == "")
            {
                sr.AppendLine("> Please enter an Enquiry Venue.");
            }
            if (txtArrChairperson.Text == "")
            {
                sr.AppendLine("> Please enter a Chairperson.");
            }
            if (txtArrComplainant.Text == "")
            {
                sr.AppendLine("> Please enter a Complainant.");
            }

            if (sr.ToString() == "")
            {
                // ContraventionDate must parse as a date. DateTime.Parse throws if it does not,
                // and at that point nothing has been sent yet.
                DateTime offencedate = DateTime.Parse(contravention.ContraventionDate);
                StringBuilder details = new StringBuilder();
                // On this path the enquiry type is always set to 1, whatever value the constructor
                // received.
                this.EnquiryType = 1;
                // Takes the plain text of the whole rich text box, from ContentStart to
                // ContentEnd, adds the character with code 25, and uses the result as the
                // contravention's details.
                details.Append(new TextRange(rtbAllegedOffence.Document.ContentStart, rtbAllegedOffence.Document.ContentEnd).Text + (char)25);

                // Removing before adding keeps exactly one subscription even if SaveSelf runs
                // again. Delegates compare equal by target and method, so a new delegate instance
                // still removes the earlier one.
                contravention.RequestCompleted -= new UploadStringCompletedEventHandler(contravention_RequestCompleted);
                contravention.RequestCompleted += new UploadStringCompletedEventHandler(contravention_RequestCompleted);
                contravention.Details = details.ToString();
                contravention.UserFullname = Session.CurrentUser.FullName;
                contravention.ContraventionStatus = "Created";

                // These form values are copied into the enquiry now because the later
                // SaveEnquiries(this) in the callback sends whatever the fields hold at that
                // moment.
                this.chairperson = txtArrChairperson.Text;
                this.complainant = txtArrComplainant.Text;
                this.place = txtArrPlace.Text;
                this.EnquiryTime = txtArrTime.Text;
                // The cast cannot fail here, because a null date was rejected above. The format
                // gives a four-digit year followed by zero-padded month and day, joined by
                // hyphens.
                enquirydate = ((DateTime)dtpArrDate.SelectedDate).ToString("yyyy-MM-dd");
                contravention.PenaltyLevel = 4;
                // Starts the asynchronous contravention save. The chain continues in
                // contravention_RequestCompleted.
                contravention.Save();

                // The save window is created after the request starts. Both callbacks in the chain
                // call setDescription and CloseSave on this field.
                savewindow = new SaveWindow("Saving...", false);
            }
            else
            {
                MessageBox.Show(sr.ToString(), "Information Required", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Continues SaveSelf once the contravention save reports back. It detaches itself first so
        /// that later saves of the same contravention do not start another enquiry save.
        /// </summary>
        private void contravention_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            contravention.RequestCompleted -= new UploadStringCompletedEventHandler(contravention_RequestCompleted);
            // Success needs both a positive insert ID and at least one inserted row. For example,
            // InsertID 7 with RowsInserted 0 counts as failure.
            if (!((contravention.Result.InsertID > 0) && (contravention.Result.RowsInserted > 0)))
            {
                // The contravention's result is copied so that Result shows why the first stage
                // failed. The enquiry save is then skipped.
                this.operationresult = contravention.Result;
                savewindow.setDescription("Failure: " + contravention.Result.OperationState);
                if (RequestCompleted != null)
                {
                    RequestCompleted(sender, null);
                }
                savewindow.CloseSave();
                return;
            }
            // Points the enquiry at the new contravention row. TypeReference 2 is set before
            // SaveEnquiries sends the fields.
            this.reference = contravention.Result.InsertID;
            TypeReference = 2;
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(this.SaveSelfEnquiryCompleted);
            dataconnection.SaveEnquiries(this);
        }

        /// <summary>
        /// Saves a batch of enquiries in one request. The single outcome lands in this object's
        /// Result.
        /// </summary>
        public void Save(List<Enquiry> Enquiries)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(this.SaveEnquiryCompleted);
            dataconnection.SaveEnquiries(Enquiries);
        }

        /// <summary>
        /// On success, replaces Enquiries with the parsed list and leaves Result as it was. On a
        /// transport error, keeps the old list and puts the error message into a zero-filled
        /// OperationResult.
        /// </summary>
        private void SelectEnquiryCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                this.enquiries = Converter.ParseToEnquiry(e.Result);
                if (RequestCompleted != null)
                {
                    RequestCompleted(sender, null);
                }
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null)
                {
                    RequestCompleted(sender, null);
                }
            }
        }

        /// <summary>
        /// Final step of the SaveSelf chain. It records the server's result, updates the save
        /// window and always closes it.
        /// </summary>
        private void SaveSelfEnquiryCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if ((operationresult.InsertID > 0) && (operationresult.RowsInserted > 0))
                {
                    // Only a new enquiry takes the insert ID. An enquiry that already has an ID
                    // keeps it.
                    if (this.enquiryid == null)
                    {
                        this.enquiryid = this.operationresult.InsertID;
                    }
                    savewindow.setDescription("Saved.");
                }
                else
                {
                    savewindow.setDescription("Failure: "+ this.operationresult.OperationState);
                }
                if (RequestCompleted != null)
                {
                    RequestCompleted(sender, null);
                }
            }
            else
            {
                // On a transport error the save window text is not changed, but the window is
                // still closed below.
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null)
                {
                    RequestCompleted(sender, null);
                }
            }
            // Runs on both branches, so the save window opened by SaveSelf is closed whatever the
            // outcome.
            savewindow.CloseSave();
        }

        /// <summary>
        /// Shared by both Save overloads. It only records the parsed result or the error message;
        /// it never touches EnquiryID.
        /// </summary>
        private void SaveEnquiryCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null)
                {
                    RequestCompleted(sender, null);
                }
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null)
                {
                    RequestCompleted(sender, null);
                }
            }
        }

        #endregion

        #region Delete
        /// <summary>
        /// Asks for this enquiry to be deleted. The outcome is left in Result by
        /// DeleteEnquiryCompleted.
        /// </summary>
        public void Delete()
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(this.DeleteEnquiryCompleted);
            dataconnection.DeleteEnquiries(this);
        }
        public void Delete(List<Enquiry> Enquiries)
        {
            dataconnection = new DataConnection();
            dataconnection.UploadStringCompleted += new UploadStringCompletedEventHandler(this.DeleteEnquiryCompleted);
            dataconnection.DeleteEnquiries(Enquiries);
        }

        /// <summary>
        /// Works like SaveEnquiryCompleted: on success it parses the server reply into Result, and
        /// on error it wraps the message, raising RequestCompleted either way.
        /// </summary>
        private void DeleteEnquiryCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                this.operationresult = Converter.ParseToOperationResult(e.Result);
                if (RequestCompleted != null)
                {
                    RequestCompleted(sender, null);
                }
            }
            else
            {
                this.operationresult = new OperationResult(0, 0, 0, null, e.Error.Message);
                if (RequestCompleted != null)
                {
                    RequestCompleted(sender, null);
                }
            }
        }
        #endregion

        /// <summary>
        /// Writes 27 fields separated by 26 delimiters, and each field's place in this order sets
        /// its position in the string. A null nullable ID or null string adds nothing, so it looks
        /// the same as an empty one. Unset int fields add 0.
        /// </summary>
        public override string ToString()
        {
            StringBuilder Enquirystring = new StringBuilder();

            Enquirystring.Append(Converter.Start);
            Enquirystring.Append(this.EnquiryID);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.EmployeeID);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.EmployerID);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.Reference);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.TypeReference);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.EnquiryDate);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.EnquiryTime);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.Suspend);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.SuspendDate);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.Place);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.Chairperson);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.Complainant);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.OffenceDate);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.NotifyDate);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.Verdict);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.Outcome);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.PreviousEnquiryDate);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.PreviousEnquiryTime);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.PreviousEnquiryPlace);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.EnquiryStatus);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.EnquiryType);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.EnquiryDateFrom);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.EnquiryDateTo);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.EnquiryTimeFrom);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.EnquiryTimeTo);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.OffenceDateFrom);
            Enquirystring.Append(Converter.Delimiter);
            Enquirystring.Append(this.OffenceDateTo);
            Enquirystring.Append(Converter.End);

            return Enquirystring.ToString();
        }
    }
}
