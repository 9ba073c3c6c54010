using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// Shifts a DateTime (left) by a whole number of days (right), e.g. #today# - 1 is yesterday.
	/// </summary>
	public class DateTimeInt32Evaluator: EvaluatorBase
	{
		static Operation []_operations = new Operation[] {
															 Operation.Add,
															 Operation.Subtract
														 };

		/// <summary>
		/// Initializes a new DateTimeInt32Evaluator object.
		/// </summary>
		public DateTimeInt32Evaluator(): base (typeof (DateTime))
		{
		}

		#region EvaluatorBase Members

		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			return typeof (DateTime);
		}

		public override Operation[] GetSupportedOperations()
		{
			return _operations;
		}

		protected override object Add(object leftOperand, object rightOperand)
		{
			return ((DateTime)leftOperand).AddDays((int)rightOperand);
		}

		protected override object Substract(object leftOperand, object rightOperand)
		{
			return ((DateTime)leftOperand).AddDays(-(int)rightOperand);
		}
		#endregion
	}
}
