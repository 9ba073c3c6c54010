/*
 * Named placeholder whose value is set from outside. Evaluate ignores the root and returns the
 * current value. An optional declared type restricts which values are accepted, and equality
 * depends on the name alone.
 */
using System;

namespace Ralnevio.Jacar.Expressions
{
	[Serializable]
	public class ExpressionParameter : Expression
	{
		private readonly string _name;
		/// <summary>
		/// Not serialized, so a deserialized parameter starts with no value until one is set again.
		/// </summary>
		[NonSerialized]
		private object _value;
		private Type _type;
		public ExpressionParameter(string name, Type type)
		{
			_name = name;
			_type = type;
		}

		public object Value
		{
			set
			{
				// Setting the same reference or an equal value does nothing. A null value is
				// always accepted, even when a type is declared.
				if ((_value == value) || (_value != null && _value.Equals(value)))
				{
					return;
				}
				if (value != null && _type != null && !_type.IsAssignableFrom(value.GetType()))
				{
					throw new ArgumentException(LS.InvalidArgument);
				}
				_value = value;
			}
			get
			{
				return _value;
			}
		}

		public override Type GetResultType(Type rootType)
		{
			// Without a declared type, the type of the current value is adopted and kept, so later
			// values must be assignable to it or the setter throws.
			if (_type == null && _value != null)
			{
				_type = _value.GetType();
			}
			return _type;
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public override object AcceptVisitor(IExpressionVisitor visitor)
		{
			return visitor.Visit(this);
		}

		public override object Evaluate(object rootObject, object hint)
		{
			return Value;
		}

		public override Expression CreateCopy()
		{
			ExpressionParameter expression = new ExpressionParameter(Name, _type);
			expression.Value = Value;
			return expression;
		}

		public override bool Equals(Expression other)
		{
			ExpressionParameter parameter = other as ExpressionParameter;
			if (parameter == null || parameter.GetType() != GetType())
			{
				return false;
			}
			return parameter.Name.Equals(Name);
		}
	}
}
