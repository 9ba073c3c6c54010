/*
 * Greater-than node. An int comparison result is true only when it is exactly 1, so 0 or -1 give
 * false. Any non-int comparison result is returned unchanged.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
	[Serializable]
	public class ExpressionGreater : ExpressionCompare
	{
        public ExpressionGreater(Expression left, Expression right)
            : base(left, right)
        {
        }

        public override object Evaluate(object rootObject, object hint)
        {
            object result = Compare(rootObject, hint);
            if (result is int)
                return ((int)result) == 1;
            return result;
        }

        public override Expression CreateCopy()
        {
            return new ExpressionGreater(Left.CreateCopy(), Right.CreateCopy());
        }
	}
}
