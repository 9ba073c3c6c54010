/*
 * Gives access to an ExpressionFunctionInfo object through the implementer.
 */
namespace Ralnevio.Jacar.Expressions
{
    public interface IExpressionFunctionInfo
    {
        ExpressionFunctionInfo FunctionInfo { get; }
    }
}
