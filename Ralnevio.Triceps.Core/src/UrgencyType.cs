/*
 * Urgency levels from not urgent (0) to urgent (2).
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum UrgencyType
    {
        NotUrgent = 0,
        Normal = 1,
        Urgent = 2
    }
}
