/*
 * A conversation record extending IUuidedModel, with a direction flag, the subscriber's Guid and
 * name, text, and a list of attached pictures.
 */
using System;
using System.Collections.Generic;

namespace Ralnevio.Interfaces.WebInterfaces.Models.XMobileGarage
{
    public interface IConversationGarageInfo : IUuidedModel
    {
        DateTime CreatedTime { get; set; }

        bool IsIncoming { get; set; }

        string PhotoExternalLink { get; set; }

        Guid SubscriberUuid { get; set; }

        string SubscriberName { get; set; }

        string Text { get; set; }

        List<IPictureGarageInfo> Pictures { get; set; }
    }
}
