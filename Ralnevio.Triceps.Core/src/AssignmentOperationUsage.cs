/*
 * Entity for one operation line inside an assignment, with links to the related assignment,
 * service usage, operation, qualification, mechanic, examiner and filter, plus texts, estimates
 * and costs. Each link is kept as a cached object and an EntityID: getters load the object through
 * EntityDomain.GetEntity on first use, and setters keep the pair in sync. Setters raise
 * PropertyChanged only when the value really changes, and also notify derived totals that depend
 * on the changed value. Cost setters round to two decimals. CustomEstimationCost is computed from
 * the service usage's hourly rate when that usage has hourly rates switched on.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities;

[EntityDispositionSoftDelete]
[EntityDescription("СТО")]
[EntityCollection(typeof(AssignmentOperationUsageCollection))]
[EntityNonParameter]
[EntityReplication(402)]
[EntitySkipRefresh]
public class AssignmentOperationUsage : EntitySecureBase
{
	/// <summary>
	/// Each link uses this object-plus-ID pair: the ID is what survives when the object is not
	/// loaded, and the object field is a lazily filled cache of it.
	/// </summary>
	private Assignment _assignment;
	private EntityID _assignmentID = EntityID.Null;
	private AssignmentServiceUsage _serviceUsage;
	private EntityID _serviceUsageID = EntityID.Null;
	private AbstractOperation _operation;
	private EntityID _operationID = EntityID.Null;
	private Qualification _qualification;
	private EntityID _qualificationID = EntityID.Null;
	private string _name;
	private string _target;
	private string _specifications;
	private string _recomendations;
	private string _comment;
	private int _order;
	private int _estimationCorrection;
	/// <summary>
	/// Starts at 1 to match the EntityDispositionDefault("1") on Quantity, so new rows count once;
	/// CustomQuantity has no such default and starts at 0.
	/// </summary>
	private int _quantity = 1;
	private int _estimation;
	private double _estimationCost;
	private int _customQuantity;
	private int _customEstimation;
	private double _customEstimationCost;
	private Mechanic _mechanic;
	private EntityID _mechanicID = EntityID.Null;
	private Mechanic _examiner;
	private EntityID _examinerID = EntityID.Null;
	private Filter _filter;
	private EntityID _filterID = EntityID.Null;
	private bool _deleted;
	
	/// <summary>
	/// The domain passed here is the EntityDomain that every lazy link getter below uses to load
	/// related entities by ID.
	/// </summary>
	public AssignmentOperationUsage(IEntityDomain entityDomain) : base(entityDomain)
	{
	}
	
	[EntityDispositionNull(false)]
	[MapIgnore]
	[EntityPropertyReplication(ReplicationDirection.None)]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	public Assignment Assignment
	{
		get
		{
			// Loads on first read only when an ID is set; a null ID leaves the link null, and
			// later reads reuse the cached object.
			if (_assignment == null && !_assignmentID.IsNull)
				_assignment = (Assignment)EntityDomain.GetEntity(typeof(Assignment), _assignmentID);
			return _assignment;
		}
		set
		{
			if (_assignment == value)
				return;

			// Outside clones, assigning an entity whose non-null ID equals the stored ID while the
			// object is still unloaded counts as no change, so no event fires. Clones skip this
			// check and take the new object reference.
			if (!IsClone)
			{
				if (_assignment == value || (_assignment == null && value != null && _assignmentID == value.ID && !value.ID.IsNull))
					return;
			}

			_assignment = value;

			// Keeps the ID in step with the object; assigning null clears the ID too, so the
			// getter will not reload the old entity.
			if (_assignment != null)
				_assignmentID = _assignment.ID;
			else
				_assignmentID = EntityID.Null;

			OnPropertyChanged(new PropertyChangedEventArgs("Assignment"));
		}
	}
	
	[EntityExclude]
	public EntityID AssignmentID
	{
		get
		{
			// A loaded object's current ID overrides the stored one, so the two cannot drift apart
			// while the object is cached.
			if (_assignment != null)
				_assignmentID = _assignment.ID;
			
			return _assignmentID;
		}
		set
		{
			if (_assignmentID == value)
				return;

			_assignmentID = value;
			// Dropping the cached object makes the next Assignment read load the entity for the
			// new ID.
			_assignment = null;
			// Raises the event for the Assignment link rather than the ID property, so listeners
			// bound to the link see ID-only changes.
			OnPropertyChanged(new PropertyChangedEventArgs("Assignment"));
		}
	}
	
	[MapIgnore]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	[EntityDispositionNull(false)]
	public AssignmentServiceUsage ServiceUsage
	{
		get
		{
			// Same lazy-load and sync pattern as Assignment. The ServiceUsage loaded here also
			// drives CustomEstimationCost.
			if (_serviceUsage == null && !_serviceUsageID.IsNull)
				_serviceUsage = (AssignmentServiceUsage)EntityDomain.GetEntity(typeof(AssignmentServiceUsage), _serviceUsageID);
			return _serviceUsage;
		}
		set
		{
			if (_serviceUsage == value)
				return;

			if (!IsClone)
			{
				if (_serviceUsage == value || (_serviceUsage == null && value != null && _serviceUsageID == value.ID && !value.ID.IsNull))
					return;
			}

			_serviceUsage = value;

			if (_serviceUsage != null)
				_serviceUsageID = _serviceUsage.ID;
			else
				_serviceUsageID = EntityID.Null;

			OnPropertyChanged(new PropertyChangedEventArgs("ServiceUsage"));
		}
	}
	
	[EntityExclude]
	public EntityID ServiceUsageID
	{
		get
		{
			if (_serviceUsage != null)
				_serviceUsageID = _serviceUsage.ID;
			
			return _serviceUsageID;
		}
		set
		{
			if (_serviceUsageID == value)
				return;

			_serviceUsageID = value;
			_serviceUsage = null;
			OnPropertyChanged(new PropertyChangedEventArgs("ServiceUsage"));
		}
	}
	
	[MapIgnore]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	[EntityDispositionNull(true)]
	public AbstractOperation Operation
	{
		get
		{
			// Same link pattern as Assignment. This link may be null in storage, as its
			// disposition attribute allows.
			if (_operation == null && !_operationID.IsNull)
				_operation = (AbstractOperation)EntityDomain.GetEntity(typeof(AbstractOperation), _operationID);
			return _operation;
		}
		set
		{
			if (_operation == value)
				return;

			if (!IsClone)
			{
				if (_operation == value || (_operation == null && value != null && _operationID == value.ID && !value.ID.IsNull))
					return;
			}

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

			_operationID = value;
			_operation = null;
			OnPropertyChanged(new PropertyChangedEventArgs("Operation"));
		}
	}
	
	[MapIgnore]
	[EntityDispositionNull(true)]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	public Qualification Qualification
	{
		get
		{
			// Same link pattern. The integer QualificationLevel below is not tied to this link.
			if (_qualification == null && !_qualificationID.IsNull)
				_qualification = (Qualification)EntityDomain.GetEntity(typeof(Qualification), _qualificationID);
			return _qualification;
		}
		set
		{
			if (_qualification == value)
				return;

			if (!IsClone)
			{
				if (_qualification == value || (_qualification == null && value != null && _qualificationID == value.ID && !value.ID.IsNull))
					return;
			}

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
	
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
	[Obsolete]
	public byte QualificationLevel
	{
		// Obsolete placeholder that always reads 0 and discards writes.
		get { return 0; }
		set {  }
	}
	
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	public string Name
	{
		get
		{
			return _name;
		}
		set
		{
			if (_name == value)
				return;

			_name = value;
			OnPropertyChanged(new PropertyChangedEventArgs("Name"));
		}
	}
	
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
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
	
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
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
	
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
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
	/// Comment text is limited to 4000 characters by its disposition.
	/// </summary>
	[EntityDispositionLength(4000)]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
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
	
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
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
	
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	public int EstimationCorrection
	{
		get
		{
			return _estimationCorrection;
		}
		set
		{
			if (_estimationCorrection == value)
				return;

			_estimationCorrection = value;
			OnPropertyChanged(new PropertyChangedEventArgs("EstimationCorrection"));
		}
	}
	
	/// <summary>
	/// Quantity multiplies both estimation totals, so the setter below notifies EstimationTotal and
	/// EstimationCostTotal as well.
	/// </summary>
	[EntityDispositionDefault("1")]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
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

			_quantity = value;
			OnPropertyChanged(new PropertyChangedEventArgs("Quantity"));

			// Both totals read Quantity, so bound views must refresh them when it changes.
			OnPropertyChanged(new PropertyChangedEventArgs("EstimationTotal"));
			OnPropertyChanged(new PropertyChangedEventArgs("EstimationCostTotal"));
		}
	}
	
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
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

			// Only EstimationTotal depends on Estimation. The cost total uses EstimationCost
			// instead.
			OnPropertyChanged(new PropertyChangedEventArgs("EstimationTotal"));
		}
	}
	
	[MapIgnore]
	[EntityDispositionSkip]
	[EntityPropertyReplication(ReplicationDirection.None)]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	public int EstimationTotal
	{
		get
		{
			// Computed on each read and never stored. Integer product: Estimation 30 and Quantity
			// 3 give 90.
			return Estimation * Quantity;
		}
	}
	
	/// <summary>
	/// Stored with two decimals, which matches the two-place rounding in the setter.
	/// </summary>
	[EntityDispositionType("decimal(24,2)")]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	public double EstimationCost
	{
		get
		{
			return _estimationCost;
		}
		set
		{
			// Compares against the rounded value, so a write that rounds to what is stored changes
			// nothing. With 10.00 stored, 10.004 is ignored, while 10.006 becomes 10.01 and raises
			// events.
			if (_estimationCost == Math.Round(value,2))
				return;

			_estimationCost = Math.Round(value,2);
			OnPropertyChanged(new PropertyChangedEventArgs("EstimationCost"));

			OnPropertyChanged(new PropertyChangedEventArgs("EstimationCostTotal"));
		}
	}
	
	[MapIgnore]
	[EntityDispositionSkip]
	[EntityPropertyReplication(ReplicationDirection.None)]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	public double EstimationCostTotal
	{
		get
		{
			// Not rounded again: EstimationCost 12.50 times Quantity 4 gives 50.00.
			return EstimationCost * Quantity;
		}
	}
	
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	public int CustomQuantity
	{
		get
		{
			return _customQuantity;
		}
		set
		{
			if (_customQuantity == value)
				return;

			_customQuantity = value;
			OnPropertyChanged(new PropertyChangedEventArgs("CustomQuantity"));
		}
	}
	
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	public int CustomEstimation
	{
		get
		{
			return _customEstimation;
		}
		set
		{
			if (_customEstimation == value)
				return;

			_customEstimation = value;
			OnPropertyChanged(new PropertyChangedEventArgs("CustomEstimation"));
		}
	}
	
	[MapIgnore]
	[EntityDispositionSkip]
	[EntityPropertyReplication(ReplicationDirection.None)]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	public int CustomEstimationTotal
	{
		get
		{
			// Uses the custom pair only, so with CustomQuantity still at its initial 0 this total
			// is 0 whatever CustomEstimation is.
			return CustomEstimation * CustomQuantity;
		}
	}
	
	[EntityDispositionType("decimal(24,2)")]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	public double CustomEstimationCost
	{
		get
		{
			// With hourly rates on, the stored custom cost is ignored and the cost is rate per
			// minute times CustomEstimation. For example, rate 90 gives 1.5 per minute, and
			// CustomEstimation 40 gives 60. The result is not rounded to two places, and reading
			// ServiceUsage may load it from the domain.
			if (ServiceUsage != null && ServiceUsage.UseRatesPerHour)
			{
				double rate = ServiceUsage.ExternalRatePerHour;
				return  (((double) rate) / 60) * CustomEstimation;
			}
			
			return _customEstimationCost;
		}
		set
		{
			// The setter still stores the rounded value even while the getter is returning the
			// rate-based figure. The stored value applies again once hourly rates are off or
			// ServiceUsage is null.
			if (_customEstimationCost == Math.Round(value,2))
				return;

			_customEstimationCost = Math.Round(value,2);
			OnPropertyChanged(new PropertyChangedEventArgs("CustomEstimationCost"));
		}
	}
	
	[MapIgnore]
	[EntityDispositionSkip]
	[EntityPropertyReplication(ReplicationDirection.None)]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	public double CustomEstimationCostTotal
	{
		get
		{
			// Goes through the CustomEstimationCost getter, so the hourly-rate path feeds this
			// total: 60 per unit with CustomQuantity 2 gives 120.
			return CustomEstimationCost * CustomQuantity;
		}
	}
	
	[MapIgnore]
	[EntityDispositionNull(true)]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	public Mechanic Mechanic
	{
		get
		{
			// Mechanic and Examiner both load Mechanic entities but keep separate ID fields, so
			// they can point to different or the same people independently.
			if (_mechanic == null && !_mechanicID.IsNull)
				_mechanic = (Mechanic)EntityDomain.GetEntity(typeof(Mechanic), _mechanicID);
			return _mechanic;
		}
		set
		{
			if (_mechanic == value)
				return;

			if (!IsClone)
			{
				if (_mechanic == value || (_mechanic == null && value != null && _mechanicID == value.ID && !value.ID.IsNull))
					return;
			}

			_mechanic = value;

			if (_mechanic != null)
				_mechanicID = _mechanic.ID;
			else
				_mechanicID = EntityID.Null;

			OnPropertyChanged(new PropertyChangedEventArgs("Mechanic"));
		}
	}
	
	[EntityExclude]
	public EntityID MechanicID
	{
		get
		{
			if (_mechanic != null)
				_mechanicID = _mechanic.ID;
			
			return _mechanicID;
		}
		set
		{
			if (_mechanicID == value)
				return;

			_mechanicID = value;
			_mechanic = null;
			OnPropertyChanged(new PropertyChangedEventArgs("Mechanic"));
		}
	}
	
	[MapIgnore]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	[EntityDispositionNull(true)]
	public Mechanic Examiner
	{
		get
		{
			// Same link pattern as Mechanic, with its own cache and ID.
			if (_examiner == null && !_examinerID.IsNull)
				_examiner = (Mechanic)EntityDomain.GetEntity(typeof(Mechanic), _examinerID);
			return _examiner;
		}
		set
		{
			if (_examiner == value)
				return;

			if (!IsClone)
			{
				if (_examiner == value || (_examiner == null && value != null && _examinerID == value.ID && !value.ID.IsNull))
					return;
			}

			_examiner = value;

			if (_examiner != null)
				_examinerID = _examiner.ID;
			else
				_examinerID = EntityID.Null;

			OnPropertyChanged(new PropertyChangedEventArgs("Examiner"));
		}
	}
	
	[EntityExclude]
	public EntityID ExaminerID
	{
		get
		{
			if (_examiner != null)
				_examinerID = _examiner.ID;
			
			return _examinerID;
		}
		set
		{
			if (_examinerID == value)
				return;

			_examinerID = value;
			_examiner = null;
			OnPropertyChanged(new PropertyChangedEventArgs("Examiner"));
		}
	}
	
	[MapIgnore]
	[EntityDispositionNull(true)]
	[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Required | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.View)]
	public Filter Filter
	{
		get
		{
			// Same link pattern as the other links. A null FilterID leaves Filter null.
			if (_filter == null && !_filterID.IsNull)
				_filter = (Filter)EntityDomain.GetEntity(typeof(Filter), _filterID);
			return _filter;
		}
		set
		{
			if (_filter == value)
				return;

			if (!IsClone)
			{
				if (_filter == value || (_filter == null && value != null && _filterID == value.ID && !value.ID.IsNull))
					return;
			}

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

			_filterID = value;
			_filter = null;
			OnPropertyChanged(new PropertyChangedEventArgs("Filter"));
		}
	}
	
	/// <summary>
	/// Flag for the class-level soft-delete disposition. The setter only records the value and
	/// raises Deleted; it does not detach any links.
	/// </summary>
	[EntityDispositionSkip(typeof(AssignmentOperationUsage))]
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

}
