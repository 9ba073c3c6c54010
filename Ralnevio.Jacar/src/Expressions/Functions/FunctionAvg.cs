using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {

    /// <summary>
    /// Класс предоставляет функциональность для поддержки выражений Avg().
    /// </summary>
    [Description("Системные")]
    public class FunctionAvg : IExpressionFunction {

        #region IExpressionFunction Members

        /// <summary>
        /// Возвращает тип результата выполнения функции.
        /// </summary>
        /// <returns>Тип результата выполнения функции.</returns>
        public System.Type ReturnType {
            get {
                return typeof(object);
            }
        }

        /// <summary>
        /// Выполняет функцию и возвращает результат.
        /// </summary>
        /// <param name="entity">Контекст выполнения выражения.</param>
        /// <param name="parameters">Параметры выполнения функции.</param>
        /// <returns>Результат выполнения функции.</returns>
        public object Execute(object entity, object hint, object[] parameters) {

            // Calling the function with no arguments yields null.
            if(parameters.Length == 0)
                return null;

            // The arguments are summed through the evaluator's Add, so a null argument gives null
            // and an error is passed on.
            object sum = parameters[0];
            for(int i = 1; i < parameters.Length; i++)
                sum = Expression.Evaluator.Evaluate(sum, parameters[i], Evaluator.Operation.Add);
            // The count is a double so whole numbers are not divided as integers: avg(1, 2) gives 1.5.
            return Expression.Evaluator.Evaluate(sum, (double)parameters.Length, Evaluator.Operation.Divide);
        }
        #endregion
    }

}
