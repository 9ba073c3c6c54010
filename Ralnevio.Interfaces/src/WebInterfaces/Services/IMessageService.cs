/*
 * Declares the message service contract for creating messages, paging message lists, listing
 * dialogs and recording the last read message.
 */
using Ralnevio.Interfaces.WebInterfaces.Models.MessageService;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ralnevio.Interfaces.WebInterfaces.Services
{
    public interface IMessageService
    {
        Task<Guid> CreateMessageAsync(string messageText, string recipientType, string recipientGuid);
        /// <summary>
        /// Lists are paged by offset and fetch count, in a Task form and a blocking form;
        /// recipientGuid is a Guid here but a string in CreateMessageAsync and SetLastReadMessage.
        /// </summary>
        Task<List<Message>> GetMessageListByDeviceAsync(int offset, int fetch, Guid recipientGuid);
        List<Message> GetMessageListByDevice(int offset, int fetch, Guid recipientGuid);
        Task<List<MessageHeader>> GetDialogListByDeviceId();
        Task SetLastReadMessage(string recipientGuid, string messageId);
    }
}
