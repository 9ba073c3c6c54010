using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for strings.
	/// </summary>
	public class StringEvaluator: EvaluatorBase
	{
		/// <summary>
		/// Initializes a new StringEvaluator object.
		/// </summary>
		public StringEvaluator(): base (typeof (string))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Returns <see cref="System.String"/> type.
		/// </summary>
		/// <param name="leftType">Unused for this type.</param>
		/// <param name="rightType">Unused for this type.</param>
		/// <param name="operation">Operation. Unused for this type.</param>
		/// <returns><see cref="System.String"/>.</returns>
		public override System.Type GetResultType(System.Type leftType, System.Type rightType, Operation operation)
		{
			// This is reported as string for every operation, including Compare.
			return typeof (string);
		}

		/// <summary>
		/// The array is shared by all instances.
		/// </summary>
		static Operation []_operations = new Operation[] {
															 Operation.Add,
															 Operation.Compare
														 };
		
		/// <summary>
		/// Only concatenation and comparison are listed. The other arithmetic operations return
		/// errors.
		/// </summary>
		public override Operation[] GetSupportedOperations()
		{
			return _operations;
		}
		/// <summary>
		/// Returns concatenation of the left and the right operands.
		/// </summary>
		/// <param name="leftOperand">Left operand.</param>
		/// <param name="rightOperand">Right operand.</param>
		/// <returns>Concatenation of the left and the right operands.</returns>
		protected override object Add(object leftOperand, object rightOperand)
		{
			// A null operand concatenates as an empty string, so null + "a" gives "a".
			return ((string)leftOperand + (string)rightOperand);
		}

		/// <summary>
		/// Returns an error.
		/// </summary>
		/// <param name="leftOperand">Left operand.</param>
		/// <param name="rightOperand">Right operand.</param>
		/// <returns>Error.</returns>
		protected override object Substract(object leftOperand, object rightOperand)
		{
			// Subtraction is rejected with an ErrorObject rather than an exception.
			return new ErrorObject("strings can't be substracted");
		}

		/// <summary>
		/// Returns an error.
		/// </summary>
		/// <param name="leftOperand">Left operand.</param>
		/// <param name="rightOperand">Right operand.</param>
		/// <returns>Error.</returns>
		protected override object Divide(object leftOperand, object rightOperand)
		{
			// Division is rejected with an ErrorObject.
			return new ErrorObject("strings can't be divided");
		}

		/// <summary>
		/// Returns an error.
		/// </summary>
		/// <param name="leftOperand">Left operand.</param>
		/// <param name="rightOperand">Right operand.</param>
		/// <returns>Error.</returns>
		protected override object Modulo(object leftOperand, object rightOperand)
		{
			// Modulo reuses the division message.
			return new ErrorObject("strings can't be divided");
		}

		/// <summary>
		/// Returns an error.
		/// </summary>
		/// <param name="leftOperand">Left operand.</param>
		/// <param name="rightOperand">Right operand.</param>
		/// <returns>Error.</returns>
		protected override object Multiply(object leftOperand, object rightOperand)
		{
			// Multiplication is rejected with an ErrorObject.
			return new ErrorObject("strings can't be multiplied");
		}

		#endregion
	}
}
