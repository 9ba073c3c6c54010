/*
 * Special hardware command kinds, numbered implicitly from 0 to 2.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public enum SpecialHwCommands
	{
		GetAvailableDrivers,

		TestDriverConnection,

		GetDriversPerfomance
	}
}
