/*
 * Parses and formats Converter's framed replies. Frame builds test replies from plain strings,
 * using the same Start, Delimiter and End values that Converter uses. Each test passes a reply to
 * a ParseTo method and checks the typed records that come back: which field lands where, which
 * records are dropped, and whether three lists parsed at the same time keep their own contents.
 * Some tests also format a record back with ToString and compare it to the frame it came from.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using mitedex;
using Xunit;

namespace Tests
{
    // Framed replies (STX fields US-separated ETX) parsed into the records that the jobs show,
    // and the records' ToString giving back the frame that the server stores.
    public class ConverterTests
    {
        /// <summary>
        /// Frame("4", "2", "Sales") gives Start, 4, Delimiter, 2, Delimiter, Sales, End. Delimiter
        /// is turned into a string for string.Join, and no delimiter follows the last field.
        /// </summary>
        private static string Frame(params string[] fields)
        {
            return Converter.Start + string.Join(Converter.Delimiter.ToString(), fields) + Converter.End;
        }

        [Fact]
        public void DepartmentReplyParsesAndFormatsBack()
        {
            // The two frames are joined with nothing between them, so the parser must split on the
            // frame markers alone. The second frame's first field, 5, is the DepartmentID checked
            // below.
            string reply = Frame("4", "2", "Sales") + Frame("5", "2", "Stores");
            List<Department> departments = Converter.ParseToDepartment(reply);
            Assert.Equal(2, departments.Count);
            Assert.Equal(5UL, departments[1].DepartmentID);
            Assert.Equal("Stores", departments[1].DepartmentName);
            // ToString must rebuild the exact frame, markers and field order included, so parsing
            // and formatting back changes nothing.
            Assert.Equal(Frame("4", "2", "Sales"), departments[0].ToString());
        }

        [Fact]
        public void PositionReplyParsesAndFormatsBack()
        {
            List<Position> positions = Converter.ParseToPosition(Frame("7", "3", "Clerk"));
            Assert.Single(positions);
            // The second field, 3, lands in EmployerID.
            Assert.Equal(3UL, positions[0].EmployerID);
            Assert.Equal(Frame("7", "3", "Clerk"), positions[0].ToString());
        }

        [Fact]
        public void RecordWithNonNumericIdIsDropped()
        {
            // The first frame's ID, x, is not a number, so only the second record survives. A bad
            // ID drops that record without failing the rest of the reply.
            List<Category> categories = Converter.ParseToCategory(Frame("x", "Bad") + Frame("1", "Time Keeping Offences"));
            Assert.Single(categories);
            Assert.Equal("Time Keeping Offences", categories[0].Description);
        }

        /// <summary>
        /// ContraventionWizard.Request sends the category, penalty and offence searches together,
        /// so their replies are parsed at once on pool threads.
        /// </summary>
        [Fact]
        public void WizardListsParsedAtOnceKeepTheirOwnFields()
        {
            StringBuilder categories = new StringBuilder(), penalties = new StringBuilder(), offences = new StringBuilder();
            // 300 frames per list make each parse long enough for the three to overlap.
            for (int i = 1; i <= 300; i++)
            {
                categories.Append(Frame(i.ToString(), "Category " + i));
                penalties.Append(Frame(i.ToString(), "Penalty " + i));
                // Offence frames carry four fields, with the description last.
                offences.Append(Frame(i.ToString(), "2", "3", "Offence " + i));
            }
            // Twenty runs give more chances for the three parses to interleave.
            for (int run = 0; run < 20; run++)
            {
                List<Category> c = null;
                List<Penalty> p = null;
                List<Offence> o = null;
                // The barrier holds all three tasks until each has reached it, so the parses begin
                // together. LongRunning asks for a dedicated thread per task, so the tasks waiting
                // at the barrier do not depend on free pool threads.
                Barrier start = new Barrier(3);
                Task.WaitAll(
                    Task.Factory.StartNew(() => { start.SignalAndWait(); c = Converter.ParseToCategory(categories.ToString()); }, TaskCreationOptions.LongRunning),
                    Task.Factory.StartNew(() => { start.SignalAndWait(); p = Converter.ParseToPenalty(penalties.ToString()); }, TaskCreationOptions.LongRunning),
                    Task.Factory.StartNew(() => { start.SignalAndWait(); o = Converter.ParseToOffence(offences.ToString()); }, TaskCreationOptions.LongRunning));
                Assert.Equal(300, c.Count);
                Assert.Equal(300, p.Count);
                Assert.Equal(300, o.Count);
                // The last record's text shows each list kept its own descriptions. A parse that
                // picked up another list's fields would show a Penalty or Offence text here.
                Assert.Equal("Category 300", c[299].Description);
                Assert.Equal("Offence 300", o[299].Description);
            }
        }

        [Fact]
        public void DebitControlReplyKeepsItsDateRange()
        {
            // Eight fields: the sixth is the one-character EntryType, and the seventh and eighth
            // are the date range, kept as the strings sent. The empty fifth field must not shift
            // them.
            List<DebitControl> debits = Converter.ParseToDebitControl(Frame("1", "2", "2024-03-01", "Levy", "", "D", "2024-01-01", "2024-02-29"));
            Assert.Equal('D', debits[0].EntryType);
            Assert.Equal("2024-01-01", debits[0].DebitDateFrom);
            Assert.Equal("2024-02-29", debits[0].DebitDateTo);
        }

        [Fact]
        public void OperationResultReadsCountsAndInsertId()
        {
            // Fields map by position: 2 to RowsInserted, 1 to RowsUpdated and 17 to InsertID. The
            // third and fifth fields are not checked.
            OperationResult result = Converter.ParseToOperationResult(Frame("2", "1", "0", "17", "ok"));
            Assert.Equal(2, result.RowsInserted);
            Assert.Equal(1, result.RowsUpdated);
            Assert.Equal(17UL, result.InsertID);
        }
    }
}
