using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {

    /// <summary>
    /// Класс предоставляет функциональность для создания экземпляра класса DateTime.
    /// </summary>
    [Description("Системные")]
    public class FunctionDateTime : IExpressionFunction {

        #region IExpressionFunction Members

        /// <summary>
        /// Возвращает тип результата выполнения функции.
        /// </summary>
        /// <returns>Тип результата выполнения функции.</returns>
        public System.Type ReturnType {
            get {
                return typeof(DateTime);
            }
        }
        /// <summary>
        /// Выполняет функцию и возвращает результат.
        /// </summary>
        /// <param name="entity">Контекст выполнения выражения.</param>
        /// <param name="parameters">Параметры выполнения функции.</param>
        /// <returns>Результат выполнения функции. (object)((DateTime?)null).</returns>
        public object Execute(object entity, object hint, object[] parameters) {
            try {
                // Exactly three arguments are required: year, month and day. Each must be a boxed
                // int, or the cast fails and null is returned.
                if(parameters.Length != 3)
                    return null;
                int Year = (int) parameters[0];
                int Month = (int) parameters[1];
                int Day = (int)parameters[2];
                // February 29 becomes the 28th in a non-leap year, so the result is valid in any year. For
                // example 2023, 2, 29 gives 28 February 2023.
                if(Month == 2 && Day == 29 && !DateTime.IsLeapYear(Year))
                    Day = 28;
                return new DateTime(Year, Month, Day);
            }
            catch (Exception) {
                return null;
            }
        }
        #endregion
    }

}
