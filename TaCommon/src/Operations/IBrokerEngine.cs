/*
 * Contract for a broker engine: start and stop, a status query, placing a dial, and checking an
 * office login.
 */
using Ralnevio.Triceps.Core.TricepsAsterisk.Models;

namespace TaCommon.Operations
{
    public interface IBrokerEngine
    {
        BrokerEngineStatus GetStatus();

        void StartEngine();

        void StopEngine();

        ResponseData DialNumber(string sipNumber, string extenNumber, string context);

        bool IsLoginCorrect(string officeId, string password);
    }
}
