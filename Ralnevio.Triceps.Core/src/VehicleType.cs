/*
 * Vehicle kinds with implicit values 0–4, NotDefined first.
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum VehicleType
    {
        NotDefined,

        Passenger,

        Truck,

        Motorcycle,

        Other
    }
}
