/*
 * Sex values, with Unknown at zero, Male 1, Female 2.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum Sex
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
