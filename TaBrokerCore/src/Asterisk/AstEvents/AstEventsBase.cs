/*
 * Turns AsterNET manager events into calls on an IAddEventData sink. NewChannel, Dial, Bridge,
 * Hangup and NewState each read channel names and attributes from one event and forward them.
 * Internal extensions are pulled from channel names by GetInternalNumberFromString. Numbers pass
 * through CmpWithFakeNumbers so that blank or "<unknown>" values become empty strings. Recording
 * names go through SetFileName, which is shaped by the FilenameMethod chosen at construction.
 * Derived classes may override the virtual handlers and keep these helpers.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using AsterNET.Manager.Event;
using Ralnevio.Triceps.Core.TricepsAsterisk.Models;
using TaCommon.Operations;

namespace TaBrokerCore.Asterisk.AstEvents
{
    // для Ассатериска
    public class AstEventsBase : IAsteriskEvents
    {
        // возможные номера от asterisk
        // <unknown>: может быть как отправителем, так и получателем! При loopback - easyPBX
        protected const string FakeNumber = "<unknown>";
        /// <summary>
        /// Captures the digits between "SIP/" and the next "-", e.g. "SIP/101-00000a1f" gives
        /// "101"; the digit run may be empty, which yields an empty number.
        /// </summary>
        private static readonly Regex _regexSip = new Regex("SIP/([0-9]*)-");          

        // ru - SIP/18001112233
        // kz - SIP/MobileKZ/18001112233
        private static readonly Regex _regexLocal = new Regex("Local/([0-9]*)@");      

        /// <summary>
        /// Chooses in SetFileName whether names pass through unchanged or lose their directory and
        /// extension.
        /// </summary>
        protected readonly SetFilenameMethodEnum FilenameMethod;
        /// <summary>
        /// Sink for every handler's output; the constructor guarantees it is non-null.
        /// </summary>
        protected readonly IAddEventData AddEvent;

        /// <summary>
        /// Throws ArgumentNullException for a null addEvent, so the handlers never check the sink.
        /// </summary>
        public AstEventsBase(SetFilenameMethodEnum filenameMethod, IAddEventData addEvent)
        {
            FilenameMethod = filenameMethod;
            AddEvent = addEvent ?? throw new ArgumentNullException("addEvent");
        }

        /// <summary>
        /// Reports a new channel with the caller number and, for channels without an internal
        /// extension, the dialled extension as the connected-line number.
        /// </summary>
        public virtual void NewChannel(NewChannelEvent ev)
        {
            // ev.Context -> from-queue, from-brigh-gw, from-local, from-dialplan or other, from-blkfri or from-blkfri
            Attributes attr;
            string connectedLineNum = string.Empty;
            // Only channels with no SIP/ or Local/ extension take Exten; the dialplan's "s"
            // extension is dropped to empty.
            if (string.IsNullOrEmpty(GetInternalNumberFromString(ev.Channel)))
            {
                attr = Attributes.Exten;
                connectedLineNum = GetAttributeWithExclude(ev, attr, new[] { "s" });
            }
            
            // A blank or "<unknown>" CallerIdNum falls back to the extension in the channel name,
            // e.g. "SIP/205-1a" gives "205".
            string callerIdNum = CmpWithFakeNumbers(ev.CallerIdNum);
            // при создании пары (внут-внеш) связанного канала (например входящий звонок) внутренний 
            // номер может находится или в ev.CallerIdNum, или в ev.Channel, v.Exten / s
            // если в ev.CallerIdNum внутренний номер отсутствует, то значит это исходящий звонок и внутренний номер будет в Channel и выходящий в val
            // если в ev.CallerIdNum внутренний номер есть, то значит это входящий звонок
            if (string.IsNullOrEmpty(callerIdNum))
                callerIdNum = GetInternalNumberFromString(ev.Channel);

            // callerIdNum is already normalised; normalising it again leaves it unchanged.
            AddEvent.NewChannel(AstEventHelper.GetAttribute(ev, Attributes.LinkedId), ev.UniqueId, ev.Channel,
                                         CmpWithFakeNumbers(callerIdNum),
                                         CmpWithFakeNumbers(connectedLineNum),
                                         AstEventHelper.GetAttribute(ev, Attributes.Context), ev.DateReceived, ev.ChannelState);
        }

        /// <summary>
        /// Classifies a dial by whether the source and destination channels carry internal
        /// extensions, then forwards one Dial record with the call type and numbers.
        /// </summary>
        public virtual void Dial(DialBeginEvent ev)
        {
            // Asteriks - Dial(event)
            // https://wiki.asterisk.org/wiki/display/AST/Channel+Event+Logging
            // ast DialEvent
             var destCallerIdNum = AstEventHelper.GetAttribute(ev, Attributes.DestCallerIdNum);
             var linkedId = AstEventHelper.GetAttribute(ev, Attributes.LinkedId);
             var chan = ev.Channel;
             var destChan = AstEventHelper.GetAttribute(ev, Attributes.DestChannel);
             var ourNum = GetInternalNumberFromString(chan);
             var destOurNum = GetInternalNumberFromString(destChan);

             // Создание связанного канала (от какой категории)
             TaCallType callType = 0;
             string callerIdNum = string.Empty;
             string dialedNum = string.Empty;
             string connectedLineNum = string.Empty;

             // Both LinkedId and a source extension are missing; the call is treated as external
             // only when the destination has an extension and a DestLinkedId.
             if ((linkedId == string.Empty) && (ourNum == string.Empty))
             {
                // если LinkedId(0) и CallerIdNum(0) это самый первый и последний((destOurNum != string.Empty) канал
                var destLinkedId = AstEventHelper.GetAttribute(ev, Attributes.DestLinkedId);
                // If this check fails, callType stays 0 and all numbers stay empty, though the
                // event is still forwarded.
                if ((destOurNum != string.Empty) && (destLinkedId != string.Empty))
                {
                    callType = TaCallType.IncomingExternal;
                    callerIdNum = ev.CallerIdNum;
                    dialedNum = destOurNum;
                    linkedId = destLinkedId;
                    // The record is keyed on the destination side: its LinkedId and channel
                    // replace the source's, and no destination channel is reported.
                    chan = destChan;
                    destChan = string.Empty;
                }
             }
             else if ((ourNum == string.Empty) && (destOurNum != string.Empty))
             {
                // при непотвеченном звонке в координаторе так будет отображатся direction
                 callType = TaCallType.IncomingInternal;
                 callerIdNum = ev.CallerIdNum; 
                 dialedNum = destOurNum;
                connectedLineNum = AstEventHelper.GetAttribute(ev, Attributes.ConnectedLineNum);
             }
             else if ((ourNum != string.Empty) && (destOurNum == string.Empty))
             {
                // при непотвеченном исходящем звонке в координаторе так будет отображатся direction
                 callType = TaCallType.OutgoingExternal;
                 callerIdNum = ourNum;
                 dialedNum = AstEventHelper.GetAttribute(ev, Attributes.DestCallerIdNum);
                 connectedLineNum = AstEventHelper.GetAttribute(ev, Attributes.DestConnectedLineNum);
            }
             else if ((ourNum != string.Empty) && (destOurNum != string.Empty))
             {
                 callType = TaCallType.Internal;
                 callerIdNum = ourNum;
                 dialedNum = destOurNum;
                connectedLineNum = AstEventHelper.GetAttribute(ev, Attributes.ConnectedLineNum);
            }

            // When no branch matched, the record carries the original LinkedId and channels with
            // callType 0 and empty numbers.
            AddEvent.Dial(linkedId, ev.UniqueId, chan,
                          CmpWithFakeNumbers(callerIdNum), 
                          destChan, 
                          CmpWithFakeNumbers(dialedNum),
                          CmpWithFakeNumbers(connectedLineNum),
                          callType, 
                          ev.DateReceived, ev);

        }

        /// <summary>
        /// Forwards the bridge entry with SwapUniqueId, or an empty string when the event lacks it.
        /// </summary>
        public virtual void Bridge(BridgeEnterEvent ev)
        {
            AddEvent.Bridge(ev.Linkedid, ev.UniqueId, AstEventHelper.GetAttribute(ev, Attributes.SwapUniqueId), ev.Channel, ev.DateReceived, ev);
        }

        public virtual void Hangup(HangupEvent ev)
        {
            AddEvent.Hangup(AstEventHelper.GetAttribute(ev, Attributes.LinkedId), ev.UniqueId, ev.Channel, ev.DateReceived, ev);
        }

        /// <summary>
        /// With GetFileNameWithoutExtension, "/rec/abc.wav" becomes "abc"; with Default it is
        /// passed unchanged.
        /// </summary>
        public virtual void SetFileName(string id, string fileName)
        {
            var readyFilename = FilenameMethod == SetFilenameMethodEnum.Default ? 
                        GetFileNameDefault(id, fileName) :
                        GetFileNameGetFileNameWithoutExtension(id, fileName);
            AddEvent.SetFileName(id, readyFilename); // в hangup может не успеть добавиться имя файла!
        }

        /// <summary>
        /// The caller number is normalised, but Connectedlinenum is forwarded exactly as received.
        /// </summary>
        public void NewState(NewStateEvent newStateEvent)
        {
            AddEvent.NewState(AstEventHelper.GetAttribute(newStateEvent, Attributes.LinkedId), 
                newStateEvent.UniqueId, newStateEvent.Channel, 
                newStateEvent.DateReceived, 
                newStateEvent.ChannelStateDesc, CmpWithFakeNumbers(newStateEvent.CallerIdNum), 
                newStateEvent.Connectedlinenum);
        }

        /// <summary>
        /// Maps null, empty and "&lt;unknown&gt;" (after trimming) to empty, and otherwise returns
        /// the trimmed value, so " 101 " gives "101".
        /// </summary>
        protected string CmpWithFakeNumbers(string input)
        {
            if (string.IsNullOrEmpty(input))
                return string.Empty;
            input = input.Trim();
            if (input == FakeNumber)
                return string.Empty;
            return input;
        }

        protected string GetFileNameDefault(string id, string fileName)
        {
            return fileName;
        }

        /// <summary>
        /// Strips both the directory and the last extension; an input with no extension is returned
        /// without its directory only.
        /// </summary>
        protected string GetFileNameGetFileNameWithoutExtension(string id, string fileName)
        {
            return System.IO.Path.GetFileNameWithoutExtension(fileName);
        }

        /// <summary>
        /// Tries the SIP pattern first, then "Local/digits@", so "Local/300@from-internal" gives
        /// "300"; anything else returns empty.
        /// </summary>
        protected static string GetInternalNumberFromString(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            var match = _regexSip.Match(value);
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            match = _regexLocal.Match(value);
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Removes every occurrence of exclude and trims, so exclude "s" on "s 101" gives "101".
        /// </summary>
        protected string ExcludeFromString(string exclude, string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            return value.Replace(exclude, string.Empty).Trim();
        }

        /// <summary>
        /// Reads a raw attribute by its string key and returns empty when the key is absent.
        /// </summary>
        protected string GetAttribute(ManagerEvent ev, string key)
        {
            return ev.Attributes.ContainsKey(key) ? ev.Attributes[key] : string.Empty;
        }

        /// <summary>
        /// Exact match only: a value equal to one of excludeValues becomes empty, and all other
        /// values pass through.
        /// </summary>
        protected string GetAttributeWithExclude(ManagerEvent ev, Attributes attr, string[] excludeValues)
        {
            var value = AstEventHelper.GetAttribute(ev, attr);
            return excludeValues.Contains(value) ? string.Empty : value;
        }
    }
}
