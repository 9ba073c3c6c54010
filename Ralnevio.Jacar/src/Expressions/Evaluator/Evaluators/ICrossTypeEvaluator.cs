namespace Ralnevio.Jacar.Expressions.Evaluator.Evaluators
{
    using System;

    /// <summary>
    /// <see cref="IEvaluator"/> that can interpret more than 1 type
    /// </summary>
    public interface ICrossTypeEvaluator: IEvaluator
    {
        /// <summary>
        /// Returns the right-operand types accepted for the operation when the left operand has
        /// OperandsType.
        /// </summary>
        Type[] GetRightType(Operation operation);
    }
}
