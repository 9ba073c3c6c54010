/*
 * Joins conditions with Or, the zero default, or And.
 */
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum LogicalJoinOperand
    {
        Or = 0,
        And
    }
}
