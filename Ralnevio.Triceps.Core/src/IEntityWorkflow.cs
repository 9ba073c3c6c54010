/*
 * Read-only workflow view exposing the current state and signature as strings.
 */
using System;

namespace Ralnevio.Triceps.Core.Entities
{
    public interface IEntityWorkflow
    {
        String State { get; }
        String Signature { get; }
    }
}
