/*
 * Bitwise XOR node that evaluates the left operand, then the right, against the same root and hint
 * and combines them through the evaluator. Copies duplicate both subtrees.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
	[Serializable]
	public class ExpressionBitXor : ExpressionBinary
	{
		public ExpressionBitXor(Expression left, Expression right)
			: base(left, right)
		{
		}

		public override object Evaluate(object rootObject, object hint)
		{
			return Evaluator.Evaluate(Left.Evaluate(rootObject, hint), Right.Evaluate(rootObject, hint), Ralnevio.Jacar.Expressions.Evaluator.Operation.BitXor);
		}

		public override Expression CreateCopy()
		{
			return new ExpressionBitXor(Left.CreateCopy(), Right.CreateCopy());
		}
	}
}
