namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
    using System;

    /// <summary>
    /// This interface is used by classes that are capable of evaluating a object instance with another object instance.
    /// They may be used by the Expression ad Filter classes for the evaluation of 2 distinct objects.
    /// </summary>
    public interface IEvaluator
    {
        /// <summary>
        /// Gets the type of the operands for which this instance is capable of performing operations on.
        /// </summary>
        Type OperandsType { get; }

        /// <summary>
        /// Evaluate the specified objects
        /// </summary>
        /// <param name="leftOperand">The left operand</param>
        /// <param name="rightOperand">The right operand</param>
        /// <param name="operation">The operation to be performed</param>
        /// <returns>The result of applying the operation to the arguments</returns>
        object Evaluate(object leftOperand, object rightOperand, Operation operation);

        /// <summary>
        /// Gets the supported operations.
        /// </summary>
        /// <returns>The supported operations</returns>
        Operation[] GetSupportedOperations();

        /// <summary>
        /// Gets the type of the result of applying the operation to the operands.
        /// </summary>
        /// <param name="leftType">Type of the left operand.</param>
        /// <param name="rightType">Type of the right operand.</param>
        /// <param name="operation">The operation.</param>
        /// <returns>
        /// The type of the result
        /// </returns>
        /// <exception cref="System.InvalidCastException"><paramref name="operation"/> is not supported for the types on the operands.</exception>
        Type GetResultType(Type leftType, Type rightType, Operation operation);
    }
}
