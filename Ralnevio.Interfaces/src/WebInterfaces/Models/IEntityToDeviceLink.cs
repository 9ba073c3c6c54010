/*
 * Links an entity, given by type and Uuid string, to a device, with past and future day counts.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public interface IEntityToDeviceLink
	{
		string EntityType { get; set; }

		string EntityUuid { get; set; }

		string DeviceId { get; set; }

		string DeviceName { get; set; }

		int PastDays { get; set; }

		int FutureDays { get; set; }
	}
}
