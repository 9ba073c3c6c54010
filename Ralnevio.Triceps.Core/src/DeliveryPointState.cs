/*
 * Delivery point stages in order: waiting, arriving, stored, departured, numbered 0–3.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum DeliveryPointState
    {
        Waiting = 0,

        Arriving = 1,

        Stored = 2,

        Departured = 3
    }
}
