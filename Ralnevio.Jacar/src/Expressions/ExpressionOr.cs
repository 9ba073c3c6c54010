/*
 * Logical OR node that always evaluates both operands, left then right, before the evaluator
 * combines them, so the right side runs even when the left is true.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
	[Serializable]
    public class ExpressionOr : ExpressionBinary
	{
        public ExpressionOr(Expression left, Expression right)
			: base(left, right)
		{
		}

		public override object Evaluate(object rootObject, object hint)
		{
			return Evaluator.Evaluate(Left.Evaluate(rootObject, hint), Right.Evaluate(rootObject, hint), Ralnevio.Jacar.Expressions.Evaluator.Operation.Or);
		}

		public override Expression CreateCopy()
		{
            return new ExpressionOr(Left.CreateCopy(), Right.CreateCopy());
		}
	}
}
