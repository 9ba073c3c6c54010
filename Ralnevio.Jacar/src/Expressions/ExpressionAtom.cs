using System;
using System.Diagnostics;
using System.Globalization;

namespace Ralnevio.Jacar.Expressions
{
	/// <summary>
	/// Expression node subclass that represents a date relative to the current (database) date,
	/// or a fixed date written as year.month.day.
	/// </summary>
	[Serializable]
	public class ExpressionRecent : ExpressionConstant
	{
		/// <summary>
		/// Creates a new ExpressionRecent node that represents a constant datetime or string of type datetime.
		/// </summary>
		public ExpressionRecent(string kind) : base(DateTime.MinValue)
		{
		    _kind = kind;
		}
	    private readonly string _kind;

		public string Kind
		{
			get
			{
				return _kind;
			}
		}

		/// <summary>
		/// Returns the constant value represented by this node.
		/// </summary>
		public override object Value
		{
			get
			{
			    // The date part of the database clock is used when a synchronizer is present,
			    // otherwise the local machine date; every relative word below counts back from
			    // this midnight value.
			    DateTime today = DbTimeSynchronizer?.DbDateTime.Date ?? DateTime.Today;

				switch (_kind)
				{    
				    // Only "now" keeps the time of day; all other kinds return midnight.
				    case "now":
                        return DbTimeSynchronizer?.DbDateTime ?? DateTime.Now;

				    case "today":
				        return today;
                    // Start of the current week under the current culture's first day of week,
                    // e.g. with Monday first and today Wednesday, dow is 3 - 1 = 2 and the result
                    // is Monday.
                    case "workweek":
                        {
                            var dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
                            DayOfWeek fdow = dtfi.FirstDayOfWeek;
                            DayOfWeek now = today.DayOfWeek;
                            int dow = (int)now;
                            // When today falls before the first day in enum order (Sunday with
                            // Monday first), adding 7 keeps the offset non-negative: 0 + 7 - 1 = 6
                            // days back.
                            if (now < fdow) dow = dow + 7 - (int)fdow; else dow -= (int)fdow;
                            return today.AddDays(-dow);
                        }
				    case "yesterday":
				        return today.AddDays(-1);
				    case "week":
				        // Six days back, so "week" covers seven days including today.
				        return today.AddDays(-6);
				    case "month":
				        // AddMonths clamps the day, e.g. March 31 gives February 28 or 29.
				        return today.AddMonths(-1);
				    case "quarter":
				        return today.AddMonths(-3);
				    case "year":
				        return today.AddYears(-1);
                    default:
                        // Anything else is read as a fixed date; blank text falls through to
                        // today.
                        if (_kind.Trim().Length > 0)
                        {
                            try
                            {
                                // Parts left out default to 1900, January and day 1, so "2020"
                                // gives 2020-01-01 and "2020.5" gives 2020-05-01.
                                string[] values = _kind.Split(new char[] { '.' });
                                if (values.Length > 0)
                                {
                                    int year = 1900;
                                    int month = 1;
                                    int day = 1;
                                    // Four or more parts match no case and yield 1900-01-01.
                                    switch (values.Length)
                                    {
                                        case 1:
                                            // Y.
                                            year = Convert.ToInt32(values[0]);
                                            break;
                                        case 2:
                                            // Y.m
                                            year = Convert.ToInt32(values[0]);
                                            month = Convert.ToInt32(values[1]);
                                            break;
                                        case 3:
                                            // Y.m.d
                                            year = Convert.ToInt32(values[0]);
                                            month = Convert.ToInt32(values[1]);
                                            day = Convert.ToInt32(values[2]);
                                            break; 
                                    }

                                    return new DateTime(year, month, day);
                                }
                            }
                            catch
                            {
                                return today;
                            }
                        }
				        break;
				}

				return today;
			}
		}

		/// <summary>
		/// Only the kind text is copied, so the copy re-reads the clock on every evaluation.
		/// </summary>
		public override Expression CreateCopy()
		{
			return new ExpressionRecent(_kind);
		}
	} 

	/// <summary>
	/// Expression node subclass that represents unary expressions, such as logical negation ("not x")
	/// and unary plus and minus ("+3", "-x").
	/// </summary>
	[Serializable]
	public abstract class ExpressionUnary : Expression
	{
		private readonly Expression _expression;

