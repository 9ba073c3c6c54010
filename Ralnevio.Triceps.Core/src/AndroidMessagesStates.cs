namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Состояние документа <see cref="AndroidMessage"/> из android
    /// </summary>
    public enum AndroidMessagesStates
    {
        /// <summary>
        /// Черновик
        /// </summary>
        Draft = 0,

        /// <summary>
        /// Получен на устройство клиента
        /// </summary>
        ReceivedByClient = 1,

        /// <summary>
        /// Прочитан на устройстве клиента
        /// </summary>
        ReadedByClient = 2,

        /// <summary>
        /// Отослан на сервер с устройства клиента
        /// </summary>
        SendedByClient = 3,

        /// <summary>
        /// Получен на сервере из android GCM
        /// </summary>
        ReceivedNotification = 4
    }
}
