/*
 * Declares the garage-side server contract. Every method takes and returns plain strings, so
 * payload formats are left to the implementation, and most calls are keyed by a device id.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Services
{
    public interface IGarageWebResource
    {
        /// <summary>
        /// GetUpdatedEntities and WaitForUpdatingEntities take the same pair of device id and long
        /// version.
        /// </summary>
        string GetUpdatedEntities(string deviceId, long version);
        string UpdateEntities(string deviceId, string zippedConfigurationInfo);

        /// <summary>
        /// ValidateDeviceId, ValidatePhone and ValidatePin each add one argument to the previous
        /// call's list, so a pin check needs the phone number as well.
        /// </summary>
        string ValidateDeviceId(string deviceId);
        string ValidatePhone(string deviceId, string phoneNumber);
        string ValidatePin(string deviceId, string phoneNumber, string pin);
        string GetAllVendors();
        string GetAllModels(string vendorName);
        string WaitForUpdatingEntities(string deviceId, long version);
        string StartCollectData(string deviceId);
        string StartCollectDataForAll(string phoneNumber);

        /// <summary>
        /// The Guids and the time arrive as strings, so parsing them is left to the implementation.
        /// </summary>
        string SignUpToService(string deviceId, string vehicleGuid, string tricepsStationGuid, string tricepsOwnerGuid, string reason, string time);
        string ReportAboutNotRespondingTricepsOwner(string deviceId, string tricepsOwnerName);
        string UpdatePushNotificationToken(string deviceId, string token, string appName);
    }
}
