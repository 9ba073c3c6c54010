using System;
using System.Collections;

using Ralnevio.Jacar.Expressions.Evaluator.Evaluators;

namespace Ralnevio.Jacar.Expressions.Evaluator
{
	/// <summary>
	/// Evaluators found for a pair of operand types and an operation, so that the cast search runs
	/// once per pair.
	/// </summary>
	public class EvaluatorsCache
	{
		private Hashtable _evaluations;

		public EvaluatorsCache()
		{
			_evaluations = new Hashtable();
		}

		/// <summary>
		/// Null when nothing is registered for the pair and the operation.
		/// </summary>
		public IEvaluator this[Type leftType, Type rightType, Operation operation]
		{
			get { return (IEvaluator)_evaluations[GetKey(leftType, rightType, operation)]; }
			set { _evaluations[GetKey(leftType, rightType, operation)] = value; }
		}

		public void RegisterEvaluation(Type leftType, Type rightType, Operation operation, IEvaluator evaluator)
		{
			this[leftType, rightType, operation] = evaluator;
		}

		private static object GetKey(Type leftType, Type rightType, Operation operation)
		{
			return Tuple.Create(leftType, rightType, operation);
		}
	}
}
