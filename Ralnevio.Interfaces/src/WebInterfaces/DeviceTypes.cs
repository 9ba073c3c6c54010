/*
 * Device kinds; Undefined is 0 and the rest count up from 1.
 */
namespace Ralnevio.Interfaces.WebInterfaces
{
	public enum DeviceTypes
	{
		Undefined = 0,

		kkmAtol8,

		kkmAtol10,

        kkmShtrihM,

        kkmKasbi,

		tsd,

		aquIngenico,

		kkmAtol10WebServer
	}
}
