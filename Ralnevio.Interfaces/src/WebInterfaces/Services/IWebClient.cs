/*
 * Exposes the garage and message clients through one pair of read-only properties.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Services
{
    public interface IWebClient
    {
        IGarageWebResource GarageClient { get; }
        IMessageService MessagesClient { get; }
    }
}
