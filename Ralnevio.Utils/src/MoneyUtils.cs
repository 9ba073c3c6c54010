/*
 * Money helpers: rounding a value to a step in a chosen direction, and cleaning a price string
 * down to digits with one comma separator.
 */
using System;
using System.Linq;
using System.Text;

namespace Ralnevio.Utils
{
    public static class MoneyUtils
    {
        public enum MoneyRoundType
        {
            ToBigWay,
            ToSmallWay,
            Mathematical
        }

        /// <summary>
        /// Divides by the step, rounds the quotient and multiplies back. For 123.45 with roundTo
        /// 10, ToBigWay gives 130, while ToSmallWay and Mathematical give 120. Math.Round rounds
        /// halves to even, so 125 gives 120 while 135 gives 140.
        /// </summary>
        public static double RoundMoney(double sourceValue, double roundTo, MoneyRoundType roundType)
        {
            // Steps below 0.01, zero and negative ones included, are raised to 0.01, which also
            // keeps the division from using zero.
            if (roundTo < 1E-02)
            {
                roundTo = 0.01;
            }

            switch (roundType)
            {
                case MoneyRoundType.ToBigWay:
                    return Math.Ceiling(sourceValue/roundTo)*roundTo;
                case MoneyRoundType.ToSmallWay:
                    return Math.Floor(sourceValue/roundTo)*roundTo;
                case MoneyRoundType.Mathematical:
                    return Math.Round(sourceValue/roundTo)*roundTo;
                default:
                    return Math.Round(sourceValue/roundTo)*roundTo;
            }
        }

        // Приводить "23.90 p.", "23,90 р.", "30`000.23 рублей" к формату 23,90 - стирает всё кроме цифр и первого разделителя
        public static string NormalizePrice(this string input)
        {
            input = input.Replace("&nbsp;", "");
            var builder = new StringBuilder();

            var areSeparatorsMet = false;
            // Char.IsNumber already covers every character Char.IsDigit does; letters, spaces and
            // symbols are dropped here.
            foreach (var evr in input.Where(evr => Char.IsNumber(evr) || Char.IsDigit(evr) || Char.IsPunctuation(evr)))
            {
                // Only the first punctuation character is kept. "23.90 р." keeps its first dot and
                // drops the trailing one, giving "23,90", while "1,234.56" becomes "1,23456".
                if (Char.IsPunctuation(evr))
                {
                    if (!areSeparatorsMet)
                    {
                        builder.Append(evr);
                        areSeparatorsMet = true;
                    }
                }
                else
                {
                    builder.Append(evr);
                }
            }
            
            // Only the single kept separator can be a dot, so whichever style the input used ends
            // as a comma.
            builder.Replace('.',',');
            var txt = builder.ToString();

            return txt;
        }

        public class ItemBalancer
        {
            
        }
    }
}
