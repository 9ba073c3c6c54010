/*
 * A child entity linking one ForceMajeur to one ContractType, with an optional day count. Each
 * reference is kept both as an EntityID and as a cached object. The getters resolve the object
 * from the ID through EntityDomain on demand, and the setters keep the two in step. Setting either
 * the object or its ID raises PropertyChanged under the object property's name. UseForceMajeurDays
 * and ForceMajeurDays are plain values, and both are declared with a default of "0".
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityDescription("Под заказ")]
    [EntityReplication(400)]
    [EntityCollection(typeof(ForceMajeurItemCollection))]
    [EntityDefaultProperty("ContractType")]
    [EntityNonParameter]
    [EntitySkipRefresh]
    public class ForceMajeurItem : EntitySecureBase
    {
        /// <summary>
        /// The ID and the cached object describe the same reference. While the object is null and
        /// the ID is set, the object is loaded only when it is read.
        /// </summary>
        private EntityID _contractTypeID = EntityID.Null;
        private ContractType _contractType = null;
        private EntityID _forceMajeurID = EntityID.Null;
        private ForceMajeur _forceMajeur = null;

        public ForceMajeurItem(IEntityDomain entityDomain) : base(entityDomain)
        {
        }

        [MapIgnore]
        [EntityDispositionNull(false)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Update)]
        public ContractType ContractType
        {
            get
            {
                // The lookup runs only when nothing is cached, so repeated reads reuse the first
                // loaded instance.
                if (_contractType == null && !_contractTypeID.IsNull)
                    _contractType = (ContractType)EntityDomain.GetEntity(typeof(ContractType), _contractTypeID);
                return _contractType;
            }
            set
            {
                // This also skips the assignment when nothing is cached yet and the value carries
                // the same non-null ID as the stored one. For example, with _contractTypeID equal
                // to 5 and a value whose ID is 5, nothing changes and no event fires. The getter
                // later loads the entity from EntityDomain instead of keeping the passed instance.
                if (_contractType == value || (_contractType == null && (value != null && _contractTypeID == value.ID && !value.ID.IsNull)))
                    return;
                _contractType = value;
                if (_contractType != null)
                    _contractTypeID = _contractType.ID;
                else
                    _contractTypeID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("ContractType"));
            }
        }

        [EntityExclude]
        public EntityID ContractTypeID
        {
            get
            {
                // The ID is refreshed from the cached object on every read. If an object was
                // assigned while its ID was still null and it later receives an ID, that newer ID
                // is returned here.
                if (_contractType != null) _contractTypeID = _contractType.ID;
                return _contractTypeID;
            }
            set
            {
                if (_contractTypeID == value)
                    return;
                _contractTypeID = value;
                // Dropping the cached object forces the ContractType getter to load the entity for
                // the new ID. The event is raised as "ContractType", not "ContractTypeID".
                _contractType = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ContractType"));
            }
        }

        [MapIgnore]
        [EntityDispositionNull(false)]
        [EntityPropertyReplication(ReplicationDirection.None)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Update)]
        public ForceMajeur ForceMajeur
        {
            get
            {
                if (_forceMajeur == null && !_forceMajeurID.IsNull)
                    _forceMajeur = (ForceMajeur)EntityDomain.GetEntity(typeof(ForceMajeur), _forceMajeurID);
                return _forceMajeur;
            }
            set
            {
                // This has the same shortcut as ContractType, but only for non-clones. On a clone,
                // assigning a parent with the same ID still stores the instance and raises
                // PropertyChanged.
                if (_forceMajeur == value || (!IsClone && _forceMajeur == null && (value != null && _forceMajeurID == value.ID && !value.ID.IsNull)))
                    return;
                _forceMajeur = value;
                if (_forceMajeur != null)
                    _forceMajeurID = _forceMajeur.ID;
                else
                    _forceMajeurID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("ForceMajeur"));
            }
        }

        [EntityExclude]
        public EntityID ForceMajeurID
        {
            get
            {
                if (_forceMajeur != null) _forceMajeurID = _forceMajeur.ID;
                return _forceMajeurID;
            }
            set
            {
                if (_forceMajeurID == value)
                    return;
                _forceMajeurID = value;
                // Clearing the cached parent makes the next ForceMajeur read resolve the new ID.
                // Listeners are notified under "ForceMajeur".
                _forceMajeur = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ForceMajeur"));
            }
        }

        /// <summary>
        /// This flag is a separate stored value. Nothing here ties it to ForceMajeurDays, so the
        /// day count keeps its value when the flag is false.
        /// </summary>
        private bool _useForceMajeurDays = false;

        [EntityDispositionDefault("0")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Update)]
        public bool UseForceMajeurDays
        {
            get { return _useForceMajeurDays; }
            set
            {
                if (_useForceMajeurDays == value)
                    return;
                _useForceMajeurDays = value;
                OnPropertyChanged(new PropertyChangedEventArgs("UseForceMajeurDays"));
            }

        }

        private int _forceMajeurDays;

        [EntityDispositionDefault("0")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.View | EntityPropertyVisibilityStyle.Update)]
        public int ForceMajeurDays
        {
            get { return _forceMajeurDays; }
            set
            {
                // No range check is made, so any int, including zero or a negative number, is
                // stored as given.
                if (_forceMajeurDays == value)
                    return;
                _forceMajeurDays = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ForceMajeurDays"));
            }
        }
    }
}
