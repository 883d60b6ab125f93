/*
 * Holds the text and logo for a PDF page header. The full constructor builds display strings by
 * joining numbers with names and by adding a label to each contact value. ValidateInfo then
 * overwrites fields from employer, contact and address objects wherever the source value is not
 * null, and loads a logo image from disk when the file exists. The two paths use different label
 * text, so the output depends on which path set each field.
 */
namespace mitedex
{
    public class PageHeader
    {
        public string complex;
        public string street;
        public string suburb;
        public string city;
        public string postalCode;
        public string registerNr;
        public string payeNr;
        public string cellNr;
        public string telNr;
        public string faxNr;
        public string email;
        public string companyName;
        public PdfSharpCore.Drawing.XImage companyLogo;
        public string fontName;
        public PageHeader(int ComplexNr, string ComplexName, int StreetNr, string StreetName, string Suburb, string City, string PostalCode, string RegisterNr, string PayeNr, string CellNr, string TelNr, string FaxNr, string Email, string CompanyName, PdfSharpCore.Drawing.XImage CompanyLogo, string FontName)
        {
            // Joins number and name with a space, so ComplexNr 12 and ComplexName Oak Court give
            // 12 Oak Court.
            this.complex = ComplexNr + " " + ComplexName;
            this.street = StreetNr + " " + StreetName;
            this.suburb = Suburb;
            this.city = City;
            this.postalCode = PostalCode;
            this.registerNr =  "Register number:\n" + RegisterNr;
            this.payeNr = "PAYE Number:\n" + PayeNr;
            this.cellNr = "Cellphone:\t" + CellNr;
            this.telNr = "Telephone:\t" + TelNr;
            this.faxNr = "Fax:\t" + FaxNr;
            this.email = "E-mail:\t" + Email;
            this.companyName = CompanyName;
            this.companyLogo = CompanyLogo;
            this.fontName = FontName;
        }
        public PageHeader()
        {
        }

        /// <summary>
        /// Only null is skipped, so an empty string still overwrites a field; the three objects
        /// themselves are dereferenced, so none of them may be null.
        /// </summary>
        public void ValidateInfo(Employer Employer, EmployerContact Contact, EmployerAddress Address, string ImagePath)
        {
            if (Employer.TradingName != null)
            {
                this.companyName = Employer.TradingName;
            }

            if (Employer.RegisterNumber != null)
            {
                this.registerNr = "Register Number:\n" + Employer.RegisterNumber;
            }

            if (Employer.PAYENumber != null)
            {
                this.payeNr = "PAYE Number:\n" + Employer.PAYENumber;
            }

            if (Contact.CellNumber != null)
            {
                this.cellNr = "Cellphone:" + Contact.CellNumber;
            }

            if (Contact.TelNumber != null)
            {
                this.telNr = "Telephone:" + Contact.TelNumber;
            }

            if (Contact.FaxNumber != null)
            {
                this.faxNr = "Fax:" + Contact.FaxNumber;
            }

            if (Contact.Email != null)
            {
                this.email = "Email:" + Contact.Email;
            }

            // Both parts must be non-null; if either is null, the whole complex line keeps its
            // earlier value. The street line follows the same rule.
            if (Address.UnitNumber != null && Address.ComplexName != null)
            {
                this.complex = Address.UnitNumber + " " + Address.ComplexName;
            }

            if (Address.StreetNumber != null && Address.StreetName != null)
            {
                this.street = Address.StreetNumber + " " + Address.StreetName;
            }

            if (Address.City != null)
            {
                this.city = Address.City;
            }

            if (Address.Suburb != null)
            {
                this.suburb = Address.Suburb;
            }

            if (Address.PostalCode != null)
            {
                this.postalCode = Address.PostalCode;
            }

            // File.Exists returns false for a null or missing path, and the earlier logo is then
            // kept.
            if (System.IO.File.Exists(ImagePath))
            {
                this.companyLogo = PdfSharpCore.Drawing.XImage.FromFile(ImagePath);
            }

        }
    }
}
