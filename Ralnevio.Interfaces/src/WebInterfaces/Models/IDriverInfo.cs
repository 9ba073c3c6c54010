/*
 * Description of one driver and its device. DeviceClass and DriverClassName are read-only, and
 * IsConnected is a nullable bool, which gives it a third state besides true and false.
 */
using System;

namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public interface IDriverInfo
	{
		DriverClasses DeviceClass { get; }

		DeviceTypes DeviceType { get; set; }

		Guid DeviceGuid { get; set; }

		string DriverClassName { get; }

		string DriverName { get; set; }

		string DeviceName { get; set; }

		bool IsInstalled { get; set; }

		bool? IsConnected { get; set; }

		string UserDeviceName { get; set; }

		string Version { get; set; }

		string ConnectionParams { get; set; }
	}
}
