/*
 * Greater-or-equal node. Any int comparison result except -1 counts as true, so both 0 and 1 give
 * true. A non-int comparison result is returned as it came.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
	[Serializable]
	public class ExpressionGreaterOrEqual : ExpressionCompare
	{
        public ExpressionGreaterOrEqual(Expression left, Expression right)
            : base(left, right)
        {
        }

        public override object Evaluate(object rootObject, object hint)
        {
            object result = Compare(rootObject, hint);
            if (result is int)
                return ((int)result) != -1;
            return result;
        }

        public override Expression CreateCopy()
        {
            return new ExpressionGreaterOrEqual(Left.CreateCopy(), Right.CreateCopy());
        }
	}
}
