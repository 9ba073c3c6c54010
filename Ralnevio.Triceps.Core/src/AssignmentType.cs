/*
 * Assignment kinds 0–3, with the same names and order as ServiceType's explicit values.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum AssignmentType
    {
        Usual,
        Regular,
        Warranty,
        Campaign
    }
}
