/*
 * Belarus entry for the country lookup in PhoneWrapperHelper.
 */
namespace Ralnevio.Utils.PhoneUtils
{
    public class BelarusPhoneUtils : IPhoneCountryUtils
    {
        public const string AbcCode = "375";

        public bool IsInFormat(string phone)
        {
            // Always false, so PhoneWrapperHelper never picks Belarus and AbcCode plays no part in
            // matching.
            return false;
        }


        public string CountryCode()
        {
            return "BEL";
        }

        public string CountryName()
        {
            return "Belarus";
        }
    }
}
