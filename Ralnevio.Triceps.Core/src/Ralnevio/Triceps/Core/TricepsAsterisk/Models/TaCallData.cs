/*
 * Models one call as a set of channels, and derives the answered flag, talk start and end times
 * and duration from those channels. It also holds a change-notification hook tied to DataVersion
 * and a lookup of channels by name. The small Conv helper formats ulong identifiers for ToString
 * output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Models
{
    /// <summary>
    /// ToHex writes the value in lowercase hexadecimal with a "0x" prefix; for example, 255 becomes
    /// "0xff".
    /// </summary>
    public static class Conv
    {
        public static string ToHex(this ulong value)
        {
            return $"0x{value:x}";
        }
    }

    public class TaCallData
    {
        private ulong _dataVersion;

        public ulong CallDataId { get; set; }
        public string LinkedLineId { get; set; }
        public TaCallSaveState CallSaveState { get; set; }
        public DateTime? CallSaveStateDispatchRequestTime { get; set; }
        public string ConversationCreator { get; set; }
        public TaCallType CallType { get; set; }
        public DateTime DialCallDate { get; set; }
        public string RecordedFileName { get; set; }
        public List<TaChannel> Channels { get; set; }
        public List<ChannelHistoryItem> ChannelsHistoryList { get; set; }

        /// <summary>
        /// Lifting to DateTime? makes Max return null for an empty list and the ?. returns null for
        /// a missing list, and in both cases the comparison with MinValue is false. The call counts
        /// as answered when any channel has a TalkStartTime later than MinValue.
        /// </summary>
        public bool IsAnswered
        {
            get { return Channels?.Max(ch => (DateTime?)ch.TalkStartTime) > DateTime.MinValue; }
        }

        /// <summary>
        /// Ignores channels whose start is still MinValue and returns the earliest real start.
        /// Returns MinValue when no channel has a start or when Channels is null.
        /// </summary>
        public DateTime TalkStartTime
        {
            get
            {
                if (Channels?.Any(ch => ch.TalkStartTime != DateTime.MinValue) == true)
                    return Channels.Where(ch => ch.TalkStartTime != DateTime.MinValue)
                        .Min(ch => ch.TalkStartTime);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Takes the latest TalkEndTime across all channels. Unlike TalkStartTime, it does not
        /// filter out MinValue entries.
        /// </summary>
        public DateTime TalkEndTime
        {
            get
            {
                if (Channels?.Any() == true)
                    return Channels.Max(ch => ch.TalkEndTime);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Returns zero unless both ends are known. For example, a start of 10:00:00 and an end of
        /// 10:02:30 give 00:02:30.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                var begin = TalkStartTime;
                var end = TalkEndTime;
                if (begin != DateTime.MinValue && end != DateTime.MinValue)
                    return end - begin;
                return TimeSpan.Zero;
            }
        }

        public override string ToString()
        {
            var res = $"LinkedLineId={LinkedLineId}, CallDataId={CallDataId.ToHex()}, DataVersion={DataVersion.ToHex()}"
                      + $", CallSaveState={CallSaveState}, " +
                      " CallType={CallType}, GateNumber=\"{GateNumber}\"";

            if (RecordedFileName != null) res += $", RecordedFileName=\"{RecordedFileName}\"";

            // Each channel is added on its own indented line after the header fields.
            Channels?.ForEach(channel => { res += Environment.NewLine + "       " + channel.ToString(); });

            return res;
        }

        /// <summary>
        /// The setter stores the value first and then starts DataVersionChanged through
        /// BeginInvoke, so it does not wait for the handler to finish. The callback is a no-op and
        /// the state is null.
        /// </summary>
        public ulong DataVersion
        {
            get { return _dataVersion; }
            set
            {
                _dataVersion = value;
                DataVersionChanged?.BeginInvoke(_ => { }, null);
            }
        }

        /// <summary>
        /// Kept out of JSON so that the runtime callback is not serialized along with the data.
        /// </summary>
        [JsonIgnore]
        public Action DataVersionChanged { get; set; }

        public string ConversationCreatorKey { get; set; }
        public string ActiveInnerLine { get; set; }
        public string ExternalPhoneNumber { get; set; }
        public string InternalPhoneNumber { get; set; }
        public bool IsRedirected { get; set; }

        /// <summary>
        /// Returns the first channel whose Name matches, or null if none does. A null Channels list
        /// makes FirstOrDefault throw ArgumentNullException.
        /// </summary>
        public TaChannel this[string channelName]
        {
            get { return Channels.FirstOrDefault(ch => ch.Name == channelName); }
        }
    }
}
