/*
 * Helpers that link Asterisk call data to CRM records. One turns a call into a stored phone
 * Conversation and runs its "process" action; the other chooses which external number to search
 * for, or returns null for internal and pickup calls.
 */
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Triceps.Core.TricepsAsterisk.Models;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Operations
{
    public static class CallUtils
    {
        /// <summary>
        /// The conversation is stored as a draft before "process" is executed, so the record exists
        /// first. The date falls back to the current local time when CallDate is null, and a
        /// missing recording becomes an empty ExternalLink.
        /// </summary>
        public static Conversation SaveConversation(TricepsCall tricepsCall, EntityDomainTriceps domain, string contentCall)
        {
            var agent = tricepsCall.GetConversationAgent();

            var conversation = new Conversation(domain)
            {
                ConversationDate = tricepsCall.PhoneCall.CallDate ?? System.DateTime.Now,
                Content = contentCall,
                Agent = agent,
                Spoke = agent,
                Type = ConversationType.Phone,
                Reason = ReasonType.ClientCall,
                SecurityGroup = domain.CurrentSiteDB().DefaultSecurityGroup,
                Responsible = domain.CurrentUser,
                Site = domain.CurrentSiteDB(),
                State = "draft",
                ExternalLink = tricepsCall.PhoneCall.RecordedFileName ?? ""
            };

            conversation.Store();
            conversation.Execute("process");
            return conversation;
        }

        /// <summary>
        /// Incoming calls use the caller number and other directions use the destination number. A
        /// non-empty ParallelActiveInterlocutorNumber overrides both; for example, an incoming call
        /// from A with a parallel party B returns B. An empty result comes back as null.
        /// </summary>
        public static string GetSearchPhoneNumber(TaPhoneCall phoneCall)
        {
            if (phoneCall.CallType == TaCallType.Internal || phoneCall.CallType == TaCallType.PickUp)
                return null;

            if (phoneCall.CallDirection == TaCallDirection.Internal || phoneCall.CallDirection == TaCallDirection.PickUp)
                return null;

            var externalPhoneNumber = phoneCall.CallDirection == TaCallDirection.Incoming
                ? phoneCall.CallerNumber
                : phoneCall.DestCallerNumber;

            if (!string.IsNullOrEmpty(phoneCall.ParallelActiveInterlocutorNumber))
                externalPhoneNumber = phoneCall.ParallelActiveInterlocutorNumber;

            return string.IsNullOrEmpty(externalPhoneNumber)
                ? null
                : externalPhoneNumber;
        }
    }
}
