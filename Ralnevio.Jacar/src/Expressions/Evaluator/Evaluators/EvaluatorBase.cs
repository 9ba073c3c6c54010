/*
 * Maps each Operation to a protected virtual method, so a typed evaluator overrides only the
 * operations it handles. An operation that is not handled comes back as an ErrorObject value
 * naming the operation and the operand type, not as an exception. Comparison has a working default
 * for IComparable operands; every other method starts out unsupported.
 */
using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// Base of the evaluators for one operand type: Evaluate dispatches the operation to the
	/// matching method. An operation the subclass does not override gives an ErrorObject.
	/// </summary>
	public abstract class EvaluatorBase: IEvaluator
	{
		/// <summary>
		/// Returned by OperandsType and named in every unsupported-operation message.
		/// </summary>
		private readonly Type _operandsType;

		/// <summary>
		/// Initializes the evaluator for operands of the given type.
		/// </summary>
		protected EvaluatorBase(Type operandsType)
		{
			_operandsType = operandsType;
		}

		#region IEvaluator Members

		public Type OperandsType
		{
			get { return _operandsType; }
		}

		public object Evaluate(object leftOperand, object rightOperand, Operation operation)
		{
			// Subtract is routed to the method spelled Substract, so an override must use that
			// spelling to take effect.
			switch (operation)
			{
				case Operation.Add: return Add(leftOperand, rightOperand);
				case Operation.Subtract: return Substract(leftOperand, rightOperand);
				case Operation.Divide: return Divide(leftOperand, rightOperand);
				case Operation.Modulo: return Modulo(leftOperand, rightOperand);
				case Operation.Multiply: return Multiply(leftOperand, rightOperand);
				case Operation.Or: return Or(leftOperand, rightOperand);
				case Operation.Xor: return Xor(leftOperand, rightOperand);
				case Operation.And: return And(leftOperand, rightOperand);
				case Operation.Compare: return Compare(leftOperand, rightOperand);
				case Operation.BitAnd: return BitAnd(leftOperand, rightOperand);
				case Operation.BitOr: return BitOr(leftOperand, rightOperand);
				case Operation.BitXor: return BitXor(leftOperand, rightOperand);
			}
			// An operation value with no case here also gives the ErrorObject.
			return NotSupported(operation);
		}

		/// <summary>
		/// The four arithmetic operations and comparison are listed unless a subclass says
		/// otherwise.
		/// </summary>
		public virtual Operation[] GetSupportedOperations()
		{
			// Builds a new array on each call, so callers may change it. Subclasses that handle a
			// different set override this together with the matching methods.
			return new Operation[] {
				Operation.Add,
				Operation.Multiply,
				Operation.Subtract,
				Operation.Divide,
				Operation.Compare
									   };
		}

		public abstract Type GetResultType(Type leftType, Type rightType, Operation operation);

		#endregion

		protected virtual object Add(object leftOperand, object rightOperand)
		{
			return NotSupported(Operation.Add);
		}

		protected virtual object Substract(object leftOperand, object rightOperand)
		{
			return NotSupported(Operation.Subtract);
		}

		protected virtual object Divide(object leftOperand, object rightOperand)
		{
			return NotSupported(Operation.Divide);
		}

		protected virtual object Modulo(object leftOperand, object rightOperand)
		{
			return NotSupported(Operation.Modulo);
		}

		protected virtual object Multiply(object leftOperand, object rightOperand)
		{
			return NotSupported(Operation.Multiply);
		}

		/// <summary>
		/// Compares through IComparable and gives -1, 0 or 1, the values the comparison nodes
		/// test for.
		/// </summary>
		protected virtual object Compare(object leftOperand, object rightOperand)
		{
			// A null or non-comparable left operand gives the unsupported-operation ErrorObject.
			IComparable comparable = leftOperand as IComparable;
			if (comparable == null)
				return NotSupported(Operation.Compare);
			// Math.Sign reduces any CompareTo result to its sign: 42 becomes 1, -7 becomes -1, and
			// 0 stays 0. A right operand of another type can make CompareTo throw.
			return Math.Sign(comparable.CompareTo(rightOperand));
		}

		protected virtual object And(object leftOperand, object rightOperand)
		{
			return NotSupported(Operation.And);
		}

		protected virtual object Or(object leftOperand, object rightOperand)
		{
			return NotSupported(Operation.Or);
		}

		protected virtual object Xor(object leftOperand, object rightOperand)
		{
			return NotSupported(Operation.Xor);
		}

		protected virtual object BitAnd(object leftOperand, object rightOperand)
		{
			return NotSupported(Operation.BitAnd);
		}

		protected virtual object BitOr(object leftOperand, object rightOperand)
		{
			return NotSupported(Operation.BitOr);
		}

		protected virtual object BitXor(object leftOperand, object rightOperand)
		{
			return NotSupported(Operation.BitXor);
		}

		private ErrorObject NotSupported(Operation operation)
		{
			// The error is returned, not thrown, so it travels on as the result of Evaluate.
			return new ErrorObject(String.Format("-= {0} не поддерживается для {1} =-", operation, _operandsType.Name));
		}
	}
}
