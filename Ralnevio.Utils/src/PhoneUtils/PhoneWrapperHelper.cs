namespace Ralnevio.Utils.PhoneUtils
{
    public static class PhoneWrapperHelper
    {
        /// <summary>
        /// Order matters: the first country whose IsInFormat matches wins. Russia, checked by its
        /// own area and mobile codes, comes first, so a Russian mobile code such as 994 or 996 is not
        /// taken by a country code found in the first five positions.
        /// </summary>
        private static IPhoneCountryUtils[] utils = new IPhoneCountryUtils[]
        {
            new RussianPhoneUtils(),
            new ArmenyaPhoneUtils(), 
            new AzerbajanPhoneUtils(),
            new BelarusPhoneUtils(),
            new KazahstanPhoneUtils(), 
            new KirgizPhoneUtils(),
            new MoldovaPhoneUtils(),
            new TajikistanPhoneUtils(),
            new TurkmenistanPhoneUtils(),
            new UkrainianPhoneUtils(),
            new UzbekistanPhoneUtils()
        };


        public static string GetCountryByPhone(this string phone)
        {

            foreach (var phoneCountryUtilse in utils)
            {
                if (phoneCountryUtilse.IsInFormat(phone))
                    return phoneCountryUtilse.CountryName();
            }

            // Returns "-" when nothing matches, while GetCountryCodeByPhone returns an empty
            // string.
            return "-";
        }

        public static string GetCountryCodeByPhone(this string phone)
        {

            foreach (var phoneCountryUtilse in utils)
            {
                if (phoneCountryUtilse.IsInFormat(phone))
                    return phoneCountryUtilse.CountryCode();
            }

            return string.Empty;
        }

        public static bool IsSngPhone(this string phone)
        {
            foreach (var phoneCountryUtilse in utils)
                if (phoneCountryUtilse.IsInFormat(phone))
                    return true;
            return false;
        }
    }
}
