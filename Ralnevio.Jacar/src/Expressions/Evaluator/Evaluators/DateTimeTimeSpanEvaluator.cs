/*
 * Evaluates DateTime plus or minus TimeSpan for the expression evaluator. Only Add and Subtract
 * are offered, and both give a DateTime.
 */
using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// Shifts a DateTime (left) by a TimeSpan (right).
	/// </summary>
	public class DateTimeTimeSpanEvaluator: EvaluatorBase
	{
		/// <summary>
		/// One shared array, returned by GetSupportedOperations on every call.
		/// </summary>
		static Operation []_operations = new Operation[] {
															 Operation.Add,
															 Operation.Subtract
														 };

		/// <summary>
		/// Initializes a new DateTimeTimeSpanEvaluator object.
		/// </summary>
		public DateTimeTimeSpanEvaluator(): base (typeof (DateTime))
		{
		}

		#region EvaluatorBase Members

		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			// The result is DateTime, whatever operand types or operation are passed.
			return typeof (DateTime);
		}

		public override Operation[] GetSupportedOperations()
		{
			return _operations;
		}

		protected override object Add(object leftOperand, object rightOperand)
		{
			// The casts throw InvalidCastException unless the operands are a boxed DateTime and a
			// boxed TimeSpan. A 90-minute span moves the time forward 90 minutes; Substract moves
			// it back by the same amount.
			return (DateTime)leftOperand + (TimeSpan)rightOperand;
		}

		protected override object Substract(object leftOperand, object rightOperand)
		{
			return (DateTime)leftOperand - (TimeSpan)rightOperand;
		}
		#endregion
	}
}
