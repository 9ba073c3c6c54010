/*
 * Distinguishes a sale from an assignment, with implicit values 0 and 1.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum AssignmentSaleType
    {
        Sale,
        Assignment
    }
}
