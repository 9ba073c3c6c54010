/*
 * Treats a phone as Turkmen when the cleaned number contains "993" at index 0 to 4 and the
 * original string, not the cleaned one, exceeds 11 characters.
 */
namespace Ralnevio.Utils.PhoneUtils
{
    public class TurkmenistanPhoneUtils : IPhoneCountryUtils
    {
        public const string StaticAbcCode = "993";

        public bool IsInFormat(string phone)
        {
            var phoneNew = ContactUtils.ToClearPhone(phone);
            var indexKG = phoneNew.IndexOf(StaticAbcCode);
            return indexKG >= 0 && indexKG <= 4 && phone.Length > 11;
        }

        public string CountryCode() => "TUK";
        public string CountryName() => "Turkmenistan";
    }
}
