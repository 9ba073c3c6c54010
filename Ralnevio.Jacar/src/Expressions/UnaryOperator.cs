/*
 * One-operand operators: logical not, plus and minus, with values 0 to 2.
 */
namespace Ralnevio.Jacar.Expressions
{
    public enum UnaryOperator
    {
        LogicalNot,
        Plus,
        Minus
    }
}
