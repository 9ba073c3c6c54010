namespace Ralnevio.Interfaces.TracerInterfaces
{
	/// <summary>
    /// Категории событий трассировки
    /// </summary>
    public enum TracerEventKind
	{
        /// <summary>
        /// работает по умолчанию, для перехвата событий
        /// </summary>
        None,
        
        /// <summary>
        /// Информационные события
        /// </summary>
		Info,

        /// <summary>
        /// Предупреждения
        /// </summary>
		Warning,

        /// <summary>
        /// События об ошибке
        /// </summary>
		Error,

        /// <summary>
        /// События для отображения в журнале пользователя
        /// </summary>
		Journal,

        /// <summary>
        /// События для отслеживания пользовательского интерфейса
        /// </summary>
		Tracking,

		/// <summary>
		/// Notification events.
		/// </summary>
		Notify,

        /// <summary>
        /// Отладочные сообщения (предназначены для отображения только при отладке кода)
        /// </summary>
		Debug
	}
}
