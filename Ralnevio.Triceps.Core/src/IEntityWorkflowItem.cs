/*
 * Contract for items that expose the entity workflow they belong to.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public interface IEntityWorkflowItem
    {
        IEntityWorkflow EntityWorkflow { get; }
    }
}
