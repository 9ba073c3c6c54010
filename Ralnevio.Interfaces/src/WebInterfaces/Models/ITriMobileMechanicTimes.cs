/*
 * Figures for one month, keyed by a DateTime: an assignment count plus labor, processing and
 * waiting times as doubles.
 */
using System;

namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public interface ITriMobileMechanicTimes
	{
		DateTime Month { get; set; }

		int AssignmentCount { get; set; }

		double LaborTime { get; set; }

		double ProcessingTime { get; set; }

		double PartsWaitingTime { get; set; }

		double CustomerWaitingTime { get; set; }
	}
}
