/*
 * Division node that evaluates the left operand, then the right, against the same root and hint
 * and hands both to the evaluator's Divide operation. Copies duplicate both subtrees.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
	[Serializable]
	public class ExpressionDivide : ExpressionBinary
	{
		public ExpressionDivide(Expression left, Expression right)
			: base(left, right)
		{
		}

		public override object Evaluate(object rootObject, object hint)
		{
			return Evaluator.Evaluate(Left.Evaluate(rootObject, hint), Right.Evaluate(rootObject, hint), Ralnevio.Jacar.Expressions.Evaluator.Operation.Divide);
		}

		public override Expression CreateCopy()
		{
			return new ExpressionDivide(Left.CreateCopy(), Right.CreateCopy());
		}
	}
}
