using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {

    /// <summary>
    /// Класс предоставляет функциональность для поддержки выражений ToLower().
    /// </summary>
    [Description("Системные")]
    public class FunctionToLower : IExpressionFunction {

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
            try {
                // The first argument wins over the context object. A null first argument throws in
                // ToString and yields null.
                if(parameters != null && parameters.Length != 0) {
                    // ToLower uses the current culture.
                    return parameters[0].ToString().ToLower();
                }
                if(entity == null) {
                    return null;
                }
                return entity.ToString().ToLower();
            }
            catch(Exception) {
                return null;
            }
        }
        #endregion
    }

}