        /// <summary>
		/// Creates a new unary expression node with the specified operand.
		/// </summary>
		protected ExpressionUnary(Expression expression)
		{
			_expression = expression;
		}

		/// <summary>
		/// Operand expression.
		/// </summary>
		public Expression Expression
		{
			get
			{
				return _expression;
			}
		}

        /// <summary>
		/// Called by the AcceptVisitor implementation of the subclass. Calls the subclass specific visitor callback,
		/// passes itself as argument.
		/// </summary>
		public override object AcceptVisitor(IExpressionVisitor visitor)
		{
			return visitor.Visit(this);
		}

		/// <summary>
		/// Unary expressions have the same result type as the operand expression.
		/// </summary>
		public override Type GetResultType(Type rootType)
		{
			return _expression.GetResultType(rootType);
		}

		/// <summary>
		/// Compares the expression with another object. Returns true if the other object is the same type of expression,
		/// and the other expression tree is equal to this expression tree.
		/// </summary>
		public override bool Equals(Expression other)
		{
			ExpressionUnary u = other as ExpressionUnary;
			// Exact type match is required, so a unary minus never equals a logical not with the
			// same operand.
			if (u == null || u.GetType() != GetType()) return false;

			return u.Expression.Equals(Expression);
		}
    }

	/// <summary>
	/// Expression node subclass that represents unary minus expression.
	/// </summary>
	[Serializable]
	public class ExpressionUnaryMinus : ExpressionUnary
	{
        public ExpressionUnaryMinus(Expression expression) : base(expression) {}

		public override object Evaluate(object rootObject, object hint)
		{
			object obj = Expression.Evaluate(rootObject, hint);
			if (obj == null) return null;
			Type resultType = obj.GetType();

			// Only these numeric types are negated; byte, uint, ulong and any other type give null
			// rather than an error.
			if (resultType == typeof(int)) return -(int)obj;
			if (resultType == typeof(long)) return -(long)obj;
			// Negating a short yields an int, so the result type widens.
			if (resultType == typeof(short)) return -(short)obj;
			if (resultType == typeof(double)) return -(double)obj;
			if (resultType == typeof(float)) return -(float)obj;
			if (resultType == typeof(decimal)) return -(decimal)obj;

			return null;
		}

		public override Expression CreateCopy()
		{
			return new ExpressionUnaryMinus(Expression.CreateCopy());
		}
    }

	/// <summary>
	/// Expression node subclass that represents a ternary conditional expression,
	/// which evaluates one out of two expressions based on the value of a condtional (boolean) expression.
	/// In C#, the syntax is c ? x : y, where first the expression "c" is evaluated.
	/// If "c" evaluates to true, then the expression "x" is evaluated, otherwise "y".
	/// </summary>
	[Serializable]
	public abstract class ExpressionTernary : Expression
	{
		private Expression _condition;
		private Expression _trueExpression;
		private Expression _falseExpression;

        /// <summary>
		/// Creates a new ternary expression node with the three operand expressions.
		/// </summary>
		protected ExpressionTernary(Expression condition, Expression trueExpression, Expression falseExpression)
		{
			if (condition == null) throw new ArgumentNullException("condition");
            if (falseExpression == null) throw new ArgumentNullException("falseExpression");
            if (trueExpression == null) throw new ArgumentNullException("trueExpression");
			_condition = condition;
			_trueExpression = trueExpression;
			_falseExpression = falseExpression;
		}

		/// <summary>
		/// Conditional expression.
		/// </summary>
		public Expression Condition
		{
			get
			{
				return _condition;
			}
		}

		/// <summary>
		/// Expression that will be evaluated and returned if conditional expression evaluates to true.
		/// </summary>
		public Expression TrueExpression
		{
			get
			{
				return _trueExpression;
			}
		}

		/// <summary>
		/// Expression that will be evaluated and returned if conditional expression evaluates to false.
		/// </summary>
		public Expression FalseExpression
		{
			get
			{
				return _falseExpression;
			}
		}

