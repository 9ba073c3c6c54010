/*
 * Variant handler that overrides Dial and SetFileName and keeps the base's other handlers. Its
 * Dial classifies calls the way the base does. Incoming external calls are still keyed on the
 * source channel. Outgoing numbers come from the dial string, and numbers are not normalised.
 * SetFileName ignores FilenameMethod: it rejects empty names with a warning and strips fixed text
 * from the rest.
 */
using System;
using AsterNET.Manager.Event;
using Ralnevio.Triceps.Core.TricepsAsterisk.Models;
using TaCommon.Operations;

namespace TaBrokerCore.Asterisk.AstEvents
{
    // С заглушками (не прошедшие биллинг)
    public class AstEventsPiter1 : AstEventsBase, IAsteriskEvents
   {
       /// <summary>
       /// Used only to warn about empty recording names.
       /// </summary>
       private readonly ILog _log;
       public AstEventsPiter1(SetFilenameMethodEnum filenameMethod, 
           IAddEventData addEvent, ILog log)
            : base(filenameMethod, addEvent)
        {
            // The base constructor has already rejected a null addEvent before this check runs.
            if (log == null)
                throw new ArgumentNullException("log");
            _log = log;
        }

        public override void Dial(DialBeginEvent ev)
        {
            var linkedId = AstEventHelper.GetAttribute(ev, Attributes.LinkedId);
            var chan = ev.Channel;
            var destChan = AstEventHelper.GetAttribute(ev, Attributes.DestChannel);
            
            var ourNum = GetInternalNumberFromString(chan);
            var destOurNum = GetInternalNumberFromString(destChan);

            TaCallType type = 0;
            string cidNum = string.Empty;
            string destCidNum = string.Empty;
            string destConnectedLineNum = string.Empty;

            // An empty LinkedId with a destination extension is external even without
            // DestLinkedId, and no channel swap takes place.
            if (linkedId == string.Empty && ourNum == string.Empty && destOurNum != string.Empty)
            {
                type = TaCallType.IncomingExternal;
                cidNum = ev.CallerIdNum;
                destCidNum = destOurNum;
            }
            else if (ourNum == string.Empty && destOurNum != string.Empty)
            {
                type = TaCallType.IncomingInternal;
                cidNum = ev.CallerIdNum;
                destCidNum = destOurNum;
            }
            else if (ourNum != string.Empty && destOurNum == string.Empty)
            {
                type = TaCallType.OutgoingExternal;
                cidNum = ourNum;
                // The dialled number is taken from the dial string, e.g. "sip/00123" gives "123".
                destCidNum = GetDialNumber(((DialEvent)ev).DialString);
                destConnectedLineNum = AstEventHelper.GetAttribute(ev, Attributes.DestConnectedLineNum);
            }
            else if (ourNum != string.Empty && destOurNum != string.Empty)
            {
                type = TaCallType.Internal;
                cidNum = ourNum;
                destCidNum = destOurNum;
            }

            // Numbers are passed raw, so "<unknown>" or padded values reach the sink unchanged.
            AddEvent.Dial(linkedId, ev.UniqueId, chan, cidNum, destChan, destCidNum, destConnectedLineNum, type, ev.DateReceived, ev);
        }

        public override void SetFileName(string id, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                // Empty names are dropped with only a warning, so no SetFileName call reaches the
                // sink.
                _log.Warn(string.Format("AstEventsPiter1:SetFileName: fileName is empty!"));
                return;
            }
            // remove - /vrlibrary, .wav, and it's all
            fileName = fileName.Replace("/vrlibrary", "").Replace(".wav", "");
            AddEvent.SetFileName(id, fileName);
        }

        /// <summary>
        /// Case-sensitive: only a lowercase "sip/" prefix is accepted. Leading zeros are trimmed,
        /// and an all-zero number such as "sip/000" becomes "0".
        /// </summary>
        private static string GetDialNumber(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            if (!value.StartsWith("sip/"))
                return string.Empty;
            var number = value.Replace("sip/", "");
            if (string.IsNullOrEmpty(number))
                return string.Empty;
            number = number.TrimStart('0');
            return number.Length > 0 ? number : "0";
        }
   }
}
