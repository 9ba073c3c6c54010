using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {

    /// <summary>
    /// Класс предоставляет функциональность для поддержки выражений Environment().
    /// </summary>
    [Description("Системные")]
    public class FunctionEnvironment : IExpressionFunction {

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
        /// Вычисляет результат выполнения выражения.
        /// </summary>
        /// <param name="entity">Контекст выполнения выражения.</param>
        /// <param name="parameters">Параметры функции.</param>
        /// <returns>Результат выполнения функции.</returns>
        public object Execute(object entity, object hint, object[] parameters) {
            // Any call that does not match, including an unknown name, returns an empty string and
            // not null.
            if(parameters.Length != 1)
                return "";
            String s = parameters[0] as String;
            if(String.IsNullOrEmpty(s))
                return "";
            // The name is matched without regard to case, so "NewLine" and "newline" both work.
            switch(s.ToLower()) {
                // Gets the newline string defined for this environment.
                case "newline":
                    return Environment.NewLine;
            }
            return "";
        }
        #endregion

    }

}
