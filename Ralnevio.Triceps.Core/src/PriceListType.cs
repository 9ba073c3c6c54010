/*
 * Price list kinds: retail at 0, then order and supply at 1 and 2.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum PriceListType
    {
        Retail = 0,
        Order,
        Supply,
    }
}
