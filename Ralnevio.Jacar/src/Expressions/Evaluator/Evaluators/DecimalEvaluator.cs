using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for decimals.
	/// </summary>
	public class DecimalEvaluator: EvaluatorBase
	{
		/// <summary>
		/// Initializes a new DecimalEvaluator object.
		/// </summary>
		public DecimalEvaluator(): base (typeof (decimal))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Returns the <see cref="Type"/> of received operation result. Both operands are expected to be of decimal type.
		/// </summary>
		/// <param name="leftType">The type of the left operand. Unused for this type.</param>
		/// <param name="rightType">Taheh of the right operand. Unused for this type.</param>
		/// <param name="operation">Operator. Unused for this type.</param>
		/// <returns><see cref="Decimal"/>. Returns <b>always</b> <see cref="decimal"/>.</returns>
		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			// This is reported as decimal for every operation, including Compare.
			return typeof (decimal);
		}

		/// <summary>
		/// Returns an addition of two operands of decimal type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>An addition of two decimals.</returns>
		protected override object Add(object leftOperand, object rightOperand)
		{
			// Decimal arithmetic throws OverflowException when the result exceeds decimal's range.
			return ((decimal)leftOperand + (decimal)rightOperand);
		}

		/// <summary>
		/// Returns a substraction of two operands of decimal type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A substraction of two decimals.</returns>
		protected override object Substract(object leftOperand, object rightOperand)
		{
			// Overflow throws here in the same way as in Add.
			return ((decimal)leftOperand - (decimal)rightOperand);
		}

		/// <summary>
		/// Returns a division of two operands of decimal type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A division of two decimals.</returns>
		protected override object Divide(object leftOperand, object rightOperand)
		{
			// The divisor is unboxed once and then checked against zero.
			decimal temp = (decimal)rightOperand;
			// A zero divisor gives an ErrorObject; otherwise decimal division would throw
			// DivideByZeroException.
			if (temp == decimal.Zero)
				return new ErrorObject("-= Деление на ноль =-");
			
			// The quotient keeps decimal precision. For example, 1m / 3m gives
			// 0.3333333333333333333333333333.
			return ((decimal)leftOperand / temp);
		}

		/// <summary>
		/// Returns a multiplication of two operands of decimal type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A multiplication of two decimals.</returns>
		protected override object Multiply(object leftOperand, object rightOperand)
		{
			// The product can throw OverflowException when it exceeds decimal's range.
			return ((decimal)leftOperand * (decimal)rightOperand);
		}

		#endregion
	}
}
