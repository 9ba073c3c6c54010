/*
 * Holds one mechanic's share in a piece of work: a link to the work item (AssignmentServiceUsage),
 * a link to the Mechanic, a non-negative Share and a Deleted flag. Each link is kept as a pair of
 * a cached object and its EntityID. The object is loaded through EntityDomain.GetEntity only when
 * first read, and only if the ID is set, while the ID accessors keep the pair in step. Every
 * setter returns early on an unchanged value, so OnPropertyChanged fires only on real changes.
 */
using System.Linq;
using System.Runtime.Serialization;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Доля исполнителя при выполнении работы,
    /// согласно документа-основания
    /// </summary>
    [EntityNonParameter]
    [EntityReplication(400)]
    [EntityDispositionSoftDelete()]
    [EntityDescription("СТО")]
    [EntitySkipRefresh]
    [DataContract]
    [EntityCollection(typeof(AssignmentMechanicUsageCollection))]
    public class AssignmentMechanicUsage : EntitySecureBase
    {
        #region Construction

        public AssignmentMechanicUsage(IEntityDomain entityDomain) : base(entityDomain)
        {
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// Cached work item. It stays null until loaded or assigned, even while
        /// _assignmentServiceUsageID already holds its key.
        /// </summary>
        AssignmentServiceUsage _assignmentServiceUsage;
        EntityID _assignmentServiceUsageID = EntityID.Null;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionNull(false)]
        [MapIgnore]
        public AssignmentServiceUsage AssignmentServiceUsage
        {
            get
            {
                // With an empty cache and a Null ID the getter returns null without any lookup.
                // Once loaded, the object is reused on later reads.
                if (_assignmentServiceUsage == null && !_assignmentServiceUsageID.IsNull) _assignmentServiceUsage = (AssignmentServiceUsage)EntityDomain.GetEntity(typeof(AssignmentServiceUsage), _assignmentServiceUsageID);
                return _assignmentServiceUsage;
            }
            set
            {
                if (_assignmentServiceUsage == value) return;
                // Outside a clone, assigning an object whose non-null ID equals the stored ID
                // while nothing is cached does nothing: the cache stays empty and no event fires.
                // A clone takes the object in that case.
                if (!IsClone && (_assignmentServiceUsage == value || (_assignmentServiceUsage == null && value != null && _assignmentServiceUsageID == value.ID && !value.ID.IsNull))) return;
                _assignmentServiceUsage = value;
                // Assigning null also resets the ID to EntityID.Null, so both halves of the pair
                // are cleared together.
                if (_assignmentServiceUsage != null) _assignmentServiceUsageID = _assignmentServiceUsage.ID; else _assignmentServiceUsageID = EntityID.Null;
                OnPropertyChanged("AssignmentServiceUsage");
            }
        }

        /// <summary>
        /// Идентификатор услуги ремонта/ТО
        /// </summary>
        [EntityExclude]
        public EntityID AssignmentServiceUsageID
        {
            get
            {
                // The ID is refreshed from the cached object on every read, so it follows that
                // object's ID even if the ID changes after assignment.
                if (_assignmentServiceUsage != null) _assignmentServiceUsageID = _assignmentServiceUsage.ID;
                return _assignmentServiceUsageID;
            }
            set
            {
                if (_assignmentServiceUsageID == value) return;
                _assignmentServiceUsageID = value;
                // Dropping the cached object makes the next AssignmentServiceUsage read load the
                // entity for the new ID. The event carries the object property's name, not the
                // ID's.
                _assignmentServiceUsage = null;
                OnPropertyChanged("AssignmentServiceUsage");
            }
        }

        Mechanic _mechanic;
        EntityID _mechanicID = EntityID.Null;

        /// <summary>
        /// Механик, исполняющий работы
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [MapIgnore]
        [EntityDispositionNull(true)]
        public Mechanic Mechanic
        {
            get
            {
                if (_mechanic == null && !_mechanicID.IsNull) _mechanic = (Mechanic)EntityDomain.GetEntity(typeof(Mechanic), _mechanicID);
                return _mechanic;
            }
            set
            {
                // Null is ignored here, unlike the work-item setter, so Mechanic cannot be cleared
                // through this property. Setting MechanicID to EntityID.Null does clear it.
                if (value == null) return;
                if (_mechanic == value) return;
                if (!IsClone && (_mechanic == value || (_mechanic == null && value != null && _mechanicID == value.ID && !value.ID.IsNull))) return;
                _mechanic = value;
                if (_mechanic != null) _mechanicID = _mechanic.ID; else _mechanicID = EntityID.Null;
                OnPropertyChanged("Mechanic");
            }
        }

        /// <summary>
        /// Идентификатор механика, выполнившего работы
        /// </summary>
        [EntityExclude]
        public EntityID MechanicID
        {
            get
            {
                if (_mechanic != null) _mechanicID = _mechanic.ID;
                return _mechanicID;
            }
            set
            {
                if (_mechanicID == value) return;

                _mechanicID = value;
                _mechanic = null;
                OnPropertyChanged("Mechanic");
            }
        }

        private double _share;
        /// <summary>
        /// доля в выполнении работы
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionType("decimal(24,2)")]
        public double Share
        {
            get { return _share; }
            set
            {
                // Negative shares are dropped silently: the old value stays and no event fires.
                // Zero is accepted.
                if (value < 0) return;
                if (_share == value) return;
                _share = value;
                OnPropertyChanged("Share");
            }
        }

        /// <summary>
        /// Plain change-notifying flag; nothing in this class reads it.
        /// </summary>
        bool _deleted=false;
        /// <summary>
        /// Элемент удален
        /// </summary>
        [EntityDispositionSkipStore(true)]
        [EntityDispositionSkip(typeof(AssignmentServiceUsage))]
        public bool Deleted
        {
            get
            {
                return _deleted;
            }
            set
            {
                if (_deleted == value) return;
                _deleted = value;
                OnPropertyChanged("Deleted");
            }
        }
        #endregion

    }
}
