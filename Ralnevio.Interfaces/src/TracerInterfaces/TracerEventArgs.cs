using System;

namespace Ralnevio.Interfaces.TracerInterfaces
{
    /// <summary>
    /// Аргументы событий трассировки
    /// </summary>
    public class TracerEventArgs : EventArgs
    {
        /// <summary>
        /// Создает экземпляр класса TracerEventArgs
        /// </summary>
        /// <param name="sender">В качестве источника используется объект (сервис) создавший данное событие</param>
        /// <param name="kind">Указывает к какой категории следует отнести данное событие трассировки (ошибка, информация, журнал, уведомление и т.д.)</param>
        /// <param name="message">Предоставляет данные о произошедшем событии</param>
        public TracerEventArgs(object sender, TracerEventKind kind, string message)
        {
            // Tag is not set by this constructor; the overload below accepts it.
            Sender = sender;
            Kind = kind;
            Message = message;
        }

        /// <summary>
        /// Создает экземпляр класса TracerEventArgs с дополнительными данными
        /// </summary>
        /// <param name="sender">В качестве источника используется объект (сервис) создавший данное событие</param>
        /// <param name="kind">Указывает к какой категории следует отнести данное событие трассировки (ошибка, информация, журнал, уведомление и т.д.)</param>
        /// <param name="message">Предоставляет данные о произошедшем событии</param>
        /// <param name="tag">Дополнительные данные которые предназначены для обработчика события</param>
        public TracerEventArgs(object sender, TracerEventKind kind, string message, object tag)
            : this(sender, kind, message)
        {
            Tag = tag;
        }

        /// <summary>
        /// Источник события
        /// </summary>
        public object Sender { get; private set; }

        /// <summary>
        /// Категория события
        /// </summary>
        public TracerEventKind Kind { get; private set; }

        /// <summary>
        /// Данные о произошедшем событии
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Дополнительные данные которые предназначены для обработчика события
        /// </summary>
        public object Tag { get; private set; }
	}
}
