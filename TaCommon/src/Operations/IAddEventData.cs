/*
 * Declares callbacks that record telephony channel events (new channel, state change, dial,
 * bridge, hangup) and attach a file name to a call, each keyed by an id plus a unique id.
 */
using System;
using AsterNET.Manager.Event;
using Ralnevio.Triceps.Core.TricepsAsterisk.Models;

namespace TaCommon.Operations
{
    public interface IAddEventData
    {
        void NewChannel(string id, string uniqueId, string channelName, string callerNum, string gateNumber,
            string context, DateTime datetime, string channelState);

        /// <summary>
        /// Dial, Bridge and Hangup also receive the AsterNET event object itself alongside the
        /// separate field arguments.
        /// </summary>
        void Dial(string id, string uniqueId, string channel, string callerNum, string destChannel, string destCallerNum, string gateNumber, TaCallType callType, DateTime datetime, DialBeginEvent dbe);

        void Bridge(string id, string uniqueId, string swapUniqueId, string channel, DateTime datetime, BridgeEnterEvent bee);

        void Hangup(string id, string uniqueId, string channel, DateTime datetime, HangupEvent he);

        void SetFileName(string id, string filename);

        void NewState(string linkedId, string uniqueId, string channel, DateTime dateReceived, string channelStateDesc, string callerIdNum, string connectedLineNum);
    }
}
