/*
 * Starts a schedule service, adds two jobs and removes the earlier one before it is due, then
 * waits up to five seconds for the other to fire. The job must run no earlier than its due time
 * and receive the extra arguments given to AddJob, and the removed job must never run. Stop runs
 * in finally, so the service stops even when an assertion fails.
 */
using System;
using System.Threading;
using Ralnevio.Jacar.Schedule;
using Xunit;

namespace Ralnevio.Jacar.Tests
{
    public class ScheduleTests
    {
        [Fact]
        public void ScheduleService_RunsAJobAtItsTime_AndNotARemovedOne()
        {
            var schedule = new ScheduleService();
            schedule.Start();
            try
            {
                var done = new ManualResetEvent(false);
                DateTime ranAt = DateTime.MinValue;
                object[] ranWith = null;
                bool removedRan = false;

                DateTime due = DateTime.Now.AddMilliseconds(600);
                // This job is due 300 ms before the other one, so had removal not taken effect it
                // would already have run by the time done is set.
                int removed = schedule.AddJob("removed", due.AddMilliseconds(-300), (s, e) => removedRan = true);
                schedule.AddJob("report", due, (s, e) => { ranAt = DateTime.Now; ranWith = e.Parameters; done.Set(); }, "daily", 7);
                schedule.RemoveJob(removed);

                Assert.True(done.WaitOne(5000));
                Assert.True(ranAt >= due);
                Assert.Equal(new object[] { "daily", 7 }, ranWith);
                Assert.False(removedRan);
            }
            finally
            {
                schedule.Stop(null);
            }
        }
    }
}
