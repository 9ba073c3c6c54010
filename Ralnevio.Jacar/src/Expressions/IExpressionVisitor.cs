/*
 * Visitor over expression nodes with one Visit overload for each of the ten node types, each
 * returning object. The overload is chosen from the argument's static type, and every implementer
 * must provide all ten.
 */
namespace Ralnevio.Jacar.Expressions
{
    public interface IExpressionVisitor
    {
        object Visit(ExpressionThis expression);

        object Visit(ExpressionParameter expression);

        object Visit(ExpressionFunction expression);

        object Visit(ExpressionElementAccess expression);

        object Visit(ExpressionProperty expression);

        object Visit(ExpressionPropertyLateBound expression);

        object Visit(ExpressionConstant expression);

        object Visit(ExpressionUnary expression);

        object Visit(ExpressionBinary expression);

        object Visit(ExpressionTernary expression);
    }
}
