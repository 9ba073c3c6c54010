/*
 * Named product item that also exposes its ProductType.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public interface ITypedProductItem : INamedProductItem
    {
        ProductType ProductType { get; }
    }
}
