/*
 * Logical negation node: it evaluates its operand and flips the result when it is a bool, and it
 * copies deeply by copying the operand.
 */
using System;
namespace Ralnevio.Jacar.Expressions
{
    [Serializable]
    public class ExpressionNot : ExpressionUnary
    {
        public ExpressionNot(Expression expression)
            : base(expression)
        {
        }

        public override object Evaluate(object rootObject, object hint)
        {
            object val = Expression.Evaluate(rootObject, hint);

            // Non-bool results, including null, are returned unchanged rather than negated.
            return val is bool ? !((bool) val) : val;
        }

        public override Expression CreateCopy()
        {
            return new ExpressionNot(Expression.CreateCopy());
        }

        public override Type GetResultType(Type rootType)
        {
            return typeof (bool);
        }
    }
}
