/*
 * Formats values with String.Format: the first parameter is the composite format string, and the
 * remaining parameters fill its placeholders, or the context entity does when only the format is
 * given. No parameters, a format that is not a string, or any exception gives null.
 */
using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {

    [Description("Системные")]
    public class FunctionFormat : IExpressionFunction {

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
                Object[] arr = null;
                String format = null;
                if(parameters.Length == 0)
                    return null;
                // With one parameter the entity is the only argument, so format "[{0}]" with
                // entity 5 gives "[5]".
                if (parameters.Length == 1) {
                    format = (parameters[0] as String);
                    arr = new Object[] { entity };
                }
                else {
                    format = (parameters[0] as String);

                    // Parameters after the first shift down by one, so Format("{0}-{1}", 1, 2)
                    // gives "1-2".
                    arr = new Object[parameters.Length - 1];
                    for (int i = 1; i < parameters.Length; i++)
                        arr[i - 1] = parameters[i];
                }
                if(arr == null || format == null)
                    return null;
                return String.Format(format, arr);
            }
            catch(Exception) {
                // A bad format string, such as one with a placeholder index beyond the arguments,
                // throws FormatException and ends here.
                return null;
            }
        }
        #endregion
    }

}
