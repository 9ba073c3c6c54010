/*
 * Returns a random value shaped like its argument, which is the single parameter, or the context
 * entity when there are none. A Double or Decimal gives a scaled Double, an Int32 gives an int
 * within a range ending at zero, and a string comes back with some characters swapped; other types
 * or parameter counts give null. One generator per instance serves every call.
 */
using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {

    /// <summary>
    /// Класс предоставляет функциональность для поддержки выражений Random().
    /// </summary>
    [Description("Системные")]
    public class FunctionRandom : IExpressionFunction {

        /// <summary>
        /// Seeded from the bitwise complement of the clock's ticks truncated to int.
        /// </summary>
        private Random random = new Random(~(int)DateTime.Now.Ticks);

        #region IExpressionFunction Members

        /// <summary>
        /// Возвращает тип результата выполнения функции.
        /// </summary>
        /// <returns>Тип результата выполнения функции.</returns>
        public System.Type ReturnType {
            get {
                return typeof(object);
            }
        }

        /// <summary>
        /// Вычисляет результат выполнения выражения.
        /// </summary>
        /// <param name="entity">Контекст выполнения выражения.</param>
        /// <param name="parameters">Параметры функции</param>
        public object Execute(object entity, object hint, object[] parameters) {
            if(parameters.Length == 1)
                return this.Random(parameters[0]);
            else if (parameters.Length == 0)
                return this.Random(entity);
            return null;
        }

        #endregion

        /// <summary>
        /// Возвращает результат преобразования.
        /// </summary>
        /// <param name="entity">Входное значение.</param>
        /// <returns>Результат преобразования.</returns>
        private object Random(object entity) {
            // A Double or Decimal x gives NextDouble scaled by x, so 10.0 gives a Double from 0 up
            // to, but not including, 10.
            if(entity is Double)
                return random.NextDouble() * (double)entity;
            else if(entity is Int32) {
                // Positive n gives 0 to n-1 and negative n gives n to -1, so 5 gives 0..4 and -5
                // gives -5..-1; zero gives 0, as Next(0, 0) does.
                if((int)entity > 0)
                    return random.Next(0, (int)entity);
                else
                    return random.Next((int)entity, 0);
            }
            else if(entity is Decimal)
                return random.NextDouble() * Convert.ToDouble(entity);
            else if(entity is String) {
                string s = (string)entity;
                // Up to Length-1 rounds run; each picks a position among all but the last
                // character, and if that character's code lies in one of the listed ranges, a new
                // code is drawn from the same range.
                int count = random.Next(0, s.Length);
                int i = 0;
                while(i < count) {
                    int no = random.Next(0, s.Length - 1);
                    int ch = 0;
                    if(s[no] >= 48 && s[no] <= 57)
                        ch = random.Next(48, 57);
                    if(s[no] >= 65 && s[no] <= 90)
                        ch = random.Next(65, 90);
                    if(s[no] >= 97 && s[no] <= 122)
                        ch = random.Next(97, 122);
                    if(s[no] >= 1040 && s[no] <= 1071)
                        ch = random.Next(1040, 1071);
                    if(s[no] >= 1072 && s[no] <= 1103)
                        ch = random.Next(1072, 1103);
                    // String.Replace swaps every occurrence of the picked character, not only the
                    // one at that position.
                    if(ch != 0)
                        s = s.Replace(s[no], Convert.ToChar(ch));

                    i++;
                }
                return s;
            }
            return null;
        }

    }

}
