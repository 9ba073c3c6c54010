/*
 * Links one service to one operation and holds that link's ordering, descriptive texts, quantity
 * and time and cost estimates. References to Service, Operation, Qualification and Filter are kept
 * as an ID plus a cached object, which is loaded through EntityDomain.GetEntity on first read.
 * Setting the object updates the ID, and setting the ID drops the cached object. Each setter
 * raises PropertyChanged only when the value actually changes, and some also notify the derived
 * totals. The cost getters read the owning Service, so a Service must be resolvable before any
 * cost or cost total is read.
 */
using System.ComponentModel;
using System;
using System.Data;

using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Сущность, описывающая связь между Услугой и Операцией.
	/// </summary>
	[EntityDispositionSoftDelete]
	[EntityCollection(typeof (ServiceOperationCollection))]
    [EntityDescription(@"СТО")]
	[EntityNonParameter]
    [EntitySkipRefresh]
	public class ServiceOperation : EntitySecureBase
	{
		/// <summary>
		/// The ID is what gets persisted; _service stays null until the Service getter first
		/// resolves it from this ID.
		/// </summary>
		private EntityID _serviceID = EntityID.Null;
		private Service _service = null;

		private EntityID _operationID = EntityID.Null;
		private AbstractOperation _operation = null;

		/// <summary>
		/// Starts true, matching the database default "1" declared on UseQualificationPrice.
		/// </summary>
		private bool _useQualificationPrice = true;
		private EntityID _qualificationID = EntityID.Null;
		private Qualification _qualification = null;

		private string _name = null;
		private string _target = null;
		private string _specifications = null;
		private string _recomendations = null;
		private string _comment = null;

		private int _order = 0;
		
		/// <summary>
		/// Starts at 1, matching the "1" default on Quantity, so a new record's totals equal its
		/// per-unit values.
		/// </summary>
		private int _quantity = 1;
		private int _estimation = 0;
		private double _estimationCost = 0;
		private double _internalEstimationCost = 0;
		
		private EntityID _filterID = EntityID.Null;
		private Filter _filter = null;

		private string _expressionDescription = null;
		private string _expression = null;

		private bool _deleted = false;

		/// <summary>
		/// The domain passed here is the one the lazy reference getters query to load Service,
		/// Operation, Qualification and Filter.
		/// </summary>
		public ServiceOperation(IEntityDomain entityDomain) : base(entityDomain)
		{

		}

		#region --- Свойства ---
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.ReadOnly)]
		public Service Service
		{
			// Loads the Service once, on first read when only the ID is known; with a null ID this
			// returns null and does not query the domain.
			get
			{
				if (_service == null && !_serviceID.IsNull)
					_service = (Service) EntityDomain.GetEntity(typeof (Service), _serviceID);

				return _service;
			}
			set
			{
				if (_service == value)
					return;
				// On a non-clone, assigning the entity that the stored ID already points to only
				// fills nothing and skips the event. For a clone this shortcut is off, so the same
				// assignment caches the object and raises PropertyChanged.
				if (!IsClone && (_service == value || _service == null && value != null && _serviceID == value.ID && !value.ID.IsNull))
					return;

				_service = value;
				if (_service != null)
					_serviceID = _service.ID;
				else
					_serviceID = EntityID.Null;

				// The event is named "Service" even when only the ID changed; the ServiceID setter
				// raises the same name.
				OnPropertyChanged(new PropertyChangedEventArgs("Service"));
			}
		}

		[EntityExclude]
		public EntityID ServiceID
		{
			get
			{
				// Re-reads the ID from the cached object, so an ID that the Service receives after
				// being attached (for example once it is saved) is picked up here.
				if (_service != null)
					_serviceID = _service.ID;

				return _serviceID;
			}
			set
			{
				if (_serviceID == value)
					return;

				_serviceID = value;
				// Dropping the cached object makes the next Service read load the entity for the
				// new ID.
				_service = null;

				OnPropertyChanged(new PropertyChangedEventArgs("Service"));
			}
		}

		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
		[EntityDispositionNull(true)]
		public AbstractOperation Operation
		{
			get
			{
				// The entity is requested by the abstract type AbstractOperation and cast to it.
				if (_operation == null && !_operationID.IsNull)
					_operation = (AbstractOperation)EntityDomain.GetEntity(typeof (AbstractOperation), _operationID);

				return _operation;
			}
			set
			{
				if (_operation == value)
					return;
				// Same rule as the Service setter: a non-clone ignores an object whose ID already
				// matches _operationID.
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

		[EntityExclude]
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

				// The ID wins over any cached Operation, which is cleared and reloaded lazily on
				// the next read.
				_operationID = value;
				_operation = null;

				OnPropertyChanged(new PropertyChangedEventArgs("Operation"));
			}
		}	

		/// <summary>
		/// Stored as an indexed tinyint column with default 1; nothing in this class reads it,
		/// including the cost getters.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
        [EntityDispositionDefault("1")]
        [EntityDispositionIndex]
        [EntityDispositionType("tinyint")]
		public bool UseQualificationPrice
		{
			get { return _useQualificationPrice; }
			set
			{
				if (_useQualificationPrice == value)
					return;
				_useQualificationPrice = value;
				OnPropertyChanged(new PropertyChangedEventArgs("UseQualificationPrice"));
			}
		}

		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
		[EntityDispositionNull(true)]
		public Qualification Qualification
		{
			get
			{
				// This qualification belongs to the link itself; the cost getters instead use
				// Service.Qualification.
				if (_qualification == null && !_qualificationID.IsNull)
					_qualification = (Qualification)EntityDomain.GetEntity(typeof (Qualification), _qualificationID);

				return _qualification;
			}
			set
			{
				if (_qualification == value)
					return;
				if (!IsClone && (_qualification == value || _qualification == null && value != null && _qualificationID == value.ID && !value.ID.IsNull))
					return;

				_qualification = value;
				if (_qualification != null)
					_qualificationID = _qualification.ID;
				else
					_qualificationID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("Qualification"));
			}
		}

		[EntityExclude]
		public EntityID QualificationID
		{
			get
			{
				if (_qualification != null)
					_qualificationID = _qualification.ID;

				return _qualificationID;
			}
			set
			{
				if (_qualificationID == value)
					return;

				_qualificationID = value;
				_qualification = null;

				OnPropertyChanged(new PropertyChangedEventArgs("Qualification"));
			}
		}

		[Obsolete]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		public byte QualificationLevel
		{
			// Always returns 0 and the setter discards its value, yet FillCopy still assigns it.
			get { return (byte)(0); }
			set { }
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// String == compares contents, so assigning an equal string raises no event; null
				// and the empty string count as different.
				if (_name == value)
					return;

				_name = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Name"));
			}
		}

		public string Target
		{
			get
			{
				return _target;
			}
			set
			{
				if (_target == value)
					return;

				_target = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Target"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
		public string Specifications
		{
			get
			{
				return _specifications;
			}
			set
			{
				if (_specifications == value)
					return;

				_specifications = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Specifications"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
		public string Recomendations
		{
			get
			{
				return _recomendations;
			}
			set
			{
				if (_recomendations == value)
					return;

				_recomendations = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Recomendations"));
			}
		}

        /// <summary>
        /// The Comment column is limited to 4000 characters.
        /// </summary>
        [EntityDispositionLength(4000)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
		public string Comment
		{
			get
			{
				return _comment;
			}
			set
			{
				if (_comment == value)
					return;

				_comment = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
			}
		}
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
		public int Order
		{
			get
			{
				return _order;
			}
			set
			{
				if (_order == value)
					return;

				_order = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Order"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
        [EntityDispositionDefault("1")]
		public int Quantity
		{
			get
			{
				return _quantity;
			}
			set
			{
				if (_quantity == value)
					return;

				// Both totals multiply by Quantity, so their listeners are told to recompute along
				// with Quantity.
				_quantity = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Quantity"));
				OnPropertyChanged(new PropertyChangedEventArgs("EstimationTotal"));
				OnPropertyChanged(new PropertyChangedEventArgs("EstimationCostTotal"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
		public int Estimation
		{
			get
			{
				return _estimation;
			}
			set
			{
				if (_estimation == value)
					return;

				_estimation = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Estimation"));
				// EstimationTotal scales with Estimation and is notified here.
				OnPropertyChanged(new PropertyChangedEventArgs("EstimationTotal"));
			}
		}
		
		public int EstimationTotal
		{
			get
			{				
				// Not stored. Example: Estimation 30 with Quantity 3 gives 90.
				return Estimation * Quantity;
			}
		}

        [EntityDispositionType("decimal(24,2)")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
		public double EstimationCost
		{
			get
			{
				// When the Service uses hourly rates, the value is derived from the Service
				// qualification's external rate divided by 60, times Estimation. For example, 1200
				// / 60 = 20 and 20 × 30 = 600. A missing qualification gives 0. Otherwise the
				// stored _estimationCost is returned.
				if (this.Service.UseRatesPerHour)
				{
					double rate = this.Service.Qualification == null ? 0 : this.Service.Qualification.ExternalRatePerHour;
					return (rate / 60) * Estimation;
				}
				return _estimationCost;
			}
			set
			{
				if (_estimationCost == value)
					return;

				// The stored field is written even in hourly-rate mode, where the getter ignores
				// it until the Service stops using rates per hour.
				_estimationCost = value;
				OnPropertyChanged(new PropertyChangedEventArgs("EstimationCost"));
				OnPropertyChanged(new PropertyChangedEventArgs("EstimationCostTotal"));
			}
		}

		public void SetEstimation(double value)
		{
			// Writes the stored cost directly, with no equality check and no PropertyChanged, so
			// bound listeners are not told.
			_estimationCost = value;
		}

		/// <summary>
		/// Computed on each read and not persisted. Example: with the hourly rate 1200, Estimation
		/// 30 and Quantity 3, the result is 20 × 90 = 1800. Without hourly rates and a stored cost
		/// of 150, the result is 150 × 3 = 450.
		/// </summary>
		[EntityPropertyReplication(ReplicationDirection.ReadOnly)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
		[EntityDispositionSkip]
		[MapIgnore]
		public double EstimationCostTotal
		{
			get
			{
				if (this.Service.UseRatesPerHour)
				{
					double rate = this.Service.Qualification == null ? 0 : this.Service.Qualification.ExternalRatePerHour;
					// Using EstimationTotal here gives the same result as EstimationCost ×
					// Quantity in this mode.
					return (rate / 60) * EstimationTotal;
				}
				return EstimationCost * Quantity;
			}
		}

        [EntityDispositionType("decimal(24,2)")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
		public double InternalEstimationCost
		{
			get
			{
				if (this.Service.UseRatesPerHour)
				{
					// Mirrors EstimationCost, but uses the qualification's internal hourly rate.
					// For example, 900 / 60 × 30 = 450.
					double rate = this.Service.Qualification == null ? 0 : this.Service.Qualification.InternalRatePerHour;
					return (rate / 60) * Estimation;
				}
				return _internalEstimationCost;
			}
			set
			{
				if (_internalEstimationCost == value)
					return;

				_internalEstimationCost = value;
				OnPropertyChanged(new PropertyChangedEventArgs("InternalEstimationCost"));
				OnPropertyChanged(new PropertyChangedEventArgs("InternalEstimationCostTotal"));
			}
		}

		public void SetInternalEstimation(double value)
		{
			// Like SetEstimation, this bypasses the setter's change check and notifications.
			_internalEstimationCost = value;
		}

		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.ReadOnly)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
		[EntityDispositionSkip]
		public double InternalEstimationCostTotal
		{
			get
			{
				// Computed and not persisted. For example, with the internal rate 900, Estimation
				// 30 and Quantity 3, the result is 15 × 90 = 1350. Otherwise it is
				// InternalEstimationCost × Quantity.
				if (this.Service.UseRatesPerHour)
				{
					double rate = this.Service.Qualification == null ? 0 : this.Service.Qualification.InternalRatePerHour;
					return (rate / 60) * EstimationTotal;
				}
				return InternalEstimationCost * Quantity;
			}
		}

		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.AddString | EntityPropertyVisibilityStyle.ListItemString)]
		[EntityDispositionNull(true)]
		public Filter Filter
		{
			get
			{
				// Same lazy pattern as Service: the Filter is loaded on first read when _filterID
				// is set.
				if (_filter == null && !_filterID.IsNull)
					_filter = (Filter)EntityDomain.GetEntity(typeof (Filter), _filterID);

				return _filter;
			}
			set
			{
				if (_filter == value)
					return;
				// A non-clone skips assigning a Filter whose ID already equals _filterID.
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
				if (_filterID == value)
					return;

				// A new ID invalidates the cached Filter, which reloads on the next read.
				_filterID = value;
				_filter = null;

				OnPropertyChanged(new PropertyChangedEventArgs("Filter"));
			}
		}

		[Obsolete]
		public string ExpressionDescription
		{
			// Marked obsolete, but still kept, raised on change, and copied by FillCopy.
			get
			{
				return _expressionDescription;
			}
			set
			{
				if (_expressionDescription == value)
					return;

				_expressionDescription = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ExpressionDescription"));
			}
		}

		/// <summary>
		/// Stored as an ntext column.
		/// </summary>
		[Obsolete]
		[EntityDispositionType("ntext", SqlDbType.NText)]
		public string Expression
		{
			get
			{
				return _expression;
			}
			set
			{
				if (_expression == value)
					return;

				_expression = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Expression"));
			}
		}

		/// <summary>
		/// Only flips the flag and raises PropertyChanged; no removal happens here.
		/// </summary>
		[EntityDispositionSkip(typeof(ServiceOperation))]
        [EntityDispositionSkipStore(true)]
		public bool Deleted
		{
			get
			{
				return _deleted;
			}
			set
			{
				if (_deleted == value)
					return;

				_deleted = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Deleted"));
			}
		}

		#endregion

		#region --- Методы ---
		public void FillCopy(ServiceOperation serviceOperationCopy)
		{
			// The base class copies its own state first, and then each property here goes through
			// the target's public setter. As a result, the target raises PropertyChanged for every
			// value that differs and keeps its reference IDs in step with the objects.
			base.FillCopy(serviceOperationCopy);

			// Reading Service, Operation, Qualification and Filter on the source can trigger lazy
			// loads, and the copy receives those same objects.
			serviceOperationCopy.Service = Service;
			serviceOperationCopy.Operation = Operation;
			serviceOperationCopy.UseQualificationPrice = UseQualificationPrice;
			serviceOperationCopy.Qualification = Qualification;
			serviceOperationCopy.QualificationLevel = QualificationLevel;
			serviceOperationCopy.Name = Name;
			serviceOperationCopy.Target = Target;
			serviceOperationCopy.Specifications = Specifications;
			serviceOperationCopy.Recomendations = Recomendations;
			serviceOperationCopy.Comment = Comment;
			serviceOperationCopy.Order = Order;
			serviceOperationCopy.Quantity = Quantity;
			serviceOperationCopy.Estimation = Estimation;
			// In hourly-rate mode the source getter returns the computed cost, so that figure
			// becomes the copy's stored _estimationCost.
			serviceOperationCopy.EstimationCost = EstimationCost;
			serviceOperationCopy.InternalEstimationCost = InternalEstimationCost;
			serviceOperationCopy.Filter = Filter;
			serviceOperationCopy.ExpressionDescription = ExpressionDescription;
			serviceOperationCopy.Expression = Expression;
			serviceOperationCopy.Deleted = Deleted;
		}

		public ServiceOperation CreateCopy()
		{
			// The copy shares this entity's domain, so its lazy references resolve against the
			// same source.
			ServiceOperation serviceOperationCopy = new ServiceOperation(EntityDomain);
			FillCopy(serviceOperationCopy);
			return serviceOperationCopy;
		}
		#endregion
	}
}
