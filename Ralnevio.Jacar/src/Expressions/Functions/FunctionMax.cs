using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {

    /// <summary>
    /// Класс предоставляет функциональность для поддержки выражений Max().
    /// </summary>
    [Description("Системные")]
    public class FunctionMax : IExpressionFunction {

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

            // Arguments are compared left to right through the evaluator's Compare operation.
            if(parameters.Length == 0)
                return null;

            object max = parameters[0];
            for(int i = 1; i < parameters.Length; i++) {
                object p2 = parameters[i];
                object o = Expression.Evaluator.Evaluate(max, p2, Evaluator.Operation.Compare);
                // The running maximum is replaced only when Compare returns exactly -1. Ties, and
                // values Compare cannot rank, keep the earlier argument.
                if(o is Int32 && (int)o == -1)
                    max = p2;
            }
            return max;
        }
        #endregion
    }

}
