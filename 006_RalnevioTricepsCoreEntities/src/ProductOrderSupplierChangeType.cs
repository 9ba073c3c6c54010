using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Entities.Portable;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity.Query;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;
using Ralnevio.Triceps.Entities.Common;
using Ralnevio.Triceps.Entities.Geo;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// The first seven values run implicitly from 0 to 6, and the explicit 7 and 8 continue that
    /// count. Inserting earlier would collide with them.
    /// </summary>
    public enum ProductOrderSupplierChangeType
    {
        Order,
        Responce,
        Deny,
        CreateSupplyMarker,
        ChangeSupplyMarker,
        ChangeSupplier,
        Other,
        CreateInvoiceMarker = 7,
        ChangeInvoiceMarker = 8

    }
}
