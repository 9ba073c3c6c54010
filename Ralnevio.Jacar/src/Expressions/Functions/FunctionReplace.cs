using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {

    /// <summary>
    /// Класс предоставляет функциональность для поддержки выражений Replace().
    /// </summary>
    [Description("Системные")]
    public class FunctionReplace : IExpressionFunction {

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
            String str = null, param1 = null, param2 = null;
            switch(parameters.Length) {
                case 2:
                    // With two arguments the context object is the text to search.
                    str = (entity as String);
                    param1 = (parameters[0] as String);
                    param2 = (parameters[1] as String);
                    break;
                case 3:
                    str = (parameters[0] as String);
                    param1 = (parameters[1] as String);
                    param2 = (parameters[2] as String);
                    break;
                default:
                    return null;
            }
            if(str == null || param1 == null || param2 == null)
                return null;
            // An escaped quote, \", in the search or replacement text becomes a plain quote,
            // matching how string literals keep backslashes.
            param1 = param1.Replace("\\\"", "\"");
            param2 = param2.Replace("\\\"", "\"");
            // An empty search string makes String.Replace throw ArgumentException, and that
            // exception is not caught here.
            return str.Replace(param1, param2);
        }
        #endregion
    }

}
