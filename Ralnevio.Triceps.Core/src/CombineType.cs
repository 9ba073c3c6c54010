/*
 * Chooses between combining (0) and decombining (1) in an operation.
 */
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum CombineType
    {
        Combine = 0,
        Decombine = 1
    }
}
