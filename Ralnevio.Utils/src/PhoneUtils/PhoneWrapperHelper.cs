namespace Ralnevio.Utils.PhoneUtils
{
    public static class PhoneWrapperHelper
    {
        /// <summary>
        /// Order matters: the first country whose IsInFormat matches wins, so the loose checks
        /// early in the list take precedence over later ones.
        /// </summary>
        private static IPhoneCountryUtils[] utils = new IPhoneCountryUtils[]
        {
            new ArmenyaPhoneUtils(), 
            new AzerbajanPhoneUtils(),
            new BelarusPhoneUtils(),
            new KazahstanPhoneUtils(), 
            new KirgizPhoneUtils(),
            new MoldovaPhoneUtils(),
            new RussianPhoneUtils(),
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
