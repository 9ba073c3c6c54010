/*
 * A mechanic with name, address, Guid and an array of monthly time figures.
 */
using System;

namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public interface ITriMobileMechanicInfo
	{
		string Name { get; set; }

		string Address { get; set; }

		Guid Guid { get; set; }

		ITriMobileMechanicTimes[] MechanicTimes { get; set; }
	}
}
