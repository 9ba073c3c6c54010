/*
 * Bitwise OR node that evaluates both operands, left first, against the same root and hint and
 * combines them through the evaluator. Copies duplicate both subtrees.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
	[Serializable]
	public class ExpressionBitOr : ExpressionBinary
	{
		public ExpressionBitOr(Expression left, Expression right)
			: base(left, right)
		{
		}

		public override object Evaluate(object rootObject, object hint)
		{
			return Evaluator.Evaluate(Left.Evaluate(rootObject, hint), Right.Evaluate(rootObject, hint), Ralnevio.Jacar.Expressions.Evaluator.Operation.BitOr);
		}

		public override Expression CreateCopy()
		{
			return new ExpressionBitOr(Left.CreateCopy(), Right.CreateCopy());
		}
	}
}
