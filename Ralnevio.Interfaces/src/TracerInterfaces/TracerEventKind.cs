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
		Debug,

        /// <summary>
        /// Сведения о вызывающем члене (имя свойства или метода)
        /// </summary>
		CallerPropertyInfo,

        /// <summary>
        /// Информационные события службы (запуск, остановка, команды)
        /// </summary>
		Information,

        /// <summary>
        /// Ход процесса (этапы и их итоги)
        /// </summary>
		Process,

        /// <summary>
        /// Управляющие действия процесса
        /// </summary>
		Management,

        /// <summary>
        /// Отдельные записи, обработанные процессом
        /// </summary>
		Entry,

        /// <summary>
        /// Подробные отладочные сообщения
        /// </summary>
		FineDebug,

        /// <summary>
        /// Подробные информационные события
        /// </summary>
		FullInfo,

        /// <summary>
        /// Успешное завершение операции
        /// </summary>
		Success
	}
}
