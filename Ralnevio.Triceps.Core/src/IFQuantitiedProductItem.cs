/*
 * Quantitied product item with an added boolean FQuantity flag.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public interface IFQuantitiedProductItem : IQuantitiedProductItem, IProductItem
    {
        bool FQuantity { get; }
    }
}
