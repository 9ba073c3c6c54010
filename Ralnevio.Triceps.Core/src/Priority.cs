/*
 * Priority levels five apart, from Minor 0 to Blocker 20.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum Priority
    {
        Minor = 0,
        Normal = 5,
        Major = 10,
        Сritical = 15,
        Blocker = 20
    }
}
