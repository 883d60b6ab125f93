using System;
using System.Collections.Concurrent;
using System.Threading;
using mitedex;
using Xunit;

// Session, Converter and the managers keep static state, as in the program, which runs one
// window; so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs mitedex's requests against the web service's stand-in at BeltaroServer.LocalServer.
    /// Completions are handed to the test's own thread one at a time, the way the program's
    /// window gets them, and Wait returns once the test says its job is done.
    /// </summary>
    public static class Live
    {
        private sealed class Pump : SynchronizationContext
        {
            public readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
            public override void Post(SendOrPostCallback d, object state) { Queue.Add(() => d(state)); }
            public override void Send(SendOrPostCallback d, object state) { Queue.Add(() => d(state)); }
        }

        /// <summary>
        /// Starts a job and runs the completions it causes until the job calls done; fails after
        /// the timeout.
        /// </summary>
        public static void Wait(Action<Action> start, int seconds = 20)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            Pump pump = new Pump();
            SynchronizationContext.SetSynchronizationContext(pump);
            bool finished = false;
            try
            {
                // done may come from another thread (ContraventionWizard loads on its own), so it
                // also wakes the pump.
                start(() => { finished = true; pump.Queue.Add(() => { }); });
                DateTime deadline = DateTime.UtcNow.AddSeconds(seconds);
                while (!finished)
                {
                    TimeSpan left = deadline - DateTime.UtcNow;
                    Action next = null;
                    Assert.True(left > TimeSpan.Zero && pump.Queue.TryTake(out next, left), "timed out waiting for the web service");
                    next();
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>Runs one request on a model object and waits for its RequestCompleted.</summary>
        public static void Run(dynamic record, Action<dynamic> call)
        {
            Wait(done =>
            {
                record.RequestCompleted += (System.Net.UploadStringCompletedEventHandler)((s, e) => done());
                call(record);
            });
        }

        public static string Unique(string name)
        {
            return name + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Logs in as the stand-in's seeded administrator unless that user is logged in already:
        /// Session raises UpdateRequest once the session is validated and the update check ran.
        /// </summary>
        public static void LogIn()
        {
            Server.SelectedServer = BeltaroServer.LocalServer;
            if (Session.CurrentUser.UserName == "admin" && Session.CurrentUser.UserID != null && Session.CurrentSession.UserID == Session.CurrentUser.UserID)
                return;
            LogInAs("Administrator", "admin", "admin");
        }

        /// <summary>Logs in as Login's button does and waits for Session's UpdateRequest.</summary>
        public static void LogInAs(string Fullname, string UserName, string Password)
        {
            Wait(done =>
            {
                System.Net.UploadStringCompletedEventHandler handler = null;
                handler = (s, e) => { Session.UpdateRequest -= handler; done(); };
                Session.UpdateRequest += handler;
                Session.Login(Fullname, UserName, Password);
            });
        }
    }
}
