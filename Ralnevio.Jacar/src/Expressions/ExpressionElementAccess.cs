using System;
using System.Collections;
namespace Ralnevio.Jacar.Expressions
{
    /// <summary>
    /// Expression to calculate the value of property.
    /// </summary>
    [Serializable]
    public class ExpressionElementAccess : Expression, IExpressionFunction
    {
        private readonly Expression _expression;
        private ExpressionCollection _parameters;
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionElementAccess"/> class.
        /// </summary>
        /// <param name="expression">Expression (or null if indexer called on free-function parameter or implicit "this"-parameter)</param>
        /// <param name="parameters">Indexer parameters expressions.</param>
        public ExpressionElementAccess(Expression expression, ExpressionCollection parameters)
        {
            _expression = expression;
            _parameters = parameters;
        }
        /// <summary>
        /// Gets the type of the result for expression with respect to given function entity type.
        /// </summary>
        /// <param name="rootType">Root entity type.</param>
        /// <returns>Type of the result for expression.</returns>
        public override Type GetResultType(Type rootType)
        {
            return typeof(object);
        }
        /// <summary>
        /// Gets the expression to get the owner of indexer.
        /// </summary>
        public Expression Expression
        {
            get
            {
                return _expression;
            }
        }
        /// <summary>
        /// Gets indexer parameters.
        /// </summary>
        public ExpressionCollection Parameters
        {
            get
            {
                return _parameters;
            }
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
            // With no owner expression, the indexer applies to the root object itself. An example
            // is "[0]" on implicit this.
            object expressionParent = rootObject;
            if (_expression != null)
                expressionParent = _expression.Evaluate(rootObject, hint);
            object[] args = new object[Parameters.Count];
            for (int i = 0; i < Parameters.Count; i++)
            {
                Expression e = Parameters[i];
                // Index expressions are evaluated against the owner, not against the original root
                // object.
                args[i] = e.Evaluate(expressionParent, hint);
            }
            // Execute supports exactly one index. Two or more arguments, or none, give null.
            return Execute(expressionParent, hint, args);
        }
        /// <summary>
        /// Creates the copy.
        /// </summary>
        /// <returns>Copy of expression.</returns>
        public override Expression CreateCopy()
        {
            // The copy shares the owner expression and the same parameter collection object.
            // Changes to that collection show in both.
            return new ExpressionElementAccess(Expression, Parameters);
        }

        public override bool Equals(Expression other)
        {
            ExpressionElementAccess indexer = other as ExpressionElementAccess;
            if (indexer == null || indexer.GetType() != GetType())
                return false;
            //check parameters
            if (Parameters.Count != indexer.Parameters.Count)
                return false;
            // Parameters are compared pairwise in order before the owner is compared.
            for (int i = 0; i < _parameters.Count; i++)
            {
                if (!Parameters[i].Equals(indexer.Parameters[i]))
                    return false;
            }
            // A missing owner matches only another missing owner.
            if (Expression == null) return indexer.Expression == null;
            return Expression.Equals(indexer.Expression);
        }

        #region Implement IExpressionFunction 

        public Type ReturnType
        {
            get
            {
                return typeof(object);
            }
        }

        public object Execute(object entity, object hint, object[] parameters)
        {
            // Only a single non-null index is handled. Every other case gives null instead of an
            // error.
            if (entity == null || parameters == null || parameters.Length != 1 || parameters[0] == null)
                return null;
            if (!(entity is IPropertyBag) && !(entity is IList) && !(entity is String))
                return null;
            try
            {
                IPropertyBag propBag = entity as IPropertyBag;
                if (propBag != null)
                {
                    // A property bag takes precedence over list and string handling, and its key
                    // may be any object.
                    return propBag[parameters[0]];
                }
                // Lists and strings need an Int32 index. A long or string key gives null.
                if (parameters[0] is Int32)
                {
                    int i = (int) parameters[0];
                    if (entity is String)
                    {
                        // This returns the char at that position. An index outside the string
                        // throws, and the catch below turns that into null.
                        return ((string) entity)[i];
                    }
                    IList l = entity as IList;
                    // Only the upper bound is checked here. A negative index throws and is turned
                    // into null below.
                    if (l != null && l.Count > i)
                    {
                        return l[i];
                    }
                }
                return null;
            }
            catch (Exception)
            {
                // Any failure in lookup becomes null, so a failed lookup cannot be told apart from
                // a stored null.
                return null;
            }
        }
        #endregion
    }
}
