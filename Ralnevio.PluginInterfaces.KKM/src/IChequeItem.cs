/*
 * Declares the item type codes and the contract for one cheque line: name, quantity, several
 * prices, section, taxation system, discounts, bonus, item type and split flag.
 */
namespace Ralnevio.PluginInterfaces.KKM
{
    public enum ChequeItemTypes
    {
        ChequeItemTypeProduct = 1,
        ChequeItemTypeService = 4,
        ChequeItemTypePayment = 10,

    }


    public interface IChequeItem
    {
        /// <summary>
        /// This is an instance member used as a factory, so an existing item is needed to create
        /// another line.
        /// </summary>
        IChequeItem CreateNewChequeItem(string name, double price, double quantity, ChequeSection section, ChequeItemTypes itemType, double bonusReal);
        string Name { get; set; }
        double Quantity { get; set; }
        double IncomingPrice { get; set; }
        double Price { get; set; }
        double InitialPrice { get; set; }
        double TricepsCustomPrice { get; set; }
        ChequeSection Section { get; set; }
        SNOType SNOType { get; set; }
        double Discount { get; set; }
        double FixedDiscount { get; set; }
        double BonusReal { get; set; }
        ChequeItemTypes ItemType { get; set; }
        bool IsSplitted { get; set; }



    }
}
