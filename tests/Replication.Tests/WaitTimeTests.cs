using Ralnevio.Triceps.Replicator.Master;
using Xunit;

namespace Replication.Tests
{
    /// <summary>
    /// MasterReplicator.AdjustWaitTime: the pause before the next round, from the traffic of the last one.
    /// </summary>
    public class WaitTimeTests
    {
        // The minimum wait is 10 ms; with a maximum of 10010 ms a tenth of the range is 1000 ms.
        // With 2 sites: little traffic is below 2*2+2 = 6, moderate above 2*10 = 20 and below 2*30 = 60.
        [Theory]
        [InlineData(10, 0, 1010)]        // little traffic lengthens by a tenth of the range
        [InlineData(9500, 5, 10010)]     // ... up to the maximum
        [InlineData(5010, 30, 4010)]     // moderate traffic shortens by a tenth
        [InlineData(500, 59, 10)]        // ... down to the minimum
        [InlineData(5010, 60, 10)]       // heavy traffic drops to the minimum
        [InlineData(5010, 20, 5010)]     // between little and moderate the wait stays
        public void AdjustWaitTime_FollowsTheTrafficOfTheRound(int wait, int traffic, int expected)
        {
            var replicator = new MasterReplicator("/control", new Ralnevio.Triceps.Replicator.Core.CompanyReplicationInfo[0], "127.0.0.1", 10010);
            Private.Set(replicator, "_waitTime", wait);
            Private.Set(replicator, "_localTraffic", traffic);

            Private.Call(replicator, "AdjustWaitTime", 2);

            Assert.Equal(expected, Private.Get(replicator, "_waitTime"));
            Assert.Equal(0, Private.Get(replicator, "_localTraffic"));   // the next round counts afresh
        }
    }
}
