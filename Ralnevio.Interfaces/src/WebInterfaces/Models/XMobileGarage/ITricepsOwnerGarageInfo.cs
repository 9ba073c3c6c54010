/*
 * Declares the contract for an owner record, which holds lists of its station and mechanic records
 * and two flags named for examiner and mechanic photos.
 */
using System.Collections.Generic;

namespace Ralnevio.Interfaces.WebInterfaces.Models.XMobileGarage
{
    public interface ITricepsOwnerGarageInfo : IUuidedModel
    {
        string PhotoExternalLink { get; set; }
        string FullName { get; set; }
        string Name { get; set; }
        /// <summary>
        /// These lists use the same record types that a document links to one at a time.
        /// </summary>
        List<IStationGarageInfo> Stations { get; set; }
        List<IMechanicGarageInfo> Mechanics { get; set; }
        bool IsAllowedExaminerPhoto { get; set; }
        bool IsAllowedMechanicPhoto { get; set; }
    }
}
