/*
 * Recognizes Kazakhstan numbers by digit count and leading digit rather than by searching for a
 * country code.
 */
using System;

namespace Ralnevio.Utils.PhoneUtils
{
    public class KazahstanPhoneUtils : IPhoneCountryUtils
    {
        public const string AbcCode = "7";

        /// <summary>
        /// Drops '+', then a leading 7 or 8 from an 11-digit number. Ten digits must then start
        /// with 7 or 6, and seven digits must not start with 0 or 8. Example: "+7 701 234 5678"
        /// reduces to "7012345678" and matches; null gives false.
        /// </summary>
        public bool IsInFormat(string phone)
        {
            string clearedPhone = ContactUtils.ToClearPhone(phone);
            if (clearedPhone.StartsWith("+")) clearedPhone = clearedPhone.Substring(1);
            if ((clearedPhone.StartsWith("7") || clearedPhone.StartsWith("8")) && clearedPhone.Length == 11) clearedPhone = clearedPhone.Substring(1);
            if (clearedPhone.Length == 10)
            {
                return (clearedPhone.StartsWith("7") || clearedPhone.StartsWith("6"));
            }
            if (clearedPhone.Length == 7)
            {
                return !clearedPhone.StartsWith("0") && !clearedPhone.StartsWith("8");
            }
            return false;
        }

        public string CountryCode()
        {
            return "KAZ";
        }

        public string CountryName()
        {
            return "Kazakstan";
        }
    }
}
