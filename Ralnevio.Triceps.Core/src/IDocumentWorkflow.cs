/*
 * Workflow that is itself an entity workflow and also exposes one.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public interface  IDocumentWorkflow : IEntityWorkflow
    {
        IEntityWorkflow EntityWorkflow { get; }
    }
}
