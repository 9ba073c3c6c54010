/*
 * Records one material usage line of a service operation. It holds lazily loaded references to a
 * Service, ServiceOperation, AbstractMaterial, PluralProduct and Filter, alongside names, OEM,
 * specifications, display order, a usage type, two obsolete expression fields and a Deleted flag.
 * Each reference is a pair: an object field loaded from EntityDomain by ID on first read, and an
 * ID field that its getter refreshes from the loaded object and its setter uses to drop that
 * object. Every setter returns on an unchanged value and otherwise raises PropertyChanged, using
 * the object property's name for the ID setters too.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Utils;


namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Позиция использования материала операции СТО
    /// </summary>
    [EntityCollection(typeof(ServiceOperationMaterialUsageCollection))]
    [EntityDispositionSoftDelete()]
    [EntityNonParameter()]
    [EntityDescription("СТО")]
    [EntitySkipRefresh()]
    public class ServiceOperationMaterialUsage : ProductItemQuantitiedNullable, IFQuantitiedProductItem
    {
        /// <summary>
        /// A reference field can be null while its ID field is set, which means the entity is known
        /// by ID but not loaded yet. The getters fill it on demand.
        /// </summary>
        private Service _service;
        private ServiceOperation _operation;
        private AbstractMaterial _material;
        private string _materialName;
        private MaterialUsageType _usageType;
        private PluralProduct _pluralProduct;
        private string _productName;
        private string _oem;
        private string _specifications;
        private Filter _filter;
        private int _order;
        private string _expressionDescription;
        private string _expression;
        private bool _deleted;

        /// <summary>
        /// EntityID.Null marks an empty reference. The getters make no lookup for it and return
        /// null.
        /// </summary>
        private EntityID _serviceID = EntityID.Null;
        private EntityID _operationID = EntityID.Null;
        private EntityID _materialID = EntityID.Null;
        private EntityID _pluralProductID = EntityID.Null;
        private EntityID _filterID = EntityID.Null;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="entityDomain"></param>
        public ServiceOperationMaterialUsage(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

		/// <summary>
		/// СТО
		/// </summary>
		[EntityDispositionNull(false)]
        [MapIgnore()]
		[EntityPropertyReplicationAttribute(ReplicationDirection.Master)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
        public Service Service
        {
            get
            {
                // For example, after ServiceID is set, the first Service read calls GetEntity once
                // and caches the result. Later reads return the cached object without a lookup.
                if (_service == null && !_serviceID.IsNull)
                    _service = (Service)EntityDomain.GetEntity(typeof(Service), _serviceID);
                return _service;
            }
            set
            {
                // This returns on any equal reference, including null over null. So assigning null
                // while only _serviceID is held leaves the ID in place, and the next read loads
                // that entity. Setting ServiceID to EntityID.Null clears the reference in that
                // state.
                if (_service == value)
                    return;

                // Если это не клон и объекты или их ID совпадают - выходим
                if (!IsClone && (_service == value || _service == null && value != null && _serviceID == value.ID && !value.ID.IsNull))
                    return;

                // Take the case where _service is null and _serviceID already equals the assigned
                // Service's ID. Without IsClone the check above returns, and the object is loaded
                // later by ID. On a clone the object is stored here and the event fires.
                _service = value;

                // Keeps the ID field in step with the object, so ServiceID reports the new link at
                // once.
                if (_service != null)
                    _serviceID = _service.ID;
                else
                    _serviceID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("Service"));
            }
        }

		/// <summary>
		/// ID СТО
		/// </summary>
		[EntityExclude()]
		public EntityID ServiceID
		{
			get
			{
				// The result follows the loaded object's current ID rather than the value captured
				// at assignment.
				if (_service != null)
					_serviceID = _service.ID;
				return _serviceID;
			}
			set
			{
				if (_serviceID == value)
					return;

				// Clearing the cached object makes the next Service read resolve the new ID.
				// Listeners see the change as "Service", not "ServiceID".
				_serviceID = value;
				_service = null;

				OnPropertyChanged(new PropertyChangedEventArgs("Service"));
			}
		}

		/// <summary>
		/// Операция
		/// </summary>
		[EntityDispositionNull(false)]
		[MapIgnore()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
		public ServiceOperation Operation
		{
			get
			{
				// Same lazy load as Service, cast to ServiceOperation.
				if (_operation == null && !_operationID.IsNull)
					_operation = (ServiceOperation)EntityDomain.GetEntity(typeof(ServiceOperation), _operationID);
				return _operation;
			}
			set
			{
				// Same early return as Service, so null assigned over an unloaded OperationID
				// changes nothing.
				if (_operation == value)
					return;

				// Если это не клон и объекты или их ID совпадают - выходим
				if (!IsClone && (_operation == value || _operation == null && value != null && _operationID == value.ID && !value.ID.IsNull))
					return;

				_operation = value;

				if (_operation != null)
					_operationID = _operation.ID;
				else
					_operationID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("Operation"));
			}
		}

		/// <summary>
		/// ID Операции
		/// </summary>
		[EntityExclude()]
		public EntityID OperationID
		{
			get
			{
				if (_operation != null)
					_operationID = _operation.ID;
				return _operationID;
			}
			set
			{
				if (_operationID == value)
					return;

				// Dropping _operation forces the next Operation read to load the entity for this
				// ID.
				_operationID = value;
				_operation = null;

				OnPropertyChanged(new PropertyChangedEventArgs("Operation"));
			}
		}

		/// <summary>
		/// Материал
		/// </summary>
		[EntityDispositionNull(true)]
		[MapIgnore()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
		public AbstractMaterial Material
		{
			get
			{
				// Loads through the AbstractMaterial type, and the result is cast to that type.
				if (_material == null && !_materialID.IsNull)
					_material = (AbstractMaterial)EntityDomain.GetEntity(typeof(AbstractMaterial), _materialID);
				return _material;
			}
			set
			{
				// As with Service, null over a not-yet-loaded MaterialID is ignored. Setting
				// MaterialID to EntityID.Null clears it.
				if (_material == value)
					return;

				// Если это не клон и объекты или их ID совпадают - выходим
				if (!IsClone && (_material == value || _material == null && value != null && _materialID == value.ID && !value.ID.IsNull))
					return;

				_material = value;

				if (_material != null)
					_materialID = _material.ID;
				else
					_materialID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("Material"));
			}
		}

		/// <summary>
		/// ID Материала
		/// </summary>
		[EntityExclude()]
		public EntityID MaterialID
		{
			get
			{
				if (_material != null)
					_materialID = _material.ID;
				return _materialID;
			}
			set
			{
				if (_materialID == value)
					return;

				// The next Material read resolves the new ID. The MaterialName text is not touched
				// and stays independent of this reference.
				_materialID = value;
				_material = null;

				OnPropertyChanged(new PropertyChangedEventArgs("Material"));
			}
		}


		/// <summary>
        /// Наименование материала
		/// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
        public string MaterialName
        {
            get
            {
                return _materialName;
            }
            set
            {
                // Strings compare by value, so an equal string raises nothing. Null and an empty
                // string count as different values.
                if (_materialName == value)
                    return;

                _materialName = value;

                OnPropertyChanged(new PropertyChangedEventArgs("MaterialName"));
            }
        }

        /// <summary>
        /// Тип использования
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
        [EntityDispositionDefault("0")]
        public MaterialUsageType UsageType
        {
            get
            {
                return _usageType;
            }
            set
            {
                // An unset field holds the enum's zero value, which agrees with the "0" default
                // declared on the property.
                if (_usageType == value)
                    return;

                _usageType = value;

                OnPropertyChanged(new PropertyChangedEventArgs("UsageType"));
            }
        }

		/// <summary>
		/// Составное изделие
		/// </summary>
		[EntityDispositionNull(true)]
		[MapIgnore()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
		public PluralProduct PluralProduct
		{
			get
			{
				// Loads a PluralProduct by ID on first read and caches it.
				if (_pluralProduct == null && !_pluralProductID.IsNull)
					_pluralProduct = (PluralProduct)EntityDomain.GetEntity(typeof(PluralProduct), _pluralProductID);
				return _pluralProduct;
			}
			set
			{
				// Null over an unloaded PluralProductID is ignored here. Clearing it in that state
				// goes through PluralProductID.
				if (_pluralProduct == value)
					return;

				// Если это не клон и объекты или их ID совпадают - выходим
				if (!IsClone && (_pluralProduct == value || _pluralProduct == null && value != null && _pluralProductID == value.ID && !value.ID.IsNull))
					return;

				_pluralProduct = value;

				if (_pluralProduct != null)
					_pluralProductID = _pluralProduct.ID;
				else
					_pluralProductID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("PluralProduct"));
			}
		}

		/// <summary>
		/// ID Составного изделия
		/// </summary>
		[EntityExclude()]
		public EntityID PluralProductID
		{
			get
			{
				if (_pluralProduct != null)
					_pluralProductID = _pluralProduct.ID;
				return _pluralProductID;
			}
			set
			{
				if (_pluralProductID == value)
					return;

				// Dropping _pluralProduct makes the next read load the entity for the new ID.
				// ProductName is kept separately and does not change.
				_pluralProductID = value;
				_pluralProduct = null;

				OnPropertyChanged(new PropertyChangedEventArgs("PluralProduct"));
			}
		}

        /// <summary>
        /// Наименование изделия
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
        public string ProductName
        {
            get
            {
                return _productName;
            }
            set
            {
                if (_productName == value)
                    return;

                _productName = value;

                OnPropertyChanged(new PropertyChangedEventArgs("ProductName"));
            }
        }

        /// <summary>
        /// OEM материала
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
        public string Oem
        {
            get
            {
                return _oem;
            }
            set
            {
                if (_oem == value)
                    return;

                _oem = value;

                OnPropertyChanged(new PropertyChangedEventArgs("Oem"));
            }
        }

        /// <summary>
        /// Спецификации
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
        [EntityDispositionLength(255)]
        public string Specifications
        {
            get
            {
                return _specifications;
            }
            set
            {
                // The 255 length declared on the property is not enforced here, so a longer string
                // is stored in the field as given.
                if (_specifications == value)
                    return;

                _specifications = value;

                OnPropertyChanged(new PropertyChangedEventArgs("Specifications"));
            }
        }

		/// <summary>
		/// Фильтр
		/// </summary>
		[EntityDispositionNull(true)]
		[MapIgnore()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
		public Filter Filter
		{
			get
			{
				// Loads a Filter by ID on first read. A Null FilterID means no filter and no
				// lookup.
				if (_filter == null && !_filterID.IsNull)
					_filter = (Filter)EntityDomain.GetEntity(typeof(Filter), _filterID);
				return _filter;
			}
			set
			{
				// Null assigned over an unloaded FilterID is ignored by this check.
				if (_filter == value)
					return;

				// Если это не клон и объекты или их ID совпадают - выходим
				if (!IsClone && (_filter == value || _filter == null && value != null && _filterID == value.ID && !value.ID.IsNull))
					return;

				_filter = value;

				if (_filter != null)
					_filterID = _filter.ID;
				else
					_filterID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("Filter"));
			}
		}

		/// <summary>
		/// ID Фильтра
		/// </summary>
		[EntityExclude()]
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
				if (_filterID == value)
					return;

				// The next Filter read resolves this ID, and the event is raised as "Filter".
				_filterID = value;
				_filter = null;

				OnPropertyChanged(new PropertyChangedEventArgs("Filter"));
			}
		}

		/// <summary>
		/// Порядок вывода
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
		public int Order
		{
			get
			{
				return _order;
			}
			set
			{
				// Order is a plain number, and changing it does not renumber other usage lines.
				if (_order == value)
					return;

				_order = value;

				OnPropertyChanged(new PropertyChangedEventArgs("Order"));
			}
		}

		/// <summary>
		/// Описание выражения
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
		[Obsolete()]
		public string ExpressionDescription
		{
			get
			{
				return _expressionDescription;
			}
			set
			{
				// Marked obsolete but still a working property that raises change events.
				if (_expressionDescription == value)
					return;

				_expressionDescription = value;

				OnPropertyChanged(new PropertyChangedEventArgs("ExpressionDescription"));
			}
		}

		/// <summary>
		/// Выражение фильтра
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
		[EntityDispositionType("ntext", SqlDbType.NText)]
		[Obsolete()]
		public string Expression
		{
			get
			{
				return _expression;
			}
			set
			{
				// Declared as ntext, and the text is stored without any parsing or validation on
				// assignment.
				if (_expression == value)
					return;

				_expression = value;

				OnPropertyChanged(new PropertyChangedEventArgs("Expression"));
			}
		}

		/// <summary>
		/// Удаленность
		/// </summary>
		[EntityDispositionSkip(typeof(ServiceOperationMaterialUsage))]
		[EntityDispositionSkipStore(true)]
		public bool Deleted
		{
			get
			{
				return _deleted;
			}
			set
			{
				// Setting the flag only records it and raises the event. Nothing is removed or
				// detached here.
				if (_deleted == value)
					return;

				_deleted = value;

				OnPropertyChanged(new PropertyChangedEventArgs("Deleted"));
			}
		}
    }
}
