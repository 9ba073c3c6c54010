/*
 * Sets an integer haul distance for one assignment at a site.
 */
using System;

namespace Ralnevio.Interfaces.WebInterfaces.Models.TriMobile
{
	public interface ISetHaulDistanceInfo
	{
		Guid SiteId { get; set; }

		Guid AssignmentId { get; set; }

		int HaulDistance { get; set; }
	}
}
