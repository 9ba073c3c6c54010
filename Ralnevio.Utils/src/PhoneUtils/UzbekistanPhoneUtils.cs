/*
 * Recognizes Uzbek numbers by a leading "998", checked after stripping one listed dial prefix and
 * any leading "+".
 */
using Ralnevio.Common.ExtensionMethods;

namespace Ralnevio.Utils.PhoneUtils
{
    public class UzbekistanPhoneUtils : IPhoneCountryUtils
    {
        public const string StaticAbcCode = "998";

        public bool IsInFormat(string phone)
        {
            // Prefixes are tried in order and only the first match is stripped, so "9810" wins
            // over "810" and "+710" over "710"; for example, "810998..." becomes "998..." and
            // passes.
            var cyberPlats = new[] { "9810", "810", "+710", "710" };
            var phoneNew = ContactUtils.ToClearPhone(phone);
            foreach (var cp in cyberPlats)
            {
                if (!phoneNew.StartsWith(cp)) continue;
                phoneNew = phoneNew.Substring(cp.Length);
                break;
            }

            return phoneNew.TrimStart('+').StartsWith(StaticAbcCode) ? true : false;
        }

        public string CountryCode() => "UZB";
        public string CountryName() => "Uzbekistan";
    }
}
