/*
 * Service cost calculation: not defined, fixed, or hourly rates. ServiceInternalCostCalculationWay
 * shares these three values and adds Percent.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum ServiceCostCalculationWay
    {
        NotDefined = 0,
        Fixed = 1,
        UseRatesPerHour = 2
    }
}
