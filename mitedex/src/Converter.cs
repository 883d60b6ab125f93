/*
 * Turns text replies from the server into typed records. A reply is a run of records, each framed
 * by the ASCII control characters STX and ETX, with its fields separated by the unit separator US.
 * Each ParseTo method resets this thread's field buffers with InitializeProperty, then walks the
 * reply one character at a time and appends ordinary characters to the buffer selected by
 * propertyselector. On ETX it converts the buffers into one constructor call and clears them for
 * the next record. A record whose conversion throws inside the try is written to the console and
 * dropped, so the returned collection holds only the records that converted, in reply order.
 * ParseToOperationResult is the exception: it keeps a single result and falls back to a default
 * OperationResult.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;


namespace mitedex
{
    /// <summary>
    /// Stateless apart from the per-thread buffers and index. Every public method rebuilds those
    /// buffers before reading, so a call on a thread never starts with fields left over from an
    /// earlier call on that thread.
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// STX, decimal 2 in ASCII. It moves the field index back to 0 so that the following
        /// characters fill the first field of a record.
        /// </summary>
        public const char Start = (char)02;
        /// <summary>
        /// ETX, decimal 3 in ASCII. It closes a record and triggers its conversion. In every method
        /// except ParseToOperationResult, characters that arrive after an ETX and before the next
        /// STX are still appended to field 0, because only that method tracks whether a frame is
        /// open.
        /// </summary>
        public const char End = (char)03;
        /// <summary>
        /// US, decimal 31 in ASCII. It advances to the next field, so a record with n fields
        /// carries n−1 of these. Two in a row leave an empty field between them, which the numeric
        /// conversions below reject with FormatException.
        /// </summary>
        public const char Delimiter = (char)31;

        /// <summary>
        /// These buffers and the index are kept per thread: replies that complete on different
        /// threads at once (ContraventionWizard's category, penalty and offence searches) are
        /// parsed each in its own buffers, and cannot clear or shift each other's fields.
        /// </summary>
        [ThreadStatic]
        private static List<StringBuilder> properties;
        /// <summary>
        /// The = 0 initializer runs only for the first thread that uses the class. Other threads
        /// also start at the default 0, and every parse method resets the index through
        /// InitializeProperty before reading.
        /// </summary>
        [ThreadStatic]
        private static int propertyselector = 0;
        private static CultureInfo cultureinfo = new CultureInfo("");

        /// <summary>
        /// Replaces this thread's buffers with Size empty builders and sets the index to field 0.
        /// Each parse method calls it first, because on a thread that has never parsed, the
        /// per-thread list is still null. The record parsers call it again after every ETX so the
        /// next record starts with empty fields. Size must exceed the highest field index a record
        /// reaches. With Size 3, for example, two delimiters are fine, but a third moves the index
        /// to 3 and the next Append throws ArgumentOutOfRangeException.
        /// </summary>
        private static void InitializeProperty(int Size)
        {
            propertyselector = 0;
            properties = new List<StringBuilder>();
            for (int i = 0; i < Size; i++)
            {
                properties.Add(new StringBuilder());
            }
        }

        /// <summary>
        /// Reads the reply to a write operation into one OperationResult with five fields: rows
        /// inserted, rows updated, rows deleted, the insert ID, and a text field. Only characters
        /// between an STX and an ETX are gathered, tracked by StartSign. Each ETX that converts
        /// overwrites result, so the method returns the last record that converted. It returns a
        /// new OperationResult when the reply is empty, has no ETX, or every conversion failed.
        /// </summary>
        public static OperationResult ParseToOperationResult(String ServerResponse)
        {
            OperationResult result = null;
            // Stays false until the first STX, so the default case drops any text before it and
            // any text between an ETX and the next STX.
            bool StartSign = false;
            // Five buffers match the five constructor arguments. A sixth field inside a frame
            // would index past the list.
            InitializeProperty(5);

            // A null reply throws NullReferenceException when Length is read. An empty reply skips
            // the loop and reaches the default return.
            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    // Each character is matched against the three control constants. Every other
                    // character, including spaces and line breaks, is treated as field content.
                    switch (process)
                    {
                        case Start:
                            // Restarts at field 0 for a new frame, and setting StartSign opens the
                            // frame so the default case begins collecting.
                            propertyselector = 0;
                            StartSign = true;
                            break;

                        case Delimiter:
                            // Moves to the next field. For example, STX "3" US "0" US "0" US "42"
                            // US "ok" ETX fills fields 0 to 4 with "3", "0", "0", "42" and "ok".
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // The three row counts are read as ulong and cast to int. "5"
                                // gives 5. An empty field or "-1" throws inside ToUInt64 and lands
                                // in the catch. In an unchecked context, a value above
                                // int.MaxValue such as 4294967296 is truncated to 0. The insert ID
                                // goes the other way: it is read as long and cast to ulong.
                                result = new OperationResult((int)Convert.ToUInt64(properties[0].ToString()), (int)Convert.ToUInt64(properties[1].ToString()),
                                                                    (int)Convert.ToUInt64(properties[2].ToString()), (ulong)Convert.ToInt64(properties[3].ToString()),
                                                                    properties[4].ToString());
                                // Logs the four numeric values to the console after every
                                // successful conversion.
                                Console.WriteLine("Rows Inserted: {0}\nRows Updated: {1}\nRows Deleted: {2}\nInsertID: {3}", result.RowsInserted.ToString(),
                                                        result.RowsUpdated.ToString(), result.RowsDeleted.ToString(), result.InsertID.ToString());
                            }
                            catch (Exception ex)
                            {
                                // A failed conversion leaves result unchanged, so an earlier
                                // record from the same reply, or null, still stands and decides
                                // the return value.
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }
                            // Closing the frame makes the default case ignore characters until the
                            // next STX.
                            StartSign = false;
                            break;

                        default:
                            // Appends only inside an open frame, unlike the record parsers below,
                            // which append every non-control character.
                            if (StartSign) properties[propertyselector].Append(process);
                            break;
                    }
                }
            // Callers never receive null. When no record converted, they get a default-constructed
            // OperationResult.
            return (result == null) ? new OperationResult() : result;
        }

        /// <summary>
        /// Builds one Suspension from each record of twelve fields. Fields 0 to 3 are numeric IDs
        /// read as long and cast to ulong, so in an unchecked context "-1" becomes
        /// 18446744073709551615. An empty ID throws FormatException and drops the record. Field 6
        /// is optional and reduced to its first character. The remaining fields pass through as
        /// text.
        /// </summary>
        public static List<Suspension> ParseToSuspension(String ServerResponse)
        {
            List<Suspension> result = new List<Suspension>();
            // Twelve buffers for fields 0 to 11. A twelfth delimiter within one record would move
            // the index past the list.
            InitializeProperty(12);

            // An empty reply returns the empty list. A null reply throws when Length is read.
            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            // Only the index is reset here. The buffers were already emptied,
                            // either at the start of the method or by the InitializeProperty call
                            // after the previous ETX.
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            // Computed before the try. An empty field 6 gives null, and otherwise
                            // its first character is kept, so "Y" and "Yes" both give 'Y'.
                            // Convert.ToChar of a char cannot fail.
                            char? dir_teamcuid = null;
                            if (properties[6].ToString() != "") {dir_teamcuid = Convert.ToChar(properties[6].ToString()[0]);}

                            try
                            {
                                // Any numeric field that is empty, non-numeric, or above
                                // long.MaxValue makes this whole call throw. Only this record is
                                // lost; the loop continues with the next one.
                                result.Add(new Suspension((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), (ulong)Convert.ToInt64(properties[2].ToString()),
                                                            (ulong)Convert.ToInt64(properties[3].ToString()), properties[4].ToString(), properties[5].ToString(),
                                                            dir_teamcuid, properties[7].ToString(), properties[8].ToString(), properties[9].ToString(),
                                                            properties[10].ToString(), properties[11].ToString()));
                            }
                            catch (Exception ex)
                            {
                                // Logs only the exception message, not the reply, then skips the
                                // record.
                                Console.WriteLine(ex.Message);
                            }

                            // Gives the next record fresh buffers. Without this call, the next
                            // record's characters would be appended after this one's.
                            InitializeProperty(12);
                            break;

                        default:
                            // Appends to whichever field the delimiters have reached. This happens
                            // outside the try, so an index past the twelfth buffer throws out of
                            // the method, and the list built so far is not returned.
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Eight fields per record: four numeric IDs read as long and cast to ulong, then four text
        /// fields. The whole raw reply is written to the console before parsing starts.
        /// </summary>
        public static List<Repudiation> ParseToRepudiation(String ServerResponse)
        {
            System.Console.WriteLine("Repudiation:  " + ServerResponse);
            List<Repudiation> result = new List<Repudiation>();
            // Eight buffers, one for each constructor argument.
            InitializeProperty(8);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // If one ID fails to parse, for example because it is empty or
                                // contains letters, the call throws and only this record is
                                // dropped. Records before and after it still convert.
                                result.Add(new Repudiation((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), (ulong)Convert.ToInt64(properties[2].ToString()),
                                                            (ulong)Convert.ToInt64(properties[3].ToString()), properties[4].ToString(), properties[5].ToString(),
                                                            properties[6].ToString(), properties[7].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex.Message);
                            }

                            // Clears the fields so that the next record's text does not follow
                            // this one's.
                            InitializeProperty(8);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Five fields: a numeric ID in field 0 and four text fields taken as they are. Text fields
        /// never fail conversion, so field 0 alone decides whether a record is kept. An empty text
        /// field becomes an empty string, not null.
        /// </summary>
        public static List<SystemMessage> ParseToSystemMessage(String ServerResponse)
        {
            List<SystemMessage> result = new List<SystemMessage>();
            InitializeProperty(5);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // For example, STX "12" US "a" US "b" US "c" US "d" ETX gives a
                                // SystemMessage with ID 12 and texts "a" to "d".
                                result.Add(new SystemMessage((ulong)Convert.ToInt64(properties[0].ToString()), properties[1].ToString(), properties[2].ToString(),
                                                                properties[3].ToString(), properties[4].ToString()));
                            }
                            catch (Exception ex)
                            {
                                // The log includes the whole reply, which helps locate the failing
                                // record. The loop then moves on to the next record.
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets the buffers and the index after each record, whether or not
                            // it converted.
                            InitializeProperty(5);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Twelve fields. Unlike most parsers here, the IDs in fields 0 to 3 and the value in field
        /// 9 go straight through Convert.ToUInt64. A negative value such as "-1" therefore throws
        /// OverflowException and drops the record instead of wrapping. Field 8 is read as ulong and
        /// cast to int.
        /// </summary>
        public static List<User> ParseToUser(String ServerResponse)
        {
            List<User> result = new List<User>();
            InitializeProperty(12);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            // Fields 10 and 11 are optional single characters. An empty field
                            // gives null.
                            char? DirCuID = null, DirATeam = null;
                            if (properties[10].ToString() != "")
                            {
                                // Convert.ToChar(string) requires exactly one character. "Y" gives
                                // 'Y', but "Yes" throws FormatException, and because this runs
                                // before the try, the exception leaves the method.
                                DirCuID = Convert.ToChar(properties[10].ToString());
                            }

                            if (properties[11].ToString() != "")
                            {
                                // Follows the same one-character rule as field 10, also outside
                                // the try.
                                DirATeam = Convert.ToChar(properties[11].ToString());
                            }

                            try
                            {
                                // The argument order follows field order 0 to 11, with the two
                                // optional characters placed last.
                                result.Add(new User(Convert.ToUInt64(properties[0].ToString()), Convert.ToUInt64(properties[1].ToString()), Convert.ToUInt64(properties[2].ToString()),
                                                        Convert.ToUInt64(properties[3].ToString()), properties[4].ToString(), properties[5].ToString(), properties[6].ToString(),
                                                        properties[7].ToString(), (int)Convert.ToUInt64(properties[8].ToString()), Convert.ToUInt64(properties[9].ToString()), 
                                                        DirCuID, DirATeam));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Prepares empty buffers for the next record.
                            InitializeProperty(12);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Eleven fields: two IDs read as long and cast to ulong, four text fields, then five Int32
        /// fields in positions 6 to 10.
        /// </summary>
        public static List<UserSession> ParseToUserSession(String ServerResponse)
        {
            List<UserSession> result = new List<UserSession>();
            InitializeProperty(11);

            if (ServerResponse.Length > 0)
                foreach (char proccess in ServerResponse)
                {
                    switch (proccess)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // Convert.ToInt32 rejects values outside the int range.
                                // "2147483648" throws OverflowException, and an empty field throws
                                // FormatException. Either way the catch skips the record.
                                result.Add(new UserSession((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), properties[2].ToString(),
                                                            properties[3].ToString(), properties[4].ToString(), properties[5].ToString(), Convert.ToInt32(properties[6].ToString()),
                                                            Convert.ToInt32(properties[7].ToString()), Convert.ToInt32(properties[8].ToString()), 
                                                            Convert.ToInt32(properties[9].ToString()), Convert.ToInt32(properties[10].ToString())));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Eleven buffers again for the next record, matching the count set at
                            // the start.
                            InitializeProperty(11);
                            break;

                        default:
                            // Characters outside STX and ETX framing also land here, in whichever
                            // field the index points to.
                            properties[propertyselector].Append(proccess);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Returns employers keyed by the ID in field 0, which is also passed as the first
        /// constructor argument. Each record has seven fields. Field 6 is an optional decimal read
        /// through BeltaroFormatter and defaults to 0 when empty.
        /// </summary>
        public static Dictionary<UInt64, Employer> ParseToEmployer(String ServerResponse)
        {
            // A dictionary rather than a list, so callers can look up an employer by its ID.
            Dictionary<UInt64, Employer> result = new Dictionary<UInt64, Employer>();
            InitializeProperty(7);

            if (ServerResponse.Length > 0)
            {
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            decimal dec_creditlimit = 0;
                            // Called before the try, so if BeltaroFormatter throws, the exception
                            // is not caught by this method.
                            if (properties[6].ToString() != "") { dec_creditlimit = BeltaroFormatter.ConvertStringToDecimal(properties[6].ToString()); }
                            
                            try
                            {
                                // Dictionary.Add throws ArgumentException on a repeated key. When
                                // two records share an ID, the first is kept and the second is
                                // logged and dropped.
                                result.Add((ulong)Convert.ToInt64(properties[0].ToString()), new Employer((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), properties[2].ToString(),
                                                                                                properties[3].ToString(), properties[4].ToString(), properties[5].ToString(), dec_creditlimit));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets the fields for the next employer record.
                            InitializeProperty(7);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Seven fields: an ID, four text fields, then two more numeric fields in positions 5 and
        /// 6. All numeric fields are read as long and cast to ulong, so an empty one drops the
        /// record.
        /// </summary>
        public static List<Advertisement> ParseToAdvertisement(String ServerResponse)
        {
            List<Advertisement> result = new List<Advertisement>();
            InitializeProperty(7);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // For example, with fields "9", "t1", "t2", "t3", "t4", "100" and
                                // "200", the ID is 9 and the two trailing numbers are 100 and 200.
                                result.Add(new Advertisement((ulong)Convert.ToInt64(properties[0].ToString()), properties[1].ToString(), properties[2].ToString(),
                                                                properties[3].ToString(), properties[4].ToString(), (ulong)Convert.ToInt64(properties[5].ToString()),
                                                                (ulong)Convert.ToInt64(properties[6].ToString())));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Starts the next record with seven empty buffers.
                            InitializeProperty(7);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }
            return result;
        }

        /// <summary>
        /// Nine fields: three numeric IDs, text in field 3, an optional one-character value in
        /// field 4, then four text fields.
        /// </summary>
        public static List<Annexure> ParseToAnnexure(String ServerResponse)
        {
            List<Annexure> result = new List<Annexure>();
            InitializeProperty(9);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            // Defaults to null when field 4 is empty.
                            char? dircuid = null;
                            if (properties[4].ToString() != "")
                            {
                                // Takes only the first character, so "N" and "No" both give 'N'.
                                // This form cannot fail on a longer value, unlike
                                // Convert.ToChar(string) in ParseToUser.
                                dircuid = Convert.ToChar(properties[4].ToString()[0]);
                            }
                            
                            try
                            {
                                result.Add(new Annexure((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()),
                                                        (ulong)Convert.ToInt64(properties[2].ToString()), properties[3].ToString(), dircuid,
                                                        properties[5].ToString(), properties[6].ToString(), properties[7].ToString(),
                                                        properties[8].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Clears the buffers so field 4's check sees only the next record's
                            // value.
                            InitializeProperty(9);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Four fields: three IDs read as long and cast to ulong, and one text field.
        /// </summary>
        public static List<AuditLog> ParseToAuditLog(String ServerResponse)
        {
            List<AuditLog> result = new List<AuditLog>();
            // Exactly four buffers. A fourth delimiter inside one record moves the index to 4, and
            // the next character throws outside the try.
            InitializeProperty(4);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // The text in field 3 is passed unchanged. Only the three IDs can
                                // make this record fail.
                                result.Add(new AuditLog((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), (ulong)Convert.ToInt64(properties[2].ToString()),
                                                        properties[3].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            InitializeProperty(4);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Two fields: an ID and a text value. For the input STX "7" US "abc" ETX STX "8" US "def"
        /// ETX, the list gets two entries, (7, "abc") and (8, "def").
        /// </summary>
        public static List<BlackList> ParseToBlackList(String ServerResponse)
        {
            List<BlackList> result = new List<BlackList>();
            InitializeProperty(2);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // An empty ID, as in STX US "abc" ETX, throws FormatException here
                                // and that record is skipped.
                                result.Add(new BlackList((ulong)Convert.ToInt64(properties[0].ToString()), properties[1].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Two fresh buffers for the next record.
                            InitializeProperty(2);
                            break;

                        default:
                            // A US inside the text value would move the index to 2, which is past
                            // the two buffers, and throw outside the try.
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Four fields: an ID, two text fields, and an optional character in field 3, named
        /// transtype, that is reduced to its first character.
        /// </summary>
        public static List<ChartOfAccount> ParseToChartOfAccount(string ServerResponse)
        {
            List<ChartOfAccount> result = new List<ChartOfAccount>();
            InitializeProperty(4);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            char? transtype = null;
                            // An empty field 3 leaves transtype null. Otherwise only its first
                            // character is passed on.
                            if (properties[3].ToString() != "") { transtype = Convert.ToChar(properties[3].ToString()[0]); }

                            try
                            {
                                // For example, fields "4", "a", "b", "DR" give ID 4, texts "a" and
                                // "b", and the character 'D'.
                                result.Add(new ChartOfAccount((ulong)Convert.ToInt64(properties[0].ToString()), properties[1].ToString(), properties[2].ToString(), transtype));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets for the next account record.
                            InitializeProperty(4);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Nine fields with two optional decimals in positions 4 and 6, which default to 0, and two
        /// optional characters in positions 5 and 8, which default to null. The constructor
        /// arguments follow field order, with the converted values in the positions of their
        /// fields.
        /// </summary>
        public static List<Bank> ParseToBank(string ServerResponse)
        {
            List<Bank> result = new List<Bank>();
            InitializeProperty(9);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            decimal dec_statbalance = 0, dec_bookbalance = 0;
                            // Both decimals are read before the try, so if BeltaroFormatter throws
                            // for either one, the exception leaves the method.
                            if (properties[4].ToString() != "") { dec_statbalance = BeltaroFormatter.ConvertStringToDecimal(properties[4].ToString()); }
                            if (properties[6].ToString() != "") { dec_bookbalance = BeltaroFormatter.ConvertStringToDecimal(properties[6].ToString()); }

                            char? dircuid = null;
                            if (properties[5].ToString() != "") { dircuid = Convert.ToChar(properties[5].ToString()[0]); }
                            char? reconciled = null;
                            if (properties[8].ToString() != "") { reconciled = properties[8].ToString()[0]; }

                            try
                            {
                                // Only field 0 is converted inside the try. The other eight
                                // arguments are already text, decimals, or nullable characters.
                                result.Add(new Bank((ulong)Convert.ToInt64(properties[0].ToString()), properties[1].ToString(), properties[2].ToString(), properties[3].ToString(),
                                                        dec_statbalance, dircuid, dec_bookbalance, properties[7].ToString(), reconciled));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets the buffers, so a missing decimal in the next record defaults
                            // to 0 again instead of keeping this record's value.
                            InitializeProperty(9);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Two fields: an ID and a text value, the same layout as ParseToBlackList.
        /// </summary>
        public static List<Category> ParseToCategory(string ServerResponse)
        {
            List<Category> result = new List<Category>();
            InitializeProperty(2);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // Builds one Category per record. Duplicate IDs are all kept,
                                // because a list does not check keys.
                                result.Add(new Category((ulong)Convert.ToInt64(properties[0].ToString()), properties[1].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Two empty buffers for the next record.
                            InitializeProperty(2);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Seven fields: three IDs read through Convert.ToUInt64, which rejects negative values
        /// with OverflowException, and four text fields.
        /// </summary>
        public static List<TerminationOfService> ParseToTerminationOfService(String ServerResponse)
        {
            List<TerminationOfService> result = new List<TerminationOfService>();
            InitializeProperty(7);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // "-5" in any ID field drops the record, whereas the long-to-ulong
                                // form used elsewhere would wrap it.
                                result.Add(new TerminationOfService(Convert.ToUInt64(properties[0].ToString()), Convert.ToUInt64(properties[1].ToString()), Convert.ToUInt64(properties[2].ToString()),
                                                                        properties[3].ToString(), properties[4].ToString(), properties[5].ToString(), properties[6].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets all seven fields after each record.
                            InitializeProperty(7);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }
            return result;
        }

        /// <summary>
        /// Ten fields: four IDs read through Convert.ToUInt64 and six text fields. An empty ID
        /// drops the record with FormatException.
        /// </summary>
        public static List<PrecautionarySuspension> ParseToPrecautionarySuspension(String ServerResponse)
        {
            List<PrecautionarySuspension> result = new List<PrecautionarySuspension>();
            InitializeProperty(10);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // For example, with IDs "1", "2", "3", "4" and text "a" to "f",
                                // the call receives 1, 2, 3, 4 followed by the six strings in
                                // order.
                                result.Add(new PrecautionarySuspension(Convert.ToUInt64(properties[0].ToString()), Convert.ToUInt64(properties[1].ToString()), Convert.ToUInt64(properties[2].ToString()),
                                                                        Convert.ToUInt64(properties[3].ToString()), properties[4].ToString(), properties[5].ToString(), properties[6].ToString(),
                                                                        properties[7].ToString(), properties[8].ToString(), properties[9].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Ten fresh buffers for the next record.
                            InitializeProperty(10);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Fourteen buffers for thirteen used fields, 0 to 12. There are six required IDs read
        /// through Convert.ToUInt64, an optional ID in field 3 that becomes null when empty, and
        /// six text fields. The fourteenth buffer lets a record carry one extra trailing field
        /// without the index running out.
        /// </summary>
        public static List<Contravention> ParseToContravention(String ServerResponse)
        {
            List<Contravention> result = new List<Contravention>();
            InitializeProperty(14);

            if (ServerResponse.Length > 0)
            {
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            ulong? offenceid = null;
                            // Checked before the try. An empty field gives null, but a non-numeric
                            // value such as "x" throws FormatException here, outside the catch.
                            if (properties[3].ToString() != string.Empty)
                            {
                                offenceid = Convert.ToUInt64(properties[3].ToString());
                            }

                            try
                            {
                                // The required IDs in fields 0 to 2 and 4 to 6 throw on empty or
                                // negative values, which drops only this record.
                                result.Add(new Contravention(Convert.ToUInt64(properties[0].ToString()), Convert.ToUInt64(properties[1].ToString()), Convert.ToUInt64(properties[2].ToString()),
                                                                offenceid, Convert.ToUInt64(properties[4].ToString()), Convert.ToUInt64(properties[5].ToString()),
                                                                Convert.ToUInt64(properties[6].ToString()), properties[7].ToString(), properties[8].ToString(), properties[9].ToString(),
                                                                properties[10].ToString(), properties[11].ToString(), properties[12].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Restores all fourteen buffers and sets the index back to 0.
                            InitializeProperty(14);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Eight fields per record. The constructor receives field 4 first, then fields 0 and 1, so
        /// field order and argument order differ. Field 5 is an optional character, and fields 6
        /// and 7 are text.
        /// </summary>
        public static List<ContraventionDocumentLink> ParseToContraventionDocumentLink(String ServerResponse)
        {
            List<ContraventionDocumentLink> result = new List<ContraventionDocumentLink>();
            InitializeProperty(8);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            char? dircuid = null;
                            // An empty field 5 gives null. Otherwise only the first character is
                            // kept.
                            if (properties[5].ToString() != "") { dircuid = Convert.ToChar(properties[5].ToString()[0]); }

                            try
                            {
                                // For example, fields "10", "20", "x", "y", "99", "Y", "p", "q"
                                // give the arguments 99, 10, 20, 'Y', "p", "q".
                                result.Add(new ContraventionDocumentLink((ulong)Convert.ToInt64(properties[4].ToString()), (ulong)Convert.ToInt64(properties[0].ToString()),
                                                                            (ulong)Convert.ToInt64(properties[1].ToString()), dircuid, properties[6].ToString(),
                                                                            properties[7].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets the buffers so that each link record is read on its own.
                            InitializeProperty(8);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }
            return result;
        }

        /// <summary>
        /// Eight fields: two IDs, two text fields, an optional decimal in field 4 that is 0 when
        /// empty, an optional character in field 5 that is null when empty, and two more text
        /// fields.
        /// </summary>
        public static List<DebitControl> ParseToDebitControl(String ServerResponse)
        {
            List<DebitControl> result = new List<DebitControl>();
            InitializeProperty(8);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            decimal dec_fintotal = 0;
                            char? fincode = null;

                            if (properties[5].ToString() != "") { fincode = Convert.ToChar(properties[5].ToString()[0]); }
                            // Runs before the try, so if BeltaroFormatter throws, the exception is
                            // not caught by this method.
                            if (properties[4].ToString() != "") { dec_fintotal = BeltaroFormatter.ConvertStringToDecimal(properties[4].ToString()); }

                            try
                            {
                                // The decimal and the character are passed in field order, after
                                // the two text fields.
                                result.Add(new DebitControl((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), properties[2].ToString(),
                                                                properties[3].ToString(), dec_fintotal, fincode, properties[6].ToString(),
                                                                properties[7].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets so that the next record's optional fields start empty.
                            InitializeProperty(8);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Three fields: two IDs read as long and cast to ulong, and one text field.
        /// </summary>
        public static List<Department> ParseToDepartment(string ServerResponse)
        {
            List<Department> result = new List<Department>();
            InitializeProperty(3);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // For example, fields "3", "1", "x" give a Department with IDs 3
                                // and 1 and the text "x".
                                result.Add(new Department((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), properties[2].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Three empty buffers for the next record.
                            InitializeProperty(3);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }
            return result;
        }

        /// <summary>
        /// Ten fields with mixed numeric widths. Field 1 is read as long and cast to ushort, which
        /// in an unchecked context keeps only the low 16 bits, so "70000" becomes 4464. Field 5
        /// uses Convert.ToInt32 and rejects out-of-range values. Field 9 is read as long and cast
        /// to int, so "4294967297" becomes 1.
        /// </summary>
        public static List<Document> ParseToDocument(String ServerResponse)
        {
            List<Document> result = new List<Document>();
            InitializeProperty(10);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // Eight of the ten fields are numeric, so an empty value in any of
                                // them drops the record. Only fields 6 and 7 may be empty.
                                result.Add(new Document((ulong)Convert.ToInt64(properties[0].ToString()), (ushort)Convert.ToInt64(properties[1].ToString()), (ulong)Convert.ToInt64(properties[2].ToString()),
                                                            (ulong)Convert.ToInt64(properties[3].ToString()), (ulong)Convert.ToInt64(properties[4].ToString()),
                                                            Convert.ToInt32(properties[5].ToString()), properties[6].ToString(), properties[7].ToString(),
                                                            (ulong)Convert.ToInt64(properties[8].ToString()), (int)Convert.ToInt64(properties[9].ToString())));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets the ten buffers for the next record.
                            InitializeProperty(10);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Twenty-two fields, the widest record here: four IDs, three optional characters in fields
        /// 5, 11 and 12, and fifteen text fields passed through in order.
        /// </summary>
        public static List<Employee> ParseToEmployee(String ServerResponse)
        {
            List<Employee> result = new List<Employee>();
            InitializeProperty(22);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            char? docuid = null;
                            // Each optional character gives null when empty and otherwise its
                            // first character, so "A" and "Abc" both give 'A'.
                            if (properties[5].ToString() != "") { docuid = Convert.ToChar(properties[5].ToString()[0]); }
                                                        
                            char? dir_cuid = null;
                            if (properties[11].ToString() != "") { dir_cuid = Convert.ToChar(properties[11].ToString()[0]); }
                            char? dir_sageimported = null;
                            // Same first-character rule for field 12, evaluated before the try.
                            if (properties[12].ToString() != "") { dir_sageimported = Convert.ToChar(properties[12].ToString()[0]); }

                            try
                            {
                                // The arguments follow field order 0 to 21, with the converted
                                // characters placed in the positions of their fields.
                                result.Add(new Employee((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), (ulong)Convert.ToInt64(properties[2].ToString()),
                                                            (ulong)Convert.ToInt64(properties[3].ToString()), properties[4].ToString(), docuid,
                                                            properties[6].ToString(), properties[7].ToString(), properties[8].ToString(),
                                                            properties[9].ToString(), properties[10].ToString(), dir_cuid,
                                                            dir_sageimported, properties[13].ToString(), properties[14].ToString(),
                                                            properties[15].ToString(), properties[16].ToString(), properties[17].ToString(),
                                                            properties[18].ToString(), properties[19].ToString(), properties[20].ToString(),
                                                            properties[21].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Twenty-two fresh buffers for the next record.
                            InitializeProperty(22);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Nine fields: two IDs and seven text fields, the same layout as ParseToEmployerAddress.
        /// </summary>
        public static List<EmployeeAddress> ParseToEmployeeAddress(String ServerResponse)
        {
            List<EmployeeAddress> result = new List<EmployeeAddress>();
            InitializeProperty(9);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // Only fields 0 and 1 can fail conversion. Empty address text
                                // fields are kept as empty strings.
                                result.Add(new EmployeeAddress((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()),
                                                                properties[2].ToString(), properties[3].ToString(), properties[4].ToString(),
                                                                properties[5].ToString(), properties[6].ToString(), properties[7].ToString(),
                                                                properties[8].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets the buffers for the next address.
                            InitializeProperty(9);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Same nine-field layout as ParseToEmployeeAddress. Only the type that is constructed
        /// differs.
        /// </summary>
        public static List<EmployerAddress> ParseToEmployerAddress(String ServerResponse)
        {
            List<EmployerAddress> result = new List<EmployerAddress>();
            InitializeProperty(9);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // Fields 0 and 1 are read as long and cast to ulong. The seven
                                // text fields follow unchanged.
                                result.Add(new EmployerAddress((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()),
                                                                properties[2].ToString(), properties[3].ToString(), properties[4].ToString(),
                                                                properties[5].ToString(), properties[6].ToString(), properties[7].ToString(),
                                                                properties[8].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets the nine buffers after each record.
                            InitializeProperty(9);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Seven fields: two IDs and five text fields. ParseToEmployerContact reads the same
        /// layout.
        /// </summary>
        public static List<EmployeeContact> ParseToEmployeeContact(String ServerResponse)
        {
            List<EmployeeContact> result = new List<EmployeeContact>();
            InitializeProperty(7);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // An empty ID in field 0 or 1 drops the record. The text fields
                                // may be empty.
                                result.Add(new EmployeeContact((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), properties[2].ToString(),
                                                                properties[3].ToString(), properties[4].ToString(), properties[5].ToString(),
                                                                properties[6].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets the seven buffers for the next contact.
                            InitializeProperty(7);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Same seven-field layout as ParseToEmployeeContact, producing EmployerContact instances.
        /// </summary>
        public static List<EmployerContact> ParseToEmployerContact(String ServerResponse)
        {
            List<EmployerContact> result = new List<EmployerContact>();
            InitializeProperty(7);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // The IDs are read as long and cast to ulong, so in an unchecked
                                // context "-1" would wrap rather than throw.
                                result.Add(new EmployerContact((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), properties[2].ToString(),
                                                                properties[3].ToString(), properties[4].ToString(), properties[5].ToString(),
                                                                properties[6].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets the seven buffers for the next contact.
                            InitializeProperty(7);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Twenty-one fields. Field 3 is an optional ID that is null when empty. Fields 4, 7, 14
        /// and 20 are optional Int32 values that default to 1 when empty, so an empty status still
        /// yields a record with status 1 instead of a dropped one. Before each constructor call,
        /// every field is written to the console separated by spaces.
        /// </summary>
        public static List<Enquiry> ParseToEnquiry(String ServerResponse)
        {
            List<Enquiry> result = new List<Enquiry>();
            InitializeProperty(21);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            ulong? offenceid = null;
                            // Checked before the try. An empty field gives null, but a non-numeric
                            // value throws FormatException out of the method.
                            if (properties[3].ToString() != string.Empty)
                            {
                                offenceid = Convert.ToUInt64(properties[3].ToString());
                            }

                            // 1 is the fallback for each of the four values. For example, fields 4
                            // and 7 holding "" and "3" give status 1 and priority 3. A non-numeric
                            // value in these fields throws before the try.
                            int status = 1, priority = 1, iscontravention = 1, issysminder = 1;
                            if (properties[4].ToString() != "") { status = Convert.ToInt32(properties[4].ToString()); }
                            if (properties[7].ToString() != "") { priority = Convert.ToInt32(properties[7].ToString()); } 
                            if (properties[14].ToString() != "") { iscontravention = Convert.ToInt32(properties[14].ToString()); }
                            if (properties[20].ToString() != "") { issysminder = Convert.ToInt32(properties[20].ToString()); }

                            try
                            {
                                // The log is built inside the try, so it is printed even when the
                                // constructor call below then fails.
                                StringBuilder builder = new StringBuilder();
                                foreach (StringBuilder sb in properties)
                                {
                                    // Each field is followed by a space, so the 21 fields appear
                                    // in order with a trailing space at the end.
                                    builder.Append(sb.ToString() + " ");
                                }
                                Console.WriteLine("Adding: " + builder.ToString());
                                // The defaulted integers and the optional ID take the positions of
                                // their fields among the text values.
                                result.Add(new Enquiry((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), (ulong)Convert.ToInt64(properties[2].ToString()),
                                                            offenceid, status, properties[5].ToString(),
                                                            properties[6].ToString(), priority, properties[8].ToString(), properties[9].ToString(),
                                                            properties[10].ToString(), properties[11].ToString(), properties[12].ToString(),
                                                            properties[13].ToString(), iscontravention, properties[15].ToString(), properties[16].ToString(),
                                                            properties[17].ToString(), properties[18].ToString(), properties[19].ToString(), issysminder));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets the buffers, so the defaults of 1 apply again to the next
                            // record's empty fields.
                            InitializeProperty(21);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Ten fields: two IDs read as long and cast to ulong, six text fields, then two more
        /// numbers in fields 8 and 9 read through Convert.ToUInt64, where a negative value throws
        /// instead of wrapping.
        /// </summary>
        public static List<Outcome> ParseToOutcome(String ServerResponse)
        {
            List<Outcome> result = new List<Outcome>();
            InitializeProperty(10);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // "-1" in field 1 wraps to 18446744073709551615 in an unchecked
                                // context, but "-1" in field 8 drops the record, because the two
                                // use different conversions.
                                result.Add(new Outcome((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), properties[2].ToString(),
                                                            properties[3].ToString(), properties[4].ToString(), properties[5].ToString(),
                                                            properties[6].ToString(), properties[7].ToString(), Convert.ToUInt64(properties[8].ToString()),
                                                            Convert.ToUInt64(properties[9].ToString())));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Ten fresh buffers for the next record.
                            InitializeProperty(10);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Same eight-field layout and argument order as ParseToContraventionDocumentLink: field 4,
        /// then fields 0 and 1, the optional character from field 5, and text from fields 6 and 7.
        /// </summary>
        public static List<EnquiryContraventionLink> ParseToEnquiryContraventionLink(String ServerResponse)
        {
            List<EnquiryContraventionLink> result = new List<EnquiryContraventionLink>();
            InitializeProperty(8);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            char? dircuid = null;
                            // An empty field 5 gives null. A longer value is cut to its first
                            // character.
                            if (properties[5].ToString() != "") { dircuid = Convert.ToChar(properties[5].ToString()[0]); }

                            try
                            {
                                // Field 4 goes first. For example, fields "5", "6", "", "", "7"
                                // put 7 ahead of 5 and 6.
                                result.Add(new EnquiryContraventionLink((ulong)Convert.ToInt64(properties[4].ToString()), (ulong)Convert.ToInt64(properties[0].ToString()),
                                                                            (ulong)Convert.ToInt64(properties[1].ToString()), dircuid, properties[6].ToString(),
                                                                            properties[7].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets for the next link record.
                            InitializeProperty(8);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Same eight-field layout and argument order as ParseToEnquiryContraventionLink, producing
        /// EnquiryDocumentLink instances.
        /// </summary>
        public static List<EnquiryDocumentLink> ParseToEnquiryDocumentLink(String ServerResponse)
        {
            List<EnquiryDocumentLink> result = new List<EnquiryDocumentLink>();
            InitializeProperty(8);

            if (ServerResponse.Length > 0)                            
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            char? dircuid = null;
                            // Evaluated before the try. This first-character form cannot throw on
                            // a value that is present.
                            if (properties[5].ToString() != "") { dircuid = Convert.ToChar(properties[5].ToString()[0]); }

                            try
                            {
                                // Field 4 is the first argument, then fields 0 and 1. Only these
                                // three numeric fields can make the record fail.
                                result.Add(new EnquiryDocumentLink((ulong)Convert.ToInt64(properties[4].ToString()), (ulong)Convert.ToInt64(properties[0].ToString()),
                                                                    (ulong)Convert.ToInt64(properties[1].ToString()), dircuid, properties[6].ToString(),
                                                                    properties[7].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Eight fresh buffers for the next link.
                            InitializeProperty(8);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Nine fields: an ID read through Convert.ToUInt64, three text fields, an optional decimal
        /// in field 4 that is 0 when empty, an optional character in field 5, a second number in
        /// field 6, and two text fields.
        /// </summary>
        public static List<GeneralLedger> ParseToGeneralLedger(String ServerResponse)
        {
            List<GeneralLedger> result = new List<GeneralLedger>();
            InitializeProperty(9);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            char? fintype = null;
                            decimal dec_totalamt = 0;
                            // Runs before the try, so if BeltaroFormatter throws, the exception
                            // leaves the method.
                            if (properties[4].ToString() != "") { dec_totalamt = BeltaroFormatter.ConvertStringToDecimal(properties[4].ToString()); }
                            if (properties[5].ToString() != "") { fintype = properties[5].ToString()[0]; }
                            
                            try
                            {
                                // Fields 0 and 6 both use Convert.ToUInt64, so an empty or
                                // negative value in either one drops this ledger record.
                                result.Add(new GeneralLedger(Convert.ToUInt64(properties[0].ToString()), properties[1].ToString(), properties[2].ToString(),
                                                                properties[3].ToString(), dec_totalamt, fintype,
                                                               Convert.ToUInt64(properties[6].ToString()), properties[7].ToString(),
                                                                properties[8].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets the buffers, so the decimal and the character default again
                            // for the next record.
                            InitializeProperty(9);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Six fields: two IDs, two text fields, and two more numeric fields in positions 4 and 5,
        /// all read as long and cast to ulong.
        /// </summary>
        public static List<Image> ParseToImage(String ServerResponse)
        {
            List<Image> result = new List<Image>();
            InitializeProperty(6);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // Four of the six fields are numeric. An empty value in field 4 or
                                // 5 drops the record just as an empty ID does.
                                result.Add(new Image((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), properties[2].ToString(),
                                                        properties[3].ToString(), (ulong)Convert.ToInt64(properties[4].ToString()), (ulong)Convert.ToInt64(properties[5].ToString())));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Six fresh buffers for the next record.
                            InitializeProperty(6);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Ten fields: two IDs, three text fields, an optional decimal in field 5 that defaults to
        /// 0, optional characters in fields 6 and 7 that default to null, and two text fields.
        /// </summary>
        public static List<Invoice> ParseToInvoice(String ServerResponse)
        {
            List<Invoice> result = new List<Invoice>();
            InitializeProperty(10);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            decimal dec_invtotal = 0;
                            char? vatcode = null, invrecon = null;
                            if (properties[6].ToString() != "") { vatcode = Convert.ToChar(properties[6].ToString()[0]); }
                            if (properties[7].ToString() != "") { invrecon = Convert.ToChar(properties[7].ToString()[0]);  }
                            // Runs before the try, so if BeltaroFormatter throws, the exception is
                            // not caught by this method.
                            if (properties[5].ToString() != "") { dec_invtotal = BeltaroFormatter.ConvertStringToDecimal(properties[5].ToString()); }

                            try
                            {
                                // The converted decimal and the two characters take the positions
                                // of fields 5 to 7.
                                result.Add(new Invoice((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), properties[2].ToString(),
                                                        properties[3].ToString(), properties[4].ToString(), dec_invtotal, vatcode, invrecon, properties[8].ToString(),
                                                        properties[9].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets all ten buffers after each record.
                            InitializeProperty(10);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }
            return result;
        }

        /// <summary>
        /// Eight buffers, of which fields 0 to 4 reach the constructor: two IDs, text in field 2,
        /// an optional character in field 3, and text in field 4. The spare buffers let a record
        /// carry up to three more fields without the index running out.
        /// </summary>
        public static List<Notification> ParseToNotification(String ServerResponse)
        {
            List<Notification> result = new List<Notification>();
            InitializeProperty(8);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            char? notitype = null;
                            // An empty field 3 gives null. Otherwise only its first character is
                            // kept.
                            if (properties[3].ToString() != "") { notitype = Convert.ToChar(properties[3].ToString()[0]); }

                            try
                            {
                                // For example, fields "1", "2", "hi", "W", "x" give IDs 1 and 2,
                                // the text "hi", the character 'W' and the text "x".
                                result.Add(new Notification((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), properties[2].ToString(),
                                                        notitype, properties[4].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Eight fresh buffers for the next record.
                            InitializeProperty(8);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Four fields: three IDs read as long and cast to ulong, and a text field.
        /// </summary>
        public static List<Offence> ParseToOffence(string ServerResponse)
        {
            List<Offence> result = new List<Offence>();
            InitializeProperty(4);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // For example, fields "11", "22", "33", "desc" give the three IDs
                                // and the text. An empty ID drops the record.
                                result.Add(new Offence((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), (ulong)Convert.ToInt64(properties[2].ToString()), 
                                                        properties[3].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Four fresh buffers for the next record.
                            InitializeProperty(4);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }                    
                }

            return result;
        }

        /// <summary>
        /// Six buffers, but only fields 0 and 1 are passed on: an ID and a text value.
        /// </summary>
        public static List<Penalty> ParseToPenalty(String ServerResponse)
        {
            List<Penalty> result = new List<Penalty>();
            InitializeProperty(6);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // For example, STX "4" US "late" ETX gives a Penalty with ID 4 and
                                // the text "late".
                                result.Add(new Penalty((ulong)Convert.ToInt64(properties[0].ToString()), properties[1].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Six fresh buffers, restoring room for the fields that are not passed
                            // on.
                            InitializeProperty(6);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Three fields: two IDs and a text field, the same layout as ParseToDepartment.
        /// </summary>
        public static List<Position> ParseToPosition(string ServerResponse)
        {
            List<Position> result = new List<Position>();
            InitializeProperty(3);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // Both IDs are read as long and cast to ulong. An empty one drops
                                // the record.
                                result.Add(new Position((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), properties[2].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Three fresh buffers for the next record.
                            InitializeProperty(3);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }
            
            return result;
        }

        /// <summary>
        /// Nine fields: two IDs, two text fields, an optional decimal in field 4 that is 0 when
        /// empty, an optional character in field 5, and three text fields.
        /// </summary>
        public static List<Unit> ParseToUnit(string ServerResponse)
        {
            List<Unit> result = new List<Unit>();
            InitializeProperty(9);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            decimal dec_costlxp = 0;
                            char? calctype = null;
                            // Read before the try, so if BeltaroFormatter throws, the exception
                            // leaves the method.
                            if (properties[4].ToString() != "") { dec_costlxp = BeltaroFormatter.ConvertStringToDecimal(properties[4].ToString()); }
                            if (properties[5].ToString() != "") { calctype = Convert.ToChar(properties[5].ToString()[0]); }

                            try
                            {
                                // The decimal and the character take the positions of fields 4 and
                                // 5 among the text values.
                                result.Add(new Unit((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()), properties[2].ToString(),
                                                        properties[3].ToString(), dec_costlxp, calctype, properties[6].ToString(),
                                                        properties[7].ToString(), properties[8].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Resets the nine buffers for the next record.
                            InitializeProperty(9);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Five fields: numbers in fields 0 to 2 and 4 read through Convert.ToUInt64, and text in
        /// field 3.
        /// </summary>
        public static List<UserAccess> ParseToUserAccess(string ServerResponse)
        {
            List<UserAccess> result = new List<UserAccess>();
            InitializeProperty(5);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // Negative or empty values in any of the four numeric fields drop
                                // the record.
                                result.Add(new UserAccess(Convert.ToUInt64(properties[0].ToString()), Convert.ToUInt64(properties[1].ToString()), Convert.ToUInt64(properties[2].ToString()),
                                                               properties[3].ToString(), Convert.ToUInt64(properties[4].ToString())));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Five fresh buffers for the next record.
                            InitializeProperty(5);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Seven fields: three IDs, text in field 3, an optional character in field 4 reduced to
        /// its first character, and text in fields 5 and 6.
        /// </summary>
        public static List<UserNotificationLink> ParseToUserNotificationLink(string ServerResponse)
        {
            List<UserNotificationLink> result = new List<UserNotificationLink>();
            InitializeProperty(7);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            char? dir_readuser = null;
                            // An empty field 4 gives null. "Y" and "Yes" both give 'Y'.
                            if (properties[4].ToString() != "") { dir_readuser = Convert.ToChar(properties[4].ToString()[0]); }

                            try
                            {
                                // The three IDs are read as long and cast to ulong. The character
                                // and the text fields follow in field order.
                                result.Add(new UserNotificationLink((ulong)Convert.ToInt64(properties[0].ToString()), (ulong)Convert.ToInt64(properties[1].ToString()),
                                                                        (ulong)Convert.ToInt64(properties[2].ToString()), properties[3].ToString(), dir_readuser,
                                                                        properties[5].ToString(), properties[6].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Seven fresh buffers for the next record.
                            InitializeProperty(7);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }
            
            return result;
        }

        /// <summary>
        /// Five fields: an ID, two text fields, an Int32 in field 3, and a text field.
        /// </summary>
        public static List<UserContact> ParseToUserContact(string ServerResponse)
        {
            List<UserContact> result = new List<UserContact>();
            InitializeProperty(5);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // Field 3 must fit in an int. "2147483648" throws
                                // OverflowException and the record is dropped.
                                result.Add(new UserContact((ulong)Convert.ToInt64(properties[0].ToString()), properties[1].ToString(), properties[2].ToString(),
                                                               Convert.ToInt32(properties[3].ToString()), properties[4].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Five fresh buffers for the next record.
                            InitializeProperty(5);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Three fields. Field 0 is read as int and cast to uint, so in an unchecked context "-1"
        /// becomes 4294967295, while "4294967295" itself throws OverflowException from ToInt32.
        /// Fields 1 and 2 are text.
        /// </summary>
        public static List<Updater> ParseToUpdater(string ServerResponse)
        {
            List<Updater> result = new List<Updater>();
            InitializeProperty(3);

            if (ServerResponse.Length > 0)
                foreach (char process in ServerResponse)
                {
                    switch (process)
                    {
                        case Start:
                            propertyselector = 0;
                            break;

                        case Delimiter:
                            propertyselector++;
                            break;

                        case End:
                            try
                            {
                                // For example, fields "2", "a", "b" give an Updater with the
                                // number 2 and the two texts.
                                result.Add(new Updater((uint)Convert.ToInt32(properties[0].ToString()), properties[1].ToString(), properties[2].ToString()));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Error: {0}\nServerResponse: {1}", ex.Message, ServerResponse);
                            }

                            // Three fresh buffers for the next record.
                            InitializeProperty(3);
                            break;

                        default:
                            properties[propertyselector].Append(process);
                            break;
                    }
                }

            // Returns the records that converted, in reply order, or an empty list when none did.
            return result;
        }
    }
}
