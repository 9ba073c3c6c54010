/*
 * Subtraction node that evaluates the left operand, then the right, and hands both to the
 * evaluator's Subtract operation. Copies duplicate both subtrees.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
    [Serializable]
    public class ExpressionMinus : ExpressionBinary
    {
        public ExpressionMinus(Expression left, Expression right)
            : base(left, right)
        {
        }

        public override object Evaluate(object rootObject, object hint)
        {
            return Evaluator.Evaluate(Left.Evaluate(rootObject, hint), Right.Evaluate(rootObject, hint), Ralnevio.Jacar.Expressions.Evaluator.Operation.Subtract);
        }

        /// <summary>
        /// The result type is derived from the operand types by the evaluator under the same
        /// Subtract rule, with rootType passed down to both sides.
        /// </summary>
        public override Type GetResultType(Type rootType)
        {
            return Evaluator.GetResultType(Left.GetResultType(rootType), Right.GetResultType(rootType), Ralnevio.Jacar.Expressions.Evaluator.Operation.Subtract);
        }

        public override Expression CreateCopy()
        {
            return new ExpressionMinus(Left.CreateCopy(), Right.CreateCopy());
        }
    }
}
