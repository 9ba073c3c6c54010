using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {

    /// <summary>
    /// Класс предоставляет функциональность для поддержки выражений Min().
    /// </summary>
    [Description("Системные")]
    public class FunctionMin : IExpressionFunction {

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

            object min = parameters[0];
            for(int i = 1; i < parameters.Length; i++) {
                object p2 = parameters[i];
                object o = Expression.Evaluator.Evaluate(min, p2, Evaluator.Operation.Compare);
                // The running minimum is replaced only when Compare returns exactly 1, so ties
                // keep the first argument.
                if(o is Int32 && (int)o == 1)
                    min = p2;
            }
            return min;
        }
        #endregion
    }

}
