/*
 * Marks a product order supply marker as supply (0) or invoice (1).
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum ProductOrderSupplyMarkerType
    {
        Supply = 0,
        Invoice
    }
}
