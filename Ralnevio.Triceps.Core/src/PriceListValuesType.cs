/*
 * Whether price list entries hold explicit values (0) or a formula (1).
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum PriceListValuesType
    {
        Values,
        Formula
    }
}
