/*
 * Declares the contract for a document record: header values such as number, type, three
 * timestamps, state and money totals, a list of item records, and links to vehicle, examiner,
 * mechanic, station and owner records. Like every model here it extends IUuidedModel, so it
 * carries a Guid, change flags and an order value.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models.XMobileGarage
{
    public interface IDocumentGarageInfo : IUuidedModel
    {
        string Number { get; set; }
        DocumentTypes DocumentType { get; set; }
        System.DateTime DateTimeOut { get; set; }
        System.DateTime DateTimeIn { get; set; }
        System.DateTime DealDate { get; set; }
        AssignmentStates State { get; set; }
        double DocumentTotal { get; set; }
        double DocumentBonuses { get; set; }
        double PaidByBonuses { get; set; }
        string Reason { get; set; }
        string Recommendations { get; set; }
        string HaulDistance { get; set; }
        System.Collections.Generic.List<IDocumentItemGarageInfo> DocumentItems { get; set; }
        /// <summary>
        /// Each linked record appears twice, as an object and as a separate Guid, and nothing in
        /// this interface ties the two together.
        /// </summary>
        IVehicleGarageInfo Vehicle { get; set; }
        System.Guid VehicleUuid { get; set; }
        /// <summary>
        /// Examiner and Mechanic share one type, whose MechanicType value is Master or Examiner.
        /// </summary>
        IMechanicGarageInfo Examiner { get; set; }
        System.Guid ExaminerUuid { get; set; }
        IMechanicGarageInfo Mechanic { get; set; }
        System.Guid MechanicUuid { get; set; }
        IStationGarageInfo Station { get; set; }
        System.Guid StationUuid { get; set; }
        ITricepsOwnerGarageInfo TricepsOwner { get; set; }
        System.Guid TricepsOwnerUuid { get; set; }
    }
}
