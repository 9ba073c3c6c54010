/*
 * Multiplication node that evaluates the left operand, then the right, against the same root and
 * hint and hands both to the evaluator's Multiply operation. Copies duplicate both subtrees.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
	[Serializable]
	public class ExpressionMultiply : ExpressionBinary
	{
		public ExpressionMultiply(Expression left, Expression right)
			: base(left, right)
		{
		}

		public override object Evaluate(object rootObject, object hint)
		{
			return Evaluator.Evaluate(Left.Evaluate(rootObject, hint), Right.Evaluate(rootObject, hint), Ralnevio.Jacar.Expressions.Evaluator.Operation.Multiply);
		}

		public override Expression CreateCopy()
		{
			return new ExpressionMultiply(Left.CreateCopy(), Right.CreateCopy());
		}
	}
}
