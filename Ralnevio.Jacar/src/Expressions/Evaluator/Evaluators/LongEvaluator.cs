using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for longs.
	/// </summary>
	public class LongEvaluator: EvaluatorBase
	{
		/// <summary>
		/// Initializes a new LongEvaluator object.
		/// </summary>
		public LongEvaluator(): base (typeof (long))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Returns an addition of two operands of long type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>An addition of two longs.</returns>
		protected override object Add(object leftOperand, object rightOperand)
		{
			// Long addition is unchecked by default, so long.MaxValue + 1 wraps to long.MinValue.
			return ((long)leftOperand + (long)rightOperand);
		}

		/// <summary>
		/// Returns a substraction of two operands of long type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A substraction of two longs.</returns>
		protected override object Substract(object leftOperand, object rightOperand)
		{
			// Subtraction wraps in the same way when it is unchecked.
			return ((long)leftOperand - (long)rightOperand);
		}

		/// <summary>
		/// Returns a division of two operands of long type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A division of two longs.</returns>
		protected override object Divide(object leftOperand, object rightOperand)
		{
			// The divisor is unboxed once and then checked against zero.
			long temp = (long)rightOperand;
			// A zero divisor gives an ErrorObject instead of an exception.
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// The result truncates toward zero. Dividing long.MinValue by -1 still throws
			// OverflowException.
			return ((long)leftOperand / temp);
		}

		/// <summary>
		/// Returns a modulo of two operands of long type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A modulo of two longs.</returns>
		protected override object Modulo(object leftOperand, object rightOperand)
		{
			// Zero is checked before the remainder, as in Divide.
			long temp = (long)rightOperand;
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// The sign of the remainder follows the left operand.
			return ((long)leftOperand % temp);
		}

		/// <summary>
		/// Returns a multiplication of two operands of long type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A multiplication of two longs.</returns>
		protected override object Multiply(object leftOperand, object rightOperand)
		{
			// Multiplication wraps on overflow when it is unchecked.
			return ((long)leftOperand * (long)rightOperand);
		}

		/// <summary>
		/// Returns the <see cref="Type"/> of received operation result. Both operands are expected to be of long type.
		/// </summary>
		/// <param name="leftType">The type of the left operand. Unused for this type.</param>
		/// <param name="rightType">Taheh of the right operand. Unused for this type.</param>
		/// <param name="operation">Operator. Unused for this type.</param>
		/// <returns><see cref="Int64"/>. Returns <b>always</b> <see cref="long"/>.</returns>
		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			// This is reported as long for every operation, including Compare.
			return typeof (long);
		}

		/// <summary>
		/// A fresh array is returned on each call.
		/// </summary>
		public override Operation[] GetSupportedOperations()
		{
			return new Operation[] {
				Operation.Add,
				Operation.Multiply, 
				Operation.Subtract, 
				Operation.Modulo,
				Operation.Divide, 
				Operation.Compare,
				Operation.BitAnd,					   
				Operation.BitOr,
				Operation.BitXor
									   };
		}
		#endregion
		/// <summary>
		/// _And operator for long type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>and</b> operation.</returns>
		protected override object BitAnd(object leftOperand, object rightOperand)
		{
			// The bitwise operators work on all 64 bits, including the sign bit.
			return ((long)leftOperand & (long)rightOperand);
		}
		/// <summary>
		/// Or operator for long type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>or</b> operation.</returns>
		protected override object BitOr(object leftOperand, object rightOperand)
		{
			return ((long)leftOperand | (long)rightOperand);
		}
		/// <summary>
		/// Xor operator for long type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>xor</b> operation.</returns>
		protected override object BitXor(object leftOperand, object rightOperand)
		{
			return ((long)leftOperand ^ (long)rightOperand);
		}

	}
}
