/*
 * Declares the contract for a worker record and the enum that tells its two kinds apart.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models.XMobileGarage
{
    public enum MechanicTypes
    {
        Master,
        Examiner
    }

    /// <summary>
    /// A document's Examiner and Mechanic links both use this type.
    /// </summary>
    public interface IMechanicGarageInfo : IUuidedModel
    {
        string FullName { get; set; }
        string Name { get; set; }
        string PhotoExternalLink { get; set; }
        MechanicTypes MechanicType { get; set; }
    }
}
