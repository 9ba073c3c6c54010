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
    /// Supply is 0 and Invoice is 1, matching the two marker change kinds.
    /// </summary>
    public enum ProductOrderSupplyMarkerType
    {
        Supply = 0,
        Invoice
    }
}
