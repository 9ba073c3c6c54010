/*
 * Contract for filtering stored call data, fetching phone calls by data version, marking a call's
 * dispatch request and dispatch by id and creator key, and cleaning up calls.
 */
using System.Collections.Generic;
using Ralnevio.Triceps.Core.TricepsAsterisk.Models;

namespace TaCommon.Operations
{
    public interface IEventManager
    {
        List<TaCallData> GetCallDatas(System.Func<TaCallData, bool> filter);

        List<TaPhoneCall> GetPhoneCalls(ulong dataVersion, Dictionary<string, string> askerKeysWithPhones);

        void EnsureMarkCallDispatched(ulong callDataId, string creatorKey);

        void CleanupCalls();

        void MarkCallDispatchRequest(ulong callDataId, string userName, string creatorKey);
    }
}
