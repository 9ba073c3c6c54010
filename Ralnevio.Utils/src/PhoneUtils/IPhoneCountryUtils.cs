namespace Ralnevio.Utils.PhoneUtils
{
    public interface IPhoneCountryUtils
    {
        /// <summary>
        ///  Находится ли номер в формате, свойственному данной стране
        ///  В основном эта функция проверяет настоящий номер на соответствие коду на входе
        /// </summary>
        /// <param name="phone">Телефонный номер, требующий проверки (в любом формате, включая чистый телефон)</param>
        /// <returns> True, если номер в формате, False, если не в формате</returns>
        bool IsInFormat(string phone);

        /// <summary>
        /// The codes differ in length: Russia returns "RU", while the others return three letters,
        /// such as "UZB".
        /// </summary>
        string CountryCode();
        string CountryName();
    }
}
