using System;
using System.Collections.Generic;

using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using System.Globalization;

namespace mitedex
{
    /// <summary>
    /// Static state here is shared by every call.
    /// </summary>
    public static class CSV
    {
        // Properties
        #region Properties

        static string error = null;
        /// <summary>
        /// Gets the error of the function: ReadCSV()
        /// </summary>
        /// <value>The error of the function: ReadCSV().</value>
        public static string Error
        {
            // Set only when the file is missing and never cleared, so a later successful read
            // still reports the earlier message.
            get { return error; }
        }
        #endregion
        // Properties

        private static StringBuilder[] properties = new StringBuilder[4] { new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() };

        // Methods
        #region Methods
        /// <summary>
        /// Reads a CSV file and converts it to a List of Bank(s).
        /// Note Bank ID will be null.
        /// Check ERROR for file not found.
        /// </summary>
        /// <param name="FilePath">File path of CSV file.</param>
        /// <param name="BankAccount">The Employee bank account.</param>
        /// <returns>List of Bank(s)</returns>        
        public static List<Bank> ReadCSV(string FilePath, string BankAccount)
        {
            // An empty name gives the invariant culture, so '.' is the decimal point whatever the
            // machine's culture.
            CultureInfo invariant = new CultureInfo("");
            List<Bank> transactions = new List<Bank>();
            int counter = 0;

            if (File.Exists(FilePath))
            {
                string result = File.ReadAllText(FilePath);
                // A final row without CRLF gets one, so it is emitted like the others.
                if (!result.EndsWith("\n")) result += "\r\n";

                // Rows whose first field does not start with eight digits, such as a header, are
                // skipped.
                Regex r = new Regex(@"^\d{8}");
                if (result != string.Empty)
                {
                    // Fields are 0 date as yyyyMMdd, 1 description, 2 credit and 3 debit. Commas
                    // split fields with no quote handling. Text past the fourth field has no
                    // builder and is dropped.
                    foreach (var item in result)
                    {
                        switch (item)
                        {
                            case '\r':
                                break;
                            // A row is emitted at every LF, with or without a CR before it.
                            case '\n':
                                {
                                    decimal credit = 0, debit = 0;
                                    if (properties[2].ToString() != "")
                                    {
                                        bool negative = false;
                                        // AllowDecimalPoint rejects a sign, so every '-' is
                                        // removed and the sign is reapplied: "-12.50" becomes
                                        // 12.50 and then -12.50. An unparsable value stays 0.
                                        if (properties[2].ToString().Contains("-"))
                                        {
                                            negative = true;
                                            properties[2] = properties[2].Replace("-", "");
                                        }

                                        decimal.TryParse(properties[2].ToString(), NumberStyles.AllowDecimalPoint, invariant, out credit);

                                        if (negative)
                                        {
                                            credit *= -1;
                                        }
                                    }

                                    if (properties[3].ToString() != "")
                                    {
                                        Console.WriteLine(properties[3].ToString());
                                        bool negative = false;
                                        if (properties[3].ToString().Contains("-"))
                                        {
                                            negative = true;
                                            properties[3] = properties[3].Replace("-", "");
                                        }

                                        decimal.TryParse(properties[3].ToString(), NumberStyles.AllowDecimalPoint, invariant, out debit);

                                        if (negative)
                                        {
                                            debit *= -1;
                                        }
                                    }


                                    try
                                    {
                                        if (r.IsMatch(properties[0].ToString()))
                                        {
                                            transactions.Add(new Bank(null, ToDateFormat(properties[0].ToString()), properties[1].ToString(), "", credit, null, debit, BankAccount));
                                        }
                                        else
                                        {
                                            Console.WriteLine(properties[0].ToString() + " not matched");
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Console.Write(e.Message);
                                    }

                                    counter = 0;
                                    properties = new StringBuilder[4] { new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() };
                                }
                                break;
                            case ',':
                                counter++;
                                break;
                            default:
                                if (counter < properties.Length) properties[counter].Append(item);
                                break;
                        }
                    }
                }
            }
            else
            {
                error = "File not found.";
            }

            return transactions;
        }

        /// <summary>
        /// Convert data from 19980112 to 1998-01-12
        /// </summary>
        /// <param name="DateString">The date string to convert.</param>
        static string ToDateFormat(string DateString)
        {
            StringBuilder properDate = new StringBuilder();
            // "19980112" becomes "1998-01-12". Any other length returns an empty string even if
            // the pattern matched, for example nine digits.
            if (DateString.Length == 8)
            {
                for (int i = 0; i < 8; i++)
                {
                    switch (i)
                    {
                        case 4:
                        case 6:
                            properDate.Append("-");
                            properDate.Append(DateString[i]);
                            break;
                        case 5:                        
                        default:
                            properDate.Append(DateString[i]);
                            break;
                    }
                }
            }

            return properDate.ToString();
        }
        #endregion
        // Methods
    }
}
