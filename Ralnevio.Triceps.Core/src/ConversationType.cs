/*
 * Conversation channels numbered from 1, so the default value 0 matches no named member.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum ConversationType
    {
        Phone = 1,
        Meet = 2,
        Email = 3,
        Icq = 4,
        Skype = 5,
        Sms = 6,
        Mail = 7,
        WebSite = 8
    }
}
