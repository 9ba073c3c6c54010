/*
 * Who pays for a delivery request: sender, receiver, other, or none.
 */
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum DeliveryRequestPayer
    {
        Sender = 0,
        Receiver = 1,
        Other = 2,
        None = 3
    }
}
