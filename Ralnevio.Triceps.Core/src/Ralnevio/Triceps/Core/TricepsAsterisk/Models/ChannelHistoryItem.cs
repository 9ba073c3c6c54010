/*
 * Records one event in a channel's life as a flat snapshot: the channel name, the event name and
 * time, and the channel's line numbers as they were at that moment. Later changes to the channel
 * do not alter a snapshot that has already been taken.
 */
using System;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Models
{
    public class ChannelHistoryItem
    {
        public ChannelHistoryItem()
        {
        }

        /// <summary>
        /// Copies the channel's name and its four number fields at the time of the call. It
        /// dereferences the channel directly, so passing null throws a NullReferenceException.
        /// </summary>
        public ChannelHistoryItem(TaChannel channel, string eventName, DateTime eventTime)
        {
            ChannelName = channel.Name;
            EventName = eventName;
            EventTime = eventTime;

            FromNumber = channel.FromNumber;
            InnerLineNumber = channel.InnerLineNumber;
            ToNumber = channel.ToNumber;
            AnsweredLineNumber = channel.AnsweredLineNumber;
        }

        public string ChannelName { get; set; }
        public string EventName { get; set; }
        public DateTime EventTime { get; set; }

        public string FromNumber { get; set; }
        public string InnerLineNumber { get; set; }
        public string AnsweredLineNumber { get; set; }
        public string ToNumber { get; set; }
    }
}
