/*
 * Describes one phone call as seen from one internal line: identifiers, version, save and event
 * state, direction and type, the numbers involved, talk times, duration and the recording name.
 * UniqueCallLineId combines the linked line id and the internal line into one key, and
 * IsUniqueCallLineIdValid reports whether that key has both parts. ToString produces a multi-line
 * log dump.
 */
using System;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Models
{
    public class TaPhoneCall
    {
        /// <summary>
        /// Joins the two parts with a hyphen; for example, "abc" and "101" give "abc-101". If
        /// either part is missing, the result is still built, such as "abc-", so callers should
        /// check IsUniqueCallLineIdValid first.
        /// </summary>
        public string UniqueCallLineId
        {
            get { return $"{LinkedLineId}-{InternalLineNumber}"; }
        }

        /// <summary>
        /// True only when both LinkedLineId and InternalLineNumber are non-empty.
        /// </summary>
        public bool IsUniqueCallLineIdValid
        {
            get { return !string.IsNullOrEmpty(LinkedLineId) && !string.IsNullOrEmpty(InternalLineNumber); }
        }

        public string QueryPhone { get; set; }
        public ulong CallDataId { get; set; }
        public bool IsCallComplete { get; set; }
        public ulong DataVersion { get; set; }
        public TaCallSaveState CallSaveState { get; set; }
        public string ConversationCreator { get; set; }
        public TaEventState EventState { get; set; }
        public TaCallDirection CallDirection { get; set; }
        public TaCallType CallType { get; set; }
        public string LinkedLineId { get; set; }
        public string CallerNumber { get; set; }
        public string DestCallerNumber { get; set; }
        public string InternalLineNumber { get; set; }
        public string InternalAnsweredLineNumber { get; set; }
        public string ParallelActiveInterlocutorNumber { get; set; }
        public DateTime? CallDate { get; set; }
        public DateTime? TalkBegin { get; set; }
        public DateTime? TalkEnd { get; set; }
        public bool IsAnswered { get; set; }
        public TimeSpan Duration { get; set; }
        public string RecordedFileName { get; set; }

        public DateTime CreatedTime { get; set; }

        public override string ToString()
        {
            // The lines are separated with CRLF and indented by four spaces.
            var res = $"UniqueCallLineId={UniqueCallLineId}, CallDataId={CallDataId}, DataVersion={DataVersion}"
                      + $"\r\n    EventState={EventState}, CallSaveState={CallSaveState}, CallType={CallType}, CallDirection={CallDirection}"
                      + $"\r\n    CallerNumber={CallerNumber}, DestCallerNumber={DestCallerNumber}, InternalLineNumber={InternalLineNumber}, InternalAnsweredLineNumber={InternalAnsweredLineNumber}, LinkedLineId={LinkedLineId}";

            // The optional tail starts on a new line, and each part that is present is appended
            // with a leading comma. When none is set, only the line break remains.
            var ext = "\r\n    ";
            if (IsCallComplete) ext += ", IsCallComplete=TRUE";
            if (ParallelActiveInterlocutorNumber != null) ext += ", ParallelActiveInterlocutorNumber=" + ParallelActiveInterlocutorNumber;
            if (TalkBegin != null) ext += ", TalkBegin=" + TalkBegin.Value.ToLocalTime();
            if (TalkEnd != null) ext += ", TalkEnd=" + TalkEnd.Value.ToLocalTime();
            if (RecordedFileName != null) ext += ", RecordedFileName=" + RecordedFileName;

            return res + ext;
        }
    }
}
