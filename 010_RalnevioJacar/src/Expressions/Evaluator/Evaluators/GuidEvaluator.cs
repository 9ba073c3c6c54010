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
		/// <returns>Bool.</returns>
		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			// Any operation other than Compare is rejected here.
			switch (operation) {
				case Operation.Compare:
					return typeof (bool);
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
		/// <returns>True if two Guids are equal.</returns>
		protected override object Compare(object leftOperand, object rightOperand)
		{
			// The result is a boxed bool for equality only. There is no ordering of Guids.
			return (Guid)leftOperand == (Guid)rightOperand;
		}
		#endregion
	}
}
