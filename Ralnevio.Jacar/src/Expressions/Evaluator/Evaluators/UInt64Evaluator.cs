using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for uint64 structures.
	/// </summary>
	public class UInt64Evaluator: EvaluatorBase
	{
		/// <summary>
		/// Initializes new UInt64Evaluator object.
		/// </summary>
		public UInt64Evaluator(): base (typeof (UInt64))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Returns an addition of two operands of UInt64 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>An addition of two UInt64s.</returns>
		protected override object Add(object leftOperand, object rightOperand)
		{
			// UInt64 addition wraps when unchecked. For example, ulong.MaxValue + 1 gives 0.
			return ((UInt64)leftOperand + (UInt64)rightOperand);
		}

		/// <summary>
		/// Returns a division of two operands of UInt64 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A division of two UInt64s.</returns>
		protected override object Divide(object leftOperand, object rightOperand)
		{
			// The divisor is unboxed once and then checked against zero.
			UInt64 temp = (UInt64)rightOperand;
			// A zero divisor gives an ErrorObject instead of an exception.
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// The quotient is a ulong with the fraction dropped.
			return ((UInt64)leftOperand / temp);
		}

		/// <summary>
		/// Returns a modulo of two operands of UInt64 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A modulo of two UInt64s.</returns>
		protected override object Modulo(object leftOperand, object rightOperand)
		{
			// Zero is checked before the remainder, as in Divide.
			UInt64 temp = (UInt64)rightOperand;
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// The result is boxed as ulong.
			return ((UInt64)leftOperand % temp);
		}

		/// <summary>
		/// Returns a multiplication of two operands of UInt64 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A multiplication of two UInt64s.</returns>
		protected override object Multiply(object leftOperand, object rightOperand)
		{
			// Multiplication wraps modulo 2^64 when it is unchecked.
			return ((UInt64)leftOperand * (UInt64)rightOperand);
		}

		/// <summary>
		/// Returns a substraction of two operands of UInt64 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A substraction of two UInt64s.</returns>
		/// <remarks>Since <see cref="UInt64"/> is an unsigned type, calling this method may cause an exception. Use this method carefully.</remarks>
		protected override object Substract(object leftOperand, object rightOperand)
		{
			// This wraps when unchecked, so 1 - 2 gives 18446744073709551615. It throws only in a
			// checked context.
			return ((UInt64)leftOperand - (UInt64)rightOperand);
		}

		/// <summary>
		/// Returns the <see cref="Type"/> of received operation result. Both operands are expected to be of UInt64 type.
		/// </summary>
		/// <param name="leftType">The type of the left operand. Unused for this type.</param>
		/// <param name="rightType">Taheh of the right operand. Unused for this type.</param>
		/// <param name="operation">Operator. Unused for this type.</param>
		/// <returns><see cref="UInt64"/>. Returns <b>always</b> <see cref="UInt64"/>.</returns>
		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			// This is reported as UInt64 for every operation, including Compare.
			return typeof (UInt64);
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
		/// _And operator for uint64 type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>and</b> operation.</returns>
		protected override object BitAnd(object leftOperand, object rightOperand)
		{
			// The bitwise operations stay ulong.
			return ((ulong)leftOperand & (ulong)rightOperand);
		}
		/// <summary>
		/// Or operator for uint64 type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>or</b> operation.</returns>
		protected override object BitOr(object leftOperand, object rightOperand)
		{
			return ((ulong)leftOperand | (ulong)rightOperand);
		}
		/// <summary>
		/// Xor operator for uint64 type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>xor</b> operation.</returns>
		protected override object BitXor(object leftOperand, object rightOperand)
		{
			return ((ulong)leftOperand ^ (ulong)rightOperand);
		}
	}
}
