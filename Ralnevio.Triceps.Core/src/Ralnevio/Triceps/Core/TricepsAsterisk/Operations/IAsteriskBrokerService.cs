/*
 * Contract for the telephony broker: call and state events, settings and an enabled check, marking
 * calls dispatched, and building the response for dialing a number tied to a document, with dialed
 * numbers and their documents kept.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Interfaces;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Triceps.Core.TricepsAsterisk.Models;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Operations
{
	public interface IAsteriskBrokerService
	{
		event EventHandler<PhoneCallEventArg> PhoneCallEventHandler;
		event EventHandler<AsteriskStateEventArg> AsteriskStateEventHandler;
		TaSettingsManager SettingsManager { get; }
		bool GetIsEnableTa();

		bool SetMarkCallDispatched(TricepsCall tricepsCall);
		bool EnsureMarkCallDispatched(TricepsCall tricepsCall);

		ResponseData GetResponseForDialNumber(EntityWorkflowBase documentForCallRef, string extenNumber);
		IList<Tuple<string, EntityWorkflowBase>> DialNumbersWithDocRefferencesList { get; }
		string LastDialedNumber { get; }
	}
}
