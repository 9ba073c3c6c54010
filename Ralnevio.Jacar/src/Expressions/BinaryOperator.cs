/*
 * Operators for two-operand expressions; values are implicit, from Multiply at 0 to BinaryXor at
 * 16, so reordering changes them.
 */
namespace Ralnevio.Jacar.Expressions
{
    public enum BinaryOperator
    {
        Multiply,
        Divide,
        Modulo,
        Plus,
        Minus,
        LessThan,
        GreaterThan,
        LessOrEqual,
        GreaterOrEqual,
        NotEqual,
        Equal,
        LogicalAnd,
        LogicalOr,
        Like,

        BinaryAnd,
        BinaryOr,
        BinaryXor,
    }
}
