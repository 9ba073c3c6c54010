using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for bools. It is the only one that serves the logical operations.
	/// </summary>
	public class BoolEvaluator: EvaluatorBase
	{
		static Operation []_operations = new Operation[] {
															 Operation.And,
															 Operation.Or,
															 Operation.Xor,
															 Operation.Compare
														 };

		/// <summary>
		/// Initializes a new BoolEvaluator object.
		/// </summary>
		public BoolEvaluator(): base (typeof (bool))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Bool for the logical operations, int for a comparison.
		/// </summary>
		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			if (operation == Operation.Compare)
				return typeof (int);
			return typeof (bool);
		}

		public override Operation[] GetSupportedOperations()
		{
			return _operations;
		}

		protected override object And(object leftOperand, object rightOperand)
		{
			return (bool)leftOperand && (bool)rightOperand;
		}

		protected override object Or(object leftOperand, object rightOperand)
		{
			return (bool)leftOperand || (bool)rightOperand;
		}

		protected override object Xor(object leftOperand, object rightOperand)
		{
			return (bool)leftOperand ^ (bool)rightOperand;
		}
		#endregion
	}
}
