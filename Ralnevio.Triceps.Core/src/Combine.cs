/*
 * Defines a persisted workflow entity that groups items under a warehouse, a type, an optional
 * agent, and two dates. The agent and the warehouse are each held as an object/ID pair that is
 * loaded from EntityDomain on first read, and setting one side updates the other. Items are loaded
 * lazily through EntityDomain.ListCombineItems. Reload refreshes the loaded items and then
 * discards them so the next read fetches them again. FillCopy and CreateCopy produce a new entity
 * that carries over the base data plus the warehouse and type.
 */
#region Using

using System;
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;
using System.Runtime.Serialization;

#endregion

namespace Ralnevio.Triceps.Core.Entities
{
    [DataContract]
    [EntityCollection(typeof(CombineCollection))]
    [EntityDispositionSoftDelete]
    [EntityJournal]
    [EntityReplication(24)]
    public class Combine : EntityWorkflowBase
    {
        #region Конструктор

        /// <summary>
        /// The domain given here is used later to resolve Fitter, Warehouse and Items on demand.
        /// </summary>
        public Combine(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

        #endregion

        #region Поля

        private CombineItemCollection _combineItems;

        #endregion

        #region Свойства

        #region Fitter (Агнет - по каому каналу производится продажа)

        /// <summary>
        /// Object/ID pair for the agent. EntityID.Null in the ID field means no agent is set.
        /// </summary>
        private Agent _fitter;
        private EntityID _fitterID = EntityID.Null;

        [MapIgnore]
        [EntityDispositionNull(true)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.New)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ListValue | EntityPropertyVisibilityStyle.InputForm | EntityPropertyVisibilityStyle.EditForm)]
        public Agent Fitter
        {
            get
            {
                // Loaded through EntityDomain.GetAgent rather than the generic GetEntity used for
                // Warehouse.
                if (_fitter == null && !_fitterID.IsNull)
                    _fitter = EntityDomain.GetAgent(_fitterID);

                return _fitter;
            }
            set
            {
                // Treated as no change when the reference is the same, or when no object is cached
                // yet and the value's non-null ID equals the stored ID. This check has no IsClone
                // exception, so it applies to clones too.
                if (_fitter == value || (_fitter == null && value != null && _fitterID == value.ID && !value.ID.IsNull))
                    return;

                _fitter = value;

                if (_fitter != null)
                    _fitterID = _fitter.ID;
                else
                    _fitterID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("Fitter"));
            }
        }

        [EntityExclude]
        public EntityID FitterID
        {
            get
            {
                if (_fitter != null)
                    _fitterID = _fitter.ID;

                return _fitterID;
            }
            set
            {
                if (_fitterID == value)
                    return;

                // Changing the ID discards the cached agent; the next Fitter read loads the agent
                // for the new ID. The event is raised as "Fitter".
                _fitterID = value;
                _fitter = null;

                OnPropertyChanged(new PropertyChangedEventArgs("Fitter"));
            }
        }
        #endregion

        #region CombineType

        /// <summary>
        /// New entities start with the Combine member of CombineType.
        /// </summary>
        private CombineType _combineType = Entities.CombineType.Combine;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ListValue | EntityPropertyVisibilityStyle.InputForm | EntityPropertyVisibilityStyle.EditForm)]
        [EntityDispositionNull(false)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.New)]
        public CombineType CombineType
        {
            get { return _combineType; }
            set
            {
                if (_combineType == value)
                    return;

                _combineType = value;

                OnPropertyChanged(new PropertyChangedEventArgs("CombineType"));
            }
        }

        #endregion

        #region Warehouse (Место комплектации)

        private Warehouse _warehouse;
        private EntityID _warehouseID = EntityID.Null;

        [EntityDispositionNull(false)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.New)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ListValue | EntityPropertyVisibilityStyle.InputForm | EntityPropertyVisibilityStyle.EditForm)]
        [MapIgnore]
        public Warehouse Warehouse
        {
            get
            {
                if (_warehouse == null && !_warehouseID.IsNull)
                    _warehouse = (Warehouse)EntityDomain.GetEntity(typeof(Warehouse), _warehouseID);

                return _warehouse;
            }
            set
            {
                if (_warehouse == value)
                    return;

                // Outside a clone, assigning a warehouse whose ID already matches the stored ID
                // (with none cached) is ignored. A clone stores the object and raises the event.
                if (!IsClone && (_warehouse == value || (_warehouse == null && value != null && _warehouseID == value.ID && !value.ID.IsNull)))
                    return;

                _warehouse = value;

                if (_warehouse != null) _warehouseID = _warehouse.ID;
                else _warehouseID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
            }
        }

        [EntityExclude]
        public EntityID WarehouseID
        {
            get
            {
                if (_warehouse != null) _warehouseID = _warehouse.ID;

                return _warehouseID;
            }
            set
            {
                if (_warehouseID == value)
                    return;

                // Clearing the cached warehouse makes the getter fetch the entity for the new ID
                // on its next read.
                _warehouseID = value;
                _warehouse = null;

                OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
            }
        }

        #endregion

        #region ExecutionDate (Фактическая дата исполнения)

        /// <summary>
        /// Starts at 1900-01-01, the same date given to MapNullValue, so an unset date corresponds
        /// to that mapped null value.
        /// </summary>
        private DateTime _executionDate = new DateTime(1900, 1, 1);

        [ReadOnly(true)]
        [MapNullValue("01/01/1900", typeof(DateTime))]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.New)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ListValue | EntityPropertyVisibilityStyle.InputForm | EntityPropertyVisibilityStyle.EditForm)]
        public DateTime ExecutionDate
        {
            get { return _executionDate; }
            set
            {
                if (_executionDate == value)
                    return;

                _executionDate = value;

                OnPropertyChanged(new PropertyChangedEventArgs("ExecutionDate"));
            }
        }

        #endregion

        #region CombineDateTime

        /// <summary>
        /// Uses the same 1900-01-01 initial value and MapNullValue pairing as ExecutionDate.
        /// </summary>
        private DateTime _combineDateTime = new DateTime(1900, 1, 1);

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ListValue | EntityPropertyVisibilityStyle.InputForm | EntityPropertyVisibilityStyle.EditForm)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.New)]
        [MapNullValue("01/01/1900", typeof(DateTime))]
        public DateTime CombineDateTime
        {
            get { return _combineDateTime; }
            set
            {
                if (_combineDateTime == value)
                    return;

                _combineDateTime = value;

                OnPropertyChanged(new PropertyChangedEventArgs("CombineDateTime"));
            }
        }

        #endregion

        #region Items (Элементы комплектации)

        [MapCollection]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [EntityDispositionSkip]
        public CombineItemCollection Items
        {
            get
            {
                if(_combineItems == null)
                {
                    // An entity with a null ID or a clone gets an empty collection without
                    // querying the domain.
                    if (ID.IsNull || IsClone) _combineItems = new CombineItemCollection();
                    else
                    {
                        _combineItems = EntityDomain.ListCombineItems(this);
                    }

                    // Tracking and the "Combine" relation are set on both the queried and the
                    // empty collection before it is cached.
                    _combineItems.TrackingAll = true;
                    _combineItems.SetRelation(typeof(CombineItem), "Combine", this);
                }

                return _combineItems;
            }
        }

        #endregion
        #endregion

        #region Публичные методы

        /// <summary>
        /// Обновление скачанных данных Комплектации
        /// </summary>
        public override void Reload(bool onlyChilds)
        {
            // The base data is reloaded first. Items are touched only if the collection was
            // already loaded, so an unread collection causes no queries.
            base.Reload(onlyChilds);

            if(_combineItems != null)
            {
                foreach(CombineItem item in _combineItems)
                {
                    // Each loaded item is reloaded with onlyChilds set to true.
                    item.Reload(true);
                }

                // Dropping the cache makes the next Items read run ListCombineItems again. A
                // change notification named "Products" is then raised.
                _combineItems = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Products"));
            }
        }

        public void FillCopy(Combine combineCopy)
        {
            // Apart from what the base FillCopy copies, only Warehouse and CombineType are
            // assigned here. Fitter, the two dates and Items are not set by this method.
            base.FillCopy(combineCopy);
            combineCopy.Warehouse = Warehouse;
            combineCopy.CombineType = CombineType;
        }

        public Combine CreateCopy()
        {
            // The copy is a new entity in the same domain, filled through FillCopy and returned
            // without being saved here.
            var newCombine = new Combine(EntityDomain);
            FillCopy(newCombine);
            return newCombine;
        }

        #endregion
    }
}
