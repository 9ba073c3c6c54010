/*
 * Warehouse kinds, with NotDefined as zero, Retail 1, Order 2.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum WarehouseType
    {
        NotDefined = 0,
        Retail = 1,
        Order = 2
    }
}
