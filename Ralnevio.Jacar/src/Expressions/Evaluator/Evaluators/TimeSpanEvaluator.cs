using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for TimeSpans: sums, differences and comparison of two time spans.
	/// </summary>
	public class TimeSpanEvaluator: EvaluatorBase, ICrossTypeEvaluator
	{
		static Operation []_operations = new Operation[] {
															 Operation.Add,
															 Operation.Subtract,
															 Operation.Compare
														 };

		/// <summary>
		/// Initializes a new TimeSpanEvaluator object.
		/// </summary>
		public TimeSpanEvaluator(): base (typeof (TimeSpan))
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

		protected override object Add(object leftOperand, object rightOperand)
		{
			return (TimeSpan)leftOperand + (TimeSpan)rightOperand;
		}

		protected override object Substract(object leftOperand, object rightOperand)
		{
			return (TimeSpan)leftOperand - (TimeSpan)rightOperand;
		}
		#endregion

		#region ICrossTypeEvaluator Members

		/// <summary>
		/// The right operand is a TimeSpan for every operation.
		/// </summary>
		public Type[] GetRightType(Operation operation)
		{
			return new Type[] { typeof (TimeSpan) };
		}
		#endregion
	}
}
