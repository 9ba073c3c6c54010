/*
 * Carries one event record with its kind, identifiers, number, state, context and call and talk
 * times. It can produce a shallow copy and a log-style string that shows times in local time.
 */
using System;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Models
{
    public class TaEventData
    {
        public TaEventKind EventKind { get; set; }
        public string UniqueId { get; set; }
        public string Channel { get; set; }
        public string Number { get; set; }
        public TaEventState State { get; set; }
        public string Context { get; set; }
        public DateTime CallDate { get; set; }
        public DateTime? TalkBegin { get; set; }
        public DateTime? TalkEnd { get; set; }

        /// <summary>
        /// TalkBegin, TalkEnd and Context are added to the text only when they are not null, so
        /// short events produce shorter lines.
        /// </summary>
        public override string ToString()
        {
            var res = $"EventKind={EventKind}, State=\"{State}\", Number=\"{Number}\", Channel=\"{Channel}\","
                      + $" UniqueId=\"{UniqueId}\", CallDate=\"{ToTimeStr(CallDate)}\"";
            if (TalkBegin != null) res += $", TalkBegin=\"{ToTimeStr((DateTime) TalkBegin)}\"";
            if (TalkEnd != null) res += $", TalkEnd=\"{ToTimeStr((DateTime) TalkEnd)}\"";
            if (Context != null) res += $", Context=\"{Context}\"";
            return res;
        }

        public TaEventData Clone()
        {
            return (TaEventData) MemberwiseClone();
        }

        /// <summary>
        /// Converts the value to local time and then formats it with the current culture's default
        /// pattern. For that reason, the output can differ from machine to machine.
        /// </summary>
        private static string ToTimeStr(DateTime dt)
        {
            return dt.ToLocalTime().ToString();
        }
    }
}
