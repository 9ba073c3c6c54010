/*
 * Comparison operators for conditions. NotDefined is 0, and each test is followed by its negated
 * form, such as Equals 1 and DoesNotEquals 2.
 */
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public enum OperandType
    {
        NotDefined = 0,
        Equals,
        DoesNotEquals,
        IsGreaterThan,
        IsGreaterThanOrEqualsTo,
        IsLessThan,
        IsLessThanOrEqualsTo,
        BeginsWith,
        DoesNotBeginWith,
        EndsWith,
        DoesNotEndWith,
        Contains,
        DoesNotContains
    }
}
