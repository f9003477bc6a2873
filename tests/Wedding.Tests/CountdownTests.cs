/*
 * Runs two countdowns for about three and a half seconds on the main looper that the shared app
 * fixture prepared. It checks that the one still in the future ticks about once per interval and
 * keeps the right days and hours left. It also checks that the one already past never ticks and
 * completes exactly once.
 */
using System;
using Android.OS;
using Wedding.Infrastructure.Models;
using Xunit;

namespace Wedding.Tests
{
    [Collection("app")]
    public class CountdownTests
    {
        [Fact]
        public void CountdownTicksUntilItsEndAndStopsOncePast()
        {
            var ticks = 0;
            var completed = 0;
            // Ends 2 days and 3 hours from now, so after a few seconds about 2 days, 2 hours and
            // 59 minutes remain.
            var future = new Countdown { EndDate = DateTime.Now.AddDays(2).AddHours(3) };
            future.Ticked += () => ticks++;
            future.Start(1);
            var past = new Countdown { EndDate = DateTime.Now.AddDays(-1) };
            // Adds 100 per tick, so any tick from the past countdown would push the total far
            // outside the 2 to 4 range asserted below.
            past.Ticked += () => ticks += 100;
            past.Completed += () => completed++;
            past.Start(1);

            var end = DateTime.UtcNow.AddSeconds(3.5);
            // Timer callbacks only run when the main looper is pumped, so the test pumps it in 100
            // ms slices until 3.5 seconds have gone by.
            while (DateTime.UtcNow < end)
                Looper.MainLooper.RunOnce(TimeSpan.FromMilliseconds(100));

            Assert.InRange(ticks, 2, 4);
            Assert.Equal(2, future.RemainTime.Days);
            Assert.Equal(2, future.RemainTime.Hours);
            Assert.Equal(1, completed);
            Assert.True(past.RemainTime < TimeSpan.Zero);
        }
    }
}
