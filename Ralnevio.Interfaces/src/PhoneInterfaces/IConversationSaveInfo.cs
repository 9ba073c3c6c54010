/*
 * Mutable record for one phone conversation to save, with its date, target site Guid and an
 * external link.
 */
using System;

namespace Ralnevio.Interfaces.PhoneInterfaces
{
    public interface IConversationSaveInfo
    {
        string CallerNumber { get; set; }

        string Content { get; set; }

        DateTime ConversationDate { get; set; }

        Guid SaveToSiteID { get; set; }

        string ExternalLink { get; set; }
    }
}
