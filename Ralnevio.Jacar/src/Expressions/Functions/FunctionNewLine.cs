using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {

    /// <summary>  
    /// Gets the newline string defined for this environment.  
    /// </summary>  
    [Description("Системные")]
    public class FunctionNewLine : IExpressionFunction {

        #region IExpressionFunction Members

        /// <summary>
        /// Возвращает тип результата выполнения функции.
        /// </summary>
        /// <returns>Тип результата выполнения функции.</returns>
        public System.Type ReturnType {
            get {
                return typeof(String);
            }
        }

        /// <summary>
        /// Выполняет функцию и возвращает результат.
        /// </summary>
        /// <param name="entity">Контекст выполнения выражения.</param>
        /// <param name="parameters">Параметры выполнения функции.</param>
        /// <returns>Результат выполнения функции.</returns>
        public object Execute(object entity, object hint, object[] parameters) {
            // Arguments and context are ignored.
            return Environment.NewLine;
        }
        #endregion
    }

}
