/*
 * A vehicle's agent role: owner (0) or representative (1).
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum VehicleAgentType
    {
        Owner,
        Representative
    }
}
