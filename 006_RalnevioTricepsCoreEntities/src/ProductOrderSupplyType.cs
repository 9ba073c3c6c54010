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
using Ralnevio.Triceps.Entities.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// None is 0, meaning no supply link. The others follow implicitly.
    /// </summary>
    public enum ProductOrderSupplyType
    {
        None,
        Supply,
        TransportSend,
        TransportReceive
    }
}
