/*
 * Holds a read-only snapshot of one termination record behind the ITerminate interface. It can be
 * filled from a TerminationOfService object or from separate values, and nothing can change it
 * after construction.
 */
namespace mitedex
{
   public class TerminationItem : ITerminate
    {
        private ulong terminationID;
        public ulong TerminationID
        {
            get { return terminationID; }
        }

        private string notificationdate;
        public string NotificationDate
        {
            get { return notificationdate; }
        }

        private string reportdate;
        public string ReportDate
        {
            get { return reportdate; }
        }

        private string finaldate;
        public string FinalDate
        {
            get { return finaldate; }
        }

        /// <summary>
        /// Type is fixed text rather than a stored field, so every instance reports the same label.
        /// </summary>
        public string Type
        {
            get { return "Termination"; }
        }

        private string status;
        public string Status
        {
            get { return status; }
        }

        public TerminationItem(TerminationOfService TerminationOfService)
        {
            // The ID is read through Value, so the source object must carry an ID when this runs.
            this.terminationID = TerminationOfService.TerminationID.Value;
            this.notificationdate = TerminationOfService.NotificationDate;
            this.reportdate = TerminationOfService.ReportDate;
            // The source's TerminationDate is stored and exposed as FinalDate.
            this.finaldate = TerminationOfService.TerminationDate;
            this.status = TerminationOfService.Status;
        }

        /// <summary>
        /// Takes the values as given, with no checks on the date strings or the status.
        /// </summary>
        public TerminationItem(ulong TerminationID, string NotificationDate, string ReportDate, string FinalDate, string Status)
        {
            this.terminationID = TerminationID;
            this.notificationdate = NotificationDate;
            this.reportdate = ReportDate;
            this.finaldate = FinalDate;
            this.status = Status;
        }
    }
}
