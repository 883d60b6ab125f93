/*
 * Builds footer text from up to two lines; footer joins them with a newline, so A and B give A\nB,
 * and with no lines it is empty.
 */
using System;
namespace mitedex
{
    public class Page_Footer
    {
        private string _Line1;
        private string _Line2;
        public string footer;

        public Page_Footer()
        {
            this.footer = "";
        }

        public Page_Footer(String line1)
        {
            this._Line1 = line1;
            this.footer = _Line1;
        }

        public Page_Footer(String line1, String line2)
        {
            this._Line1 = line1;
            this._Line2 = line2;
            this.footer = _Line1 + "\n" + _Line2;
        }
    }
}
