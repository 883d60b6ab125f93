/*
 * Wraps a Repudiation as a read-only row that implements ITerminate, with a fixed Type of
 * "Repudiation" and a FinalDate that always reads "N/A". It can be built from a Repudiation record
 * or from its four values directly.
 */
using System;

namespace mitedex
{
    public class RepudiationItem : ITerminate
    {
        #region Variables
        ulong repudiationid;
        string notificationdate;
        string reportdate;
        string status;
        #endregion
        #region Properties
        public ulong RepudiationID
        {
            get { return repudiationid; }
        }

        public string NotificationDate
        {
            get { return notificationdate; }
        }

        public string FinalDate
        {
            get { return "N/A"; }
        }

        public string ReportDate
        {
            get { return reportdate; }
        }

        public string Type
        {
            get { return "Repudiation"; }
        }
        public string Status
        {
            get { return status; }
        }
        #endregion

        #region Constructors
        public RepudiationItem(Repudiation Repudiation)
        {
            // RepudiationID is read through .Value into a non-nullable field, so the record must
            // already carry an id. The record's FinalDate is kept as ReportDate, while the
            // FinalDate property still shows "N/A".
            repudiationid = Repudiation.RepudiationID.Value;
            notificationdate = Repudiation.RepDate;
            reportdate = Repudiation.FinalDate;
            status = Repudiation.RepStatus;
        }
        public RepudiationItem(ulong RepudiationID, string NotificationDate, string ReportDate, string Status)
        {
            repudiationid = RepudiationID;
            notificationdate = NotificationDate;
            reportdate = ReportDate;
            status = Status;
        }
        #endregion
    }
}
