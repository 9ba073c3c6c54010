/*
 * Chat message model whose DateLabelText picks a label. It gives the error text if one is set, the
 * sending placeholder while CreatedDate is null, and otherwise a relative date. Create builds an
 * outgoing message with no date and IsAuthor 1, so its label shows the placeholder until a date is
 * assigned.
 */
using System;

namespace Ralnevio.Interfaces.WebInterfaces.Models.MessageService
{
    public class Message
    {
        public Guid AUserMessageId { get; set; }
        public Guid AuthorId { get; set; }
        public string AuthorName { get; set; }
        public object AuthorPicture { get; set; }
        public string Content { get; set; }
        public Guid? ParentMessageId { get; set; }
        public Guid? LinkedMessageId { get; set; }
        public Guid? TricepsOwnerId { get; set; }
        public Guid? RecipientId { get; set; }
        public string RecipientName { get; set; }
        public object RecipientPicture { get; set; }
        public string PicutreLink { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string ErrorText { get; set; }
        public int IsAuthor { get; set; }

        public string DateLabelText
        {
            get
            {
                if (!string.IsNullOrEmpty(ErrorText))
                    return ErrorText;
                else if (!CreatedDate.HasValue)
                    return "Отправка...";
                return FormatMessageDate(CreatedDate.Value);
            }
        }

        public static Message Create(Guid messageGuid, string content)
        {
            return new Message
                       {
                           AUserMessageId = messageGuid, 
                           Content = content, 
                           CreatedDate = null,
                           IsAuthor = 1
                       };
        }

        private string FormatMessageDate(DateTime dt)
        {
            DateTime Now = DateTime.Now;
            TimeSpan timeSpan = Now - dt;

            if (dt.Year != Now.Year)
                return dt.ToString("dd.MM.yyyy HH:mm");

            // Example: it is 10:00 on the 5th and dt is 20:00 on the 4th, so 14 hours minus 10 is
            // under 24 and the days differ, which gives the yesterday form.
            if (Math.Abs(timeSpan.TotalHours) - Now.Hour < 24 && dt.Day != Now.Day)
                return dt.ToString("вчера, HH:mm");

            // Any other date more than 24 hours away in the same year, past or future, shows the
            // day and month name.
            if (Math.Abs(timeSpan.TotalHours) > 24)
                return dt.ToString("dd MMMM, HH:mm");

            return dt.ToString("HH:mm:ss");
        }
    }
}
