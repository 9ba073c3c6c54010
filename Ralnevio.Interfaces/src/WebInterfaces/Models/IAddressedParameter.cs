/*
 * A parameter string addressed to a list of site Guids.
 */
using System;
using System.Collections.Generic;

namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public interface IAddressedParameter
	{
		string Parameter { get; set; }

		List<Guid> Sites { get; set; }
	}
}
