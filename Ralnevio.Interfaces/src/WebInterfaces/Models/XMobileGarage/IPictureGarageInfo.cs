/*
 * Declares the contract for a picture record: creation time, external photo link, an OwnerGuid
 * value and a description.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models.XMobileGarage
{
    public interface IPictureGarageInfo : IUuidedModel
    {
        System.DateTime CreatedTime { get; set; }
        string PhotoExternalLink { get; set; }
        System.Guid OwnerGuid { get; set; }
        string Description { get; set; }
    }
}
