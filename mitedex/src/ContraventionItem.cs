/*
 * Holds one contravention as a set of read-only display values, built either from a Contravention
 * record or from loose values. The constructor that takes a Contravention turns the numeric
 * penalty level into text. It also looks the category description up in
 * ContraventionWizard.CategoryDictionary, so that dictionary should be filled before such items
 * are built. Every property has only a getter, so an item does not change after construction.
 */
namespace mitedex
{
    public class ContraventionItem
    {
        private ulong? contraventionid;
        private string date;
        private string penalty;
        private string category;
        private string userfullname;
        private string status;

        public ulong? ContraventionID
        {
            get { return contraventionid; }
        }
        public string ContraventionDate
        {
            get { return date; }
        }
        public string Penalty
        {
            get { return penalty; }
        }
        public string Category
        {
            get { return category; }
        }
        public string UserFullName
        {
            get { return userfullname; }
        }
        public string Status
        {
            get { return status; }
        }

        #region Constructors
        /// <summary>
        /// Leaves every field null, ContraventionID included.
        /// </summary>
        public ContraventionItem()
        {

        }
        public ContraventionItem(Contravention Contravention)
        {
            contraventionid = Contravention.ContraventionID;
            date = Contravention.ContraventionDate;
            // Levels 1 to 4 map to the four penalty texts in rising order. Any other level, for
            // example 0 or 5, falls to the default and leaves penalty null.
            switch (Contravention.PenaltyLevel)
            {
                case 1:
                    penalty = "Verbal Warning";
                    break;
                case 2:
                    penalty = "Written Warning";
                    break;
                case 3:
                    penalty = "Final Written Warning";
                    break;
                case 4:
                    penalty = "Enquiry";
                    break;
                default:
                    break;
            }
            // The description is copied only when the category id is a key of the dictionary.
            // Otherwise category stays null instead of the lookup failing.
            if (ContraventionWizard.CategoryDictionary.ContainsKey(Contravention.CategoryID.Value))
                category = ContraventionWizard.CategoryDictionary[Contravention.CategoryID.Value].Description;
            userfullname = Contravention.UserFullname;
            status = Contravention.ContraventionStatus;
        }
        /// <summary>
        /// The overloads below each add one more value in the order id, date, penalty, category,
        /// user name, status. Fields that a shorter overload omits stay null.
        /// </summary>
        public ContraventionItem(ulong? ContraventionID)
        {
            contraventionid = ContraventionID;
        }
        public ContraventionItem(ulong? ContraventionID, string ContraventionDate)
        {
            contraventionid = ContraventionID;
            date = ContraventionDate;
        }
        public ContraventionItem(ulong? ContraventionID, string ContraventionDate, string Penalty)
        {
            contraventionid = ContraventionID;
            date = ContraventionDate;
            penalty = Penalty;
        }
        public ContraventionItem(ulong? ContraventionID, string ContraventionDate, string Penalty, string Category)
        {
            contraventionid = ContraventionID;
            date = ContraventionDate;
            penalty = Penalty;
            category = Category;
        }
        public ContraventionItem(ulong? ContraventionID, string ContraventionDate, string Penalty, string Category, string UserFullName)
        {
            contraventionid = ContraventionID;
            date = ContraventionDate;
            penalty = Penalty;
            category = Category;
            userfullname = UserFullName;
        }
        public ContraventionItem(ulong? ContraventionID, string ContraventionDate, string Penalty, string Category, string UserFullName, string Status)
        {
            contraventionid = ContraventionID;
            date = ContraventionDate;
            penalty = Penalty;
            category = Category;
            userfullname = UserFullName;
            status = Status;
        }
        #endregion
    }
}
