/*
 * Visitor that walks an expression tree and binds each ExpressionThis node to an entity type. That
 * type is either given directly or taken from an entity instance's runtime type. Late-bound
 * property nodes only pass the walk on to their base expression.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Jacar.Expressions
{
    public class ExpressionBinder : ExpressionVisitorBase
    {
        private Type _entityType;

        public ExpressionBinder(object entity)
        {
            if (entity == null) throw new ArgumentNullException("entity");
            _entityType = entity.GetType();
        }

        public static void Bind(Expression expression, Type entityType)
        {
            expression.AcceptVisitor(new ExpressionBinder(entityType));
        }

        public static void Bind(Expression expression, object entity)
        {
            expression.AcceptVisitor(new ExpressionBinder(entity));
        }


        /// <summary>
        /// Unlike the instance constructor, this one does not reject a null type.
        /// </summary>
        public ExpressionBinder(Type entityType)
        {
            _entityType = entityType;
        }

        public override object Visit(ExpressionThis expression)
        {
            expression.Bind(_entityType);
            return null;
        }

        public override object Visit(ExpressionPropertyLateBound expression)
        {
            // A late-bound property with no base expression ends the walk at this node.
            if (expression.BaseExpression != null)
                expression.BaseExpression.AcceptVisitor(this);

            return null;
        }
    }
}
