/*
 * Defines a Service entity whose plain setters store into private fields and call
 * OnPropertyChanged only when the value changes. Its AbstractService and Qualification references
 * are each held as an entity-plus-ID pair and resolved lazily through EntityDomain.GetEntity. Five
 * child collections load from EntityDomain on first read, or start empty for an unsaved or cloned
 * service, and then get tracking and a back-relation; Reload discards them. Cost totals come
 * either from Estimation minutes and the Qualification's hourly rates or from stored costs.
 * CreateCopy builds a copy through FillCopy, and a member-less marker attribute for properties is
 * declared alongside.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Ralnevio.Utils;
using Ralnevio.Jacar;
using Elvezo.Collections;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	#region class Service
	/// <summary>
	/// Under DataContract, the data-contract serializer writes only members marked DataMember, and
	/// in this class that is Name alone.
	/// </summary>
	[EntityDescription("СТО")]
	[EntityReplication(70)]
	[EntityCollection(typeof(ServiceCollection))]
	[DataContract]
	[EntityDefaultProperty("Name")]
	[EntityDispositionSoftDeleteAttribute]
	[EntityJournalAttribute()]
	public class Service : EntityAuditedBase
	{

		#region Constructors
		/// <summary>
		/// Only hands over the domain. Every field starts from its initializer, so both reference
		/// IDs are EntityID.Null and no child collection is loaded yet.
		/// </summary>
		public Service (IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion
		#region Implementation of properties
		
		#region AbstractService
		/// <summary>
		/// The reference and its ID form a pair that can be set from either side. The getters
		/// reconcile them: the ID is taken from a loaded entity, and the entity is loaded lazily
		/// from the ID.
		/// </summary>
		private AbstractService _abstractService;
		private EntityID _abstractServiceID = EntityID.Null;
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[EntityDispositionNull(true)]
		public AbstractService AbstractService
		{
			get
			{
				// Lazily resolves the entity from the stored ID on first read; stays null when the
				// ID is null.
				if (_abstractService == null && !_abstractServiceID.IsNull) _abstractService = (AbstractService)EntityDomain.GetEntity(typeof(AbstractService), _abstractServiceID);
				return _abstractService;
			}
			set
			{
				// This check also applies to clones, so re-assigning the very same object never
				// raises a change, even where the clone exception below is in force.
				if (_abstractService == value) return;
				// Clones skip this shortcut so that assigning the loaded entity still replaces the
				// reference and raises the change; otherwise, assigning the entity whose ID is
				// already held but not yet loaded is a no-op.
				if (!IsClone && (_abstractService==value || (_abstractService==null && value!=null && _abstractServiceID==value.ID && !value.ID.IsNull))) return;
				_abstractService = value;
				// The ID field always follows the reference, so clearing the reference also resets
				// the ID to EntityID.Null.
				if (_abstractService != null) _abstractServiceID = _abstractService.ID; else _abstractServiceID = EntityID.Null;
				// Raised only after both fields are updated, so a handler that reads
				// AbstractServiceID already sees the new key.
				OnPropertyChanged(new PropertyChangedEventArgs("AbstractService"));
			}
		}
		/// <summary>
		/// Reading this never calls GetEntity, unlike the AbstractService getter, so it is the
		/// cheap way to see which entity is linked.
		/// </summary>
		[EntityExclude]
		public EntityID AbstractServiceID
		{
			get
			{
                // Re-reads the ID from the loaded entity, so an ID assigned to that entity after
                // it was set here is still reported.
                if (_abstractService != null) _abstractServiceID = _abstractService.ID;
                return _abstractServiceID;
			}
			set
			{
				// An equal ID ends here, so re-setting the current key keeps the cached entity and
				// raises nothing.
				if (_abstractServiceID == value) return;
				_abstractServiceID = value;
				// Dropping the cached reference makes the next AbstractService read reload it for
				// the new ID.
				_abstractService = null;
				// The event names the reference property, not the ID one, so bindings to
				// AbstractService refresh.
				OnPropertyChanged(new PropertyChangedEventArgs("AbstractService"));
			}
		}
		#endregion
		#region Barcodes
		/// <summary>
		/// Unlike the other child collections, barcodes come from a dedicated ListBarcodes call
		/// rather than a generic List query. Their back-relation property is Product instead of
		/// Service.
		/// </summary>
		private BarcodeCollection _barcodes;
		[EntityDispositionSkip]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		[Ralnevio.Jacar.Data.Mapping.MapCollection()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]	
		public BarcodeCollection Barcodes
		{
			get
			{
				// Loads once; later reads return the same collection until Reload sets the field
				// back to null.
				if (_barcodes == null)
				{
					// New or cloned services get an empty collection instead of querying the
					// store, since their children have not been persisted under this ID.
					if (ID.IsNull || IsClone) _barcodes = new BarcodeCollection();
					else _barcodes = EntityDomain.ListBarcodes(this);
					// Tracking and the back-relation are set on both the empty and the loaded
					// collection, so added barcodes point their Product at this service.
					_barcodes.TrackingAll = true;
					_barcodes.SetRelation(typeof(Barcode), "Product", this);
				}
				return _barcodes;
			}
		}
		/// <summary>
		/// Lets a caller ask whether barcodes are in memory without the Barcodes getter's side
		/// effect of querying the store for a persisted service.
		/// </summary>
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
	    [EntityDispositionSkip]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]	
		public bool BarcodesLoaded
		{
			get
			{
				// True only after Barcodes has been read once and until Reload discards it.
				return _barcodes != null;
			}
		}
		#endregion
		#region Obsolete
		private bool _obsolete = false;
		[EntityDispositionIndex]
		[EntityDispositionType("tinyint")]
		[EntityDispositionDefault("0")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		public bool Obsolete
		{
			get
			{
				return _obsolete;
			}
			set
			{
				// Equal values return before the field or the event is touched; the plain setters
				// that follow share this shape.
				if (_obsolete == value) return;
				_obsolete = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Obsolete"));
			}
		}
		#endregion
		#region Qualification
		/// <summary>
		/// Same entity-and-ID pairing as AbstractService. The resolved Qualification also supplies
		/// the external and internal hourly rates that the cost totals read.
		/// </summary>
		private Qualification _qualification;
		private EntityID _qualificationID = EntityID.Null;
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[EntityDispositionNull(true)]
		public Qualification Qualification
		{
			get
			{
				// A null ID leaves this null, which both cost totals treat as a rate of 0.
				if (_qualification == null && !_qualificationID.IsNull) _qualification = (Qualification)EntityDomain.GetEntity(typeof(Qualification), _qualificationID);
				return _qualification;
			}
			set
			{
				if (_qualification == value) return;
				// Same rule as AbstractService: outside clones, assigning the entity whose ID is
				// already stored does nothing.
				if (!IsClone && (_qualification==value || (_qualification==null && value!=null && _qualificationID==value.ID && !value.ID.IsNull))) return;
				_qualification = value;
				if (_qualification != null) _qualificationID = _qualification.ID; else _qualificationID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Qualification"));
			}
		}
		[EntityExclude]
		public EntityID QualificationID
		{
			get
			{
                // As with AbstractServiceID, a loaded entity's current ID overwrites the stored
                // key on every read.
                if (_qualification != null) _qualificationID = _qualification.ID;
                return _qualificationID;
			}
			set
			{
				// Changing the ID drops the cached Qualification so it is fetched again for the
				// new ID.
				if (_qualificationID == value) return;
				_qualificationID = value;
				_qualification = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Qualification"));
			}
		}
		#endregion
		#region QualificationLevel
		/// <summary>
		/// Shares the ServiceInternalCostCalculationWay type with SalaryType, but neither cost
		/// total reads it; FillCopy still copies it.
		/// </summary>
		private ServiceInternalCostCalculationWay _qualificationLevel = ServiceInternalCostCalculationWay.NotDefined;
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NotNull)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[Obsolete]
		public ServiceInternalCostCalculationWay QualificationLevel
		{
			get
			{
				return _qualificationLevel;
			}
			set
			{
				if (_qualificationLevel == value) return;
				_qualificationLevel = value;
				OnPropertyChanged(new PropertyChangedEventArgs("QualificationLevel"));
			}
		}
		#endregion
		#region SalaryType
		/// <summary>
		/// Drives the switch in InternalEstimationCostTotal. Its initial value NotDefined matches
		/// neither named case, so a fresh service takes the stored-cost branch and reports
		/// InternalEstimationCost.
		/// </summary>
		private ServiceInternalCostCalculationWay _salaryType = ServiceInternalCostCalculationWay.NotDefined;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NotNull)]
		public ServiceInternalCostCalculationWay SalaryType
		{
			get
			{
				return _salaryType;
			}
			set
			{
				if (_salaryType == value) return;
				_salaryType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("SalaryType"));
			}
		}
		#endregion
		#region UseRatesPerHour
		/// <summary>
		/// Chooses the branch of EstimationCostTotal only. SalaryType decides the internal total
		/// separately, so the external and internal totals can be computed in different ways.
		/// </summary>
		private bool _useRatesPerHour = false;
		[EntityDispositionType("tinyint")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[EntityDispositionDefault("0")]
		[EntityDispositionIndex]
		public bool UseRatesPerHour
		{
			get
			{
				return _useRatesPerHour;
			}
			set
			{
				if (_useRatesPerHour == value) return;
				_useRatesPerHour = value;
				OnPropertyChanged(new PropertyChangedEventArgs("UseRatesPerHour"));
			}
		}
		#endregion
		#region Name
		/// <summary>
		/// Starts as an empty string, whereas Comment, Recomendations and Specifications start
		/// null, so only Name has a non-null value on a fresh entity.
		/// </summary>
		private string _name = "";
		[DataMember]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NotNull)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[EntityDispositionLength(255)]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name == value) return;
				_name = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Name"));
			}
		}
		#endregion
		#region Comment
		/// <summary>
		/// Optional free text, null until set. The 4000 length comes from the disposition
		/// attribute; the setter does not check it.
		/// </summary>
		private string _comment;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[EntityDispositionLength(4000)]
		public string Comment
		{
			get
			{
				return _comment;
			}
			set
			{
				if (_comment == value) return;
				_comment = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
			}
		}
		#endregion
		#region Recomendations
		private string _recomendations;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[EntityDispositionLength(4000)]
		public string Recomendations
		{
			get
			{
				return _recomendations;
			}
			set
			{
				if (_recomendations == value) return;
				_recomendations = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Recomendations"));
			}
		}
		#endregion
		#region Specifications
		private string _specifications;
		[EntityDispositionLength(4000)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		public string Specifications
		{
			get
			{
				return _specifications;
			}
			set
			{
				if (_specifications == value) return;
				_specifications = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Specifications"));
			}
		}
		#endregion
		#region EstimationTotal
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NotNull)]
		[EntityDispositionSkip]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		public int EstimationTotal
		{
			// Always equals Estimation; rate-based costs below multiply by it as minutes.
			get { return Estimation; }
		}

		private int _estimation = 0;
		/// <summary>
		/// No rounding or range check here: a negative estimate passes through and makes the
		/// rate-based totals negative too.
		/// </summary>
		public int Estimation
		{
			get
			{
				return _estimation;
			}
			set
			{
				if (_estimation == value) return;
				_estimation = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Estimation"));
			}
		}
		#endregion
		#region EstimationCostTotal
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NotNull)]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityDispositionSkip]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		public double EstimationCostTotal
		{
			// With hourly rates the price is the qualification's external rate per hour spread
			// over the minutes, e.g. rate 1200 and 45 minutes gives 1200 / 60 * 45 = 900.00; a
			// missing qualification gives 0.
			get
			{
				double result = 0;
				if (UseRatesPerHour)
				{
					double h = Qualification == null ? 0 : Qualification.ExternalRatePerHour;
					// h is a double, so h / 60 is floating-point division and no minutes are lost
					// to integer truncation, e.g. 50 / 60 * 30 gives 25.00 after rounding.
					result = h / 60 * EstimationTotal;
				}
				else
				{
					result = EstimationCost;
				}
				// Rounding here matters mainly for the rate branch, since EstimationCost is
				// already rounded on write: 1000 / 60 * 7 = 116.666... becomes 116.67.
				return Math.Round(result, 2);
			}
			// Writes are ignored while hourly rates apply, because the value is then derived and
			// not stored.
			set
			{
				// Comparing with the rounded computed total makes re-assigning the displayed value
				// a no-op.
				if (value == EstimationCostTotal) return;
				if (UseRatesPerHour) return;
				// The event below is raised even if EstimationCost's own rounded comparison stores
				// nothing. For example, writing 25.001 over 25.00 leaves the field alone but still
				// notifies EstimationCostTotal.
				EstimationCost = value;
				OnPropertyChanged(new PropertyChangedEventArgs("EstimationCostTotal"));
			}
		}
		/// <summary>
		/// Stored external price used when hourly rates are off. The setter keeps it at two
		/// decimals, in line with the decimal(24,2) column type.
		/// </summary>
		private double _estimationCost = 0;
		[EntityDispositionType("decimal(24,2)")]
		public double EstimationCost
		{
			get
			{
				return _estimationCost;
			}
			set
			{
				// Comparison is against the rounded value, so 10.004 written over 10.00 raises no
				// change.
				if (_estimationCost == Math.Round(value, 2)) return;
				_estimationCost = Math.Round(value, 2);
				OnPropertyChanged(new PropertyChangedEventArgs("EstimationCost"));
			}
		}
		#endregion
		#region InternalEstimationCostTotal
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NotNull)]
		[EntityDispositionSkip]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		public double InternalEstimationCostTotal
		{
			// Percent salary always yields 0 here; hourly rate uses the internal rate per minute
			// times the estimate, e.g. 600 / 60 * 30 = 300.00; any other way falls back to the
			// stored cost.
			get
			{
				double result = 0;
				switch (SalaryType)
				{
					// Percent gets its own branch so that a stored InternalEstimationCost is
					// ignored while Percent is selected.
					case ServiceInternalCostCalculationWay.Percent:
						result = 0;
						break;
					case ServiceInternalCostCalculationWay.UseRatesPerHour:
						double h = Qualification != null ? Qualification.InternalRatePerHour : 0;
						result = h / 60 * EstimationTotal;
						break;
					default:
						result = InternalEstimationCost;
						break;
				}
				return Math.Round(result, 2);
			}
			set
			{
				if (value == InternalEstimationCostTotal) return;
				// Under hourly rates the value is derived, so the write is dropped and no event
				// fires.
				switch (SalaryType)
				{
					case ServiceInternalCostCalculationWay.UseRatesPerHour:
						return;
					// Percent also lands here. A write under Percent therefore changes
					// InternalEstimationCost and raises the event, although this total still reads
					// 0.
					default:
						InternalEstimationCost = value;
						break;
				}
				OnPropertyChanged(new PropertyChangedEventArgs("InternalEstimationCostTotal"));
			}
		}
		/// <summary>
		/// Stored internal price read by the fallback branch of InternalEstimationCostTotal; it is
		/// kept at two decimals like EstimationCost.
		/// </summary>
		private double _internalEstimationCost = 0;
		[EntityDispositionType("decimal(24,2)")]
		public double InternalEstimationCost
		{
			get
			{
				return _internalEstimationCost;
			}
			set
			{
				if (_internalEstimationCost == Math.Round(value, 2)) return;
				_internalEstimationCost = Math.Round(value, 2);
				OnPropertyChanged(new PropertyChangedEventArgs("InternalEstimationCost"));
			}
		}
		#endregion
		#region LaborTime
		/// <summary>
		/// Like the cost fields, it is stored at two decimals, so 1.234 becomes 1.23 and a later
		/// write of 1.231 changes nothing.
		/// </summary>
		private double _laborTime = 0;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[EntityDispositionType("decimal(24,5)")]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NotNull)]
		public double LaborTime
		{
			get
			{
				return _laborTime;
			}
			set
			{
				// Rounded to 2 places although the column keeps 5 decimals.
				if (_laborTime == Math.Round(value, 2)) return;
				_laborTime = Math.Round(value, 2);
				OnPropertyChanged(new PropertyChangedEventArgs("LaborTime"));
			}
		}
		#endregion
		#region LaborCost
		/// <summary>
		/// Rounded to two decimals on write like EstimationCost, but neither cost total reads it.
		/// </summary>
		private double _laborCost = 0;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NotNull)]
		[EntityDispositionType("decimal(24,2)")]
		public double LaborCost
		{
			get
			{
				return _laborCost;
			}
			set
			{
				if (_laborCost == Math.Round(value, 2)) return;
				_laborCost = Math.Round(value, 2);
				OnPropertyChanged(new PropertyChangedEventArgs("LaborCost"));
			}
		}
		#endregion
		#region HasConditions
		/// <summary>
		/// A plain flag; nothing in this class ties it to whether Conditions holds any items.
		/// </summary>
		private bool _hasConditions = false;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		public bool HasConditions
		{
			get
			{
				return _hasConditions;
			}
			set
			{
				if (_hasConditions == value) return;
				_hasConditions = value;
				OnPropertyChanged(new PropertyChangedEventArgs("HasConditions"));
			}
		}
		#endregion
		#region Conditions
		/// <summary>
		/// Null until Conditions is first read and again after Reload; otherwise the loaded or
		/// empty collection is reused.
		/// </summary>
		private ServiceConditionCollection _conditions;
		[EntityDispositionSkip]
		[Ralnevio.Jacar.Data.Mapping.MapCollection()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		public ServiceConditionCollection Conditions
		{
			get
			{
				// Loads once. The cast on the query result throws InvalidCastException if the
				// domain returns a different collection type.
				if (_conditions == null)
				{
					// Children are queried by the Service property only for a persisted,
					// non-cloned service.
					if (ID.IsNull || IsClone) _conditions = new ServiceConditionCollection();
					else _conditions = (ServiceConditionCollection)EntityDomain.List(typeof(ServiceCondition), "Condition", new Condition(Expression.Equal(Expression.Property("Service"), Expression.Constant(this))));
					_conditions.TrackingAll = true;
					_conditions.SetRelation(typeof(ServiceCondition), "Service", this);
				}
				return _conditions;
			}
		}
		#endregion
		#region Operations
		/// <summary>
		/// Loaded and related the same way as Conditions, with ServiceOperation items matched on
		/// their Service property.
		/// </summary>
		private ServiceOperationCollection _operations;
		[EntityDispositionSkip]
		[Ralnevio.Jacar.Data.Mapping.MapCollection()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		public ServiceOperationCollection Operations
		{
			get
			{
				if (_operations == null)
				{
					if (ID.IsNull || IsClone) _operations = new ServiceOperationCollection();
					else _operations = (ServiceOperationCollection)EntityDomain.List(typeof(ServiceOperation), "Condition", new Condition(Expression.Equal(Expression.Property("Service"), Expression.Constant(this))));
					_operations.TrackingAll = true;
					_operations.SetRelation(typeof(ServiceOperation), "Service", this);
				}
				return _operations;
			}
		}
		#endregion
		#region Materials
		/// <summary>
		/// Material usages follow the same lazy load and Service back-relation as Conditions and
		/// Operations.
		/// </summary>
		private ServiceOperationMaterialUsageCollection _materials;
		[EntityDispositionSkip]
		[Ralnevio.Jacar.Data.Mapping.MapCollection()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		public ServiceOperationMaterialUsageCollection Materials
		{
			get
			{
				if (_materials == null)
				{
					if (ID.IsNull || IsClone) _materials = new ServiceOperationMaterialUsageCollection();
					else _materials = (ServiceOperationMaterialUsageCollection)EntityDomain.List(typeof(ServiceOperationMaterialUsage), "Condition", new Condition(Expression.Equal(Expression.Property("Service"), Expression.Constant(this))));
					_materials.TrackingAll = true;
					_materials.SetRelation(typeof(ServiceOperationMaterialUsage), "Service", this);
				}
				return _materials;
			}
		}
		#endregion
		#region ServiceType
		/// <summary>
		/// Defaults to Usual, the same value the MapNullValue attribute names.
		/// </summary>
		private ServiceType _serviceType = ServiceType.Usual;
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NotNull)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[Ralnevio.Jacar.Data.Mapping.MapNullValue(Ralnevio.Triceps.Core.Entities.ServiceType.Usual)]
		public ServiceType ServiceType
		{
			get
			{
				return _serviceType;
			}
			set
			{
				if (_serviceType == value) return;
				_serviceType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ServiceType"));
			}
		}
		#endregion
		#region WarrantyDays
		private int _warrantyDays = 0;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[EntityDispositionType("int")]
		public int WarrantyDays
		{
			get
			{
				return _warrantyDays;
			}
			set
			{
				if (_warrantyDays == value) return;
				_warrantyDays = value;
				OnPropertyChanged(new PropertyChangedEventArgs("WarrantyDays"));
			}
		}
		#endregion
		#region WarrantyHaulDistance
		/// <summary>
		/// An integer with no range check, zero by default like WarrantyDays.
		/// </summary>
		private int _warrantyHaulDistance = 0;
		[EntityDispositionType("int")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		public int WarrantyHaulDistance
		{
			get
			{
				return _warrantyHaulDistance;
			}
			set
			{
				if (_warrantyHaulDistance == value) return;
				_warrantyHaulDistance = value;
				OnPropertyChanged(new PropertyChangedEventArgs("WarrantyHaulDistance"));
			}
		}
		#endregion

		#region IsPackage
		/// <summary>
		/// Stored on its own; ServiceItems loads the same way whatever this flag says.
		/// </summary>
		private bool _isPackage = false;
		[EntityDispositionDefault("0")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenEditor | EntityPropertyVisibilityStyle.DetailsHidden | EntityPropertyVisibilityStyle.CommonHidden)]
		[EntityDispositionIndex]
		[EntityDispositionType("tinyint")]
		public bool IsPackage
		{
			get
			{
				return _isPackage;
			}
			set
			{
				if (_isPackage == value) return;
				_isPackage = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IsPackage"));
			}
		}
		#endregion

        #region ServiceItems
        /// <summary>
        /// Child services are matched on ParentService rather than Service. The same property name
        /// appears in the query, in SetRelation and in the ChildEntityCollection attribute.
        /// </summary>
        private ServiceItemCollection _serviceItems;
		[EntityDispositionSkip]
        [Ralnevio.Jacar.Data.Mapping.MapCollection()]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[ChildEntityCollection(typeof(ServiceItem), "ParentService")]
        public ServiceItemCollection ServiceItems
        {
            get
            {
                if (_serviceItems == null)
                {
                    if (ID.IsNull || IsClone) _serviceItems = new ServiceItemCollection();
					else _serviceItems = (ServiceItemCollection)EntityDomain.List(typeof(ServiceItem), "Condition", new Condition(Expression.Equal(Expression.Property("ParentService"), Expression.Constant(this))));
					_serviceItems.TrackingAll = true;
                    _serviceItems.SetRelation(typeof(ServiceItem), "ParentService", this);
                }
                return _serviceItems;
            }
        }
        #endregion
		#endregion

		#region Misc Overridens

		/// <summary>
		/// Drops every loaded child collection so the next read re-queries the store; each event
		/// fires only for a collection that was actually loaded.
		/// </summary>
		public override void Reload(bool onlyChilds)
		{
			// The base reload runs first, and the collections are cleared whatever onlyChilds
			// says. The AbstractService and Qualification pairs are left as they are.
			base.Reload(onlyChilds);
			if (_operations != null)
			{
				_operations = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Operations"));
			}
			if (_conditions != null)
			{
				_conditions = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Conditions"));
			}
			if (_materials != null)
			{
				_materials = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Materials"));
			}
			if (_serviceItems != null)
			{
				_serviceItems = null;
				OnPropertyChanged(new PropertyChangedEventArgs("ServiceItems"));
			}
			// Barcodes are cleared too, so BarcodesLoaded reads false afterwards.
			if (_barcodes != null)
			{
				_barcodes = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Barcodes"));
			}
		}

		/// <summary>
		/// Adds nothing to the base EndInit.
		/// </summary>
		protected override void EndInit()
		{
			base.EndInit();
		}

		#endregion

		/// <summary>
		/// Copies scalar fields and references; Barcodes, ServiceItems, Materials, IsPackage,
		/// LaborTime, LaborCost and warranty values are not copied here.
		/// </summary>
		public void FillCopy(Service serviceCopy, bool copyChilds)
		{

			// Runs the one-argument FillCopy first, so the assignments below overwrite anything it
			// set for the same properties.
			FillCopy(serviceCopy);
			// References are shared with the source, not duplicated.
			serviceCopy.AbstractService = AbstractService;
			// Each assignment goes through the copy's setter, so the copy raises a change for
			// every value that differs from its own initial value.
			serviceCopy.Comment = Comment;
			serviceCopy.Estimation = Estimation;
			// Stored costs are copied rather than totals, so a copy with the same UseRatesPerHour,
			// SalaryType and Qualification computes the same totals.
			serviceCopy.EstimationCost = EstimationCost;
			serviceCopy.HasConditions = HasConditions;
			serviceCopy.InternalEstimationCost = InternalEstimationCost;
			serviceCopy.Name = Name;
			serviceCopy.Obsolete = Obsolete;
			// On the fresh copy the pair starts empty, so the setter stores both the entity and
			// its ID; a null source Qualification leaves the copy's pair empty.
			serviceCopy.Qualification = Qualification;
			serviceCopy.QualificationLevel = QualificationLevel;
			serviceCopy.SalaryType = SalaryType;
			serviceCopy.Recomendations = Recomendations;
			serviceCopy.ServiceType = ServiceType;
			serviceCopy.Specifications = Specifications;
			// UseRatesPerHour is set after the costs. The order has no effect, because the cost
			// setters write stored fields and not the derived totals.
			serviceCopy.UseRatesPerHour = UseRatesPerHour;
            // Only conditions and operations are deep-copied; each copy is re-pointed at the new
            // service before it is added.
            if (copyChilds)
			{
                // Reading Conditions and Operations on the source loads them from the store if
                // they were not loaded yet. The copy's collections then receive one copy per
                // source item.
                foreach(ServiceCondition originalCondition in Conditions)
                {
                    ServiceCondition newCondition = originalCondition.CreateCopy();
                    newCondition.Service = serviceCopy;
                    serviceCopy.Conditions.Add(newCondition);
                }
				foreach(ServiceOperation originalOperation in Operations)
				{
					ServiceOperation newOperation = originalOperation.CreateCopy();
					newOperation.Service = serviceCopy;
					serviceCopy.Operations.Add(newOperation);
				}
            }

		}
		/// <summary>
		/// The copy is a new, unsaved entity in the same domain, so its child collections start
		/// empty rather than loading.
		/// </summary>
		public Service CreateCopy(bool copyChilds)
		{
			// The copy shares this service's EntityDomain, so its lazy reference and collection
			// loads go to the same domain; nothing here persists it.
			Service result = new Service(EntityDomain);
			// With copyChilds false, the copy gets scalar values and references only, and its
			// child collections stay empty.
			FillCopy(result, copyChilds);
			return result;
		}
	}
	#endregion

	#region class FilterPropertyAttribute
    /// <summary>
    /// A marker with no members: it may appear at most once per property and is inherited by
    /// overriding properties. Neither class here applies or reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class FilterPropertyAttribute : Attribute
	{
		public FilterPropertyAttribute()
		{
		}
	}
	#endregion

}
