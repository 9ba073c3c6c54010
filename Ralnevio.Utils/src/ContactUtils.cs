/*
 * Normalizes and checks contact data. Phone strings are reduced to digits, matched against the
 * country prefixes in Dictionaries.PhonePrefixes, and then shortened to a local form or formatted
 * for display. E-mail addresses are validated, and free text is stripped of symbols. Every method
 * is static and keeps no state. ToHumanPhone and IsCorrectMobilePhone work on ten-character local
 * numbers that carry no country prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Ralnevio.Models.UIModels;
using System.Text.RegularExpressions;

namespace Ralnevio.Utils
{
    public static class ContactUtils
    {
        /// <summary>
        /// Builds "+" followed by only the digits of phone, and accepts the result only if a known
        /// prefix matches and the digits after it have an allowed count; otherwise the input comes
        /// back unchanged rather than cleaned. Example: "8 (912) 345-67-89" becomes "+79123456789"
        /// before the prefix lookup.
        /// </summary>
        public static string ToCorrectPhone(string phone, bool cutPrefix = true)
        {
            var sb = new StringBuilder();

            if (phone != null)
                foreach (var c in phone)
                {
                    if (Char.IsDigit(c))
                    {
                        sb.Append(c);
                    }
                }


            // Only 11-digit numbers get a leading 8 rewritten to 7, so a shorter or longer string
            // starting with 8 keeps it.
            if (sb.Length == 11 && sb[0] == '8')
            {
                sb[0] = '7';
            }

            sb.Insert(0, '+');

            var strRes = sb.ToString();

            // Takes the first entry, in dictionary order, whose value the built string starts
            // with, skipping entries keyed States.None; when nothing matches, FirstOrDefault
            // returns default(KeyValuePair), whose key is the default States value.
            var pair = Dictionaries.PhonePrefixes.FirstOrDefault(p => p.Key != States.None && strRes.StartsWith(p.Value));

            if (pair.Key != States.None)
            {
                // Every built string starts with '+', so any non-empty prefix that matched
                // includes it; for example, a 4-character prefix on a 13-character string leaves
                // 9.
                var length = strRes.Length - pair.Value.Length;
                // Allowed lengths after the prefix are 9 for Ukraine and 10 for any other matched
                // state; the listed states also accept 7 or 9.
                if ((pair.Key != States.Ukraine && length == 10)
                    || (pair.Key == States.Ukraine && length == 9)
                    || ((pair.Key == States.Kyrigzstan
                         || pair.Key == States.Armenia
                         || pair.Key == States.Azerbaijan
                         || pair.Key == States.Turkmenistan
                         || pair.Key == States.Uzbekistan || pair.Key == States.Tadjikistan || pair.Key == States.Moldova ||
                         pair.Key == States.Georgia || pair.Key == States.Latvia || pair.Key == States.Lithuania ||
                         pair.Key == States.Estonia) && (length == 7 || length == 9)))
                {
                    if (cutPrefix)
                    {
                        // Removes the matched prefix, '+' included, leaving only the local digits.
                        sb.Remove(0, pair.Value.Length); 
                    }

                    // With the prefix cut, a Kazakhstan number must start with 9 or 7, or the
                    // result is an empty string rather than the input.
                    if (cutPrefix && pair.Key == States.Kazahstan)
                    {
                        if (sb[0] != '9' && sb[0] != '7')
                            return string.Empty;
                    }


                    return sb.ToString();
                }
            }

            // Reached when no prefix matched or the length was not allowed; a null phone always
            // ends here, because "+" leaves 0 or 1 characters after any prefix, and returns null.
            return phone;
        }


        /// <summary>
        /// Extension method that keeps a leading '+' and then every digit, dropping everything
        /// else; null gives an empty string. Example: "+7 (912) 345" becomes "+7912345".
        /// </summary>
        public static string ToClearPhone(this string phone)
        {
            var res = "";
            if (phone != null)
            {
                if (phone.StartsWith("+"))
                    res += "+";

                res = phone.Where(c => Char.IsDigit(c)).Aggregate(res, (current, c) => current + c.ToString());
            }
            return res;
        }


        /// <summary>
        /// Formats a 10-character local number as "+7-XXX-XXX-XXXX", so "9123456789" becomes
        /// "+7-912-345-6789". Any other length, or null, is returned unchanged, and the characters
        /// are not checked to be digits.
        /// </summary>
        public static string ToHumanPhone(string phone)
        {
            var result = phone;

            if (phone != null && phone.Length == 10)
            {
                result = $"+7-{phone.Substring(0, 3)}-{phone.Substring(3, 3)}-{phone.Substring(6, 2)}{phone.Substring(8, 2)}";
            }

            return result;
        }


        /// <summary>
        /// True only for exactly ten characters, all digits, starting with 9 or 7; null or empty
        /// gives false.
        /// </summary>
        public static bool IsCorrectMobilePhone(string phone)
        {
            var isCorrect = true;
            if (!string.IsNullOrEmpty(phone)
                && phone.Length == 10
                && (phone.StartsWith("9") || phone.StartsWith("7")))
            {
                foreach (var c in phone)
                {
                    if (!Char.IsDigit(c))
                    {
                        isCorrect = false;
                    }
                }
            }
            else
            {
                isCorrect = false;
            }
            return isCorrect;
        }

        /// <summary>
        /// A null email makes Regex.IsMatch throw ArgumentNullException, and the catch turns that,
        /// or any other exception from the match, into false.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            try
            {
                return Regex.IsMatch(
                    email,
                    @"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$",
                    RegexOptions.IgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes every character that is not a letter, a number or a plain space; tabs and other
        /// whitespace count as symbols and are deleted too.
        /// </summary>
        public static string RemoveSymbolsFromString(string input, bool ignoreWhitespaces)
        {
            var builder = new StringBuilder(input);
            // The loop walks the original input, not the builder, so editing the builder inside it
            // is allowed; Replace drops every occurrence at once, so a repeated symbol finds
            // nothing left on later passes.
            foreach (var symbol in input)
            {
                if (!char.IsNumber(symbol) && !char.IsLetter(symbol) && symbol != ' ')
                {
                    builder.Replace(symbol.ToString(), "");
                }
            }
            // When ignoreWhitespaces is false, all spaces are removed. When it is true, runs of
            // spaces collapse to one, so "a - b" becomes "a  b" and then "a b".
            if (!ignoreWhitespaces)
            {
                builder.Replace(" ", "");
            }
            else
            {
                string txt = builder.ToString();
                while (txt.Contains("  "))
                    txt = txt.Replace("  ", " ");
                return txt;
            }
            return builder.ToString();
        }
    }
}
