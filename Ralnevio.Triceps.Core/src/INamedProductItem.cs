/*
 * Quantitied product item that also exposes a read-only name.
 */
using System;

namespace Ralnevio.Triceps.Core.Entities
{
    public interface INamedProductItem : IQuantitiedProductItem
    {
        String Name { get; }
    }
}
