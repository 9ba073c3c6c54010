/*
 * Product order supplier change kinds. Order through Other take implicit values 0–6, and the two
 * invoice marker kinds continue explicitly at 7 and 8, so their numbers don't shift.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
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
