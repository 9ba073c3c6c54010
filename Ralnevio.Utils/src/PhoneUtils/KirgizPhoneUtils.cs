/*
 * Recognizes Kyrgyz numbers by finding the country code 996 within the first five characters of
 * the cleaned phone.
 */
using System;

namespace Ralnevio.Utils.PhoneUtils
{
    public class KirgizPhoneUtils : IPhoneCountryUtils
    {
        public const string StaticAbcCode = "996";

        public bool IsInFormat(string phone)
        {
            // The cleaned phone keeps a leading '+', hence the 0–4 index window; the length limit
            // applies to the raw input. A null phone cleans to an empty string, so IndexOf gives
            // -1 and phone.Length is never read.
            var clearedPhone = ContactUtils.ToClearPhone(phone);
            var codeIndex = clearedPhone.IndexOf(StaticAbcCode);
            if (codeIndex >= 0 && codeIndex <= 4 && phone.Length > 11)
                return true;
            return false;
        }

        public string CountryCode()
        {
            return "KIR";
        }

        public string CountryName()
        {
            return "Kyrgyzstan";
        }
    }
}
