/*
 * Equality node. When the shared comparison yields an int, the result is true only for 0. Any
 * other comparison result is returned unchanged rather than converted to bool.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
	[Serializable]
	public class ExpressionEqual : ExpressionCompare
	{
        public ExpressionEqual(Expression left, Expression right)
            : base(left, right)
        {
        }

        public override object Evaluate(object rootObject, object hint)
        {
            object result = Compare(rootObject, hint);
            if (result is int)
                return ((int)result) == 0;
            return result;
        }

		public override Expression CreateCopy()
		{
            return new ExpressionEqual(Left.CreateCopy(), Right.CreateCopy());
		}
	}
}
