/*
 * Contract that lists current calls, reports changes to them through an event and clears hung-up
 * calls.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Triceps.Core.TricepsAsterisk.Models;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Operations
{
	public interface IPhoneCallsManager
	{
		event EventHandler<ChangedCallsEventArgs> ChangedCallsEventHandler;
		List<TricepsCall> GetPhoneCalls();
        void CleanupHangupTricepsCall();
	}
}
