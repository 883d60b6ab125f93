/*
 * Declares the namespace's shared enums, delegate signatures and small read-only interfaces, with
 * no executable logic. Several enums start counting at 1, so their default value of 0 names no
 * member. Two byte-backed enums take their values from letters, so each stored number is the
 * character code of a single letter.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


namespace mitedex
{
    public delegate void AccountsSaveCompleteHandler(string Message);

    public enum ActionType { Warning, Enquiry, Supervision, Appeal }

    /// <summary>
    /// Each member's underlying byte is the character code of its letter, so casting a value back
    /// to char gives 'G', 'D' or 'C'.
    /// </summary>
    public enum ChartOfAccountType : byte { GeneralLedger = (byte)'G', DebitControl = (byte)'D', Creditor = (byte)'C' }

    public enum ContraRequestState { Started, Stopped, TimeOut, Completed, OffenceCategory, NewEnquiry, NewContravention }

    public delegate void ContraventionRequest(object sender, ContraventionRequestArgs e);

    public enum ContraventionRequestType { Category, Penalty, Offence, All }

    public delegate void ElementAddedDelegate();

    /// <summary>
    /// The first four members count up from 1 to 4. PrecautionarySuspensions is set to 4 as well,
    /// so it equals Terminations as a number, and Suspension follows as 5.
    /// </summary>
    public enum EmployeeDetail { Contraventions = 1, Enquiries, Repudiations, Terminations, PrecautionarySuspensions = 4, Suspension }

    /// <summary>
    /// Counting starts at 1, so Scheduled is 1 and Completed is 5, and default(EnquiryType) is 0,
    /// which matches no member.
    /// </summary>
    public enum EnquiryType { Scheduled = 1, RefusedToAttend, Postponed, HeldInAbsentia, Completed }

    public interface IReportable
    {
        UInt64? EmployeeID { get; set; }
    }

    public interface ISuspendable
    {
        string StartDate { get; }
        string EndDate { get; }
        string ReportDate { get; }
        string Person { get; }
        string Details { get; }
        string Status { get; }
    }

    public interface ITerminate
    {
        string NotificationDate { get; }
        string FinalDate { get; }
        string ReportDate { get; }
        string Type { get; }
        string Status { get; }
    }

    /// <summary>
    /// Counting starts at 1, so None is 5, and default(BeltaroServer) is 0, which names no server.
    /// </summary>
    public enum BeltaroServer { DevelopmentServer = 1, LocalServer, BeltaroServer, FentelioServer, None }

    public enum MailBox { Inbox, InboxAll, Outbox, Sentbox, Contraventions, Enquiries, Archives, All, NewUserBox, ReplyBox, ToPartnerBox, FromPartnerBox, SaveBox }

    public enum MessageNotificationType { Incoming, InformationReport, EmployeeFeedbackOnSuspension }

    public delegate void MessageNotificationDelegate(object sender, MessageNotificationEventArgs e);

    public enum MessageStatus { Notified, Sent, Read, Flagged, Deleted }

    /// <summary>
    /// January is set to 1, so each member's number equals the calendar month number, as in
    /// DateTime.Month.
    /// </summary>
    public enum Month { January = 1, February, March, April, May, June, July, August, September, October, November, December };

    /// <summary>
    /// As with ChartOfAccountType, each byte is the character code of the member's letter, for
    /// example Automatic is (byte)'A'.
    /// </summary>
    public enum PostType : byte { Automatic = (byte)'A', Manual = (byte)'M', Revised = (byte)'R', Changed = (byte)'B', UnAssigned = (byte)'U' }

    /// <summary>
    /// None is 1 rather than 0, so an unassigned ReferenceType (0) is not the same as None.
    /// </summary>
    public enum ReferenceType { None = 1, ContraventionReference, EnquiryReference }

    public delegate void RequestCompleteDelegate(object sender, NotificationEventArgs e);

    public enum SearchByDate { StartDate, EndDate, None }

    public enum SizePie { small, medium, large }

    public enum Suspend { NotSuspended = 1, SuspendedWithPay, SuspendedWithoutPay }

    public enum Verdict { NotDecided = 1, NotGuilty, Guilty }

    public enum WizardMode { Create, View, Save, Classify, DisplayDocument, CreateAndViewEditDocument, SaveAndDisplayDocument, NextSelected, BackSelected, Upload }


    public delegate void AdvertDelegate();

    public delegate void AdvertRegisterDelegate(Advertisement Advertisement);

}
