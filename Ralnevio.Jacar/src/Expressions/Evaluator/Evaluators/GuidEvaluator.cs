using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for Guids.
	/// </summary>
	public class GuidEvaluator: EvaluatorBase
	{
		/// <summary>
		/// Only comparison is supported. The array is shared across instances.
		/// </summary>
		static Operation []_operations = new Operation[] {
															 Operation.Compare
														 };
		/// <summary>
		/// Initializes a new GuidEvaluator object.
		/// </summary>
		public GuidEvaluator(): base (typeof (Guid))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Returns the result type of a comparison of two Guid operands.
		/// </summary>
		/// <param name="leftType">Unused for this type.</param>
		/// <param name="rightType">Unused for this type.</param>
		/// <param name="operation">Operation. Must be <see cref="Operation.Compare"/>. Else an exception will be thrown.</param>
		/// <returns>Int.</returns>
		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			// Any operation other than Compare is rejected here.
			switch (operation) {
				case Operation.Compare:
					return typeof (int);
			}
			// An unsupported operation throws NotSupportedException instead of returning a type.
			throw new NotSupportedException("operation " + operation.ToString() + " not supported");
		}

		public override Operation[] GetSupportedOperations()
		{
			return _operations;
		}

		/// <summary>
		/// Compares to Guids.
		/// </summary>
		/// <param name="leftOperand">The left Guid.</param>
		/// <param name="rightOperand">The right Guid.</param>
		/// <returns>-1, 0 or 1 in the order of Guid.CompareTo.</returns>
		protected override object Compare(object leftOperand, object rightOperand)
		{
			return Math.Sign(((Guid)leftOperand).CompareTo((Guid)rightOperand));
		}
		#endregion
	}
}
