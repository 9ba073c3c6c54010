using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Entities.Portable;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity.Query;
using Elvezo.ComponentModel;
using Ralnevio.Triceps.Entities.Timing;
using Ralnevio.Triceps.Entities.Documents;
using Ralnevio.Triceps.Entities.Messaging;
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
