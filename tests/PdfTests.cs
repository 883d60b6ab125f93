/*
 * Writes each letter or report to a fresh temporary PDF through VelmeRen.PDFSharp's static
 * settings, then extracts its text with the external pdftotext tool and checks it for expected
 * phrases. The letterhead employer comes from a shared helper, and the report test first saves its
 * records through the web service so the report has staff to list.
 */
using System.Diagnostics;
using System.IO;
using mitedex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Letters and reports as VelmeRen's PDFSharp writes them from plain records, read back with
    /// pdftotext. The letterhead always holds a line break ("Register Number:\n…").
    /// </summary>
    public class PdfTests
    {
        /// <summary>
        /// Create must write to the path set just above, because the builders read it from
        /// PDFSharp's static fields rather than taking it as an argument.
        /// </summary>
        private static string Build(string Name, System.Action Create)
        {
            VelmeRen.PDFSharp.fontS = "DejaVu Sans";
            // The random suffix gives every run its own file, so an older PDF is never read back.
            VelmeRen.PDFSharp.filepath = Path.Combine(Path.GetTempPath(), Live.Unique(Name) + ".pdf");
            Create();
            // The "-" output argument makes pdftotext print the text to standard output instead of
            // writing a file.
            ProcessStartInfo info = new ProcessStartInfo("pdftotext", "\"" + VelmeRen.PDFSharp.filepath + "\" -");
            info.RedirectStandardOutput = true;
            using (Process pdftotext = Process.Start(info))
            {
                // Output is read to its end before WaitForExit, so a full pipe buffer cannot leave
                // both processes waiting on each other.
                string text = pdftotext.StandardOutput.ReadToEnd();
                pdftotext.WaitForExit();
                return text;
            }
        }

        private static Employer Employer()
        {
            Employer employer = new Employer();
            // The unique trading name keeps this employer apart from those saved by other runs;
            // the register number is what the letterhead assertions look for.
            employer.TradingName = Live.Unique("Acme ");
            employer.RegisterNumber = "2001/000123/07";
            return employer;
        }

        /// <summary>Main.HistoryDocuments.cs: the suspension letter of a history entry.</summary>
        [Fact]
        public void SuspensionLetterHoldsLetterheadAndTwoLineDetails()
        {
            Live.LogIn();
            Employee employee = new Employee();
            employee.Names = "Thabo";
            employee.Surname = "Nkosi";
            Suspension suspension = new Suspension(9, 1, 1, 1, "2024-02-01", "2024-02-10");
            // The embedded line break is checked as two separate phrases, since the two halves end
            // up on separate lines of the extracted text.
            suspension.Details = "Stock went missing\nfrom the store room";
            string text = Build("Suspension", () => VelmeRen.PDFSharp.CreateSuspension(Employer(), new EmployerAddress(), new EmployerContact(), "", employee, suspension));
            Assert.Contains("Register Number:", text);
            Assert.Contains("2001/000123/07", text);
            Assert.Contains("NOTIFICATION OF SUSPENSION", text);
            Assert.Contains("Stock went missing", text);
            Assert.Contains("from the store room", text);
            Assert.Contains("suspended from 2024-02-01 to 2024-02-10", text);
        }

        /// <summary>btnOTFAccept_Click: the employer's staff fetched, then the report written.</summary>
        [Fact]
        public void OffenceTimeFrameReportListsTheEmployersStaff()
        {
            Live.LogIn();
            Employer employer = Employer();
            Live.Run(employer, x => x.Save());
            // The insert ID becomes the employer's key, so the employee saved next is filed under
            // it.
            employer.EmployerID = employer.Result.InsertID;
            Employee employee = new Employee();
            employee.EmployerID = employer.EmployerID;
            employee.Names = "Thabo";
            // The unique surname lets the final assertion match only this run's employee.
            employee.Surname = Live.Unique("Nkosi");
            employee.EmployeeNumber = "E77";
            Live.Run(employee, x => x.Save());
            EmployerAddress address = new EmployerAddress();
            address.StreetNumber = "12";
            address.StreetName = "Long Street\nMayfair";

            OffenceTimeFrame report = new OffenceTimeFrame(new System.DateTime(2024, 1, 1), new System.DateTime(2024, 1, 31), employer);
            // OffenceTimeFrame raises RequestComplete rather than RequestCompleted, so Live.Run's
            // handler would never fire and the wait is wired by hand.
            Live.Wait(done => { report.RequestComplete += (s, e) => done(); report.Select(); });
            string text = Build("OffenceTimeFrame", () => VelmeRen.PDFSharp.CreatePDFreportOffenceTimeFrame(employer, address, new EmployerContact(), "", report));
            Assert.Contains("Register Number:", text);
            Assert.Contains("12 Long Street", text);
            Assert.Contains("Mayfair", text);
            Assert.Contains("Between 2024-01-01 and 2024-01-31", text);
            Assert.Contains(employee.Surname, text);
            Assert.Contains("E77", text);
        }
    }
}
