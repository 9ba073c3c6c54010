/*
 * Operations an IEvaluator reports and applies; values are implicit, from Add at 0 to BitXor at
 * 11.
 */
namespace Ralnevio.Jacar.Expressions.Evaluator
{
    public enum Operation
    {
        Add,
        Subtract,
        Divide,
        Modulo,
        Multiply,
        Or,
        Xor,
        And,
        Compare,
        BitAnd,
        BitOr,
        BitXor
    }
}
