/*
 * Declares the contract for one line of a document: its kind, name, photo link, price, quantity
 * and total cost.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models.XMobileGarage
{
    public interface IDocumentItemGarageInfo : IUuidedModel
    {
        DocumentItemTypes ItemType { get; set; }
        string Name { get; set; }
        string PhotoExternalLink { get; set; }
        double Price { get; set; }
        double Quantity { get; set; }
        double TotalCost { get; set; }
        /// <summary>
        /// There is one visibility flag per numeric value, and the interface does not derive
        /// TotalCost from Price and Quantity.
        /// </summary>
        bool IsAllowedToShowPrice { get; set; }
        bool IsAllowedToShowQuantity { get; set; }
        bool IsAllowedToShowTotalCost { get; set; }
    }
}
