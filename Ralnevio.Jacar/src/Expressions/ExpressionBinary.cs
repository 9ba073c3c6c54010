/*
 * Base class for two-operand expression nodes. The constructor rejects null operands, so Left and
 * Right are never null afterwards. The result type is merged from both operands, with string
 * taking priority. Two binary expressions are equal only when their concrete types match and both
 * operand pairs are equal.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
    /// <summary>
    /// Binary expression.
    /// </summary>
    [Serializable]
    public abstract class ExpressionBinary : Expression
    {
        private Expression _left;
        private Expression _right;
        /// <exception cref="ArgumentNullException"><paramref name="left"/> or <paramref name="right"/> is null.</exception>
        protected ExpressionBinary(Expression left, Expression right)
        {
            // Right is checked before left, so when both are null the exception names "right".
            if (right == null) throw new ArgumentNullException("right");
            if (left == null) throw new ArgumentNullException("left");

            _left = left;
            _right = right;
        }
        /// <inheritdoc />
        public override object AcceptVisitor(IExpressionVisitor visitor)
        {
            // Here the static type of this is ExpressionBinary, so overload resolution picks the
            // most specific Visit overload that accepts ExpressionBinary, not an overload for a
            // derived class.
            return visitor.Visit(this);
        }
        /// <inheritdoc />
        public override Type GetResultType(Type rootType)
        {
            // Left int and right string gives string; left string and right int also gives string;
            // left int and right double keeps int; both null gives null.
            Type result = null;
            Type type1 = Left.GetResultType(rootType);
            Type type2 = Right.GetResultType(rootType);
            if (type1 != null)
                result = type1;
            if (type2 != null)
            {
                if (result == null) result = type2;
                else if (type2 == typeof(string))
                    result = type2;
            }

            return result;
        }

        /// <summary>
        /// Left operand.
        /// </summary>
        public Expression Left
        {
            get { return _left; }
        }

        /// <summary>
        /// Right operand.
        /// </summary>
        public Expression Right
        {
            get { return _right; }
        }

        /// <inheritdoc />
        public override bool Equals(Expression other)
        {
            var bOther = other as ExpressionBinary;
            // Exact type comparison means an ExpressionLess and an ExpressionGreater with the same
            // operands are unequal. An EmptyExpression operand makes the result false, because its
            // Equals always returns false.
            if (bOther == null || bOther.GetType() != GetType()) return false;
            else return bOther.Left.Equals(Left) && bOther.Right.Equals(Right);
        }
    }
}
