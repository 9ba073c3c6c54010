using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for floats.
	/// </summary>
	public class FloatEvaluator: EvaluatorBase
	{
		/// <summary>
		/// Initializes a new FloatEvaluator object.
		/// </summary>
		public FloatEvaluator(): base (typeof (float))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Returns an addition of two operands of float type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>An addition of two floats.</returns>
		protected override object Add(object leftOperand, object rightOperand)
		{
			// Float arithmetic stays in float, so precision is limited to about 7 significant
			// digits.
			return ((float)leftOperand + (float)rightOperand);
		}

		/// <summary>
		/// Returns a substraction of two operands of float type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A substraction of two floats.</returns>
		protected override object Substract(object leftOperand, object rightOperand)
		{
			// The result is a float and never throws.
			return ((float)leftOperand - (float)rightOperand);
		}

		/// <summary>
		/// Returns a division of two operands of float type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A division of two floats.</returns>
		protected override object Divide(object leftOperand, object rightOperand)
		{
			// The divisor is unboxed once for the check and the division.
			float temp = (float)rightOperand;
			// Both positive and negative zero match this check and give an ErrorObject. NaN does
			// not.
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			
			// Without the check above, this would give infinity or NaN instead of an error object.
			return ((float)leftOperand / temp);
		}

		/// <summary>
		/// Returns a multiplication of two operands of float type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>A multiplication of two floats.</returns>
		protected override object Multiply(object leftOperand, object rightOperand)
		{
			// A product that overflows becomes infinity and does not throw.
			return ((float)leftOperand * (float)rightOperand);
		}

		/// <summary>
		/// Returns the <see cref="Type"/> of received operation result. Both operands are expected to be of float type.
		/// </summary>
		/// <param name="leftType">The type of the left operand. Unused for this type.</param>
		/// <param name="rightType">Taheh of the right operand. Unused for this type.</param>
		/// <param name="operation">Operator. Unused for this type.</param>
		/// <returns><see cref="Single"/>. Returns <b>always</b> <see cref="float"/>.</returns>
		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			// This is reported as float for every operation, including Compare.
			return typeof (float);
		}

		/// <summary>
		/// Modulo is listed, but this class does not override it.
		/// </summary>
		public override Operation[] GetSupportedOperations()
		{
			// A new array is built on each call, so callers may modify it freely.
			return new Operation[] {
				Operation.Add,
				Operation.Multiply,
				Operation.Subtract,
				Operation.Modulo, 
				Operation.Divide, 
				Operation.Compare
									   };
		}
		#endregion
	}
}
