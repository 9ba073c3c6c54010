/*
 * Records how a bonus was created: manually, by sale, or by assignment.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum BonusCreationType
    {
        Manual = 0x0,
        Sale = 0x1,
        Assignment = 0x2
    }
}
