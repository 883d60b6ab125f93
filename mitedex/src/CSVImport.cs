/*
 * Reads three comma-separated files of employees, their addresses and their contacts into
 * dictionaries, each keyed by a number taken from the file, and then saves the three sets in a
 * chain. Each import method walks the file text one character at a time. It fills sixteen shared
 * field builders and builds one object per row when a line feed ends that row. A row that fails to
 * convert is written to the console and dropped. SaveEmployee keeps the three dictionaries in
 * static fields and saves the employees; its completion handler renumbers the employees from the
 * returned insert ID, points each address and contact at its employee's new ID, saves them and
 * then raises Completed.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Permissions;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace mitedex
{
    /// <summary>
    /// All state lives in static fields, so every caller shares one set of builders, one error
    /// message and one pending save.
    /// </summary>
    public static class CSVImport
    {

        /// <summary>
        /// These are the field builders: builder n collects the text of column n of the row being
        /// read. Each import method replaces them with sixteen empty builders before reading, so
        /// these four initial builders are never used for parsing.
        /// </summary>
        private static StringBuilder[] properties = { new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() };
        /// <summary>
        /// Set only when an import finds no file at the given path. Nothing here clears it, so
        /// after a later successful import it still holds the earlier message.
        /// </summary>
        private static string error;
        /// <summary>
        /// Replaced by each SaveEmployee call. The completion handler and EmployeeImportResult both
        /// read the Result of whichever instance is current.
        /// </summary>
        private static Employee saveemployee=new Employee();
        private static EmployeeAddress saveaddress=new EmployeeAddress();
        private  static EmployeeContact savecontact=new EmployeeContact();
        /// <summary>
        /// These hold the dictionaries from the latest SaveEmployee call so the completion handler
        /// can reach them. EmployeeDictionary is keyed by column 0 of the employee file, and the
        /// address and contact entries refer to it by that same key.
        /// </summary>
        private static Dictionary<ulong, Employee> EmployeeDictionary = new Dictionary<ulong, Employee>();
        private static Dictionary<ulong, EmployeeAddress> AddressDictionary = new Dictionary<ulong, EmployeeAddress>();
        private static Dictionary<ulong, EmployeeContact> ContactDictionary = new Dictionary<ulong, EmployeeContact>();

        public static string Error
        {
            get
            {
                return error;
            }
        }

        /// <summary>
        /// Before any SaveEmployee call, this reads the Result of the instance created by the field
        /// initializer.
        /// </summary>
        public static OperationResult EmployeeImportResult
        {
            get
            {
                return saveemployee.Result;
            }
        }

        /// <summary>
        /// Backing delegate for Completed. It is invoked with a null sender and null arguments.
        /// </summary>
        static RequestCompleteDelegate completed;

        public static event RequestCompleteDelegate
Completed
        {
            add { completed += value; }
            remove { completed -= value; }
        }


        /// <summary>
        /// Returns employees keyed by the number in column 0 of each row. A missing file gives an
        /// empty dictionary and sets Error. EmployerID is passed unchanged into every employee
        /// built here.
        /// </summary>
        public static Dictionary<ulong, Employee> ImportEmployee(string FilePath, ulong? EmployerID)
        {
            Dictionary<ulong, Employee> EmployeeList = new Dictionary<ulong, Employee>();
            

            // Sixteen builders, one for each of columns 0 to 15. Because they are shared statics,
            // a second import running at the same time would write into these same builders.
            properties = new StringBuilder[] { new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(),new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(),new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(),new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() };
             
            int columncounter;
            columncounter = 0;
            if (File.Exists(FilePath))
            {
                string temp = File.ReadAllText(FilePath);
                // A final row without a line break gets one, so it is taken like the others.
                if (!temp.EndsWith("\n")) temp += "\r\n";
                Regex numbers = new Regex(@"^\d{8}");
                bool isFirstCharTwoNumbers = true;

                if (temp != string.Empty)
                { 
                    foreach (char c in temp)
                    {
                        switch (c)
                        {
                            // A row is only taken when its '\n' arrives.
                            case '\r':
                                isFirstCharTwoNumbers = true;
                                break;
                            case '\n':
                               
                                // The flag is set to true at the start and again on every '\r', so
                                // any row that ends in a line feed reaches the conversion below.
                                if (isFirstCharTwoNumbers)
                                {
                                    char? mi=null;
                                    char? active=null;
                                    char? intl=null;
                                    // Columns 4, 10 and 11 keep only their first character, and an
                                    // empty column gives null. For example, a column 4 of "Kay"
                                    // passes 'K'.
                                    if (properties[4].ToString() != "")
                                    {
                                        mi = Convert.ToChar(properties[4].ToString()[0]);
                                    }
                                    if (properties[10].ToString() != "")
                                    {
                                        active = Convert.ToChar(properties[10].ToString()[0]);
                                    }
                                    if (properties[11].ToString() != "")
                                    {
                                        intl = Convert.ToChar(properties[11].ToString()[0]);
                                    }

                                    
                                        try
                                        {
                                            
                                            // Column 2 must parse as an unsigned number, while
                                            // columns 3 to 14 pass as text apart from the three
                                            // single characters above. Columns 1 and 15 are read
                                            // but not used.
                                            Employee employee = new Employee(null, EmployerID, 
                                                Convert.ToUInt64(properties[2].ToString()),
                                                null,
                                                properties[3].ToString(),
                                                mi,
                                                properties[5].ToString(),
                                                properties[6].ToString(),
                                                properties[7].ToString(),
                                                properties[8].ToString(),
                                                properties[9].ToString(),
                                                active,
                                                intl,
                                                properties[12].ToString(),
                                                properties[13].ToString(),
                                                properties[14].ToString());
                                            // Column 0 is parsed again as the key. Each of these
                                            // cases throws and lands in the catch below, which
                                            // drops that row: a key that is not a number, such as
                                            // a header row, an empty key, or a key already in the
                                            // list.
                                            EmployeeList.Add(Convert.ToUInt64(properties[0].ToString()), employee);
                                        }
                                        catch (Exception cs)
                                        {
                                            // The failure is only written to the console, and
                                            // Error is left unchanged, so a caller cannot tell
                                            // from the result how many rows were dropped.
                                            Console.Write(cs.Message+" "+cs.Data+" ");
                                        }
                                    
                                }
                                //REset properties.
                                columncounter = 0;
                                // Fresh builders start the next row at column 0. This happens
                                // whether or not the row just ended was kept.
                                properties = new StringBuilder[] { new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() , new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() , new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() , new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() };
                                break;
                                
                            // Text past the 16th field has no builder and is dropped.
                            case ',':
                                // Quotes get no special handling: a comma inside quotes still
                                // starts a new column, and the quote marks stay in the text. For
                                // example, the row 7,"Lee, Jo" yields column 1 as "Lee and column
                                // 2 as Jo".
                                columncounter++;
                                break;
                            default:
                                // A '\r' never reaches this branch, so text split by CRLF line
                                // endings carries no stray carriage return.
                                if (columncounter < properties.Length) properties[columncounter].Append(c);
                                break;
                        }
                    }
                }
            }
            else
            {
                // Nothing is parsed in this case, and the method returns the empty dictionary
                // created above.
                error = "File not found.";
            }
            return EmployeeList;
        }

        /// <summary>
        /// Uses the same character scan as ImportEmployee. EmployerID is accepted but not used when
        /// building addresses.
        /// </summary>
        public static Dictionary<ulong, EmployeeAddress> ImportEmployeeAddress(string FilePath, ulong? EmployerID)
        {
            Dictionary<ulong,EmployeeAddress> AddressList = new Dictionary<ulong,EmployeeAddress>();


            properties = new StringBuilder[] {new StringBuilder(),new StringBuilder(),new StringBuilder(),new StringBuilder(),new StringBuilder(),new StringBuilder(),new StringBuilder(),new StringBuilder(),new StringBuilder(),new StringBuilder(),new StringBuilder(),new StringBuilder(),new StringBuilder(),new StringBuilder(),new StringBuilder(),new StringBuilder()};

            int columncounter;
            columncounter = 0;
            if (File.Exists(FilePath))
            {
                string temp = File.ReadAllText(FilePath);
                // A final row without a line break gets one, so it is taken like the others.
                if (!temp.EndsWith("\n")) temp += "\r\n";
                Regex numbers = new Regex(@"^\d{8}");
                bool isFirstCharTwoNumbers = true;

                if (temp != string.Empty)
                {
                    foreach (char c in temp)
                    {
                        switch (c)
                        {
                            case '\r':
                                isFirstCharTwoNumbers = true;
                                break;
                            case '\n':
                                if (isFirstCharTwoNumbers)
                                {
                                    try
                                    {
                                        // Column 1 is parsed as a number here, so a row with a
                                        // blank or non-numeric employee key fails and is dropped.
                                        EmployeeAddress newaddress = new EmployeeAddress(null, Convert.ToUInt64(properties[1].ToString()), properties[2].ToString(), properties[3].ToString(), properties[4].ToString(), properties[5].ToString(), properties[6].ToString(), properties[7].ToString(), properties[8].ToString());
                                        // Column 0 is the key, column 1 the employee's key in the
                                        // employee file, and columns 2 to 8 the address fields.
                                        AddressList.Add(Convert.ToUInt64(properties[0].ToString()), newaddress);
                                    }
                                    catch (Exception cs)
                                    {
                                        // Rows that fail are dropped with only their message
                                        // printed, as in the employee import.
                                        Console.Write(cs.Message);
                                    }


                                }
                                //REset properties.
                                columncounter = 0;
                                properties = new StringBuilder[] { new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() , new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() , new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() , new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() };
                                break;
                            case ',':
                                columncounter++;
                                break;
                            default:
                                if (columncounter < properties.Length) properties[columncounter].Append(c);
                                break;
                        }
                    }
                }
            }
            else
            {
                error = "File not found.";
            }
            return AddressList;
        }

        /// <summary>
        /// Rows have seven columns: column 1 holds the employee's key in the employee file, and
        /// columns 2 to 6 hold the contact fields. Column 0 is not read.
        /// </summary>
        public static Dictionary<ulong, EmployeeContact> ImportEmployeeContact(string FilePath, ulong? EmployerID)
        {
            Dictionary<ulong, EmployeeContact> ContactList = new Dictionary<ulong, EmployeeContact>();

            
            properties = new StringBuilder[] { new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() };
            int columncounter;
            columncounter = 0;
            if (File.Exists(FilePath))
            {
                string temp = File.ReadAllText(FilePath);
                // A final row without a line break gets one, so it is taken like the others.
                if (!temp.EndsWith("\n")) temp += "\r\n";
                Regex numbers = new Regex(@"^\d{8}");
                bool isFirstCharTwoNumbers = true;

                if (temp != string.Empty)
                {
                    foreach (char c in temp)
                    {
                        switch (c)
                        {
                            case '\r':
                                isFirstCharTwoNumbers = true;
                                break;
                            case '\n':
                                if (isFirstCharTwoNumbers)
                                {
                                    try
                                    {
                                        EmployeeContact newcontact = new EmployeeContact(null, Convert.ToUInt64(properties[1].ToString()), properties[2].ToString(), properties[3].ToString(), properties[4].ToString(), properties[5].ToString(), properties[6].ToString());
                                        // The contact is keyed by its employee's key, not by
                                        // column 0. A second contact row for the same employee
                                        // makes Add throw, so only the first contact per employee
                                        // is kept.
                                        ContactList.Add(Convert.ToUInt64(properties[1].ToString()), newcontact);
                                    }
                                    catch (Exception cs)
                                    {
                                        Console.Write(cs.Message);
                                    }


                                }
                                //REset properties.
                                columncounter = 0;
                                properties = new StringBuilder[] { new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder(), new StringBuilder() };
                                break;
                            case ',':
                                columncounter++;
                                break;
                            default:
                                if (columncounter < properties.Length) properties[columncounter].Append(c);
                                break;
                        }
                    }
                }
            }
            else
            {
                error = "File not found.";
            }
            return ContactList;
        }

        /// <summary>
        /// Call this after all three imports. The address and contact dictionaries must still refer
        /// to employees by the column 0 keys of the employee file, because the completion handler
        /// looks those keys up in Employees.
        /// </summary>
        public static void SaveEmployee(Dictionary<ulong, Employee> Employees, Dictionary<ulong, EmployeeAddress> Addresses, Dictionary<ulong, EmployeeContact> Contacts)
        {
            saveemployee=new Employee();
            EmployeeDictionary = Employees;
            AddressDictionary = Addresses;
            ContactDictionary = Contacts;
            // The handler is attached to the new instance before Save runs, so the completion of
            // this save is the one it sees.
            saveemployee.RequestCompleted +=new UploadStringCompletedEventHandler(saveemployee_RequestCompleted);
            List<Employee> employ = new List<Employee>();
            
            foreach (KeyValuePair<ulong, Employee> employee in Employees)
            {
                employ.Add(employee.Value);
            }
            // The employees are sent in the order the dictionary enumerates them, and the handler
            // later assigns new IDs by walking the same dictionary.
            saveemployee.Save(employ);
        }

        /// <summary>
        /// This handler is the second half of SaveEmployee. It reads the dictionaries and the save
        /// result stored in the static fields rather than anything from the event arguments.
        /// </summary>
        static void saveemployee_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            
            // Addresses and contacts are saved only when the insert reports both a positive insert
            // ID and at least one inserted row. Otherwise the handler goes straight to raising
            // Completed.
            if (saveemployee.Result.InsertID>0 && saveemployee.Result.RowsInserted>0)
            {
                List<EmployeeContact> savecontacts = new List<EmployeeContact>();
                List<EmployeeAddress> saveaddressses = new List<EmployeeAddress>();
                // New IDs run upward from the insert ID, one per employee. For example, with an
                // insert ID of 500 and three employees, the employees get 500, 501 and 502.
                ulong counter = (ulong)saveemployee.Result.InsertID;
                
                foreach (KeyValuePair<ulong, Employee> inputemployee in EmployeeDictionary)
                {
                    
                    // This overwrites the EmployeeID of the employee objects themselves, which are
                    // the same objects held in the caller's dictionary.
                    inputemployee.Value.EmployeeID = counter;
                    counter += 1;
                }
                foreach (KeyValuePair<ulong,EmployeeAddress> inputaddress in AddressDictionary)
                {
                    // The address's EmployeeID still holds the employee file key here. That key is
                    // swapped for the new ID: if key 7 was given 501, the address's EmployeeID
                    // becomes 501. Addresses whose key matches no imported employee are left out
                    // of the save.
                    if (EmployeeDictionary.ContainsKey((ulong)inputaddress.Value.EmployeeID))
                    {
                        inputaddress.Value.EmployeeID = EmployeeDictionary[(ulong)inputaddress.Value.EmployeeID].EmployeeID;
                        saveaddressses.Add(inputaddress.Value);
                    }
                }
                foreach (KeyValuePair<ulong,EmployeeContact> inputcontact in ContactDictionary)
                {
                    // Contacts are rewritten in the same way as addresses, and a contact whose key
                    // is not in the employee dictionary is not saved.
                    if (EmployeeDictionary.ContainsKey((ulong)inputcontact.Value.EmployeeID))
                    {
                        inputcontact.Value.EmployeeID = EmployeeDictionary[(ulong)inputcontact.Value.EmployeeID].EmployeeID;
                        savecontacts.Add(inputcontact.Value);
                    }
                }
                // New instances are created for each save, with their own handlers attached,
                // before Save is called on them.
                saveaddress = new EmployeeAddress();
                savecontact = new EmployeeContact();
                saveaddress.RequestCompleted +=new UploadStringCompletedEventHandler(saveaddress_RequestCompleted);
                savecontact.RequestCompleted +=new UploadStringCompletedEventHandler(savecontact_RequestCompleted);
                saveaddress.Save(saveaddressses);
                savecontact.Save(savecontacts);
            }

            // Completed is raised after the address and contact saves are started, whether or not
            // those saves ran at all, and callers receive no arguments.
            if (completed != null)
            {
                completed(null, null);
            }
        }

        /// <summary>
        /// This handler is attached to the contact save but does no work, so callers are not told
        /// how the contact save turned out.
        /// </summary>
        static void savecontact_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            
        }

        /// <summary>
        /// Like the contact handler, this runs when the address save completes and takes no action.
        /// </summary>
        static void saveaddress_RequestCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            
        }
    }
}
