/*
 * Contract for reporting an exception, marked critical or not, with a hint text.
 */
using System;

namespace Ralnevio.Triceps.Core.Common.Operations
{
	public interface IAppError
	{
		void ShowExceptionReport(Exception exception, bool critical, string hint);
	}
}
