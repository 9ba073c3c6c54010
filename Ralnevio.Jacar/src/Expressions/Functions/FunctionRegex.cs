/*
 * Applies a regular expression to a string: with a replacement it returns the replaced string,
 * otherwise the first Match or one of its groups. Parameters are read by count: one gives the
 * input with the context entity as pattern; two give pattern and input; three add a replacement
 * string or an Int32 group index; four add a RegexOptions name. A wrong count gives null, a
 * missing pattern or input gives an empty string, and exceptions inside the try give null.
 */
using System;
using System.Text.RegularExpressions;
using System.ComponentModel;

namespace Ralnevio.Jacar.Expressions.Functions {

    /// <summary>
    /// Класс предоставляет функциональность для вычисления регулярных выражений.
    /// </summary>
    [Description("Системные")]
    public class FunctionRegex : IExpressionFunction {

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
        /// Выполняет функцию и возвращает результат.
        /// </summary>
        /// <param name="entity">Контекст выполнения выражения.</param>
        /// <param name="parameters">Параметры выполнения функции.</param>
        /// <returns>Результат выполнения функции.</returns>
        public object Execute(object entity, object hint, object[] parameters) {
            String expression = null;
            String value = null;
            String replacement = null;
            String optionsStr = null;
            Int32 group = -1;

            // Compiled is the default; an options string replaces it instead of adding to it.
            RegexOptions options = RegexOptions.Compiled;
            switch(parameters.Length) {
                case 1:
                    expression = (entity as String);
                    value = (parameters[0] as String);
                    break;
                case 2:
                    expression = (parameters[0] as String);
                    value = (parameters[1] as String);
                    break;
                case 3:
                    expression = (parameters[0] as String);
                    value = (parameters[1] as String);
                    // A string third parameter is the replacement; anything else is cast to Int32
                    // as a group index, and -1 returns the whole Match as if no index were given.
                    if(parameters[2] is String)
                        replacement = (String)parameters[2];
                    else
                        group = (Int32)parameters[2];
                    break;
                case 4:
                    expression = (parameters[0] as String);
                    value = (parameters[1] as String);
                    if(parameters[2] is String)
                        replacement = (String)parameters[2];
                    else
                        group = (Int32)parameters[2];
                    optionsStr = (parameters[3] as String);
                    break;
                default:
                    return null;
            }
            // A null pattern or input, including a parameter that is not a string, gives an empty
            // string rather than null.
            if(expression == null || value == null)
                return "";
            try {
                Regex regex = null;
                if(optionsStr != null) {
                    try {
                        // Enum.Parse ignores case and accepts comma-separated names such as
                        // "IgnoreCase, Multiline". If parsing fails or the pattern cannot be built
                        // with those options, the catch below builds it with Compiled alone, and a
                        // pattern that fails again gives null through the outer catch.
                        options = (RegexOptions)Enum.Parse(typeof(RegexOptions), optionsStr, true);
                        regex = new Regex(expression, options);
                    }
                    catch(Exception) {
                        regex = new Regex(expression, RegexOptions.Compiled);
                    }
                }
                else {
                    regex = new Regex(expression, RegexOptions.Compiled);
                }

                // пример вычисления регулярного выражения:
                // [Regex('(\\d+).*?(\\d+)', BodyZones, '$1-$2', 'Compiled')]
                // [Regex('(\\d+)-(\\d+)', '1-4 2-8')] => Matches (1-4 2-8) ("1-4 2-8", "1","4") ("1-4 2-8", "2","8")
                // [Regex('(?<zones>\\d+)-(?<quantity>\\d+)', '1-4,2-8','${quantity}')] => 4,8
                // [Regex('(\\d+)-(\\d+)', BodyZones, '$2', 'Compiled')] => 4,8
                if(replacement == null) {
                    Match match = regex.Match(value);
                    // Only the first match is used; with an index that match's group is returned,
                    // so group 2 of (\d+)-(\d+) on "1-4 2-8" is "4".
                    if(group == -1)
                        return match;
                    return match.Groups[group];
                }
                // Replace applies to every match, so the same pattern with replacement "$2" turns
                // "1-4 2-8" into "4 8".
                return regex.Replace(value, replacement);
            }
            catch(Exception) {
                return null;
            }
        }
        #endregion

    }

}
