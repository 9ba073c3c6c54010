namespace TaCommon.Operations
{
    public class EnvSettings
    {
        /// <summary>
        /// Seconds to wait for data.
        /// </summary>
        public long WaitForAnyDataSec { get; set; }

        /// <summary>
        /// Sleep between thread polls, in milliseconds.
        /// </summary>
        public int SleepGetThreadMlSec { get; set; }

        /// <summary>
        /// Number of hours between periodical calls cleanups
        /// </summary>
        public int StartCleanCallsPeriodHours { get; set; }

        /// <summary>
        /// Calls that older than that param hours will be deleted
        /// </summary>
        public int CleanCallsOlderHours { get; set; }
    }
}
