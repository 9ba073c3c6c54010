using System;
namespace Ralnevio.Jacar.Expressions
{
    /// <summary>
    /// Represents constant value expression.
    /// </summary>
    [Serializable]
    public class ExpressionConstant : Expression
    {
        /// <summary>
        /// The value is fixed at construction. Copies and equality checks use this same object
        /// rather than a clone of it.
        /// </summary>
        private readonly object _value;
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionConstant"/> class.
        /// </summary>
        /// <param name="value">Expression value.</param>
        public ExpressionConstant(object value)
        {
            _value = value;
        }
        /// <summary>
        /// Gets value.
        /// </summary>
        public virtual object Value
        {
            get { return _value; }
        }
        /// <summary>
        /// Acceptes a visitor.
        /// </summary>
        /// <param name="visitor">Expression visitor.</param>
        /// <returns>Result of visit.</returns>
        public override object AcceptVisitor(IExpressionVisitor visitor)
        {
            return visitor.Visit(this);
        }
        /// <summary>
        /// Evaluates the specified expression.
        /// </summary>
        /// <param name="rootObject">Entity to evaluate on.</param>
        /// <param name="hint">Hint used whrn extracting <see cref="Expression"/>. <see cref="ExpressionHelper"/>  class. </param>
        /// <returns>Value of expression.</returns>
        public override object Evaluate(object rootObject, object hint)
        {
            return Value;
        }
        /// <summary>
        /// Creates the copy.
        /// </summary>
        /// <returns></returns>
        public override Expression CreateCopy()
        {
            // The copy refers to the same value object.
            return new ExpressionConstant(Value);
        }
        /// <summary>
        /// Gets the type of the result for expression with respect to given function entity type.
        /// </summary>
        /// <param name="rootType">Root entity type.</param>
        /// <returns>Type of the result for expression.</returns>
        public override Type GetResultType(Type rootType)
        {
            // A null constant has no runtime type, so it reports object.
            if (_value == null)
                return typeof(object);
            return _value.GetType();
        }

        public override bool Equals(Expression other)
        {
            ExpressionConstant ce = other as ExpressionConstant;
            // The exact runtime type must match. A subtype such as ExpressionRecent therefore
            // never equals a plain constant holding the same value.
            if (ce == null || ce.GetType() != GetType())
                return false;
            // Two null values are equal. If only one side is null, they are not equal.
            if (ce.Value == null && Value == null)
                return true;
            if (ce.Value == null || Value == null)
                return false;
            // This uses the value's own Equals, so a boxed int 1 and a boxed long 1 are not equal.
            return (ce.Value.Equals(Value));
        }
    }
}
