using System;
using System.ComponentModel;
using System.Threading;

namespace Ralnevio.Jacar.Expressions.Functions {

    /// <summary>
    /// This function title-cases text using the current thread culture.
    /// </summary>
    [Description("Системные")]
    public class FunctionToTitleCase : IExpressionFunction {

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
                // With no argument and a null context object, the result is an empty string and
                // not null.
                String str = "";
                if(parameters != null && parameters.Length != 0) {
                    str = parameters[0].ToString();
                }
                else if(entity != null) {
                    str = entity.ToString();
                }
                // ToTitleCase leaves words that are entirely upper case unchanged.
                return Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(str);
            }
            catch(Exception) {
                return null;
            }
        }
        #endregion
    }

}
