/*
 * Minimal contract: an item that exposes its Product.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public interface IProductItem { Product Product { get; } }
}
