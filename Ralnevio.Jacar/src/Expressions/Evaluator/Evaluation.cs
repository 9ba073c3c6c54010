/*
 * Pairs an evaluator with one caster per operand, so a cached entry can be called with raw
 * operands. Evaluate casts each side and passes the results to the wrapped evaluator.
 * Evaluator.Prepare builds these objects and stores them in the evaluation cache.
 */
using System;

using Ralnevio.Jacar.Expressions.Evaluator.Evaluators;

namespace Ralnevio.Jacar.Expressions.Evaluator
{
    /// <summary>
    /// Evaluation between operands cast by the given casters
    /// </summary>
    public class Evaluation : IEvaluator
    {
        private readonly AbstractCaster _leftTypeCaster;
        private readonly AbstractCaster _rightTypeCaster;
        private readonly IEvaluator _evaluator;

        public Evaluation(AbstractCaster leftTypeCaster, AbstractCaster rightTypeCaster, IEvaluator evaluator)
        {
            _leftTypeCaster = leftTypeCaster;
            _rightTypeCaster = rightTypeCaster;
            _evaluator = evaluator;
        }

        /// <summary>
        /// Reports the wrapped evaluator's operand type, which is the type after casting, not the
        /// incoming operand types.
        /// </summary>
        public Type OperandsType
        {
            get { return _evaluator.OperandsType; }
        }

        public object Evaluate(object leftOperand, object rightOperand, Operation operation)
        {
            return _evaluator.Evaluate(_leftTypeCaster.Cast(leftOperand), _rightTypeCaster.Cast(rightOperand), operation);
        }
    
        /// <summary>
        /// The given types are ignored. The casters' result types, which Prepare has already
        /// checked are equal, are passed on instead.
        /// </summary>
        public Type GetResultType(Type leftType, Type rightType, 
                                    Operation operation)
        {
            return _evaluator.GetResultType(_leftTypeCaster.ResultType, _rightTypeCaster.ResultType, operation);
        }

        public Operation[] GetSupportedOperations()
        {
            return _evaluator.GetSupportedOperations();
        }
    }
}
