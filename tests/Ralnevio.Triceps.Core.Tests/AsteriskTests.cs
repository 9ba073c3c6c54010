/*
 * Builds call objects from phone-call models with a chosen direction, event state, completion,
 * talk start, answering line and call type. It checks the state each call derives and the readable
 * label that goes with it. The call wrapper gets only the phone-call model, and its other two
 * constructor arguments are null. A second test checks which number is used to search for the
 * outside party of a call.
 */
using System;
using Ralnevio.Triceps.Core.TricepsAsterisk.Models;
using Ralnevio.Triceps.Core.TricepsAsterisk.Operations;
using Xunit;

namespace Ralnevio.Triceps.Core.Tests
{
    public class AsteriskTests
    {
        /// <summary>
        /// When talked is set, TalkBegin gets the current time so the call counts as talked; the
        /// answered line defaults to none and the type to Unknown.
        /// </summary>
        private static TricepsCall Call(TaCallDirection direction, TaEventState state, bool complete = false,
            bool talked = false, string answeredLine = null, TaCallType type = TaCallType.Unknown)
        {
            var phoneCall = new TaPhoneCall
            {
                CallDirection = direction,
                EventState = state,
                IsCallComplete = complete,
                TalkBegin = talked ? DateTime.Now : (DateTime?)null,
                InternalAnsweredLineNumber = answeredLine,
                CallType = type
            };
            return new TricepsCall(null, phoneCall, null);
        }

        [Fact]
        public void CallStateFollowsDirectionEventAndCompletion()
        {
            Assert.Equal(TricepsCallStateEnum.STATE_PICKUP_CALL, Call(TaCallDirection.PickUp, TaEventState.Bridge).CallState);
            // A pickup that is hung up and complete counts as a finished output call, not a missed
            // one.
            Assert.Equal(TricepsCallStateEnum.STATE_CALL_OUTPUT_FINISH, Call(TaCallDirection.PickUp, TaEventState.Hungup, true).CallState);
            // Bridge outranks completion: a complete incoming call in the Bridge state is still in
            // progress.
            Assert.Equal(TricepsCallStateEnum.STATE_INPUT_CALL_IN_PROGRESS, Call(TaCallDirection.Incoming, TaEventState.Bridge, true).CallState);
            Assert.Equal(TricepsCallStateEnum.STATE_OUTPUT_CALL_IN_PROGRESS, Call(TaCallDirection.Outgoing, TaEventState.Bridge).CallState);
            Assert.Equal(TricepsCallStateEnum.STATE_INPUT_CALL, Call(TaCallDirection.Incoming, TaEventState.Ringing).CallState);
            Assert.Equal(TricepsCallStateEnum.STATE_OUTPUT_CALL, Call(TaCallDirection.Outgoing, TaEventState.Dial).CallState);

            // Hung up: answered elsewhere, missed (complete and never talked), or finished.
            TricepsCall elsewhere = Call(TaCallDirection.Incoming, TaEventState.Hungup, true, answeredLine: "104");
            Assert.Equal(TricepsCallStateEnum.STATE_CALL_UP_ANOTHER, elsewhere.CallState);
            Assert.Equal("Ответил номер 104", elsewhere.CallStateReadable);
            TricepsCall missed = Call(TaCallDirection.Incoming, TaEventState.Hungup, true);
            Assert.True(missed.IsCallMissed);
            Assert.Equal(TricepsCallStateEnum.STATE_INPUT_CALL_MISSED, missed.CallState);
            // An outgoing call that is complete and never talked is missed as well, with its own
            // output state.
            Assert.Equal(TricepsCallStateEnum.STATE_OUTPUT_CALL_MISSED, Call(TaCallDirection.Outgoing, TaEventState.Hungup, true).CallState);
            Assert.Equal(TricepsCallStateEnum.STATE_CALL_INPUT_FINISH, Call(TaCallDirection.Incoming, TaEventState.Hungup, true, true).CallState);
            // Hung up but not complete and never talked: not counted as missed, and shown as a
            // finished output call.
            TricepsCall unfinished = Call(TaCallDirection.Outgoing, TaEventState.Hungup);
            Assert.False(unfinished.IsCallMissed);
            Assert.Equal(TricepsCallStateEnum.STATE_CALL_OUTPUT_FINISH, unfinished.CallState);

            // Readable labels: internal calls have their own; a state with no label shows its name.
            Assert.Equal("Пропущен входящий звонок", missed.CallStateReadable);
            TricepsCall internalCall = Call(TaCallDirection.Incoming, TaEventState.Hungup, true, type: TaCallType.Internal);
            Assert.Equal("Внутренний звонок", internalCall.CallStateReadable);
            // Passing false skips the internal-call label and returns the plain missed label.
            Assert.Equal("Пропущен входящий звонок", internalCall.GetCallStateReadable(false));
            // A ringing pickup has no label of its own, so the enum name is returned.
            Assert.Equal("STATE_PICKUP_CALL", Call(TaCallDirection.PickUp, TaEventState.Ringing).CallStateReadable);
        }

        [Fact]
        public void SearchPhoneNumberIsTheOutsideParty()
        {
            var call = new TaPhoneCall { CallerNumber = "+79120000001", DestCallerNumber = "+79120000002" };

            call.CallDirection = TaCallDirection.Incoming;
            // An incoming call searches by the caller and an outgoing one by the destination; once
            // the parallel interlocutor number is set, this outgoing call returns it instead.
            Assert.Equal("+79120000001", CallUtils.GetSearchPhoneNumber(call));
            call.CallDirection = TaCallDirection.Outgoing;
            Assert.Equal("+79120000002", CallUtils.GetSearchPhoneNumber(call));
            call.ParallelActiveInterlocutorNumber = "+79120000003";
            Assert.Equal("+79120000003", CallUtils.GetSearchPhoneNumber(call));

            // An internal call and a pickup both have no outside party to search for, so each
            // returns null.
            call.CallType = TaCallType.Internal;
            Assert.Null(CallUtils.GetSearchPhoneNumber(call));
            call.CallType = TaCallType.Outgoing;
            call.CallDirection = TaCallDirection.PickUp;
            Assert.Null(CallUtils.GetSearchPhoneNumber(call));

            // An empty caller number gives null rather than an empty string.
            var noNumber = new TaPhoneCall { CallDirection = TaCallDirection.Incoming, CallerNumber = "" };
            Assert.Null(CallUtils.GetSearchPhoneNumber(noNumber));
        }
    }
}
