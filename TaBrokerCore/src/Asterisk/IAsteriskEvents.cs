/*
 * Defines the handlers that AstEventsBase and AstEventsPiter1 implement, one per AsterNET event
 * kind, plus recording-file naming.
 */
using AsterNET.Manager.Event;

namespace TaBrokerCore.Asterisk
{
    public interface IAsteriskEvents
    {
        void NewChannel(NewChannelEvent ev);
        void Dial(DialBeginEvent ev);
        void Bridge(BridgeEnterEvent ev);
        void Hangup(HangupEvent ev);
        void SetFileName(string id, string fileName); // самый важный для уникальности! 
        void NewState(NewStateEvent newStateEvent);
    }
}
