/*
 * An office with name, address, Guid, a default flag and a last access time.
 */
using System;

namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public interface ITriMobileOfficeInfo
	{
		string Name { get; set; }

		string Address { get; set; }

		Guid Guid { get; set; }

		bool IsDefault { get; set; }

		DateTime LastAccess { get; set; }
	}
}
