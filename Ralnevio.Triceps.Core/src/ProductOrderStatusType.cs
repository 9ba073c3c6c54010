/*
 * Product order status roles. Start and Intermediate are explicit 0 and 1, so Success and Failure
 * become 2 and 3.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum ProductOrderStatusType
    {
        Start = 0,
        Intermediate = 1,
        Success,
        Failure
    }
}
