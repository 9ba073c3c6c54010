/*
 * Declares the site and device server contract: QR generation and authorisation, device lookup,
 * queuing mobile requests, fetching and reporting SQL and ExSys work, reading action responses,
 * listing device addresses and updating an entity. All methods but UpdateEntity return a string.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Services
{
    public interface IMobileWebResource
    {
        string GenerateQr(string siteId, string entityType, string entityUuid);
        string Auth(string qrGuid, string deviceId, string deviceName);

        string GetDeviceId(string siteId, string qrGuid);

        string EnqueueMobileRequest(string deviceId, string actionType, string parameter);
         
        /// <summary>
        /// The three trailing strings default to empty, so callers may pass only siteId.
        /// </summary>
        string GetSql(string siteId, string appVersion = "", string computerName = "", string processorID = "");
        string GetExSysCommand(string siteId, string appVersion = "", string computerName = "", string processorID = "");

        string ReportExSysResult(string actionGuid, string jsonResult);
        string ReportSqlResult(string siteId, string jsonMobileActionInfo);

        string GetActionResponseToMobile(string deviceId, string actionGuid);

        string ListLinkedToSiteDevicesAddresses(string siteId);

        /// <summary>
        /// pastDays and futureDays pass through as ints, and this contract sets no range for them.
        /// </summary>
        bool UpdateEntity(string siteId, string entityUuid, string updateType, int pastDays, int futureDays);
    }
     
}
