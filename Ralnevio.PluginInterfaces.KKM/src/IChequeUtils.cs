/*
 * Declares two item-preparation steps and a coefficient; bonuses is passed by ref, so the caller
 * sees any change.
 */
namespace Ralnevio.PluginInterfaces.KKM
{
    public interface IChequeUtils
    {
        void PrepareItemsAndBonuses(IChequeItemsCollection chequeItems, ref double bonuses);
        void PrepareItemsFinally(IChequeItemsCollection chequeItems);

        double Coefficient { get; set; }
    }
}
