using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for bytes.
	/// </summary>
	public class ByteEvaluator: EvaluatorBase
	{
		/// <summary>
		/// Initializes a new ByteEvaluator object.
		/// </summary>
		public ByteEvaluator(): base (typeof (byte))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Returns addition of left and right operands. Assumes then leftOperand is byte.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>Addition of left and right operands.</returns>
		protected override object Add(object leftOperand, object rightOperand)
		{
			// Both bytes are promoted to int before adding, so the boxed result is an int, not a
			// byte. For example, 200 + 100 gives 300 with no wraparound. The unboxing casts need
			// both operands boxed as exactly byte, otherwise they throw InvalidCastException.
			return ((byte)leftOperand + (byte)rightOperand);
		}

		/// <summary>
		/// Returns substraction of left and right operands. Assumes that leftOperand is byte.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>Substraction of left and right operands.</returns>
		protected override object Substract(object leftOperand, object rightOperand)
		{
			// The byte operands are promoted to int, so a smaller left operand gives a negative
			// int. For example, 5 - 10 gives -5.
			return ((byte)leftOperand - (byte)rightOperand);
		}

		/// <summary>
		/// Returns division of left and right operands. Checks for division by zero.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>Division of left and right operands.</returns>
		protected override object Divide(object leftOperand, object rightOperand)
		{
			// The right operand is unboxed first so zero can be checked before dividing.
			byte temp = (byte)rightOperand;
			// A zero divisor returns an ErrorObject instead of letting DivideByZeroException
			// escape.
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// This is integer division on int-promoted values, so the fraction is dropped. For
			// example, 7 / 2 gives 3.
			return ((byte)leftOperand / temp);
		}

		/// <summary>
		/// Returns modulo of left and right operands. Checks for division by zero.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns></returns>
		protected override object Modulo(object leftOperand, object rightOperand)
		{
			// Zero is checked before the remainder, for the same reason as in Divide.
			byte temp = (byte) rightOperand;
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// The result is a boxed int. For example, 7 % 3 gives 1.
			return ((byte)leftOperand % temp);
		}

		/// <summary>
		/// Retusn multiplication of left and right operands.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>Multiplication of left and right operands.</returns>
		protected override object Multiply(object leftOperand, object rightOperand)
		{
			// Promotion to int means the product never wraps. For example, 200 * 2 gives 400.
			return ((byte)leftOperand * (byte) rightOperand);
		}
		#region ------------------- OPERATORS -------------------

		/// <summary>
		/// Returns the <see cref="Type"/> of received operation result. Both operands are expected to be of byte type.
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
		/// This lists the operations this evaluator accepts. Comparison is included, but this class
		/// does not override it.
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
		/// _And operator for byte type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>and</b> operation.</returns>
		protected override object BitAnd(object leftOperand, object rightOperand)
		{
			// The bitwise operators also promote to int, so the result is boxed as int.
			return ((byte)leftOperand & (byte) rightOperand);
		}
		/// <summary>
		/// Or operator for byte type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>or</b> operation.</returns>
		protected override object BitOr(object leftOperand, object rightOperand)
		{
			return ((byte)leftOperand | (byte) rightOperand);
		}
		/// <summary>
		/// Xor operator for byte type.
		/// </summary>
		/// <param name="leftOperand">The left operand.</param>
		/// <param name="rightOperand">The right operand.</param>
		/// <returns>Result of the <b>xor</b> operation.</returns>
		protected override object BitXor(object leftOperand, object rightOperand)
		{
			return ((byte)leftOperand ^ (byte) rightOperand);
		}
		#endregion
	}
}
