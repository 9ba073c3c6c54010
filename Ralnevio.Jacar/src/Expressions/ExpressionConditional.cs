/*
 * Chooses between two branches. Only a condition that evaluates to a boxed true selects the true
 * branch, and null, false or any non-bool value selects the false one. Only the chosen branch is
 * evaluated, and the copy shares all three children.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
	[Serializable]
	public class ExpressionConditional : ExpressionTernary
	{
		public ExpressionConditional(Expression condition, Expression trueExpression, Expression falseExpression)
			: base(condition, trueExpression, falseExpression)
		{
		}

		public override object Evaluate(object rootObject, object hint)
		{
			object condition = Condition.Evaluate(rootObject, hint);
			return (condition != null && condition is bool && (bool) condition) ? TrueExpression.Evaluate(rootObject, hint) : FalseExpression.Evaluate(rootObject, hint);
		}

		public override Expression CreateCopy()
		{
			return new ExpressionConditional(Condition, TrueExpression, FalseExpression);
		}
	}
}
