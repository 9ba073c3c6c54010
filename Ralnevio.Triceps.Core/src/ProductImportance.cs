/*
 * Product importance levels numbered 0–3, with NotDefined as the zero default and Critical at 1.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum ProductImportance
    {
        NotDefined = 0,
        Critical = 1,
        Service = 2,
        Optional = 3
    }
}
