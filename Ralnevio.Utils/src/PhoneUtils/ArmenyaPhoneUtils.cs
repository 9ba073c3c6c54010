using System;

namespace Ralnevio.Utils.PhoneUtils
{
    public class ArmenyaPhoneUtils : IPhoneCountryUtils
    {
        public const string StaticAbcCode = "374";

        public bool IsInFormat(string phone)
        {
            var clearedPhone = ContactUtils.ToClearPhone(phone);
            var codeIndex = clearedPhone.IndexOf(StaticAbcCode);
            // phone.Length counts the raw input including separators, not the cleared digits; a
            // null phone throws here.
            if (codeIndex >= 0 && codeIndex <= 4 && phone.Length > 11)
                return true;

            // Any six-digit local number is claimed as Armenian; since this runs second in the
            // helper list, after Russia, which takes no six-digit number, it wins over all later
            // countries.
            if (clearedPhone.Length == 6)
                return true;

            return false;
        }


        public string CountryCode()
        {
            return "ARM";
        }

        public string CountryName()
        {
            return "Armenia";
        }
    }
}
