/*
 * Wraps one telephony call record with an optional matched agent and derives a display state from
 * its direction, event state and talk timing. CallState is recomputed from PhoneCall on every read
 * and feeds the readable status text from a static label table.
 */
namespace Ralnevio.Triceps.Core.TricepsAsterisk.Models
{
	using System;
	using System.Collections.Generic;

	using Ralnevio.Triceps.Core.Entities;
	using Ralnevio.Triceps.Core.Searcher.Models;

    public class TricepsCall
    {
		private readonly EntityDomainTriceps _domain;

        public TricepsCall(EntityDomainTriceps domain, TaPhoneCall call, AgentItem conversationAgent)
        {
	        _domain = domain;
            // The domain is stored before the call is checked and is never checked itself; CallId
            // is copied once here, so replacing PhoneCall later does not change it.
            if(call == null)
                throw new ArgumentNullException("call");

            CallId = call.CallDataId;
            PhoneCall = call;
			ConversationAgent = conversationAgent;
        }

        public ulong CallId { get; private set; }

        public TaPhoneCall PhoneCall { get; set; }

		public AgentItem ConversationAgent { get; set; }

		public Conversation Conversation { get; set; }

        public Agent GetConversationAgent()
        {
	        // The default customer is read first, so it is fetched even when the lookup by Uuid
	        // succeeds; a null lookup result falls back to it.
	        var res = _domain.CurrentSiteDB().DefaultCustomer;

	        if (ConversationAgent == null)
		        return res;

			return _domain.GetAgent(ConversationAgent.Uuid) ?? res;
        }

        public bool IsCallMissed
        {
			get
			{
				// Only a completed call with no talk start counts as missed; a call still in
				// progress is never missed.
				if(!PhoneCall.IsCallComplete)
					return false;

				return !PhoneCall.TalkBegin.HasValue;
			} 
        }

        public string CallStateReadable
        {
            get { return GetCallStateReadable(true); }
        }

        public string GetCallStateReadable(bool checkIfInternal)
        {
            try
            {
                // An internal call gets its own label before the table lookup. A state without a
                // table entry, such as STATE_PICKUP_CALL, throws on lookup and the catch returns
                // the enum name instead.
                var res = checkIfInternal && PhoneCall.CallType ==
                           TaCallType.Internal
                    ? "Внутренний звонок"
                    : TricepsCallStatusReadable[CallState];
                // The answering line number is appended to the label, e.g. "Ответил номер " plus
                // "102".
                if (CallState == TricepsCallStateEnum.STATE_CALL_UP_ANOTHER)
                    res += PhoneCall.InternalAnsweredLineNumber;
                return res;
            }
            catch (Exception)
            {
                return CallState.ToString();
            }
        }

		/// <summary>
        /// state for programm lets desision for open win form
        /// </summary>
        public TricepsCallStateEnum CallState
		{
            get
            {
				var isMissed = this.IsCallMissed;
                // Only Incoming counts as input; any other non-pickup direction is treated as
                // outgoing.
                var isInput = (PhoneCall.CallDirection == TaCallDirection.Incoming);

                // Pickup direction is decided first regardless of other fields: hung up gives the
                // outgoing-finished state, otherwise the pickup state.
                if (PhoneCall.CallDirection == TaCallDirection.PickUp)
				{
					if (PhoneCall.EventState == TaEventState.Hungup)
					{
						return TricepsCallStateEnum.STATE_CALL_OUTPUT_FINISH;
					}
					return TricepsCallStateEnum.STATE_PICKUP_CALL;
				}
				if(PhoneCall.EventState == TaEventState.Bridge)
				{
					return isInput 
						? TricepsCallStateEnum.STATE_INPUT_CALL_IN_PROGRESS
						: TricepsCallStateEnum.STATE_OUTPUT_CALL_IN_PROGRESS;
				}
				// For a hung-up call an answering internal line wins over missed; an incoming
				// completed call with no talk start and no line number gives
				// STATE_INPUT_CALL_MISSED.
				if(PhoneCall.EventState == TaEventState.Hungup)
				{
					if (!string.IsNullOrEmpty(PhoneCall.InternalAnsweredLineNumber))
						return TricepsCallStateEnum.STATE_CALL_UP_ANOTHER;
					if(isMissed)
					{
						return isInput 
							? TricepsCallStateEnum.STATE_INPUT_CALL_MISSED
							: TricepsCallStateEnum.STATE_OUTPUT_CALL_MISSED;
					}
					return isInput 
						? TricepsCallStateEnum.STATE_CALL_INPUT_FINISH
						: TricepsCallStateEnum.STATE_CALL_OUTPUT_FINISH;
				}
                return isInput 
					? TricepsCallStateEnum.STATE_INPUT_CALL
					: TricepsCallStateEnum.STATE_OUTPUT_CALL;
            }
        }

