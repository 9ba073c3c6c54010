/*
 * Client account and subscription status, with credentials, token and an error message. The Qwep
 * limits, price and dates are nullable, so each may be absent and needs a HasValue check before
 * use.
 */
using System;

namespace Ralnevio.Interfaces.WebInterfaces
{
	public interface IQwepClientStatus
	{
		string AuthorizationCode { get; set; }

		int BusinessAccountId { get; set; }

		string ClientName { get; set; }

		string Login { get; set; }

		string Password { get; set; }

		string ErrorMessage { get; set; }

		string QwepApplicationName { get; set; }

		int? QwepApplicationNum { get; set; }

		string QwepClientInfo { get; set; }

		string QwepClientName { get; set; }

		int? QwepMonthlyRequestLimit { get; set; }

		string QwepPackageDescription { get; set; }

		string QwepPackageName { get; set; }

		DateTime? QwepPaidTill { get; set; }

		DateTime? QwepPeriodEnd { get; set; }

		double? QwepPrice { get; set; }

		int? QwepRequestLimit { get; set; }

		int? QwepReserveLimit { get; set; }

		string Token { get; set; }

		double RequestTime { get; set; }
	}
}
