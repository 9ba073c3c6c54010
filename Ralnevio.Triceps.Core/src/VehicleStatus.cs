/*
 * Vehicle status: active at zero, the default, or inactive.
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum VehicleStatus
    {
        Active = 0,

        Inactive = 1
    }

}
