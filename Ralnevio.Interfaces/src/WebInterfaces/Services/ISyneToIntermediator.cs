/*
 * Declares a string-based contract keyed by siteId for QR codes, linking by QR, updating entities
 * and listing active MAC addresses.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Services
{
    public interface ISyneToIntermediator
    {
        string GetQrCodeForEntity(string siteId, string entityType, string entityUuid);
        string ReceiveIEntityToMacLinkByQr(string siteId, string qrGuid);
        /// <summary>
        /// Its parameters match those of IMobileWebResource.UpdateEntity.
        /// </summary>
        bool UpdateEntityAtHost(string siteId, string entityUuid, string updateType, int pastDays, int futureDays);

        string ListActiveMacAddresses(string siteId);

    }
}
