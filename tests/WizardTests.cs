using System.Collections.Generic;
using mitedex;
using Xunit;

namespace Tests
{
    public class WizardTests
    {
        /// <summary>
        /// btnContraventionAccept_Click sends one contravention per offender for the chosen
        /// offence, and ContraventionWizard_RequestCompleted opens a form per reply by index and
        /// PenaltyLevel, saving each as Main.WizardResults.cs does. ContraventionWizard's statics hold WPF
        /// controls, so its request and parse are made here through the same classes.
        /// </summary>
        [Fact]
        public void OffendersAreClassifiedInOrderAndAnEarlierOffenceInTheCategoryRaisesTheLevel()
        {
            Live.LogIn();
            ulong employer = JobTests.NewEmployer();
            ulong repeat = JobTests.NewEmployee(employer).EmployeeID.Value, first = JobTests.NewEmployee(employer).EmployeeID.Value;

            // Verbal abuse (offence 4, Social, written warning), saved as SaveAndDisplayDocument does.
            Contravention earlier = Classify(employer, 4, repeat)[0];
            Assert.Equal(2UL, earlier.PenaltyLevel);
            earlier.UserFullname = Session.CurrentUser.FullName;
            Contravention savecontravention = new Contravention();
            Live.Run(savecontravention, x => x.Save(new List<Contravention> { earlier }));
            Assert.Equal(1, savecontravention.Result.RowsInserted);

            // Intimidation (offence 31, Social, final warning): the repeat offender's is raised to
            // the enquiry notice, the other's stays a final written warning.
            List<Contravention> classified = Classify(employer, 31, repeat, first);
            Assert.Equal(new ulong?[] { repeat, first }, classified.ConvertAll(c => c.EmployeeID));
            Assert.Equal(new ulong?[] { 4, 3 }, classified.ConvertAll(c => c.PenaltyLevel));
            Assert.All(classified, c => Assert.Equal(4UL, c.CategoryID));
        }

        /// <summary>
        /// The service classifies each contravention as "Created", and Main.WizardResults.cs saves it as it came
        /// (stamping only UserFullname), so the history (Main.HistoryDetailsAndOutcomes.cs) offers Issue Document.
        /// </summary>
        [Fact]
        public void ClassifiedWarningIsSavedCreatedAndListedSo()
        {
            Live.LogIn();
            ulong employer = JobTests.NewEmployer();
            ulong offender = JobTests.NewEmployee(employer).EmployeeID.Value;
            Contravention warning = Classify(employer, 4, offender)[0];
            Assert.Equal("Created", warning.ContraventionStatus);
            warning.UserFullname = Session.CurrentUser.FullName;
            Contravention savecontravention = new Contravention();
            Live.Run(savecontravention, x => x.Save(new List<Contravention> { warning }));

            Contravention getcontravention = new Contravention(null, offender);
            Live.Run(getcontravention, x => x.Select());
            Assert.Equal("Created", Assert.Single(getcontravention.Contraventions).ContraventionStatus);
        }

        private static List<Contravention> Classify(ulong EmployerID, ulong OffenceID, params ulong[] Offenders)
        {
            List<Contravention> Classifications = new List<Contravention>();
            foreach (ulong employee in Offenders)
                Classifications.Add(new Contravention(null, employee, EmployerID, null, OffenceID, null, null, "2024-03-02"));
            List<Contravention> classified = null;
            Live.Wait(done =>
            {
                DataConnection dataconnection = new DataConnection();
                dataconnection.UploadStringCompleted += (s, e) => { classified = Converter.ParseToContravention(e.Result); done(); };
                dataconnection.ClassifyContravention(EmployerID, Classifications);
            });
            return classified;
        }
    }
}
