using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for shorts.
	/// </summary>
	public class ShortEvaluator: EvaluatorBase
	{
		/// <summary>
		/// Initializes a new ShortEvaluator object.
		/// </summary>
		public ShortEvaluator(): base (typeof (short))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Returns an addition of two operands of short type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>An addition of two shorts.</returns>
		protected override object Add(object leftOperand, object rightOperand)
		{
			// Shorts are promoted to int, so the boxed result is an int and cannot wrap. For
			// example, 30000 + 30000 gives 60000.
			return ((short)leftOperand + (short)rightOperand);
		}

		/// <summary>
		/// Returns a substraction of two operands of short type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A substraction of two shorts.</returns>
		protected override object Substract(object leftOperand, object rightOperand)
		{
			// The result is an int. For example, -30000 - 30000 gives -60000.
			return ((short)leftOperand - (short)rightOperand);
		}

		/// <summary>
		/// Returns a division of two operands of short type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A division of two shorts.</returns>
		protected override object Divide(object leftOperand, object rightOperand)
		{
			// The divisor is unboxed once and then checked against zero.
			short temp = (short)rightOperand;
			// A zero divisor gives an ErrorObject instead of throwing.
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// The quotient is an int. short.MinValue / -1 gives 32768, which does not overflow in
			// int.
			return ((short)leftOperand / temp);
		}

		/// <summary>
		/// Returns modulo of two operands of short type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>Modulo of two shorts.</returns>
		protected override object Modulo(object leftOperand, object rightOperand)
		{
			// Zero is checked before the remainder, as in Divide.
			short temp = (short)rightOperand;
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// The result is an int, and its sign follows the left operand.
			return ((short)leftOperand % temp);
		}

		/// <summary>
		/// Returns a multiplication of two operands of short type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A multiplication of two shorts.</returns>
		protected override object Multiply(object leftOperand, object rightOperand)
		{
			// The product is an int. For example, 300 * 300 gives 90000.
			return ((short)leftOperand * (short)rightOperand);
		}

		/// <summary>
		/// Returns the <see cref="Type"/> of received operation result. Both operands are expected to be of short type.
		/// </summary>
		/// <param name="leftType">The type of the left operand. Unused for this type.</param>
		/// <param name="rightType">Taheh of the right operand. Unused for this type.</param>
		/// <param name="operation">Operator. Unused for this type.</param>
		/// <returns><see cref="Int32"/>, the type every operation of this evaluator boxes.</returns>
		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			// The arithmetic and bitwise methods promote to int and box int results, and Compare
			// gives an int as well.
			return typeof (int);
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
		/// _And operator for short type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>and</b> operation.</returns>
		protected override object BitAnd(object leftOperand, object rightOperand)
		{
			// The bitwise operators promote to int, so negative shorts are sign-extended before
			// the operation.
			return ((short)leftOperand & (short)rightOperand);
		}
		/// <summary>
		/// Or operator for short type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>or</b> operation.</returns>
		protected override object BitOr(object leftOperand, object rightOperand)
		{
			return ((short)leftOperand | (short)rightOperand);
		}
		/// <summary>
		/// Xor operator for short type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>xor</b> operation.</returns>
		protected override object BitXor(object leftOperand, object rightOperand)
		{
			return ((short)leftOperand ^ (short)rightOperand);
		}
	}
}