        /// <summary>
		/// Result type statically is the same type as the TrueExpression.
		/// </summary>
		/// <param name="rootType"></param>
		/// <returns></returns>
		public override Type GetResultType(Type rootType)
		{
			return TrueExpression.GetResultType(rootType);
		}

		/// <summary>
		/// Helper method that evaluates both operands, and makes the operands the same type. At the end of the method,
		/// both "left" and "right" are the same type.
		/// </summary>
		protected Type ConvertParameters(object rootObject, out object left, out object right)
		{
			// Returns the common type both results were converted to, or null when both were null.
			Type coercionType = null;

			left = TrueExpression.Evaluate(rootObject, null);
			right = FalseExpression.Evaluate(rootObject, null);

			// A null result is replaced by 0 so it can still be converted to the other side's
			// type.
			if (left != null) coercionType = left.GetType();
			else left = 0;

			if (right != null)
			{
				Type rightType = right.GetType();
				// A string on the right wins, so a number and a string are both compared as
				// strings; otherwise the left type wins.
				if (coercionType == null || rightType == typeof(string))
					coercionType = rightType;
			}
			else right = 0;

			// Convert left node to type of the right one if necessary, e.g. 2 * "5" would give 10 since "5" is converted to 5.
			// Exceptions are string or datetime -arguments.
			if (coercionType != null)
			{
				// Convert.ChangeType throws when a value cannot be converted, e.g. a non-numeric
				// string to int.
				left = Convert.ChangeType(left, coercionType);
				right = Convert.ChangeType(right, coercionType);
			}

			return coercionType;
		}

        /// <summary>
		/// Called by the AcceptVisitor implementation of the subclass. Calls the subclass specific visitor callback,
		/// passes itself as argument.
		/// </summary>
		public override object AcceptVisitor(IExpressionVisitor visitor)
		{
			return visitor.Visit(this);
		}

		/// <summary>
		/// Compares the expression with another object. Returns true if the other object is the same type of expression,
		/// and the other expression tree is equal to this expression tree.
		/// </summary>
		public override bool Equals(Expression other)
		{
			ExpressionTernary tern = other as ExpressionTernary;
			if (tern == null || tern.GetType() != GetType()) return false;
			return tern.TrueExpression.Equals(TrueExpression) && tern.FalseExpression.Equals(FalseExpression)
				&& tern.Condition.Equals(this.Condition);
		}
    }

	/// <summary>
	/// Expression node subclass that represents the "this" operand in expressions, which refers to the current root object,
	/// both evaluated and statically.
	/// </summary>
	[Serializable]    
	public class ExpressionThis : Expression
	{
		private Type _boundType;

        /// <summary>
		/// Called by the AcceptVisitor implementation of the subclass. Calls the subclass specific visitor callback,
		/// passes itself as argument.
		/// </summary>
		public override object AcceptVisitor(IExpressionVisitor visitor)
		{
			return visitor.Visit(this);
		}

		/// <summary>
		/// Evaluates the operand expression and returns the resulting object.
		/// </summary>
		public override object Evaluate(object rootObject, object hint)
		{
			// The first non-null root object fixes the static type; later roots of another type do
			// not change it unless Bind is called.
			if (_boundType == null && rootObject != null) _boundType = rootObject.GetType();
			return rootObject;
		}

		/// <summary>
		/// Creates a deep copy of the expression tree.
		/// </summary>
		public override Expression CreateCopy()
		{
			return new ExpressionThis();
		}

		/// <summary>
		/// Statically determines the result type of this root object.
        /// Returns either typeof(object) or the last statically determined type.
		/// </summary>
		public override Type GetResultType(Type rootType)
		{
			// Before any binding or evaluation the type is unknown, so object is reported.
			if (_boundType == null) return typeof(object);
			return _boundType;
		}

		/// <summary>
		/// Specifies the static result type of this node. Must be the same type of the root object passed to Evaluate.
		/// </summary>
		public void Bind(Type rootObjectType)
		{
			_boundType = rootObjectType;
		}

		/// <summary>
		/// Compares the expression with another object. Returns true if the other object is of type ExpressionThis.
		/// </summary>
		public override bool Equals(Expression other)
		{
			ExpressionThis t = other as ExpressionThis;
			if (t == null || t.GetType() != GetType()) return false;
			return true;
		}
	}
}
