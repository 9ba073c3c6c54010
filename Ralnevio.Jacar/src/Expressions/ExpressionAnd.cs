/*
 * Logical AND node that evaluates both operands against the same root object and hint. It then
 * hands the two results to the shared Evaluator with the And operation. Both sides are evaluated
 * every time, since this method does not short-circuit.
 */
using System;
using System.Xml.Serialization;
using Evaluator=Ralnevio.Jacar.Expressions.Evaluator;

namespace Ralnevio.Jacar.Expressions
{
    [Serializable()]
    public class ExpressionAnd : ExpressionBinary
    {
        #region Construction and Destruction

        public ExpressionAnd(Expression left, Expression right) : base ( left, right)
        {
        }

        #endregion


        #region Methods

        public override object Evaluate(object rootObject, object hint)
        {
            return Expression.Evaluator.Evaluate(Left.Evaluate(rootObject, hint), Right.Evaluate(rootObject, hint), Ralnevio.Jacar.Expressions.Evaluator.Operation.And);
        }

        /// <summary>
        /// The copy is built from copies of both operands, so it does not hold the original Left
        /// and Right instances.
        /// </summary>
        public override Expression CreateCopy()
        {
            return new ExpressionAnd(Left.CreateCopy(), Right.CreateCopy());
        }

        #endregion
    }
}
