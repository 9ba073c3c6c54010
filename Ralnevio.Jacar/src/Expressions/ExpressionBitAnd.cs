/*
 * Bitwise AND node that evaluates the left operand, then the right, against the same root and
 * hint, and has the shared evaluator combine them. Copies duplicate both operand subtrees.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
	[Serializable]
	public class ExpressionBitAnd : ExpressionBinary
	{
		public ExpressionBitAnd(Expression left, Expression right)
			: base(left, right)
		{
		}

		public override object Evaluate(object rootObject, object hint)
		{
			return Evaluator.Evaluate(Left.Evaluate(rootObject, hint), Right.Evaluate(rootObject, hint), Ralnevio.Jacar.Expressions.Evaluator.Operation.BitAnd);
		}

		public override Expression CreateCopy()
		{
			return new ExpressionBitAnd(Left.CreateCopy(), Right.CreateCopy());
		}
	}
}
