/*
 * Matches Ukrainian numbers when "380" occurs at index 0 to 4 of the cleaned number and the raw
 * input is longer than 11 characters.
 */
using Ralnevio.Common.ExtensionMethods;

namespace Ralnevio.Utils.PhoneUtils
{
    public class UkrainianPhoneUtils : IPhoneCountryUtils
    {
        public const string AbcCode = "380";

        public bool IsInFormat(string phone)
        {
            var phoneNew = ContactUtils.ToClearPhone(phone);
            var indexKG = phoneNew.IndexOf(AbcCode);
            return indexKG >= 0 && indexKG <= 4 && phone.Length > 11;
        }

        public string CountryCode() => "UKR";
        public string CountryName() => "Ukraine";
    }
}
