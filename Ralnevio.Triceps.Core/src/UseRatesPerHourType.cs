/*
 * Chooses a fixed amount (0) or hourly rates (1).
 */
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum UseRatesPerHourType
    {
        Fixed = 0,
        Use = 1
    }
}
