using System.Linq;
using mitedex;
using Xunit;

namespace Tests
{
    // The saves that follow an outcome in Main (Main.EnquiryOutcomeFormsAndAdverts.cs, Main.HistoryDetailsAndOutcomes.cs), as far as they
    // touch no WPF type: Enquiry and TerminationOfService are UserControls and cannot load here.
    public class OutcomeTests
    {
        [Fact]
        public void EnquiryOutcomeSavesContraventionStatusOverStoredOne()
        {
            Live.LogIn();
            Contravention stored = new Contravention(null, 6001, 1, null, 4, 4, 4, "2024-01-02");
            stored.ContraventionStatus = "Verified";
            Live.Wait(done => { stored.RequestCompleted += (s, e) => done(); stored.Save(); });

            // Session.CurrentContravention comes from the history's getcontravention, and
            // btnPostponeComplete_Click (refusal, held in absentia and dismissal alike) saves it
            // with the outcome's status; the history is then loaded again.
            Contravention getcontravention = new Contravention(null, 6001);
            Live.Wait(done => { getcontravention.RequestCompleted += (s, e) => done(); getcontravention.Select(); });
            Session.CurrentContravention = getcontravention.Contraventions.Single();
            Session.CurrentContravention.ContraventionStatus = "Postponed";
            Live.Wait(done => { Session.CurrentContravention.RequestCompleted += (s, e) => done(); Session.CurrentContravention.Save(); });
            Assert.True(1 == Session.CurrentContravention.Result.RowsUpdated, Session.CurrentContravention.Result.OperationState);

            getcontravention = new Contravention(null, 6001);
            Live.Wait(done => { getcontravention.RequestCompleted += (s, e) => done(); getcontravention.Select(); });
            Contravention listed = getcontravention.Contraventions.Single();
            Assert.Equal("Postponed", listed.ContraventionStatus);
            Assert.Equal(4UL, listed.PenaltyLevel);
        }

        [Fact]
        public void PrecautionOutcomeSuspensionIsSavedAndListed()
        {
            Live.LogIn();
            // As populateOutcomeSuspensionForm and btnOutcomeSuspensionNext_Click fill it.
            Suspension savesuspension = new Suspension(null, 6002, 1, 7);
            savesuspension.StartDate = "2024-02-01";
            savesuspension.EndDate = "2024-02-10";
            savesuspension.ReportDate = "2024-02-11";
            savesuspension.Pay = 'P';
            savesuspension.Person = "HR Manager";
            savesuspension.Details = "Found guilty";
            savesuspension.SusStatus = "Created";
            Live.Wait(done => { savesuspension.RequestCompleted += (s, e) => done(); savesuspension.Save(); });
            Assert.True(1 == savesuspension.Result.RowsInserted, savesuspension.Result.OperationState);
            savesuspension.SuspendID = savesuspension.Result.InsertID;

            // As btnDisciplinaryHistory_Click's getsuspension lists it.
            Suspension getsuspension = new Suspension(null, 6002);
            Live.Wait(done => { getsuspension.RequestCompleted += (s, e) => done(); getsuspension.Select(); });
            Suspension listed = getsuspension.Suspensions.Single();
            Assert.Equal(savesuspension.SuspendID, listed.SuspendID);
            Assert.Equal(7UL, listed.ContraventionID);
            Assert.Equal('P', listed.Pay);
            Assert.Equal("2024-02-10", listed.EndDate);
            Assert.Equal("Created", listed.SusStatus);
        }
    }
}
