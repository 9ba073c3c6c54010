using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {

    /// <summary>
    /// This function converts its first argument, or the context object when there are no
    /// arguments, to upper case using the current culture.
    /// </summary>
    [Description("Системные")]
    public class FunctionToUpper : IExpressionFunction {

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
                // A null first argument makes ToString throw, and the catch returns null.
                if(parameters != null && parameters.Length != 0) {
                    return parameters[0].ToString().ToUpper();
                }
                if(entity == null) {
                    return null;
                }
                return entity.ToString().ToUpper();
            }
            catch(Exception) {
                return null;
            }
        }
        #endregion
    }

}
