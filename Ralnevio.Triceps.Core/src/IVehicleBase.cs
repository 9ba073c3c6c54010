/*
 * Declares the vehicle fields shared by vehicle entities, with attributes controlling visibility,
 * required defaults, mapping and replication. Most fields are settable and visible everywhere. The
 * two name properties are read-only and unmapped, and each date is hidden beside a visible string
 * property.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    using Ralnevio.Jacar.Data.Mapping;

    public interface IVehicleBase
    { 
        /// <summary>
        /// The disposition default "0" corresponds to VehicleType.NotDefined, its first implicit
        /// member.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionDefault("0")]
        VehicleType VehicleType { get; set; }

        /// <summary>
        /// Vendor is marked required, yet MapIgnore excludes it from mapping.
        /// </summary>
        [MapIgnore]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Required)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        VehicleVendor Vendor { get; set; }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Required)]
        String Model { get; set; }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Required)]
        VehicleModel VehicleModel { get; set; }

        [EntityPropertyDefault(EntityPropertyDefaultStyle.Required)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        String Complectation { get; set; }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Required)]
        String Transmission { get; set; }

        /// <summary>
        /// FullName is get-only and excluded from mapping, replication and disposition, so
        /// implementers compute it rather than persist it.
        /// </summary>
        [EntityPropertyReplication(ReplicationDirection.None)]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionSkip]
        String FullName { get; }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        String FrameModel { get; set; }

        [EntityPropertyDefault(EntityPropertyDefaultStyle.Required)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        String FrameNumber { get; set; }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Required)]
        String EngineNumber { get; set; }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        String FrameColor { get; set; }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Required)]
        String Color { get; set; }

        /// <summary>
        /// ShortName carries the same exclusions as FullName: get-only, unmapped, not replicated,
        /// and skipped by disposition.
        /// </summary>
        [EntityDispositionSkip]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [MapIgnore]
        [EntityPropertyReplication(ReplicationDirection.None)]
        String ShortName { get; }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        String Options { get; set; }

        /// <summary>
        /// IssueDate is hidden from all views. Its mapping attribute ties null to the date
        /// 01/01/1900.
        /// </summary>
        [MapNullValue("01/01/1900", typeof(DateTime))]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Required)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        DateTime IssueDate { get; set; }

        /// <summary>
        /// IssueDateString is visible to users while IssueDate stays hidden.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        String IssueDateString { get; set; }


        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Required)]
        String HaulDistance { get; set; }

        /// <summary>
        /// AcquisitionDate has the same hidden, required, 01/01/1900 null mapping as IssueDate.
        /// </summary>
        [MapNullValue("01/01/1900", typeof(DateTime))]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Required)]
        DateTime AcquisitionDate { get; set; }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        String AcquisitionDateString { get; set; }
    }
}
