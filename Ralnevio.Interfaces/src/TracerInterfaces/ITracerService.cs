namespace Ralnevio.Interfaces.TracerInterfaces
{
    /// <summary>
    /// Интерфейс сервиса трассировки
    /// </summary>
	public interface ITracerService
	{
	    /// <summary>
	    /// Выполнить трассировку
	    /// </summary>
	    /// <param name="sender"></param>
	    /// <param name="message"></param>
		void Trace(object sender, string message);

        /// <summary>
        /// Выполнить трассировку
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="kind"></param>
        /// <param name="message"></param>
        void Trace(object sender, TracerEventKind kind, string message);

        /// <summary>
        /// Выполнить трассировку
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="kind"></param>
        /// <param name="message"></param>
        /// <param name="tag"></param>
		void Trace(object sender, TracerEventKind kind, string message, object tag);

        /// <summary>
        /// Событие с информацией
        /// </summary>
		event TracerEventHandler InfoEvent;

        /// <summary>
        /// Событие предупреждения
        /// </summary>
		event TracerEventHandler WarningEvent;

        /// <summary>
        /// Событие ошибки
        /// </summary>
		event TracerEventHandler ErrorEvent;

		/// <summary>
		/// The remaining events match the Journal, user, Tracking and Notify kinds.
		/// </summary>
		event TracerEventHandler JournalEvent;

		event TracerEventHandler UserEvent;

		event TracerEventHandler TrackingEvent;

		event TracerEventHandler NotifyEvent;
	}
}
