/*
 * One hardware command sent to a site and machine, with its Guid, device type, arguments, creation
 * time and the service response.
 */
using System;

namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public interface IHwCommandInfo
	{
		string SiteId { get; set; }

		string MachineName { get; set; }

		Guid CommandGuid { get; set; }

		DeviceTypes DeviceType { get; set; }

		string CommandName { get; set; }

		string CommandArgs { get; set; }

		DateTime CreatedTime { get; set; }

		bool IsSpecialCommand { get; set; }

		string ServiceResponse { get; set; }
	}
}