        public string TalkDate
        {
            get
            {
                // Talk start is preferred over call date; with neither the text is empty.
                if (this.PhoneCall.TalkBegin.HasValue)
                    return FormatTalkTime(this.PhoneCall.TalkBegin.Value);
                if (this.PhoneCall.CallDate.HasValue)
                    return FormatTalkTime(this.PhoneCall.CallDate.Value);

                return string.Empty;
            }
        }

        public string TalkLength
        {
            // hh shows only the hours component, so days are dropped: a 25-hour duration prints
            // 01:00:00.
            get{ return PhoneCall.Duration == TimeSpan.Zero ? string.Empty : PhoneCall.Duration.ToString("hh\\:mm\\:ss"); }

        }

        public override string ToString()
        {
            return PhoneCall.ToString();
        }

        private static string FormatTalkTime(DateTime time)
        {
            // Unescaped ':' is the current culture's time separator, so the output varies by
            // culture.
            return time.ToString("dd:MM:yyyy HH:mm:ss");
        }
        private static string FormatTalkLength(DateTime begin, DateTime end)
        {
            return (begin - end).ToString("hh\\:mm\\:ss");
        }

        /// <summary>
        /// properties of statuses
        /// </summary>
        private static readonly Dictionary<TricepsCallStateEnum, string> TricepsCallStatusReadable = new Dictionary
            <TricepsCallStateEnum, string>
		{
			{TricepsCallStateEnum.STATE_CALL_DOWN, "Снимите трубку"},
			{TricepsCallStateEnum.STATE_INPUT_CALL, "Входящий звонок"},
			{TricepsCallStateEnum.STATE_OUTPUT_CALL, "Исходящий звонок"},
			{TricepsCallStateEnum.STATE_INPUT_CALL_IN_PROGRESS, "Идёт разговор"},
			{TricepsCallStateEnum.STATE_OUTPUT_CALL_IN_PROGRESS, "Идёт разговор"},
			{TricepsCallStateEnum.STATE_CALL_UP_ANOTHER, "Ответил номер "},
			{TricepsCallStateEnum.STATE_INPUT_CALL_MISSED, "Пропущен входящий звонок"},
			{TricepsCallStateEnum.STATE_OUTPUT_CALL_MISSED, "Нет ответа"},
			{TricepsCallStateEnum.STATE_CALL_INPUT_FINISH, "Входящий звонок завершён"},
			{TricepsCallStateEnum.STATE_CALL_OUTPUT_FINISH, "Исходящий звонок завершён"}
		};

        public static TricepsCallStateEnum[] ShowPopupWidowsStates = new[] {
            TricepsCallStateEnum.STATE_INPUT_CALL,
            TricepsCallStateEnum.STATE_CALL_INPUT_FINISH,
            TricepsCallStateEnum.STATE_PICKUP_CALL,
            TricepsCallStateEnum.STATE_OUTPUT_CALL,

        };
    }
}
