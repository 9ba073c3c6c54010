/*
 * Holds the state of one channel in a call: its timestamps, its numbers, direction flags and
 * context. It can produce a memberwise copy and a one-line text summary.
 */
using System;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Models
{
    public class TaChannel
    {
        public TaEventState State { get; set; }
        public DateTime CreatedTime { get; set; }
        public DateTime DialTime { get; set; }
        public DateTime TalkStartTime { get; set; }
        public DateTime TalkEndTime { get; set; }

        public string Name { get; set; }
        public string FromNumber { get; set; }
        public string InnerLineNumber { get; set; }
        public string ToNumber { get; set; }
        public bool IsOutgoing { get; set; }
        public bool IsCaller { get; set; }
        public string Context { get; set; }
        public bool IsInternal { get; set; }
        public string AnsweredLineNumber { get; set; }
        public string IdentifierNumber { get; set; }  // номер, по которому опознали при создании канала

        /// <summary>
        /// MemberwiseClone gives a shallow copy, so field values are copied and any referenced
        /// objects are shared.
        /// </summary>
        public TaChannel Clone() => (TaChannel) MemberwiseClone();

        /// <summary>
        /// CreatedTime is printed as hours, minutes, seconds and hundredths only, with no date.
        /// </summary>
        public override string ToString() =>
            $"Channel {Name}: state={State}, from={FromNumber}, to={ToNumber}, created={CreatedTime:HH:mm:ss.ff}";
    }
}
