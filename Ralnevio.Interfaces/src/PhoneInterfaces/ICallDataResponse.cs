using System.Collections.Generic;

namespace Ralnevio.Interfaces.PhoneInterfaces
{
    /// <summary>
    /// A batch of call records, or an error flag with its message.
    /// </summary>
    public interface ICallDataResponse
    {
        /// <summary>
        /// Список телефонных разговоров
        /// </summary>
        List<ITaPhoneCall> TaPhoneCalls { get; set; }

        /// <summary>
        /// Флаг ошибки
        /// </summary>
        bool IsError { get; set; }

        /// <summary>
        /// текст сообщения об ошибке
        /// </summary>
        string ErrorMessage { get; set; }

        /// <summary>
        /// The version string the response is compatible with.
        /// </summary>
        string CompatibleVersion { get; set; }
    }
}
