using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {

	/// <summary>
	/// Класс предоставляет функциональность для повторения строки.
	/// </summary>
	[Description("Системные")]
	public class FunctionRepeat : IExpressionFunction {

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
			// The text comes first and the count second. A missing argument gives null.
			if(parameters.Length == 0 || parameters.Length == 1)
				return null;
            string result = "";
            if (parameters[0] == null || parameters[1] == null) return null;
            int num = 0;
            string value = "";
            try
            {
                // The count may come from any convertible value, for example "3" or 3.0. A count
                // of zero or less gives "".
                num = (int)Convert.ChangeType(parameters[1], typeof(int));
                value = (string)Convert.ChangeType(parameters[0], typeof(string));
            }
            catch (Exception)
            {
                return null;
            }
			// Repeated concatenation costs time proportional to the square of the result length
			// for large counts.
			for(int i = 1; i <= num; i++) 
				result += value;
			return result;
		}
		#endregion
	}

}
