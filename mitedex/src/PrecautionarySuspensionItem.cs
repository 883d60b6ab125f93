/*
 * Holds one precautionary suspension as a read-only item that can be used wherever ISuspendable is
 * expected. Values arrive either as seven separate arguments or copied from a
 * PrecautionarySuspension, and afterwards only the getters expose them. Dates stay strings and are
 * never parsed or checked.
 */
namespace mitedex
{
    public class PrecautionarySuspensionItem : ISuspendable
    {
        private ulong precautionid;
        public ulong PrecautionID
        {
            get { return precautionid; }
        }
        private string startdate;
        public string StartDate
        {
            get { return startdate; }
        }
        private string enddate;
        public string EndDate
        {
            get { return enddate; }
        }
        private string reportdate;
        public string ReportDate
        {
            get { return reportdate; }
        }
        private string person;
        public string Person
        {
            get { return person; }
        }
        private string details;
        public string Details
        {
            get { return details; }
        }
        private string status;
        public string Status
        {
            get { return status; }
        }

        /// <summary>
        /// Leaves every field at its default, so PrecautionID is 0 and all string properties return
        /// null.
        /// </summary>
        public PrecautionarySuspensionItem()
        {
        }

        /// <summary>
        /// Copies the arguments exactly as given, so any null strings are kept.
        /// </summary>
        public PrecautionarySuspensionItem(
            ulong PrecautionID,
            string StartDate,
            string EndDate,
            string ReportDate,
            string Person,
            string Details,
            string Status
            )
        {
            precautionid = PrecautionID;
            startdate = StartDate;
            enddate = EndDate;
            reportdate = ReportDate;
            person = Person;
            details = Details;
            status = Status;
        }

        public PrecautionarySuspensionItem(
            PrecautionarySuspension PrecautionarySuspension
            )
        {
            // Reads .Value, so the source must already carry an ID. Its ReportPerson becomes this
            // item's Person, the only field whose name differs between the two types.
            precautionid = PrecautionarySuspension.PrecautionID.Value;
            startdate = PrecautionarySuspension.StartDate;
            enddate = PrecautionarySuspension.EndDate;
            reportdate = PrecautionarySuspension.ReportDate;
            person = PrecautionarySuspension.ReportPerson;
            details = PrecautionarySuspension.Details;
            status = PrecautionarySuspension.Status;
        }
    }
}
