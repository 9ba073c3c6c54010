using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for chars.
	/// </summary>
	public class CharEvaluator: EvaluatorBase
	{
		/// <summary>
		/// Initializes a new CharEvaluator object.
		/// </summary>
		public CharEvaluator(): base (typeof (char))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Returns the result type of an addition or comparison of tow operands of char type.
		/// </summary>
		/// <param name="leftType">Unused for this type.</param>
		/// <param name="rightType">Unused for this type.</param>
		/// <param name="operation">Unused for this type.</param>
		/// <returns>Int for addition, char otherwise.</returns>
		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			// Addition yields an int; Compare is reported as char.
			if (operation == Operation.Add)
				return typeof (int);
			return typeof (char);
		}

		/// <summary>
		/// The array is shared by all instances, so callers must not modify the returned array.
		/// </summary>
		static Operation []_operations = new Operation[] {
															 Operation.Add,
															 Operation.Compare
														 };
		
		/// <summary>
		/// Only addition and comparison are listed for chars.
		/// </summary>
		public override Operation[] GetSupportedOperations()
		{
			return _operations;
		}

		/// <summary>
		/// Adds two operands of char type.
		/// </summary>
		/// <param name="leftOperand">Operand.</param>
		/// <param name="rightOperand">Operand.</param>
		/// <returns>Sum of the character codes of two operands.</returns>
		protected override object Add(object leftOperand, object rightOperand)
		{
			// This adds the UTF-16 code values and returns a boxed int, not a char or a string.
			// For example, 'A' + 'B' gives 65 + 66 = 131.
			return ((char)leftOperand + (char)rightOperand);
		}
		#endregion
	}
}
