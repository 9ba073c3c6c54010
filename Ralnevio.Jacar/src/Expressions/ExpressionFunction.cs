/*
 * Calls a function that GetFunction looks up by name, optionally on the value of a base
 * expression. Evaluation resolves the function, takes the base value or else the root, evaluates
 * each argument against that base object, and passes base, hint and arguments to Execute. A
 * missing function gives null, and any thrown exception gives an ErrorObject.
 */
using System;
using Ralnevio.Jacar.Expressions.Evaluator;

namespace Ralnevio.Jacar.Expressions
{
	[Serializable]
	public class ExpressionFunction : Expression
	{
		private readonly Expression _baseExpression;
		private readonly string _name;
		private ExpressionCollection _parameters;

		/// <summary>
		/// The Function property resolves this lazily, and it is not serialized, so a deserialized
		/// node looks the function up again on first use. A failed lookup leaves it null and is
		/// retried on each access.
		/// </summary>
		[NonSerialized]
		private IExpressionFunction _function;

		public ExpressionFunction(string name, ExpressionCollection parameters)
		{
			_name = name;
			_parameters = parameters;
		}

		public ExpressionFunction(Expression baseExpression, string name, ExpressionCollection parameters)
		{
			_baseExpression = baseExpression;
			_name = name;
			_parameters = parameters;
		}

		public IExpressionFunction Function
		{
			get
			{
				if (_function == null)
					_function = GetFunction(Name);

				return _function;
			}
		}

		public override Type GetResultType(Type rootType)
		{
			// An unresolved function has no known result type, so null is returned.
			return Function == null ? null : Function.ReturnType;
		}

		public string Name
		{
			get { return _name; }
		}

		public ExpressionCollection Parameters
		{
			get
			{
				return _parameters;
			}
		}

		public Expression BaseExpression
		{
			get
			{
				return _baseExpression;
			}
		}

		public override object AcceptVisitor(IExpressionVisitor visitor)
		{
			return visitor.Visit(this);
		}

		public override object Evaluate(object rootObject, object hint)
		{           
			if (Function == null) 
                return null;
            try
            {
                object baseObject = rootObject;
                if (_baseExpression != null)
                    baseObject = _baseExpression.Evaluate(rootObject, hint);

                object[] parameters = new object[Parameters.Count];

                for (int i = 0; i < Parameters.Count; i++)
                {
                    Expression parameter = Parameters[i];
                    // Arguments are evaluated against the base object, not the root, so with a
                    // base expression they see its value as their root.
                    parameters[i] = parameter.Evaluate(baseObject, hint);
                }

                return Function.Execute(baseObject, hint, parameters);

            }
            catch (Exception)
            {
                // Failures in the base, the arguments or the function itself all become the same
                // ErrorObject value instead of propagating.
                return new ErrorObject("Н/Д");
            }
		}

		public override Expression CreateCopy()
		{
			// The copy shares the base expression and the parameter collection with this node
			// rather than duplicating them.
			return new ExpressionFunction(BaseExpression, Name, Parameters);
		}

		public override bool Equals(Expression other)
		{
			ExpressionFunction expression = other as ExpressionFunction;
			if (expression == null || expression.GetType() != GetType())
				return false;
			if (expression.Name != Name)
				return false;
			if (Parameters.Count != expression.Parameters.Count)
				return false;
			for (int i = 0; i < _parameters.Count; i++)
			{
				if (!Parameters[i].Equals(expression.Parameters[i]))
					return false;
			}
			// Base expressions match when both are null or when they are equal. One null and one
			// set gives false.
			if (BaseExpression == null || expression.BaseExpression == null)
				return BaseExpression == null && expression.BaseExpression == null;
			return BaseExpression.Equals(expression.BaseExpression);
		}
	}
}
