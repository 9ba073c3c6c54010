/*
 * Wraps an Expression as a predicate that is evaluated against arbitrary objects, with an optional
 * name. Test expects a boolean result, while both Filter methods keep only items whose evaluation
 * gives boolean true and drop anything else. Parameter reads and writes go through a manager that
 * is built from the same expression on first use. Copies are built from Expression.CreateCopy,
 * never by sharing the expression instance, and a new Condition starts with no parameter manager.
 */
using System;
using System.Collections;

namespace Ralnevio.Jacar.Expressions
{
    [Serializable()]
    public class Condition
    {
        #region Fields

        private readonly Expression _expression;
        private string _name;

        /// <summary>
        /// Excluded from serialization, so after deserialization it is null and the
        /// ParameterManager property rebuilds it on the next parameter call.
        /// </summary>
        [NonSerialized()]
        private ExpressionParameterManager _parameterManager;

        #endregion


        #region Construction and Destruction

        public Condition(Expression expression)
        {
            _expression = expression;
        }

        public Condition(string name, Expression expression) : this(expression)
        {
            _name = name;
        }

        #endregion


        #region Properties

        public string Name
        {
            get { return _name; }
        }

        public Expression Expression
        {
            get { return _expression; }
        }

        private ExpressionParameterManager ParameterManager
        {
            get
            {
                // Lazy creation ties the manager to the current expression; every parameter method
                // reaches it only through this property.
                if (_parameterManager == null)
                    _parameterManager = new ExpressionParameterManager(_expression);

                return _parameterManager;
            }
        }

        #endregion

        #region Methods

        public bool Test(object value)
        {
            // Unboxing means a null or non-bool result throws here, whereas Filter treats such
            // results as false.
            return (bool) _expression.Evaluate(value, null);
        }

        public Condition CreateCopy()
        {
            return new Condition(Name, Expression.CreateCopy());
        }

        public Condition Copy(string name)
        {
            return new Condition(name, Expression.CreateCopy());
        }

        public void SetParameterValue(string name, object value)
        {
            ParameterManager.SetParameterValue(name, value);
        }

        public object GetParameterValue(string name)
        {
            return ParameterManager.GetParameterValue(name);
        }

        public Type GetParameterType(string name)
        {
            return ParameterManager.GetParameterType(name);
        }

        public string[] GetParameters()
        {
            return ParameterManager.GetParameters();
        }

        /// <summary>
        /// Removes the failing items in place, so the caller's list is changed and the items that
        /// remain keep their order.
        /// </summary>
        public void Filter(IList list)
        {

            for (int i = 0; i < list.Count;i++ )
            {
                object item = list[i];
                var itemValue = _expression.Evaluate(item, null);
                if (!(itemValue is bool) || !((bool) itemValue))
                {
                    list.RemoveAt(i);
                    // Stepping back re-examines the slot the next item shifted into; for [a,b,c]
                    // with a failing, i goes 0 to -1 to 0 and b is tested.
                    i--;
                }
            }
        }

        public IList Filter(IList list, Type type)
        {
            // The type must implement IList and have a public parameterless constructor; the
            // source list is left untouched and matches keep their order.
            IList r = (IList) Activator.CreateInstance(type);
            for (int i = 0; i < list.Count; i++)
            {
                object item = list[i];
                var itemValue = _expression.Evaluate(item, null);
                if ((itemValue is bool) && ((bool) itemValue))
                {
                    r.Add(item);
                }
            }
            return r;
        }

        #endregion
    }
}
