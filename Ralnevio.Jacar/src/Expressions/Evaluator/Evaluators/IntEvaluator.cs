using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for ints.
	/// </summary>
	public class IntEvaluator: EvaluatorBase
	{
		/// <summary>
		/// Initializes a new IntEvaluator object.
		/// </summary>
		public IntEvaluator(): base (typeof(int))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Returns an addition of two operands of int type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>An addition of two ints.</returns>
		protected override object Add(object leftOperand, object rightOperand)
		{
			// Int addition is unchecked by default, so int.MaxValue + 1 wraps to int.MinValue
			// unless the project enables overflow checking.
			return ((int)leftOperand + (int)rightOperand);
		}

		/// <summary>
		/// Returns a substraction of two operands of int type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A substraction of two ints.</returns>
		protected override object Substract(object leftOperand, object rightOperand)
		{
			// Subtraction wraps in the same way when it is unchecked.
			return ((int)leftOperand - (int)rightOperand);
		}

		/// <summary>
		/// Returns a division of two operands of int type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A division of two ints.</returns>
		protected override object Divide(object leftOperand, object rightOperand)
		{
			// The divisor is unboxed once and then checked against zero.
			int temp = (int)rightOperand;
			// A zero divisor returns an ErrorObject instead of throwing DivideByZeroException.
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// The result truncates toward zero, so -7 / 2 gives -3. Dividing int.MinValue by -1
			// still throws OverflowException.
			return ((int)leftOperand / temp);
		}

		/// <summary>
		/// Returns a modulo of two operands of int type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A modulo of two ints.</returns>
		protected override object Modulo(object leftOperand, object rightOperand)
		{
			// Zero is checked before the remainder, for the same reason as in Divide.
			int temp = (int)rightOperand;
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// The sign follows the left operand, so -7 % 3 gives -1.
			return ((int)leftOperand % temp);
		}

		/// <summary>
		/// Returns a multiplication of two operands of int type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A multiplication of two ints.</returns>
		protected override object Multiply(object leftOperand, object rightOperand)
		{
			// Multiplication wraps on overflow when it is unchecked.
			return ((int)leftOperand * (int)rightOperand);
		}

		/// <summary>
		/// Returns the <see cref="Type"/> of received operation result. Both operands are expected to be of int type.
		/// </summary>
		/// <param name="leftType">The type of the left operand. Unused for this type.</param>
		/// <param name="rightType">Taheh of the right operand. Unused for this type.</param>
		/// <param name="operation">Operator. Unused for this type.</param>
		/// <returns><see cref="Int32"/>. Returns <b>always</b> <see cref="int"/>.</returns>
		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			// This is reported as int for every operation, including Compare.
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
		/// _And operator for int type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>and</b> operation.</returns>
		protected override object BitAnd(object leftOperand, object rightOperand)
		{
			// The bitwise operators work on all 32 bits, including the sign bit.
			return ((int)leftOperand & (int)rightOperand);
		}
		/// <summary>
		/// Or operator for int type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>or</b> operation.</returns>
		protected override object BitOr(object leftOperand, object rightOperand)
		{
			return ((int)leftOperand | (int)rightOperand);
		}
		/// <summary>
		/// Xor operator for int type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>xor</b> operation.</returns>
		protected override object BitXor(object leftOperand, object rightOperand)
		{
			return ((int)leftOperand ^ (int)rightOperand);
		}
	}
}
