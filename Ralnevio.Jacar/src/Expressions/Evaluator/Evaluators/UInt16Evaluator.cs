using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for uint16 structures.
	/// </summary>
	public class UInt16Evaluator: EvaluatorBase
	{
		/// <summary>
		/// Initializes new UInt16Evaluator object.
		/// </summary>
		public UInt16Evaluator(): base (typeof (UInt16))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Returns an addition of two operands of UInt16 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>An addition of two UInt16s.</returns>
		protected override object Add(object leftOperand, object rightOperand)
		{
			// UInt16 operands are promoted to int, so the boxed result is an int. For example,
			// 65535 + 1 gives 65536.
			return ((UInt16)leftOperand + (UInt16)rightOperand);
		}

		/// <summary>
		/// Returns a division of two operands of UInt16 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A division of two UInt16s.</returns>
		protected override object Divide(object leftOperand, object rightOperand)
		{
			// The divisor is unboxed once and then checked against zero.
			UInt16 temp = (UInt16)rightOperand;
			// A zero divisor returns an ErrorObject instead of throwing.
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// The quotient is an int with the fraction dropped.
			return ((UInt16)leftOperand / temp);
		}

		/// <summary>
		/// Returns a modulo of two operands of UInt16 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A modulo of two UInt16s.</returns>
		protected override object Modulo(object leftOperand, object rightOperand)
		{
			// Zero is checked before the remainder, as in Divide.
			UInt16 temp = (UInt16)rightOperand;
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// The result is boxed as int.
			return ((UInt16)leftOperand % temp);
		}

		/// <summary>
		/// Returns a multiplication of two operands of UInt16 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A multiplication of two UInt16s.</returns>
		protected override object Multiply(object leftOperand, object rightOperand)
		{
			// The product is a uint and cannot overflow, since 65535 * 65535 fits in uint.
			return ((uint)(UInt16)leftOperand * (UInt16)rightOperand);
		}

		/// <summary>
		/// Returns a substraction of two operands of UInt16 type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A substraction of two UInt16s.</returns>
		/// <remarks>Since <see cref="UInt16"/> is an unsigned type, calling this method may cause an exception. Use this method carefully.</remarks>
		protected override object Substract(object leftOperand, object rightOperand)
		{
			// Because of promotion to int, a smaller left operand gives a negative int rather than
			// an exception. For example, 1 - 2 gives -1.
			return ((UInt16)leftOperand - (UInt16)rightOperand);
		}

		/// <summary>
		/// Returns the <see cref="Type"/> of received operation result. Both operands are expected to be of <see cref="UInt16"/> type.
		/// </summary>
		/// <param name="leftType">The type of the left operand. Unused for this type.</param>
		/// <param name="rightType">Taheh of the right operand. Unused for this type.</param>
		/// <param name="operation">Operator. Unused for this type.</param>
		/// <returns><see cref="UInt32"/> for Multiply, <see cref="Int32"/> otherwise, the types the methods box.</returns>
		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			// The operands are promoted to int, and the product to uint, before boxing.
			return operation == Operation.Multiply ? typeof (uint) : typeof (int);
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
		/// _And operator for uint16 type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>and</b> operation.</returns>
		protected override object BitAnd(object leftOperand, object rightOperand)
		{
			// The bitwise operators also promote to int.
			return ((ushort)leftOperand & (ushort)rightOperand);
		}
		/// <summary>
		/// Or operator for uint16 type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>or</b> operation.</returns>
		protected override object BitOr(object leftOperand, object rightOperand)
		{
			return ((ushort)leftOperand | (ushort)rightOperand);
		}
		/// <summary>
		/// Xor operator for uint16 type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>xor</b> operation.</returns>
		protected override object BitXor(object leftOperand, object rightOperand)
		{
			return ((ushort)leftOperand ^ (ushort)rightOperand);
		}
	}
}
