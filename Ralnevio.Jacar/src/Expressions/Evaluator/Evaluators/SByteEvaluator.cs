using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// This evaluator is for sbytes.
	/// </summary>
	public class SByteEvaluator: EvaluatorBase
	{
		/// <summary>
		/// Initializes a new SByteEvaluator object.
		/// </summary>
		public SByteEvaluator(): base (typeof (sbyte))
		{
		}

		#region EvaluatorBase Members

		/// <summary>
		/// Returns addition of left and right operands, promoted to int as for bytes.
		/// </summary>
		protected override object Add(object leftOperand, object rightOperand)
		{
			return ((sbyte)leftOperand + (sbyte)rightOperand);
		}

		/// <summary>
		/// Returns substraction of left and right operands.
		/// </summary>
		protected override object Substract(object leftOperand, object rightOperand)
		{
			return ((sbyte)leftOperand - (sbyte)rightOperand);
		}

		/// <summary>
		/// Returns division of left and right operands. Checks for division by zero.
		/// </summary>
		protected override object Divide(object leftOperand, object rightOperand)
		{
			sbyte temp = (sbyte)rightOperand;
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			return ((sbyte)leftOperand / temp);
		}

		/// <summary>
		/// Returns modulo of left and right operands. Checks for division by zero.
		/// </summary>
		protected override object Modulo(object leftOperand, object rightOperand)
		{
			sbyte temp = (sbyte)rightOperand;
			if (temp == 0)
				return new ErrorObject("-= Деление на ноль =-");
			return ((sbyte)leftOperand % temp);
		}

		/// <summary>
		/// Returns multiplication of left and right operands.
		/// </summary>
		protected override object Multiply(object leftOperand, object rightOperand)
		{
			return ((sbyte)leftOperand * (sbyte)rightOperand);
		}

		/// <summary>
		/// Reported as int, the type every operation boxes, as ByteEvaluator does for byte.
		/// </summary>
		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			return typeof (int);
		}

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

		protected override object BitAnd(object leftOperand, object rightOperand)
		{
			return ((sbyte)leftOperand & (sbyte)rightOperand);
		}

		protected override object BitOr(object leftOperand, object rightOperand)
		{
			return ((sbyte)leftOperand | (sbyte)rightOperand);
		}

		protected override object BitXor(object leftOperand, object rightOperand)
		{
			return ((sbyte)leftOperand ^ (sbyte)rightOperand);
		}
		#endregion
	}
}
