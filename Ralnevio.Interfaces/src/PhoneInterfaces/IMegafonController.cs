/*
 * Phone-call operations keyed by a site id string, each returning its result as a string;
 * GetPhoneCalls also takes user names and a ulong data version, the same type as
 * ITaPhoneCall.DataVersion.
 */
namespace Ralnevio.Interfaces.PhoneInterfaces
{
    public interface IMegafonController
    {
        string GetPhoneCalls(string tricepsSiteId, string userNames, ulong dataVersion);
        string GetAccounts(string tricepsSiteId);
        string MakeCall(string tricepsSiteId, string userName, string phone);
        string MarkCallDispatchRequest(string tricepsSiteId, string callId, string userName, string creatorKey);
        string EnsureMarkCallDispatched(string tricepsSiteId, string callId, string userName);
    }
}
