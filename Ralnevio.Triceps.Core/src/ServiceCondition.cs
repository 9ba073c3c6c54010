/*
 * Describes one applicability condition of a service. It links a Service, an optional Filter and
 * an optional Qualification, and carries estimates for that condition: total duration, external
 * and internal cost, labor time and labor cost. It also holds the cost and salary calculation
 * modes and the warranty limits. Each link follows the cached-object-plus-EntityID pattern with
 * lazy loading through EntityDomain.GetEntity, and every setter raises OnPropertyChanged only on a
 * real change. Three setters round to two decimal places before comparing. CreateCopy builds a new
 * condition in the same domain and fills it through FillCopy.
 */
using System;
using System.Linq;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// СТО
    /// </summary>
    [EntitySkipRefresh]
    [EntityCollection(typeof(ServiceConditionCollection))]
    [EntityDefaultProperty("Filter")]
    [EntityDescription("СТО")]
    [EntityNonParameter]
    public class ServiceCondition : EntitySecureBase
    {
        #region Construction

        public ServiceCondition(IEntityDomain entityDomain) : base(entityDomain)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cached service. _serviceID may already be set while this is still null, and the getter
        /// loads the service on first read.
        /// </summary>
        private Service _service;
        private EntityID _serviceID = EntityID.Null;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [MapIgnore]
        [EntityPropertyReplication(ReplicationDirection.None)]
        [EntityDispositionNull(false)]
        public Service Service
        {
            get
            {
                if (_service == null && !_serviceID.IsNull) _service = (Service)EntityDomain.GetEntity(typeof(Service), _serviceID);
                return _service;
            }
            set
            {
                if (_service == value) return;
                // Outside a clone, assigning an object with a matching non-null ID while nothing
                // is cached does nothing: the object is not cached and no event fires. A clone
                // always takes the new reference.
                if (!IsClone && (_service == value || (_service == null && value != null && _serviceID == value.ID && !value.ID.IsNull))) return;
                _service = value;
                // Null resets the ID too, so Service and ServiceID stay consistent.
                if (_service != null) _serviceID = _service.ID; else _serviceID = EntityID.Null;
                OnPropertyChanged("Service");
            }
        }

        /// <summary>
        /// Услуга
        /// </summary>
        [EntityExclude]
        public EntityID ServiceID
        {
            get
            {
                // Syncs the ID from the cached service on each read.
                if (_service != null) _serviceID = _service.ID;
                return _serviceID;
            }
            set
            {
                if (_serviceID == value) return;

                _serviceID = value;
                // Dropping the cached object makes the next Service read load the entity for the
                // new ID. The notification uses the name Service.
                _service = null;

                OnPropertyChanged("Service");
            }
        }

        private Filter _filter;
        private EntityID _filterID = EntityID.Null;

        [EntityPropertyDefault(EntityPropertyDefaultStyle.FirstRow)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionNull(true)]
        [MapIgnore]
        public Filter Filter
        {
            get
            {
                // Filter is nullable: with a Null ID the getter returns null and performs no
                // lookup.
                if (_filter == null && !_filterID.IsNull) _filter = (Filter)EntityDomain.GetEntity(typeof(Filter), _filterID);
                return _filter;
            }
            set
            {
                if (_filter == value) return;
                // Same clone rule as Service: a matching ID with an empty cache is ignored unless
                // this instance is a clone.
                if (!IsClone && (_filter == value || (_filter == null && value != null && _filterID == value.ID && !value.ID.IsNull))) return;
                _filter = value;
                if (_filter != null) _filterID = _filter.ID; else _filterID = EntityID.Null;
                OnPropertyChanged("Filter");
            }
        }

        /// <summary>
        /// Тип фильтра
        /// </summary>
        [EntityExclude]
        public EntityID FilterID
        {
            get
            {
                if (_filter != null) _filterID = _filter.ID;
                return _filterID;
            }
            set
            {
                if (_filterID == value) return;

                _filterID = value;
                // Clearing the cache makes the next Filter read reload it for the new ID.
                _filter = null;
                OnPropertyChanged("Filter");
            }
        }

        /// <summary>
        /// Marked obsolete. The setter only notifies, and FillCopy still copies the value.
        /// </summary>
        private bool _recalculateEstimation = false;
        /// <summary>
        /// Пересчитать макс. продолжительность и стоимость
        /// (Нужна проверка соотвествия СТО записям спецификации)
        /// </summary>
        [Obsolete]
        [EntityDispositionDefault("1")]
        [EntityDispositionType("tinyint")]
        [EntityDispositionIndex()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public bool RecalculateEstimation
        {
            get { return _recalculateEstimation; }
            set
            {
                if (_recalculateEstimation == value) return;
                _recalculateEstimation = value;
                OnPropertyChanged("RecalculateEstimation");
            }
        }

        /// <summary>
        /// Whole-number total duration. There is no range check, so negative values are kept.
        /// </summary>
        int _estimationTotal = 0;
        /// <summary>
        /// Общая продолжительность работ (для данного условия применения)
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public int EstimationTotal
        {
            get { return _estimationTotal; }
            set
            {
                if (_estimationTotal == value) return;
                _estimationTotal = value;
                OnPropertyChanged("EstimationTotal");
            }
        }

        double _estimationCostTotal = 0;
        /// <summary>
        /// Общая стоимость работ (для данного условия применения)
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public double EstimationCostTotal
        {
            get { return _estimationCostTotal; }
            set
            {
                // Rounds to two places before comparing, then stores the rounded value. So 10.004
                // after a stored 10.00 does nothing. Math.Round(double, int) rounds halves to
                // even, so 0.125 becomes 0.12.
                if (_estimationCostTotal == System.Math.Round(value, 2)) return;
                _estimationCostTotal = System.Math.Round(value, 2);
                OnPropertyChanged("EstimationCostTotal");
            }
        }

        double _internalEstimationCostTotal = 0;
        /// <summary>
        /// Общая внутренняя стоимость работ (для данного условия применения)
        /// </summary>
        [EntityDispositionType("decimal(24,2)")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public double InternalEstimationCostTotal
        {
            get { return _internalEstimationCostTotal; }
            set
            {
                // Stored unrounded, unlike EstimationCostTotal; the declared column type is
                // decimal(24,2).
                if (_internalEstimationCostTotal == value) return;
                _internalEstimationCostTotal = value;
                OnPropertyChanged("InternalEstimationCostTotal");
            }
        }

        private double _laborTime = 0;
        /// <summary>
        /// Трудоемкость согласно НЕ
        /// </summary>
        [EntityPropertyDefault(EntityPropertyDefaultStyle.FirstRow)]
        [EntityDispositionType("decimal(24,5)")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public double LaborTime
        {
            get { return _laborTime; }
            set
            {
                // Also rounded to two places before the comparison. So 1.234 is stored as 1.23,
                // and a later 1.231 fires no event.
                if (_laborTime == System.Math.Round(value, 2)) return;
                _laborTime = System.Math.Round(value, 2);
                OnPropertyChanged("LaborTime");
            }
        }

        double _laborCost = 0;
        /// <summary>
        /// Стоимость согласно НЕ
        /// </summary>
        [EntityPropertyDefault(EntityPropertyDefaultStyle.FirstRow)]
        [EntityDispositionType("decimal(24,2)")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public double LaborCost
        {
            get { return _laborCost; }
            set
            {
                // Same two-place rounding as LaborTime and EstimationCostTotal.
                if (_laborCost == System.Math.Round(value, 2)) return;
                _laborCost = System.Math.Round(value, 2);
                OnPropertyChanged("LaborCost");
            }
        }

        /// <summary>
        /// выбор способа расчета стоимости работ по текущему условия
        /// </summary>
        /// <remarks>
        /// Исторически, определены два основных способа расчета суммы работ - по фиксированным ставкам и
        /// по нормативным ставкам.
        /// </remarks>
        ServiceCostCalculationWay _useRatesPerHour = ServiceCostCalculationWay.NotDefined;
        /// <summary>
        /// The enum defaults to NotDefined, which is also the value mapped to null.
        /// </summary>
        [MapNullValue(ServiceCostCalculationWay.NotDefined)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionDefault("0")]
        [EntityDispositionIndex()]
        [EntityDispositionType("tinyint")]
        public ServiceCostCalculationWay UseRatesPerHour
        {
            get { return _useRatesPerHour; }
            set
            {
                if (_useRatesPerHour == value) return;
                _useRatesPerHour = value;
                OnPropertyChanged("UseRatesPerHour");
            }
        }

        /// <summary>
        /// Internal-cost calculation mode. NotDefined is both the initial value and the mapped
        /// null.
        /// </summary>
        ServiceInternalCostCalculationWay _salaryType = ServiceInternalCostCalculationWay.NotDefined;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [MapNullValue(ServiceInternalCostCalculationWay.NotDefined)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.FirstRow)]
        public ServiceInternalCostCalculationWay SalaryType
        {
            get { return _salaryType; }
            set
            {
                if (_salaryType == value) return;
                _salaryType = value;
                OnPropertyChanged("SalaryType");
            }
        }

        Qualification _qualification;
        EntityID _qualificationID = EntityID.Null;

        [EntityDispositionNull(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [MapIgnore]
        public Qualification Qualification
        {
            get
            {
                // Qualification is nullable and is loaded lazily, only when its ID is set.
                if (_qualification == null && !_qualificationID.IsNull) _qualification = (Qualification)EntityDomain.GetEntity(typeof(Qualification), _qualificationID);
                return _qualification;
            }
            set
            {
                if (_qualification == value) return;
                if (!IsClone && (_qualification == value || (_qualification == null && value != null && _qualificationID == value.ID && !value.ID.IsNull))) return;
                _qualification = value;
                if (_qualification != null) _qualificationID = _qualification.ID; else _qualificationID = EntityID.Null;
                OnPropertyChanged("Qualification");
            }
        }

        /// <summary>
        /// Классификация работ
        /// </summary>
        [EntityExclude]
        public EntityID QualificationID
        {
            get
            {
                if (_qualification != null) _qualificationID = _qualification.ID;
                return _qualificationID;
            }
            set
            {
                if (_qualificationID == value) return;

                _qualificationID = value;
                // Clears the cache so the next Qualification read loads the entity for the new ID.
                _qualification = null;
                OnPropertyChanged("Qualification");
            }
        }

        /// <summary>
        /// Warranty period in days. It is 0 by default and any int is accepted.
        /// </summary>
        int _warrantyDays = 0;
        /// <summary>
        /// Гарантийная продолжительность работ
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionType("int")]
        public int WarrantyDays
        {
            get { return _warrantyDays; }
            set
            {
                if (_warrantyDays == value) return;
                _warrantyDays = value;
                OnPropertyChanged("WarrantyDays");
            }
        }

        /// <summary>
        /// It is 0 by default, with no range check.
        /// </summary>
        int _warrantyHaulDistance = 0;
        /// <summary>
        /// Гарантийное расстояние приближения ТС к СТО
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionType("int")]
        public int WarrantyHaulDistance
        {
            get { return _warrantyHaulDistance; }
            set
            {
                if (_warrantyHaulDistance == value) return;
                _warrantyHaulDistance = value;
                OnPropertyChanged("WarrantyHaulDistance");
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Only forwards to base.EndInit.
        /// </summary>
        protected override void EndInit()
        {
            base.EndInit();
        }

        /// <summary>
        /// Runs base.FillCopy, then copies seven properties onto serviceConditionCopy: the three
        /// links by reference through their setters, plus RecalculateEstimation, EstimationTotal,
        /// EstimationCostTotal and InternalEstimationCostTotal. Reading this.Service, this.Filter
        /// and this.Qualification first loads those entities if only their IDs are held, so the
        /// copy receives objects. A null Filter or Qualification stays null in the copy.
        /// </summary>
        public void FillCopy(ServiceCondition serviceConditionCopy)
        {
            base.FillCopy(serviceConditionCopy);
            serviceConditionCopy.Service = this.Service;
            serviceConditionCopy.Filter = this.Filter;
            serviceConditionCopy.RecalculateEstimation = this.RecalculateEstimation;
            serviceConditionCopy.EstimationTotal = this.EstimationTotal;
            // The value is already rounded, so rounding again in the copy's setter leaves it
            // unchanged.
            serviceConditionCopy.EstimationCostTotal = this.EstimationCostTotal;
            serviceConditionCopy.InternalEstimationCostTotal = this.InternalEstimationCostTotal;
            serviceConditionCopy.Qualification = this.Qualification;
        }
        /// <summary>
        /// The new instance shares this condition's EntityDomain, so lazy loads on the copy use the
        /// same domain. It is filled before it is returned.
        /// </summary>
        public ServiceCondition CreateCopy()
        {
            ServiceCondition serviceConditionCopy = new ServiceCondition(EntityDomain);
            FillCopy(serviceConditionCopy);
            return serviceConditionCopy;
        }
        #endregion
    }
}
