/*
 * Read-only snapshot of one suspension that implements ISuspendable; it can be built from separate
 * values or copied field by field from a Suspension.
 */
using System;

namespace mitedex
{
    public class SuspensionItem : ISuspendable
    {
        private UInt64 suspensionid;
        private string startdate;
        private string enddate;
        private string reportdate;
        private string person;
        private string details;
        private string status;

        #region Properties
        public UInt64 SuspensionID { get { return suspensionid; } }

        public string StartDate { get { return startdate; } }

        public string EndDate { get { return enddate; } }

        public string ReportDate { get { return reportdate; } }

        public string Person { get { return person; } }

        public string Details { get { return details; } }

        public string Status { get { return status; } }
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves SuspensionID at 0 and every string null.
        /// </summary>
        public SuspensionItem() { }

        public SuspensionItem(UInt64 SuspensionID, string StartDate, string EndDate, string ReportDate, string Person, string Details, string Status) 
        { suspensionid = SuspensionID; startdate = StartDate; enddate = EndDate; reportdate = ReportDate; person = Person; details = Details; status = Status; }

        /// <summary>
        /// Reads SuspendID.Value, so the Suspension must carry an ID; Status is taken from
        /// SusStatus.
        /// </summary>
        public SuspensionItem(Suspension Suspension)
        { suspensionid = Suspension.SuspendID.Value; startdate = Suspension.StartDate; enddate = Suspension.EndDate; reportdate = Suspension.ReportDate; person = Suspension.Person; details = Suspension.Details; status = Suspension.SusStatus; }
        #endregion
    }
}
