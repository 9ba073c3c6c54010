using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for DateTimes: the difference of two dates is a TimeSpan.
	/// </summary>
	public class DateTimeEvaluator: EvaluatorBase
	{
		static Operation []_operations = new Operation[] {
															 Operation.Subtract,
															 Operation.Compare
														 };

		/// <summary>
		/// Initializes a new DateTimeEvaluator object.
		/// </summary>
		public DateTimeEvaluator(): base (typeof (DateTime))
		{
		}

		#region EvaluatorBase Members

		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			if (operation == Operation.Compare)
				return typeof (int);
			return typeof (TimeSpan);
		}

		public override Operation[] GetSupportedOperations()
		{
			return _operations;
		}

		protected override object Substract(object leftOperand, object rightOperand)
		{
			return (DateTime)leftOperand - (DateTime)rightOperand;
		}
		#endregion
	}
}
