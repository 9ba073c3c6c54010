/*
 * Lists the two payment kinds for a product order, giving each an explicit number that reordering
 * members won't change.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Cash is 0, the default.
    /// </summary>
    public enum ProductOrderPaymentType
    {
        Cash = 0,
        Invoice = 1
    }
}
