/*
 * Declares the base contract that every model in this namespace extends: a Guid identity,
 * IsModified and IsNew flags, and an integer Order.
 */
using System;

namespace Ralnevio.Interfaces.WebInterfaces.Models.XMobileGarage
{
    public interface IUuidedModel
    {
        Guid Uuid { get; set; }
        bool IsModified { get; set; }
        bool IsNew { get; set; }
        int Order { get; set; }
    }
}
