/*
 * Declares the contract for a station record with name, address, photo link, and a second Guid,
 * TricepsStationUUID, besides the inherited Uuid.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models.XMobileGarage
{
    public interface IStationGarageInfo : IUuidedModel
    {
         string Name { get; set; }
         string Address { get; set; }
         string PhotoExternalLink { get; set; }
         System.Guid TricepsStationUUID { get; set; }
    }
}
