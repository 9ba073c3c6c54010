/*
 * Holds the links of an operation to an AbstractOperation and a Filter, plus a labor estimate and
 * a cost estimate. Each link is kept twice, as a cached object and as an EntityID. The object
 * getters load the entity from EntityDomain by ID when nothing is cached. The ID setters drop the
 * cached object, so the next object read reloads it. The object setters keep the ID in step with
 * the object. Every change raises PropertyChanged under the object property's name, even when the
 * change is made through the ID property.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;
using Ralnevio.Jacar.Data.Mapping;
using System.ComponentModel;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Условия эксплуатации <see cref="AbstractOperation"/> перед проведением
    /// технического обслуживания или ремонта.
    /// Присваивается <see cref="AbstractOperation"/>.
    /// </summary>
    [EntityNonParameter]
    [EntityCollection(typeof(AbstractOperationConditionCollection))]
    [Obsolete]
    [EntityDefaultProperty(nameof(Filter))]
    [EntityDescription("СТО")]
    [EntitySkipRefresh]
    public class AbstractOperationCondition : EntitySecureBase
    {
        #region конструкторы и финализаторы

        public AbstractOperationCondition(IEntityDomain entityDomain) :
            base(entityDomain)
        {
        }

        #endregion

        #region открытые свойства

        /// <summary>
        /// Абстрактная операция ТО и Ремонта.
        /// </summary>
        /// <returns>объект</returns>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal)]
        [EntityDispositionNull(false)]
        [EntityPropertyReplication(ReplicationDirection.None)]
        [MapIgnore]
        public AbstractOperation AbstractOperation
        {
            get
            {
                // A lookup runs only when nothing is cached and the ID is not null. A null ID
                // returns null with no query, and a loaded entity is cached so later reads skip
                // the domain.
                if (_abstractOperation == null && !_abstractOperationID.IsNull)
                    _abstractOperation = (AbstractOperation)EntityDomain.GetEntity(typeof(AbstractOperation), _abstractOperationID);

                return _abstractOperation;
            }
            set
            {
                if (_abstractOperation == value) return;

                // If this is not a clone and the cache is empty, an object whose non-null ID
                // equals the stored ID is ignored, with no caching and no event. For example,
                // after AbstractOperationID is set to 5, assigning an entity with ID 5 returns
                // here, and the getter later fetches its own instance. Clones skip this check.
                if (!IsClone && (_abstractOperation == value ||
                    (_abstractOperation == null && value != null &&
                     _abstractOperationID == value.ID && !value.ID.IsNull))) return;

                _abstractOperation = value;

                // Assigning null resets the ID to EntityID.Null, so the getter will not reload the
                // old entity.
                if (_abstractOperation != null)
                    _abstractOperationID = _abstractOperation.ID;
                else
                    _abstractOperationID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(AbstractOperation)));
            }
        }

        /// <summary>
        /// Идентификатор свойства <see cref="AbstractOperation"/>.
        /// </summary>
        /// <returns>объект</returns>
        [EntityExclude]
        public EntityID AbstractOperationID
        {
            get
            {
                // The cached object's ID takes precedence over the stored field and is copied back
                // into it.
                if (_abstractOperation != null)
                    _abstractOperationID = _abstractOperation.ID;
                return _abstractOperationID;
            }
            set
            {
                if (_abstractOperationID == value) return;

                _abstractOperationID = value;
                // Clearing the cache forces the next AbstractOperation read to fetch the entity
                // for the new ID. Without it, the getter would keep returning the old object.
                _abstractOperation = null;

                // The event carries the object property's name, so listeners bound to
                // AbstractOperation also see changes made by ID.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(AbstractOperation)));
            }
        }

        /// <summary>
        /// Фильтр условий, проверяемый перед проведением ТО или ремонта.
        /// </summary>
        [EntityPropertyDefault(EntityPropertyDefaultStyle.ClearStringNull)]
        [EntityDispositionNull(true)]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal)]
        public Filter Filter
        {
            get
            {
                // Same lazy load as AbstractOperation: it runs only when the cache is empty and
                // the ID is set.
                if (_filter == null && !_filterID.IsNull)
                    _filter = (Filter)EntityDomain.GetEntity(typeof(Filter), _filterID);

                return _filter;
            }
            set
            {
                if (_filter == value) return;

                // When not a clone, an object matching the stored non-null ID while the cache is
                // empty is ignored, as for AbstractOperation.
                if (!IsClone && (_filter == value ||
                    (_filter == null && value != null &&
                     _filterID == value.ID && !value.ID.IsNull))) return;

                _filter = value;

                if (_filter != null)
                    _filterID = _filter.ID;
                else
                    _filterID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Filter)));
            }
        }

        /// <summary>
        /// Идентификатор свойства <see cref="Filter"/>.
        /// </summary>
        /// <returns>объект</returns>
        [EntityExclude]
        public EntityID FilterID
        {
            get
            {
                if (_filter != null)
                    _filterID = _filter.ID;
                return _filterID;
            }
            set
            {
                if (_filterID == value) return;

                _filterID = value;
                // Dropping the cached filter makes the Filter getter resolve the new ID on its
                // next read.
                _filter = null;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Filter)));
            }
        }

        /// <summary>
        /// Трудоёмкость, н/ч.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal)]
        public int EstimationTotal
        {
            get => _estimationTotal;
            set
            {
                if (_estimationTotal == value) return;
                _estimationTotal = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(EstimationTotal)));
            }
        }

        /// <summary>
        /// Суммарная стоимость операции, руб.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal)]
        public double EstimationCostTotal
        {
            get => _estimationCostTotal;
            set
            {
                // The value is rounded to two decimals before comparing and storing. Setting
                // 10.004 when 10.0 is stored therefore changes nothing and raises no event.
                if (_estimationCostTotal == Math.Round(value, 2)) return;
                _estimationCostTotal = Math.Round(value, 2);
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(EstimationCostTotal)));
            }
        }

        #endregion

        #region защищённые методы

        /// <summary>
        /// Only the base end-of-initialization logic runs here.
        /// </summary>
        protected override void EndInit()
        {
            base.EndInit();
        }

        #endregion

        #region закрытые поля

        private AbstractOperation _abstractOperation;
        private Filter _filter;
        private int _estimationTotal;
        private double _estimationCostTotal;

        #region идентификаторы свойств

        /// <summary>
        /// Both IDs start as EntityID.Null, so the object getters return null without querying the
        /// domain until an ID or an object is assigned.
        /// </summary>
        private EntityID _abstractOperationID = EntityID.Null;
        private EntityID _filterID = EntityID.Null;

        #endregion

        #endregion
    }
}
