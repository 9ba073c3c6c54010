/*
 * Quantitied product item exposing both a numeric custom price and a Price object.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public interface ICustomPricedControlledProductItem : IQuantitiedProductItem
    {
        double CustomPrice { get; }
        Price Price { get; }
    }
}
