/*
 * Kinds of log; LogType pairs one of these with a company name.
 */
namespace TaCommon.Operations
{
    public enum LogTypes
    {
        Common,
        EventManager,
        AmiBroker,
        WebController
    }
}
