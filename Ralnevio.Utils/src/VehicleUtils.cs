/*
 * Normalizes vehicle registration numbers, so the same plate typed with Latin or Cyrillic
 * look-alike letters, spaces or punctuation gives one string.
 */
using System;
using System.Linq;
using System.Text;

namespace Ralnevio.Utils
{
    public class VehicleUtils
    {
        /// <summary>
        /// Index i here and in _registerNumberEngLetters forms one look-alike pair, so both arrays
        /// must keep the same length and order.
        /// </summary>
        private static readonly string[] _registerNumberRusLetters = new[]
        {
            "А", "В", "Е", "К", "М", "Н", "О", "Р", "С", "Т", "У", "Х"
        };

        private static readonly string[] _registerNumberEngLetters = new[]
        {
            "A", "B", "E", "K", "M", "H", "O", "P", "C", "T", "Y", "X"
        };

        /// <summary>
        /// Uppercases, then swaps look-alike letters toward Cyrillic, or toward Latin when
        /// toEnglish is true, then keeps only letters and digits; null or empty gives an empty
        /// string. Letters without a pair are left as they are.
        /// </summary>
        public static string NormalizeRegisterNumber(string inputNumber, bool toEnglish = false)
        {
            if (!String.IsNullOrEmpty(inputNumber))
            {
                // Uppercasing first lets lowercase input hit the uppercase pairs.
                StringBuilder builder = new StringBuilder(inputNumber.ToUpper());
                for (int i = 0; i < _registerNumberRusLetters.Length; i++)
                {
                    if (toEnglish)
                    {
                        builder.Replace(_registerNumberRusLetters[i], _registerNumberEngLetters[i]);
                    }
                    else
                    {
                        builder.Replace(_registerNumberEngLetters[i], _registerNumberRusLetters[i]);
                    }
                }

                builder.Replace(" ", "");
                var txt = builder.ToString();
                builder = new StringBuilder();
                for (int i = 0; i < txt.Length; i++)
                {
                    if (Char.IsNumber(txt[i]) || Char.IsLetter(txt[i]))
                    {
                        builder.Append(txt[i]);
                    }
                }
                return builder.ToString();
            }
            return String.Empty;
        }

        public static string NormalizeRegisterNumberTwoAlphabets(string inputNumber)
        {
            // Cyrillic form first, then the Latin form, joined by one space.
            return NormalizeRegisterNumber(inputNumber, false) + " " + NormalizeRegisterNumber(inputNumber, true);
        }
    }
}
