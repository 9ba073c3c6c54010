/*
 * Treats a phone as Tajik when its cleaned form contains "992" starting at index 0 to 4 and the
 * raw input is longer than 11 characters.
 */
using Ralnevio.Common.ExtensionMethods;

namespace Ralnevio.Utils.PhoneUtils
{
    public class TajikistanPhoneUtils : IPhoneCountryUtils
    {
        public const string StaticAbcCode = "992";

        public bool IsInFormat(string phone)
        {
            var phoneNew = ContactUtils.ToClearPhone(phone);

            var indexTj = phoneNew.IndexOf(StaticAbcCode);

            return indexTj >= 0 && indexTj <= 4 && phone.Length > 11;
        }

        public string CountryCode() => "TGK";
        public string CountryName() => "Tajikistan";
    }
}
