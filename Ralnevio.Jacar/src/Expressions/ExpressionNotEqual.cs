/*
 * Inequality node. An int comparison result is true for anything but 0. Any non-int comparison
 * result is returned unchanged rather than converted to bool.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{

	[Serializable]
	public class ExpressionNotEqual : ExpressionCompare
	{
        public ExpressionNotEqual(Expression left, Expression right)
            : base(left, right)
        {
        }

        public override object Evaluate(object rootObject, object hint)
        {
            object result = Compare(rootObject, hint);
            if (result is int)
                return ((int)result) != 0;
            return result;
        }

        public override Expression CreateCopy()
        {
            return new ExpressionNotEqual(Left.CreateCopy(), Right.CreateCopy());
        }
	}
}
