/*
 * Saves an employer, one employee and three contraventions, then checks that OffenceTimeFrame
 * counts only those dated inside its range.
 */
using System;
using mitedex;
using Xunit;

namespace Tests
{
    // The reports' data, gathered through their mitedex classes from records saved here. Only
    // OffenceTimeFrame's path is free of WPF types: MonthReport, DisciplinaryProcesses,
    // ManagementReportData and the PDF builders (through ContraventionWizard) hold WPF controls.
    public class ReportTests
    {
        /// <summary>
        /// The handler that ends the wait is attached before save starts, so the completion cannot
        /// arrive unobserved.
        /// </summary>
        private static void Save(Action<System.Net.UploadStringCompletedEventHandler> attach, Action save)
        {
            Live.Wait(done => { attach((s, e) => done()); save(); });
        }

        [Fact]
        public void OffenceTimeFrameGathersTheEmployersContraventionsInRange()
        {
            Live.LogIn();
            Employer employer = new Employer(null, Session.CurrentUser.UserID, "Reports Ltd", "R1", "P1", "REF");
            Save(h => employer.RequestCompleted += h, employer.Save);
            // The insert ID is copied back so the employee, and after it the contraventions, refer
            // to this employer.
            employer.EmployerID = employer.Result.InsertID;
            Employee employee = new Employee(null, employer.EmployerID, null, null, "E1", 'A', "8001015009087", "", "Ann", "Smith", "Ms.");
            Save(h => employee.RequestCompleted += h, employee.Save);
            employee.EmployeeID = employee.Result.InsertID;
            // The dates are today, yesterday and two months back; with a range from seven days ago
            // to today, only the first two fall inside, hence the count of 2.
            foreach (string date in new[] { DateTime.Today.ToString("yyyy-MM-dd"), DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), DateTime.Today.AddMonths(-2).ToString("yyyy-MM-dd") })
            {
                Contravention c = new Contravention(null, employee.EmployeeID, employer.EmployerID, null, 3, 1, 1, date);
                Save(h => c.RequestCompleted += h, c.Save);
            }

            OffenceTimeFrame report = new OffenceTimeFrame(DateTime.Today.AddDays(-7), DateTime.Today, employer);
            Live.Wait(done => { report.RequestComplete += (s, e) => done(); report.Select(); });
            Assert.Equal("Smith", report.Employee(employee.EmployeeID.Value).Surname);
            Assert.Equal(2, report.Contraventions(employee.EmployeeID.Value).Count);
        }
    }
}
