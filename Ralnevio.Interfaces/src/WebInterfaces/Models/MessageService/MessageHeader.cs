using System;

namespace Ralnevio.Interfaces.WebInterfaces.Models.MessageService
{
    /// <summary>
    /// One dialog row in the message list, with unread and last-read counters.
    /// </summary>
    public class MessageHeader
    {
        public string AUserId { get; set; }
        /// <summary>
        ///    Пользователь
        ///   Компания
        /// </summary>
        public string Name { get; set; }
        public string IdentityValue { get; set; }
        public DateTime LastMessage { get; set; }
        /// <summary>
        ///    GUID
        ///   ID транзакции
        /// </summary>
        public string InterlocutorID { get; set; }
        /// <summary>
        /// The ID of the last message the user has read in this dialog.
        /// </summary>
        public string LastReadMessageID { get; set; }
        /// <summary>
        ///    User
        ///   Site
        /// </summary>
        public string InterlocutorType { get; set; }
        /// <summary>
        /// количество непрочитаных сообщений
        /// </summary>
        public int UnreadCount { get; set; }
        /// <summary>
        /// самое позднее прочитанное сообщение. нам нужно всегда высвечивать его. даже в случае если новых сообщений нет.
        /// </summary>
        public string YoungestReadMessage { get; set; }
    }
}
