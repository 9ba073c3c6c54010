/*
 * Base for the comparison nodes. Compare evaluates both operands and runs the evaluator's Compare
 * operation, and each subclass maps an int result to a bool while passing any other result
 * through.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{

	[Serializable]
	public abstract class ExpressionCompare : ExpressionBinary
	{
        protected ExpressionCompare(Expression left, Expression right)
			: base(left, right)
		{
		}

        protected object Compare(object rootObject, object hint)
        {
            return Evaluator.Evaluate(Left.Evaluate(rootObject, hint), Right.Evaluate(rootObject, hint), Ralnevio.Jacar.Expressions.Evaluator.Operation.Compare);
        }

		public override Type GetResultType(Type rootType)
		{
			return typeof(bool);
		}
	}
}
