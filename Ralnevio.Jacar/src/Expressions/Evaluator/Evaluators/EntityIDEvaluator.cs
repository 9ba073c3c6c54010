using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
	/// <summary>
	/// Compares entity identities; the evaluator turns entity operands into their IDs first.
	/// </summary>
	public class EntityIDEvaluator: EvaluatorBase
	{
		static Operation []_operations = new Operation[] {
															 Operation.Compare
														 };

		public EntityIDEvaluator(): base (typeof (EntityID))
		{
		}

		public override Type GetResultType(Type leftType, Type rightType, Operation operation)
		{
			if (operation == Operation.Compare) return typeof (int);
			throw new NotSupportedException("operation " + operation.ToString() + " not supported");
		}

		public override Operation[] GetSupportedOperations()
		{
			return _operations;
		}

		/// <summary>
		/// -1, 0 or 1; a null identity comes before every key.
		/// </summary>
		protected override object Compare(object leftOperand, object rightOperand)
		{
			return Math.Sign(((EntityID)leftOperand).CompareTo(rightOperand));
		}
	}
}
