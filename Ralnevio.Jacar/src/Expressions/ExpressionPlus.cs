/*
 * Addition node that evaluates the left operand, then the right, against the same root and hint
 * and hands both to the evaluator's Add operation. Copies duplicate both subtrees.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
	[Serializable]
	public class ExpressionPlus : ExpressionBinary
	{
		public ExpressionPlus(Expression left, Expression right)
			: base(left, right)
		{
		}

		public override object Evaluate(object rootObject, object hint)
		{
			return Evaluator.Evaluate(Left.Evaluate(rootObject, hint), Right.Evaluate(rootObject, hint), Ralnevio.Jacar.Expressions.Evaluator.Operation.Add);
		}

		public override Expression CreateCopy()
		{
			return new ExpressionPlus(Left.CreateCopy(), Right.CreateCopy());
		}
	}
}
