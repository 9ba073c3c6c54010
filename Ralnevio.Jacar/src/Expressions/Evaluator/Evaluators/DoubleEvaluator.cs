using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for doubles.
	/// </summary>
	public class DoubleEvaluator: EvaluatorBase
	{
		/// <summary>
		/// Initializes a new DoubleEvaluator object.
		/// </summary>
		public DoubleEvaluator(): base (typeof (double))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Returns the <see cref="Type"/> of received operation result. Both operands are expected to be of double type.
		/// </summary>
		/// <param name="leftType">The type of the left operand. Unused for this type.</param>
		/// <param name="rightType">Taheh of the right operand. Unused for this type.</param>
		/// <param name="operation">Operator. Unused for this type.</param>
		/// <returns><see cref="Double"/>. Returns <b>always</b> <see cref="double"/>.</returns>
		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			// This is reported as double for every operation, including Compare.
			return typeof (double);
		}

		/// <summary>
		/// Returns an addition of two operands of double type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>An addition of two doubles.</returns>
		protected override object Add(object leftOperand, object rightOperand)
		{
			// Double addition never throws. Out-of-range results become infinity.
			return ((double)leftOperand + (double)rightOperand);
		}

		/// <summary>
		/// Returns a substraction of two operands of double type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A substraction of two doubles.</returns>
		protected override object Substract(object leftOperand, object rightOperand)
		{
			// Double subtraction never throws, matching Add.
			return ((double)leftOperand - (double)rightOperand);
		}

		/// <summary>
		/// Returns a division of two operands of double type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A division of two doubles.</returns>
		protected override object Divide(object leftOperand, object rightOperand)
		{
			// The divisor is unboxed once for the check and the division.
			double temp = (double)rightOperand;
			// Both 0.0 and -0.0 compare equal to 0, so both give an ErrorObject. A NaN divisor
			// does not, and produces NaN.
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// Without the check above, dividing by zero would yield infinity or NaN rather than an
			// error object.
			return ((double)leftOperand / temp);
		}

		/// <summary>
		/// Returns a multiplication of two operands of double type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A multiplication of two doubles.</returns>
		protected override object Multiply(object leftOperand, object rightOperand)
		{
			// Large products become infinity rather than throwing.
			return ((double)leftOperand * (double)rightOperand);
		}
		#endregion
	}
}
