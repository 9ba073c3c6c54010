/*
 * The one three-operand operator, the conditional, which has the value 0.
 */
namespace Ralnevio.Jacar.Expressions
{
    public enum TernaryOperator
    {
        Conditional
    }
}
