/*
 * Event argument types for phone call lists, for Asterisk connection state with an error flag and
 * message, and for lists of changed Triceps calls.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Triceps.Core.TricepsAsterisk.Models;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Operations
{
    public class PhoneCallEventArg : EventArgs
    {
        /// <summary>
        /// Rejects null so that handlers can enumerate PhoneCalls without checking for null.
        /// </summary>
        public PhoneCallEventArg(List<TaPhoneCall> phoneCalls)
        {
            if (phoneCalls == null)
                throw new ArgumentNullException("phoneCalls");

            PhoneCalls = phoneCalls;
        }

        public List<TaPhoneCall> PhoneCalls { get; private set; }
    }

    public class AsteriskStateEventArg : EventArgs
    {
        public AsteriskStateEventArg(bool isError, string message)
        {
            IsError = isError;
            Message = message;
        }

        public bool IsError { get; private set; }
        public string Message { get; private set; }
    }

    public class ChangedCallsEventArgs : EventArgs
    {
        /// <summary>
        /// Unlike PhoneCallEventArg, this constructor has no null check, so TricepsCalls may be
        /// null.
        /// </summary>
        public ChangedCallsEventArgs(List<TricepsCall> tricepsCalls)
        {
           TricepsCalls = tricepsCalls;
        }

        public List<TricepsCall> TricepsCalls { get; private set; }
    }
}
