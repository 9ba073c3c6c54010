namespace Ralnevio.Interfaces.TracerInterfaces
{
    /// <summary>
    /// Интерфейс логгера
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Сообщение для отладки
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sender"></param>
        /// <param name="callerName"></param>
        void Debug(string message, object sender = null, string callerName = null);

        /// <summary>
        /// Сообщение об ошибка
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sender"></param>
        /// <param name="callerName"></param>
        void Error(string message, object sender = null, string callerName = null);

        /// <summary>
        /// Информационное сообщение
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sender"></param>
        /// <param name="callerName"></param>
        void Info(string message, object sender = null, string callerName = null);
    }
}
