using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;

namespace Ralnevio.Utils.Helpers
{
    /// <summary>
    /// Named stopwatches for timing log lines: InitTiming starts one, GetSecondsString reads it.
    /// </summary>
    public static class DurationHelper
    {
        private static readonly ConcurrentDictionary<string, Stopwatch> _timings = new ConcurrentDictionary<string, Stopwatch>();

        public static void InitTiming(string key)
        {
            _timings[key] = Stopwatch.StartNew();
        }

        /// <summary>
        /// The seconds since InitTiming for the key, such as "1.25 s".
        /// </summary>
        public static string GetSecondsString(string key)
        {
            Stopwatch stopwatch;
            if (!_timings.TryGetValue(key, out stopwatch)) return "? s";
            return string.Format(CultureInfo.InvariantCulture, "{0:0.00} s", stopwatch.Elapsed.TotalSeconds);
        }
    }
}
