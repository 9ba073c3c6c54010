/*
 * Declares the contract for a vehicle record: identifying strings, colour, issue date,
 * description, and photo and logo links for its model and vendor.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models.XMobileGarage
{
    public interface IVehicleGarageInfo : IUuidedModel
    {
        string RegisterNumber { get; set; }
        string Vin { get; set; }
        string Color { get; set; }
        System.DateTime IssueDate { get; set; }
        /// <summary>
        /// HaulDistance is a string here, as it is on the document, so no numeric format is
        /// enforced.
        /// </summary>
        string HaulDistance { get; set; }
        string Description { get; set; }
        string PhotoExternalLink { get; set; }
        string ModelName { get; set; }
        string ModelLogoExternalLink { get; set; }
        string VendorName { get; set; }
        string VendorLogoExternalLink { get; set; }
        /// <summary>
        /// State is a plain int, unlike the document's AssignmentStates enum.
        /// </summary>
        int State { get; set; }
    }
}
