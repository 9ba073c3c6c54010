/*
 * A function that expressions can call; Execute receives the current entity, a hint and the
 * arguments.
 */
namespace Ralnevio.Jacar.Expressions
{
    using System;

    public interface IExpressionFunction
    {
        Type ReturnType { get; }

        object Execute(object entity, object hint, object[] parameters);
    }
}
