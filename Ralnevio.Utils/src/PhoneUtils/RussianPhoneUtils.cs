/*
 * Decides whether a phone string looks Russian. After cleanup, a leading "+" is removed, and for
 * 11 digits so is a leading 7 or 8. A 10-digit result must then begin with a listed area or mobile
 * prefix, and a 7-digit local number must not start with 0 or 8.
 */
using System.Linq;
using Ralnevio.Common.ExtensionMethods;

namespace Ralnevio.Utils.PhoneUtils
{
    public class RussianPhoneUtils : IPhoneCountryUtils
    {
        /// <summary>
        /// Fixed three-digit prefixes; only membership is tested, so their order doesn't matter.
        /// </summary>
        static readonly string[] RussianAbcCodes = { "877", "385", "388", "416", "818", "851", "472", "483", "301", "365", "492",
            "844", "817", "820", "473", "872", "426", "343", "493", "873", "395", "866", "401", "847", "484", "415", "878",
            "814", "384", "833", "821", "494", "861", "862", "391", "352", "471", "813", "474", "413", "836", "834", "495",
            "498", "499", "496", "498", "815", "831", "816", "383", "381", "353", "486", "841", "342", "423", "811", "863",
            "491", "846", "848", "812", "845", "424", "867", "869", "481", "865", "879", "475", "843", "855", "482", "382",
            "487", "394", "345", "341", "842", "347", "421", "390", "346", "351", "871", "302", "835", "427", "411", "349",
            "485" };

        static readonly string[] RussianMobilesAbcCodes = { "900", "901", "902", "903", "904", "905", "906", "908", "909", "910",
            "911", "912", "913", "914", "915", "916", "917", "918", "919", "920", "921", "922", "923", "924", "925", "926",
            "927", "928", "929", "930", "931", "932", "933", "934", "936", "937", "938", "939", "941", "950", "951", "952",
            "953", "955", "956", "958", "960", "961", "962", "963", "964", "965", "966", "967", "968", "969", "970", "971",
            "977", "978", "980", "981", "982", "983", "984", "985", "986", "987", "988", "989", "991", "992", "993", "994",
            "995", "996", "997", "999" };


        public bool IsInFormat(string phone)
        {
            var phoneNew = ContactUtils.ToClearPhone(phone);
            if (phoneNew.StartsWith("+"))
                phoneNew = phoneNew.Substring(1);
            // remove leading 7 or 8 if any
            if ((phoneNew.StartsWith("7") || phoneNew.StartsWith("8")) && phoneNew.Length == 11)
                phoneNew = phoneNew.Substring(1);

            // Example: a cleaned "+79161234567" loses the "+" and the leading 7, leaving
            // "9161234567"; its prefix "916" is in the mobile list, so the result is true.
            if (phoneNew.Length == 10)
            {
                var possibleAbc = phoneNew.Substring(0, 3);
                return RussianAbcCodes.Contains(possibleAbc) || RussianMobilesAbcCodes.Contains(possibleAbc);
            }

            // Any other length is rejected, such as 11 digits that start with neither 7 nor 8.
            return phoneNew.Length == 7 && !phoneNew.StartsWith("0") && !phoneNew.StartsWith("8");
        }
        public string CountryCode() => "RU";
        public string CountryName() => "Russian Federation";
    }
}
