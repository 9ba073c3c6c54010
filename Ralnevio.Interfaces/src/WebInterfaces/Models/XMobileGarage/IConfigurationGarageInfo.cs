/*
 * A snapshot for one phone number that holds all documents, vehicles, owners and conversations. A
 * long Version travels with the lists, and deletions are sent as bare Guids rather than full
 * records.
 */
using System.Collections.Generic;
using Ralnevio.Interfaces.WebInterfaces.Models.XMobileGarage;

namespace Ralnevio.Interfaces.WebInterfaces.Models.XMobileGarage
{
    public interface IConfigurationGarageInfo
    {
        long Version { get; set; }

        string PhoneNumber { get; set; }

        List<IDocumentGarageInfo> AllDocuments { get; set; }

        List<IVehicleGarageInfo> AllVehicles { get; set; }

        List<ITricepsOwnerGarageInfo> AllTricepsOwners { get; set; }

        List<IConversationGarageInfo> AllConversations { get; set; }

        List<System.Guid> DeletedEntities { get; set; }
    }
}
