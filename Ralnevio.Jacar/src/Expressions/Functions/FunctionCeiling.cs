using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {

    /// <summary>
    /// Класс предоставляет функциональность для поддержки выражений Ceiling().
    /// Возвращает smallest integer greater than or equal to the specified double-precision floating-point number.
    /// </summary>
    [Description("Системные")]
    public class FunctionCeiling : IExpressionFunction {

        #region IExpressionFunction Members

        /// <summary>
        /// Возвращает тип результата выполнения функции.
        /// </summary>
        /// <returns>Тип результата выполнения функции.</returns>
        public System.Type ReturnType {
            get {
                // An Int32 or Double, as the argument is.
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
            // With no arguments the function applies to the context object itself.
            if (parameters.Length == 1)
                return this.Calc(parameters[0]);
            else if (parameters.Length == 0)
                return this.Calc(entity);
            return null;
        }
        #endregion

        /// <summary>
        /// Возвращает результат преобразования.
        /// </summary>
        /// <param name="entity">Входное значение.</param>
        /// <returns>Результат преобразования.</returns>
        private object Calc(object entity) {
            // An Int32 is returned unchanged. A Double returns a Double, for example 2.1 gives
            // 3.0. Any other type gives null.
            if (entity is Int32)
                return entity;
            else if (entity is Double)
                return Math.Ceiling((Double)entity);
            else
                return null;
        }

    }

}
