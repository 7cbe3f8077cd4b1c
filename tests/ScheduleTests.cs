using System;
using System.Threading;
using Schedule;
using Xunit;

namespace Tests
{
    public class ScheduleTests
    {
        delegate void Tick(DateTime dtEvent);

        [Fact]
        public void SimpleIntervalJobFiresWithItsEventTime()
        {
            DateTime dtStart = DateTime.Now.AddMilliseconds(200);
            DateTime dtFired = DateTime.MinValue;
            ManualResetEvent fired = new ManualResetEvent(false);
            ScheduleTimer timer = new ScheduleTimer();
            timer.AddJob(new SimpleInterval(dtStart, TimeSpan.FromHours(1)), new Tick(dt => { dtFired = dt; fired.Set(); }));
            timer.Start();
            Assert.True(fired.WaitOne(5000));
            Assert.Equal(dtStart, dtFired);
        }

        [Fact]
        public void ThrowingJobIsReportedThroughError()
        {
            Exception reported = null;
            ManualResetEvent done = new ManualResetEvent(false);
            ScheduleTimer timer = new ScheduleTimer();
            timer.Error += (s, e) => { reported = e.Error; done.Set(); };
            timer.AddJob(new SimpleInterval(DateTime.Now.AddMilliseconds(100), TimeSpan.FromHours(1)), new Tick(dt => { throw new InvalidOperationException("job failed"); }));
            timer.Start();
            Assert.True(done.WaitOne(5000));
            Assert.Equal("job failed", reported.Message);
        }
    }
}
