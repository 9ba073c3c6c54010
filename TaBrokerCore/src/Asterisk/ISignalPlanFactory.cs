/*
 * Exposes a signal plan's settings and its event sink, and creates an IAsteriskEvents handler.
 */
using TaCommon.Operations;

namespace TaBrokerCore.Asterisk
{
    public interface ISignalPlanFactory
    {
        SignalPlanInfo SignalPlan { get; }
        IAddEventData AddEventData { get; }
        IAsteriskEvents CreateObject();
    }
}
