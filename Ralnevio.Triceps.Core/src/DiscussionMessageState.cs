namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Message kinds (0 to 3) and task states (4 to 8) share one value range in the same field.
    /// </summary>
    public enum DiscussionMessageState
    {
        /// <summary>
        /// Обсуждение.
        /// </summary>
        Discuss = 0,

        /// <summary>
        /// Важное сообщение.
        /// </summary>
        Important = 1,

        /// <summary>
        /// Объявление.
        /// </summary>
        Announce = 2,

        /// <summary>
        /// Задача.
        /// </summary>
        Task = 3,

        /// <summary>
        /// Принято.
        /// </summary>
        Accepted = 4,

        /// <summary>
        /// Выполнено.
        /// </summary>
        Completed = 5,

        /// <summary>
        /// В процессе.
        /// </summary>
        InProgress = 6,

        /// <summary>
        /// Приостановлено.
        /// </summary>
        Suspended = 7,

        /// <summary>
        /// Аннулировано.
        /// </summary>
        Cancelled = 8,
    }
}
