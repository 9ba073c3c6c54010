/*
 * A supplier branch as a title and a Guid identifier.
 */
using System;

namespace Ralnevio.Interfaces.WebInterfaces
{
	public interface IQwepSupplierBranch
	{
		string Title { get; set; }

		Guid Uuid { get; set; }
	}
}
