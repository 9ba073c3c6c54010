/*
 * Driver categories used by IDriverInfo and IPinInfo; Unknown is zero.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public enum DriverClasses
	{
		Unknown,

		Kkm,

		Acquiring,

		Tsd
	}
}
