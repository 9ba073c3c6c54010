/*
 * Product item carrying a quantity in a measure and a measure quantity. It can also report its
 * current transition rate.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public interface IQuantitiedProductItem: IProductItem
    {
        double Quantity {get; set; }
        Measure Measure { get; set; }
        double MeasureQuantity { get; set; }

        double CurrentTransitionRate();
    }
}
