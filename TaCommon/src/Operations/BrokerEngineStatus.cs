/*
 * Connection states a broker engine reports; None is the zero default.
 */
namespace TaCommon.Operations
{
    public enum BrokerEngineStatus
    {
        None = 0,
        Connected = 1,
        Disconnected = 2
    }
}
