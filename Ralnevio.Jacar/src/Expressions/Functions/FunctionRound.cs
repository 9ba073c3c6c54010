using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {
    /// <summary>
    /// Класс предоставляет функциональность для поддержки выражений Round().
    /// </summary>
    [Description("Системные")]
    public class FunctionRound : IExpressionFunction {

        #region IExpressionFunction Members

        /// <summary>
        /// Возвращает тип результата выполнения функции.
        /// </summary>
        /// <returns>Тип результата выполнения функции.</returns>
        public System.Type ReturnType {
            get {
                // An Int32, Double or Decimal, as the argument is.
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
            // The optional second argument is the rounding step.
            if (parameters.Length == 2)
                return this.Calc(parameters[0], parameters[1]);
            else if (parameters.Length == 1)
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
            return this.Calc(entity, 0);
        }
        /// <summary>
        /// Возвращает результат преобразования.
        /// </summary>
        /// <param name="entity">Входное значение.</param>
        /// <param name="precision">Точность округления.</param>
        /// <returns>Результат преобразования.</returns>
        private object Calc(object entity, object precision) {
            // An Int32 is returned unchanged, whatever the step.
            if (entity is Int32)
                return entity;

            Double iPrecision = 0;
            if (precision != null)
                iPrecision = Convert.ToDouble(precision);

            // A step of 0 rounds to a whole number with banker's rounding, so 2.5 gives 2. The
            // result is a Double or Decimal, not an Int32.
            if (iPrecision == 0) {
                if (entity is Double)
                    return Math.Round((Double)entity);
                else if (entity is Decimal)
                    return Math.Round((Decimal)entity);
            }
            else {
                if (entity is Double) {
                    Double x = (Double)entity;
                    // A nonzero step snaps x to a multiple of its absolute value. A positive step
                    // rounds up and a negative step rounds down. For example x=7 with step 5 gives
                    // 10, with step -5 gives 5, and x=10 stays 10.
                    Double n = Math.Floor(x / Math.Abs(iPrecision));
                    if (n * Math.Abs(iPrecision) == x)
                        return x;
                    if (iPrecision < 0)
                        return n * Math.Abs(iPrecision);
                    return (n + 1) * Math.Abs(iPrecision);
                }
            }
            // A Decimal with a nonzero step, and any other type, give null.
            return null;
        }

    }

}
