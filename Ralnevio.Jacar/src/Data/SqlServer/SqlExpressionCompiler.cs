using System;
using System.Globalization;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Jacar.Data.SqlServer
{
	/// <summary>
	/// Compiles a condition to the T-SQL text that the ep_X_query procedures take as @Condition.
	/// Property paths are written as $A.B$ for the procedure to replace by columns, parameter
	/// values and literals are inlined, and every single quote of the result is doubled because
	/// the text is itself embedded in a quoted procedure argument.
	/// </summary>
	public class SqlExpressionCompiler : IConditionCompiler
	{
		public SqlExpressionCompiler()
		{
		}

		/// <summary>
		/// Returns the condition text, or an empty string for an empty condition, which the
		/// procedure runs without a where clause.
		/// </summary>
		/// <exception cref="NotSupportedException">The condition has a node with no SQL form.</exception>
		public string Compile(Condition condition)
		{
			if (condition == null) throw new ArgumentNullException("condition");
			if (Expression.IsNullOrEmpty(condition.Expression)) return string.Empty;

			string sql = new SqlWriter().Predicate(condition.Expression);
			return sql.Replace("'", "''");
		}

		/// <summary>
		/// Writes each node as T-SQL; every binary node is parenthesised, so the source
		/// precedence is kept.
		/// </summary>
		private class SqlWriter : IExpressionVisitor
		{
			/// <summary>
			/// Writes an operand of AND, OR or NOT. A value that is not a comparison, such as a
			/// bool property, is compared with 1, since T-SQL has no boolean values.
			/// </summary>
			public string Predicate(Expression expression)
			{
				string sql = Write(expression);
				if (expression is ExpressionCompare || expression is ExpressionAnd || expression is ExpressionOr
					|| expression is ExpressionNot)
					return sql;
				return "(" + sql + " = 1)";
			}

			private string Write(Expression expression)
			{
				return (string) expression.AcceptVisitor(this);
			}

			public object Visit(ExpressionProperty expression)
			{
				if (expression.PropertyDescriptor == null)
					throw new NotSupportedException("A property without a descriptor cannot be used in a query condition.");
				return "$" + expression.PropertyDescriptor.Name + "$";
			}

			public object Visit(ExpressionPropertyLateBound expression)
			{
				return "$" + GetPath(expression) + "$";
			}

			/// <summary>
			/// The dotted property names from the root, e.g. Owner.Name; "this" adds nothing.
			/// </summary>
			private static string GetPath(Expression expression)
			{
				var lateBound = expression as ExpressionPropertyLateBound;
				if (lateBound != null)
				{
					if (lateBound.BaseExpression == null || lateBound.BaseExpression is ExpressionThis)
						return lateBound.Name;
					return GetPath(lateBound.BaseExpression) + "." + lateBound.Name;
				}
				var property = expression as ExpressionProperty;
				if (property != null && property.PropertyDescriptor != null)
					return property.PropertyDescriptor.Name;
				throw new NotSupportedException("Only properties of the queried entity can be used in a query condition.");
			}

			public object Visit(ExpressionThis expression)
			{
				throw new NotSupportedException("'this' cannot be used in a query condition.");
			}

			public object Visit(ExpressionParameter expression)
			{
				return Literal(expression.Value);
			}

			public object Visit(ExpressionConstant expression)
			{
				return Literal(expression.Value);
			}

			public object Visit(ExpressionFunction expression)
			{
				throw new NotSupportedException("Function '" + expression.Name + "' cannot be used in a query condition.");
			}

			public object Visit(ExpressionElementAccess expression)
			{
				throw new NotSupportedException("Element access cannot be used in a query condition.");
			}

			public object Visit(ExpressionTernary expression)
			{
				throw new NotSupportedException("A conditional expression cannot be used in a query condition.");
			}

			public object Visit(ExpressionUnary expression)
			{
				if (expression is ExpressionNot) return "(NOT " + Predicate(expression.Expression) + ")";
				if (expression is ExpressionUnaryMinus) return "(-" + Write(expression.Expression) + ")";
				throw new NotSupportedException(expression.GetType().Name + " cannot be used in a query condition.");
			}

			public object Visit(ExpressionBinary expression)
			{
				if (expression is ExpressionAnd) return Logical(expression, "AND");
				if (expression is ExpressionOr) return Logical(expression, "OR");
				if (expression is ExpressionEqual) return Equality(expression, "=", "IS NULL");
				if (expression is ExpressionNotEqual) return Equality(expression, "<>", "IS NOT NULL");
				if (expression is ExpressionLess) return Binary(expression, "<");
				if (expression is ExpressionLessOrEqual) return Binary(expression, "<=");
				if (expression is ExpressionGreater) return Binary(expression, ">");
				if (expression is ExpressionGreaterOrEqual) return Binary(expression, ">=");
				if (expression is ExpressionLike) return Binary(expression, "LIKE");
				if (expression is ExpressionPlus) return Binary(expression, "+");
				if (expression is ExpressionMinus) return Binary(expression, "-");
				if (expression is ExpressionMultiply) return Binary(expression, "*");
				if (expression is ExpressionDivide) return Binary(expression, "/");
				if (expression is ExpressionModulo) return Binary(expression, "%");
				if (expression is ExpressionBitAnd) return Binary(expression, "&");
				if (expression is ExpressionBitOr) return Binary(expression, "|");
				if (expression is ExpressionBitXor) return Binary(expression, "^");
				throw new NotSupportedException(expression.GetType().Name + " cannot be used in a query condition.");
			}

			private string Logical(ExpressionBinary expression, string op)
			{
				return "(" + Predicate(expression.Left) + " " + op + " " + Predicate(expression.Right) + ")";
			}

			private string Binary(ExpressionBinary expression, string op)
			{
				return "(" + Write(expression.Left) + " " + op + " " + Write(expression.Right) + ")";
			}

			/// <summary>
			/// A comparison with a null value on either side becomes IS NULL or IS NOT NULL.
			/// </summary>
			private string Equality(ExpressionBinary expression, string op, string nullTest)
			{
				if (IsNull(expression.Right)) return "(" + Write(expression.Left) + " " + nullTest + ")";
				if (IsNull(expression.Left)) return "(" + Write(expression.Right) + " " + nullTest + ")";
				return Binary(expression, op);
			}

			private static bool IsNull(Expression expression)
			{
				object value;
				if (expression is ExpressionConstant) value = ((ExpressionConstant) expression).Value;
				else if (expression is ExpressionParameter) value = ((ExpressionParameter) expression).Value;
				else return false;

				return value == null || value is DBNull || (value is EntityID && ((EntityID) value).IsNull);
			}

			/// <summary>
			/// Writes a value as a T-SQL literal: an entity as its ID, enums and bools as numbers,
			/// numbers in the invariant culture, strings, dates and guids quoted. An entity that
			/// has not been stored gives NULL.
			/// </summary>
			private static string Literal(object value)
			{
				if (value is IEntity) value = ((IEntity) value).ID;

				if (value == null || value is DBNull) return "NULL";
				if (value is EntityID)
				{
					EntityID id = (EntityID) value;
					return id.IsNull ? "NULL" : id.ToString();
				}
				if (value is string) return Quote((string) value);
				if (value is char) return Quote(value.ToString());
				if (value is bool) return (bool) value ? "1" : "0";
				if (value is Enum)
				{
					object number = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
					return Convert.ToString(number, CultureInfo.InvariantCulture);
				}
				if (value is DateTime) return Quote(((DateTime) value).ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture));
				if (value is Guid) return Quote(value.ToString());

				switch (Type.GetTypeCode(value.GetType()))
				{
					case TypeCode.SByte:
					case TypeCode.Byte:
					case TypeCode.Int16:
					case TypeCode.UInt16:
					case TypeCode.Int32:
					case TypeCode.UInt32:
					case TypeCode.Int64:
					case TypeCode.UInt64:
					case TypeCode.Single:
					case TypeCode.Double:
					case TypeCode.Decimal:
						return Convert.ToString(value, CultureInfo.InvariantCulture);
				}
				throw new NotSupportedException("A value of type " + value.GetType().Name + " cannot be used in a query condition.");
			}

			private static string Quote(string text)
			{
				return "'" + text.Replace("'", "''") + "'";
			}
		}
	}
}
