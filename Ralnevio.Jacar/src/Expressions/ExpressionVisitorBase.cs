namespace Ralnevio.Jacar.Expressions
{
    /// <summary>
    /// Simple visitor base class that implements all visitor methods with default actions
    /// of traversing the entire expression tree.
    /// </summary>
    public class ExpressionVisitorBase : IExpressionVisitor
    {
        /// <summary>
        /// No operation on ExpressionProperty -node.
        /// </summary>
        public virtual object Visit(ExpressionProperty expression)
        {
            // Property and constant nodes are leaves, so default traversal stops here.
            return null;
        }

        /// <summary>
        /// Passes itself to the baseExpression, if such exists.
        /// </summary>
        public virtual object Visit(ExpressionPropertyLateBound expression)
        {
            // A late-bound property without a base expression is relative to the root object and
            // has nothing further to visit.
            if (expression.BaseExpression != null) expression.BaseExpression.AcceptVisitor(this);
            return null;
        }

        /// <summary>
        /// No operation on ExpressionConstant -node.
        /// </summary>
        public virtual object Visit(ExpressionConstant expression)
        {
            return null;
        }

        /// <summary>
        /// Passes itself to underlying operand expression.
        /// </summary>
        public virtual object Visit(ExpressionUnary expression)
        {
            expression.Expression.AcceptVisitor(this);
            return null;
        }

        /// <summary>
        /// Passes itself to both operand expressions.
        /// </summary>
        public virtual object Visit(ExpressionBinary expression)
        {
            expression.Left.AcceptVisitor(this);
            expression.Right.AcceptVisitor(this);
            return null;
        }

        /// <summary>
        /// Passes itself to all three operand expresssions.
        /// </summary>
        public virtual object Visit(ExpressionTernary expression)
        {
            // Children are visited in the order condition, true branch, false branch.
            expression.Condition.AcceptVisitor(this);
            expression.TrueExpression.AcceptVisitor(this);
            expression.FalseExpression.AcceptVisitor(this);
            return null;
        }

        /// <summary>
        /// No operation on ExpressionThis -node.
        /// </summary>
        public virtual object Visit(ExpressionThis expression)
        {
            return null;
        }

        public virtual object Visit(ExpressionParameter expression)
        {
            return null;
        }

        /// <summary>
        /// Passes itself to baseExpression and all parameters, if such exist.
        /// </summary>
        public object Visit(ExpressionFunction expression)
        {
            if (expression.BaseExpression != null) expression.BaseExpression.AcceptVisitor(this);
            // Parameters are enumerated without a null check, so a function node needs a non-null
            // collection.
            foreach (Expression param in expression.Parameters) param.AcceptVisitor(this);
            return null;
        }

        /// <summary>
        /// Passes itself to underlying expression and all parameters, if such exist.
        /// </summary>
        public object Visit(ExpressionElementAccess expression)
        {
            if (expression.Expression != null) expression.Expression.AcceptVisitor(this);
            foreach (Expression param in expression.Parameters) param.AcceptVisitor(this);
            return null;
        }
    }
}
