/*
 * Quantitied product item that also exposes a numeric price.
 */
using System;

namespace Ralnevio.Triceps.Core.Entities
{
    public interface IPricedProductItem  : IQuantitiedProductItem
    {
        Double Price { get; }
    }
}
