/*
 * Converts between decimal amounts and their text form, with both directions using the one culture
 * object held in invariant. Parsing treats any minus sign as negation. Formatting always gives two
 * decimal places, with a leading minus for negative input.
 */
using System;

using System.Globalization;
using System.Text;

namespace mitedex
{
    public static class BeltaroFormatter
    {
        static CultureInfo invariant = new CultureInfo("");

        public static decimal ConvertStringToDecimal(string String)
        {
            decimal returnvalue = new decimal(0);
            bool negative = false;

            if (String.Contains("-"))
            {
                negative = true;
                String = String.Replace("-", "");
            }

            // Only a decimal point is allowed, so separators, spaces or a failed parse leave
            // returnvalue at zero; e.g. "12.50-" parses as 12.50 and then becomes -12.50.
            decimal.TryParse(String, System.Globalization.NumberStyles.AllowDecimalPoint, invariant, out returnvalue);

            if (negative)
            {
                returnvalue *= -1;
            }

            return returnvalue;
        }

        public static string ConvertDecimalToString(decimal Decimal)
        {
            StringBuilder returnvalue = new StringBuilder();
            bool negative = false;
            if (Decimal < 0)
            {
                negative = true;
            }

            // F2 rounds to two places, e.g. -3.456 gives "-3.46".
            returnvalue.Append(Decimal.ToString("F2", invariant));

            if (negative)
            {
                // This check makes sure a negative input always starts with a minus.
                if (returnvalue.ToString()[0] != '-')
                {
                    returnvalue = new StringBuilder("-" + returnvalue.ToString());
                }
            }

            return returnvalue.ToString();
        }

        public static string ConvertDecimalToString(decimal? Decimal)
        {
            StringBuilder returnvalue = new StringBuilder();
            bool negative = false;
            // A null input formats as "0.00", because the lifted comparison below is false for
            // null.
            decimal value = Decimal == null ? new decimal(0) : (decimal)Decimal;
            if (Decimal < 0)
            {
                negative = true;
            }

            returnvalue.Append(value.ToString("F2", invariant));

            if (negative)
            {
                if (returnvalue.ToString()[0] != '-')
                {
                    returnvalue = new StringBuilder("-" + returnvalue.ToString());
                }
            }

            return returnvalue.ToString();
        }
    }
}
