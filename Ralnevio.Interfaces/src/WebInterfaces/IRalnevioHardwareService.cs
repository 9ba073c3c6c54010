/*
 * Two string-based hardware contracts: one gets, sends and reports commands per site and machine,
 * and the other manages drivers and installed devices by type, parameter and Guid strings.
 */
namespace Ralnevio.Interfaces.WebInterfaces
{
	public interface IHardwareWebResource
	{
		string GetCommand(string siteId, string machineName);

		string SendCommand(string commandInfo);

		string ReportCommandResult(string commandInfo);
	}

	public interface IRalnevioHardwareServiceIntermediator
	{
		string GetAvailableDrivers();

		string TestDriverConnection(string deviceType, string parameter);

		string AddDevice(string deviceType, string parameter, string deviceName, string deviceClass);

		string UpdateDevice(string deviceGuid, string deviceType, string parameter, string deviceName, string deviceClass);

		string DeleteDevice(string deviceGuid);

		string GetInstalledDevices();

		/// <summary>
		/// Binds a device Guid to a PIN, the value IPinInfo.Pin carries.
		/// </summary>
		string LinkToTriceps(string pin, string deviceGuid);
	}
}
