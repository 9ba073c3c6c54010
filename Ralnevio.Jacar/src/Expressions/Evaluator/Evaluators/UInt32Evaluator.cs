using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for uint32 structures.
	/// </summary>
	public class UInt32Evaluator: EvaluatorBase
	{
		/// <summary>
		/// Initializes new UInt32Evaluator object.
		/// </summary>
		public UInt32Evaluator(): base (typeof (UInt32))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Returns an addition of two operands of UInt32 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>An addition of two UInt32s.</returns>
		protected override object Add(object leftOperand, object rightOperand)
		{
			// UInt32 addition stays uint and wraps when unchecked. For example, 4294967295 + 1
			// gives 0.
			return ((UInt32)leftOperand + (UInt32)rightOperand);
		}

		/// <summary>
		/// Returns a division of two operands of UInt32 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A division of two UInt32s.</returns>
		protected override object Divide(object leftOperand, object rightOperand)
		{
			// The divisor is unboxed once and then checked against zero.
			UInt32 temp = (UInt32)rightOperand;
			// A zero divisor gives an ErrorObject instead of an exception.
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// The quotient is a uint with the fraction dropped.
			return ((UInt32)leftOperand / temp);
		}

		/// <summary>
		/// Returns a modulo of two operands of UInt32 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A modulo of two UInt32s.</returns>
		protected override object Modulo(object leftOperand, object rightOperand)
		{
			// Zero is checked before the remainder, as in Divide.
			UInt32 temp = (UInt32)rightOperand;
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// The result is boxed as uint.
			return ((UInt32)leftOperand % temp);
		}

		/// <summary>
		/// Returns a multiplication of two operands of UInt32 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A multiplication of two UInt32s.</returns>
		protected override object Multiply(object leftOperand, object rightOperand)
		{
			// Multiplication wraps modulo 2^32 when it is unchecked.
			return ((UInt32)leftOperand * (UInt32)rightOperand);
		}

		/// <summary>
		/// Returns a substraction of two operands of UInt32 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A substraction of two UInt32s.</returns>
		/// <remarks>Since <see cref="UInt32"/> is an unsigned type, calling this method may cause an exception. Use this method carefully.</remarks>
		protected override object Substract(object leftOperand, object rightOperand)
		{
			// This wraps when unchecked, so 1 - 2 gives 4294967295. It throws OverflowException
			// only in a checked context.
			return ((UInt32)leftOperand - (UInt32)rightOperand);
		}

		/// <summary>
		/// Returns the <see cref="Type"/> of received operation result. Both operands are expected to be of UInt32 type.
		/// </summary>
		/// <param name="leftType">The type of the left operand. Unused for this type.</param>
		/// <param name="rightType">Taheh of the right operand. Unused for this type.</param>
		/// <param name="operation">Operator. Unused for this type.</param>
		/// <returns><see cref="UInt32"/>. Returns <b>always</b> <see cref="UInt32"/>.</returns>
		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			// This is reported as UInt32 for every operation, including Compare.
			return typeof (UInt32);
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
				Operation.Divide, 
				Operation.Modulo, 
				Operation.Compare,
				Operation.BitAnd,					   
				Operation.BitOr,
				Operation.BitXor
									   };
		}
		#endregion
		/// <summary>
		/// _And operator for uint32 type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>and</b> operation.</returns>
		protected override object BitAnd(object leftOperand, object rightOperand)
		{
			// The bitwise operations stay uint.
			return ((uint)leftOperand & (uint)rightOperand);
		}
		/// <summary>
		/// Or operator for uint32 type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>or</b> operation.</returns>
		protected override object BitOr(object leftOperand, object rightOperand)
		{
			return ((uint)leftOperand | (uint)rightOperand);
		}
		/// <summary>
		/// Xor operator for uint32 type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>xor</b> operation.</returns>
		protected override object BitXor(object leftOperand, object rightOperand)
		{
			return ((uint)leftOperand ^ (uint)rightOperand);
		}
	}
}
