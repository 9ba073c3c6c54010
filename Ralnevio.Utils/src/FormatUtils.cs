/*
 * Keeps letters, digits, spaces and a few punctuation marks in text, then either drops every space
 * or collapses runs of spaces; it also prints a date in day.month.year hour:minute form.
 */
using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace Ralnevio.Utils
{
    public static class FormatUtils
    {
        public static string FormatDateTimeDefault(DateTime dt)
        {
            // HH is the 24-hour clock, so 2:07 pm prints as 14:07.
            return $"{dt:dd.MM.yyyy HH:mm}";
        }

        /// <summary>
        /// These punctuation marks survive the cleanup, unlike in
        /// ContactUtils.RemoveSymbolsFromString.
        /// </summary>
        private static readonly HashSet<char> IgnoreChars = new HashSet<char> {',', '.', ';', '\'', '[', ']'};

        public static string RemoveSymbolsFromString(string input, bool ignoreWhitespaces = false)
        {
            var builder = new System.Text.StringBuilder(input);
            // A null input throws here when the loop enumerates it.
            foreach (var symbol in input)
            {
                if (!char.IsNumber(symbol) && !char.IsLetter(symbol) && symbol != ' ' && !IgnoreChars.Contains(symbol))
                {
                    builder.Replace(symbol.ToString(), "");
                }
            }
            if (!ignoreWhitespaces)
            {
                // With ignoreWhitespaces false, "a, b" becomes "a,b".
                builder.Replace(" ", "");
            }
            else
            {
                string txt = builder.ToString();
                // Each pass shortens every run of spaces, so four spaces become two and then one.
                while (txt.Contains("  "))
                    txt = txt.Replace("  ", " ");

                return txt;
            }
            return builder.ToString();
        }
    }
}
