/*
 * Holds one payment request: amounts, dates, text fields and references to agents, payment
 * classification and a balance type. Each reference is kept as a cached entity plus its EntityID.
 * The entity getter loads from EntityDomain on first read when only the ID is known, and the ID
 * getter copies the ID back from a cached entity. Setting an ID drops the cached entity so the
 * next read reloads it. Every setter returns early when the value is unchanged and otherwise
 * raises PropertyChanged; ID setters raise it under the entity property's name. Amount and
 * InvoiceAmount are rounded to two decimals before being compared and stored.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Customer payment request object.
	/// </summary>
	[EntityReplication(100)]
	[EntityCollection(typeof(PaymentRequestCollection))]
	public class PaymentRequest : EntityWorkflowBase, IBalanceAffection
	{
		#region Variables Declaration

		/// <summary>
		/// Holds values already rounded to two decimals by the Amount setter, matching its
		/// decimal(24,2) disposition.
		/// </summary>
		private double _amount = 0; // Payment amount
		/// <summary>
		/// Cached agent for From; it stays null until first read or assignment even when
		/// _agentFromID is set.
		/// </summary>
		private Agent _agentFrom = null;
		/// <summary>
		/// Stays in step with _agentFrom: the From setter copies the agent's ID here, and FromID's
		/// getter refreshes it from the cached agent.
		/// </summary>
		private EntityID _agentFromID = EntityID.Null; // Entity id of the property
		private Agent _agentTo = null;
		private EntityID _agentToID = EntityID.Null; // Entity id of the property
		private string _reason = default(string); // reason
		/// <summary>
		/// The 1 Jan 1900 default is the same date the MapNullValue attribute on RequestDateTime
		/// names, so a new request starts at that value; the other date fields below use the same
		/// default.
		/// </summary>
		private DateTime _requestDateTime = new DateTime(1900, 1, 1); // request date time
		/// <summary>
		/// Stored exactly as given; unlike Amount, its setter does not round.
		/// </summary>
		private double _requestedAmount = 0; // Requested amount
		private double _approvedAmount = 0; // Approved amount
		/// <summary>
		/// Each reference below is an entity and ID pair kept in step the same way as _agentFrom
		/// and _agentFromID.
		/// </summary>
		private Agent _legalFrom = null;
		private EntityID _legalFromID = EntityID.Null; // Entity id of the property
		private Agent _target = null;
		private EntityID _targetID = EntityID.Null; // Entity id of the property
		/// <summary>
		/// Starts at the type's default value, which is independent of the "5" named in the
		/// EntityDispositionDefault attribute on Priority.
		/// </summary>
		private Priority _priority = default(Priority); // priority
		private string _priorityLevel = default(string); // priority level
		private Agent _legalTo = null; // legal to
		private EntityID _legalToID = EntityID.Null; // Entity id of the property
		private DateTime _wishfulPaymentDate = new DateTime(1900, 1, 1); // wishful payment date
		private DateTime _deadLine = new DateTime(1900, 1, 1); // dead line
		private DateTime _resolveDateTime = new DateTime(1900, 1, 1); // resolve date time
		private string _resolution = default(string); // resolution
		private DateTime _obligationDate = new DateTime(1900, 1, 1); // obligation date
		private PaymentType _paymentType = null; // payment type
		private EntityID _paymentTypeID = EntityID.Null; // Entity id of the property
		private PaymentCategory _paymentCategory = null; // payment category
		private EntityID _paymentCategoryID = EntityID.Null; // Entity id of the property
		private PaymentSubCategory _paymentSubCategory = null; // payment sub category
		private EntityID _paymentSubCategoryID = EntityID.Null; // Entity id of the property
		/// <summary>
		/// Unlike the other references, this one is loaded through EntityDomainBase.Load rather
		/// than GetEntity or GetAgent.
		/// </summary>
		private BalanceType _balanceType = null;
		private EntityID _balanceTypeID = EntityID.Null; // Entity id of the property
		private string _invoiceNumber = default(string); // invoice number
		private DateTime _invoiceDate = new DateTime(1900, 1, 1); // invoice date time
		/// <summary>
		/// Holds values rounded to two decimals by the InvoiceAmount setter.
		/// </summary>
		private double _invoiceAmount = 0; // invoice amount

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public PaymentRequest(IEntityDomain entityDomain) : base(entityDomain) {}

		/// <summary>
		/// payment reason
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create)]
		public string Reason
		{
			get { return _reason; }
			set
			{
				// String equality compares by value, so null and an empty string differ, and
				// changing one to the other raises the event.
				if (_reason == value) return;
				_reason = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Reason"));
			}
		}

		/// <summary>Payment amount
		/// </summary>
		[EntityDispositionType("decimal(24,2)")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create)]
		public double Amount
		{
			get { return _amount; }
			set
			{
				// Rounding happens before the comparison, so a value that rounds to the stored
				// amount changes nothing. Math.Round rounds midpoints to even: 7.125 becomes 7.12,
				// and setting 7.12 afterwards returns here.
				if (_amount == Math.Round(value, 2) ) return;
				_amount = Math.Round(value, 2);
				OnPropertyChanged(new PropertyChangedEventArgs("Amount"));
			}
		}

		/// <summary>Requested Amount
		/// </summary>
		[EntityDispositionType("decimal(24,2)")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create)]
		public double RequestedAmount
		{
			get { return _requestedAmount; }
			set
			{
				// The comparison is exact on the unrounded double, so any difference, however
				// small, raises the event.
				if (_requestedAmount == value) return;
				_requestedAmount = value;
				OnPropertyChanged(new PropertyChangedEventArgs("RequestedAmount"));
			}
		}

		/// <summary>Request date time
		/// </summary>
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		public DateTime RequestDateTime
		{
			get { return _requestDateTime; }
			set
			{
				// DateTime equality compares ticks only, so a value differing just in Kind counts
				// as unchanged.
				if (_requestDateTime == value) return;
				_requestDateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs("RequestDateTime"));
			}
		}

		/// <summary>Approved amount
		/// </summary>
		[EntityDispositionType("decimal(24,2)")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create)]
		public double ApprovedAmount
		{
			get { return _approvedAmount; }
			set
			{
				if (_approvedAmount == value) return;
				_approvedAmount = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ApprovedAmount"));
			}
		}

		/// <summary>
		/// Payment ‘occurred’ on behalf of agent
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		public Agent LegalFrom
		{
			get
			{
				// Loads on first read only when an ID is known; a null ID leaves the result null
				// with no domain call.
				if (_legalFrom == null && !_legalFromID.IsNull)
					_legalFrom = (Agent)EntityDomain.GetEntity(typeof(Agent), _legalFromID);
				return _legalFrom;
			}
			set
			{
				// Returns without caching when nothing is cached yet and the new agent carries the
				// same non-null ID already stored; the getter then loads the agent by ID later.
				// This avoids a change event for a value that is already in place.
				if (_legalFrom == value || _legalFrom == null && value != null && _legalFromID == value.ID && !value.ID.IsNull) return;
				_legalFrom = value;
				// A null assignment also resets the ID, so both halves of the pair stay empty
				// together.
				if (_legalFrom != null)
					_legalFromID = _legalFrom.ID;
				else
					_legalFromID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("LegalFrom"));
			}
		}
		/// <summary>
		/// legal agent ID
		/// </summary>
		[EntityExclude]
		public EntityID LegalFromID
		{
			get
			{
				// Re-reads the ID from the cached agent, so if that agent's ID changes after
				// assignment, this getter returns the new one.
				if (_legalFrom != null)
					_legalFromID = _legalFrom.ID;
				return _legalFromID;
			}
			set
			{
				if (_legalFromID == value) return;
				_legalFromID = value;
				// Dropping the cached agent makes the next LegalFrom read load the entity for the
				// new ID instead of returning a stale one.
				_legalFrom = null;
				// Raised under "LegalFrom", not "LegalFromID", so listeners watch a single name
				// for both ways of changing this reference.
				OnPropertyChanged(new PropertyChangedEventArgs("LegalFrom"));
			}
		}

		/// <summary>
		/// Agent holding the request
		/// </summary>
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		public Agent From
		{
			get
			{
				// Uses GetAgent, not the generic GetEntity call that LegalFrom uses.
				if (_agentFrom == null && !_agentFromID.IsNull)
					_agentFrom = EntityDomain.GetAgent(_agentFromID);
				return _agentFrom;
			}
			set
			{
				// Same shortcut as LegalFrom: assigning an agent whose non-null ID matches the
				// stored one, before any agent is cached, is treated as no change.
				if (_agentFrom == value || _agentFrom == null && value != null && _agentFromID == value.ID && !value.ID.IsNull) return;
				_agentFrom = value;
				if (_agentFrom != null)
					_agentFromID = _agentFrom.ID;
				else
					_agentFromID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("From"));
			}
		}
		/// <summary>
		/// The holding agent ID
		/// </summary>
		[EntityExclude]
		public EntityID FromID
		{
			get
			{
				// Keeps FromID in line with a cached agent, as LegalFromID does.
				if (_agentFrom != null)
					_agentFromID = _agentFrom.ID;
				return _agentFromID;
			}
			set
			{
				if (_agentFromID == value) return;
				_agentFromID = value;
				// Clears the cache so From reloads by the new ID on its next read.
				_agentFrom = null;
				OnPropertyChanged(new PropertyChangedEventArgs("From"));
			}
		}

		/// <summary>
		/// Payment targeted at
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		public Agent Target
		{
			get
			{
				if (_target == null && !_targetID.IsNull)
					_target = (Agent)EntityDomain.GetEntity(typeof(Agent), _targetID);
				return _target;
			}
			set
			{
				// An identical reference always returns here, whether or not this instance is a
				// clone.
				if(_target == value) return;
				// The ID-match shortcut applies only when IsClone is false. On a clone, an agent
				// with the same ID as the stored one is cached and the event is raised. Example:
				// with _target null and _targetID set, assigning the matching agent returns here
				// on a non-clone but is stored on a clone.
				if(!IsClone && (_target == value || _target == null && value != null && _targetID == value.ID && !value.ID.IsNull)) return;
				_target = value;
				if (_target != null)
					_targetID = _target.ID;
				else
					_targetID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("Target"));
			}
		}
		/// <summary>
		/// Target agent ID
		/// </summary>
		[EntityExclude]
		public EntityID TargetID
		{
			get
			{
				if (_target != null)
					_targetID = _target.ID;
				return _targetID;
			}
			set
			{
				if (_targetID == value) return;
				// Setting TargetID bypasses the IsClone check, because it compares IDs only.
				_targetID = value;
				_target = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Target"));
			}
		}

		/// <summary>
		/// Agent requesting the payment
		/// </summary>
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		public Agent To
		{
			get
			{
				// Loaded through GetAgent, like From.
				if (_agentTo == null && !_agentToID.IsNull)
					_agentTo = EntityDomain.GetAgent(_agentToID);
				return _agentTo;
			}
			set
			{
				// Same no-change shortcut as From, with no IsClone exception.
				if (_agentTo == value || _agentTo == null && value != null && _agentToID == value.ID && !value.ID.IsNull) return;
				_agentTo = value;
				if (_agentTo != null)
					_agentToID = _agentTo.ID;
				else
					_agentToID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("To"));
			}
		}
		/// <summary>
		/// Agent requesting payment agent ID
		/// </summary>
		[EntityExclude]
		public EntityID ToID
		{
			get
			{
				if (_agentTo != null)
					_agentToID = _agentTo.ID;
				return _agentToID;
			}
			set
			{
				if (_agentToID == value) return;
				_agentToID = value;
				// Clears the cached agent so the next To read fetches it by the new ID.
				_agentTo = null;
				OnPropertyChanged(new PropertyChangedEventArgs("To"));
			}
		}

		/// <summary>
		/// Priority of the Payment Request
		/// </summary>
		[EntityDispositionDefault("5")]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		[EntityDispositionIndex]
		public Priority Priority
		{
			get { return _priority; }
			set
			{
				// Equality on the Priority type decides whether the event fires.
				if (_priority == value) return;
				_priority = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Priority"));
			}
		}

		/// <summary>
		/// Priority level
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		public string PriorityLevel
		{
			get { return _priorityLevel; }
			set
			{
				// A string comparison by value; null and empty count as different values.
				if (_priorityLevel == value) return;
				_priorityLevel = value;
				OnPropertyChanged(new PropertyChangedEventArgs("PriorityLevel"));
			}
		}

		/// <summary>
		/// Payment ‘occurred’ on behalf of agent
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		public Agent LegalTo
		{
			get
			{
				// Loaded through GetEntity and cast to Agent, like LegalFrom.
				if (_legalTo == null && !_legalToID.IsNull)
					_legalTo = (Agent)EntityDomain.GetEntity(typeof(Agent), _legalToID);
				return _legalTo;
			}
			set
			{
				// Same no-change shortcut as LegalFrom.
				if (_legalTo == value || _legalTo == null && value != null && _legalToID == value.ID && !value.ID.IsNull) return;
				_legalTo = value;
				if (_legalTo != null)
					_legalToID = _legalTo.ID;
				else
					_legalToID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("LegalTo"));
			}
		}
		/// <summary>
		/// legal agent ID
		/// </summary>
		[EntityExclude]
		public EntityID LegalToID
		{
			get
			{
				// Refreshes the ID from the cached agent before returning it.
				if (_legalTo != null)
					_legalToID = _legalTo.ID;
				return _legalToID;
			}
			set
			{
				if (_legalToID == value) return;
				_legalToID = value;
				// Drops the cached agent; the event carries the name "LegalTo".
				_legalTo = null;
				OnPropertyChanged(new PropertyChangedEventArgs("LegalTo"));
			}
		}

		/// <summary>Wishful Payment date
		/// </summary>
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		public DateTime WishfulPaymentDate
		{
			get { return _wishfulPaymentDate; }
			set
			{
				// Exact DateTime comparison, as in RequestDateTime.
				if (_wishfulPaymentDate == value) return;
				_wishfulPaymentDate = value;
				OnPropertyChanged(new PropertyChangedEventArgs("WishfulPaymentDate"));
			}
		}

		/// <summary>dead line
		/// </summary>
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		public DateTime DeadLine
		{
			get { return _deadLine; }
			set
			{
				// A deadline equal to the stored one raises no event.
				if (_deadLine == value) return;
				_deadLine = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DeadLine"));
			}
		}

		/// <summary>Resolve date and time
		/// </summary>
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		public DateTime ResolveDateTime
		{
			get { return _resolveDateTime; }
			set
			{
				// Exact DateTime comparison; the 1900 default counts as a normal value here.
				if (_resolveDateTime == value) return;
				_resolveDateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ResolveDateTime"));
			}
		}

		/// <summary>resolution
		/// </summary>
		public string Resolution
		{
			get { return _resolution; }
			set
			{
				// Unlike most properties, Resolution carries no visibility or mapping attributes.
				if (_resolution == value) return;
				_resolution = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Resolution"));
			}
		}

		/// <summary>Obligation date
		/// </summary>
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		public DateTime ObligationDate
		{
			get { return _obligationDate; }
			set
			{
				// Same early return on an equal date as the other date setters.
				if (_obligationDate == value) return;
				_obligationDate = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ObligationDate"));
			}
		}

		/// <summary>Payment type
		/// </summary>
		[EntityDispositionNull(true)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		public PaymentType PaymentType
		{
			get
			{
				// Loaded through GetEntity and cast to PaymentType.
				if (_paymentType == null && !_paymentTypeID.IsNull)
					_paymentType = (PaymentType)EntityDomain.GetEntity(typeof(PaymentType), _paymentTypeID);
				return _paymentType;
			}
			set
			{
				if (_paymentType == value) return;
				// As in Target, the ID-match shortcut is skipped when IsClone is true, so a clone
				// caches the given object even if its ID matches.
				if(!IsClone && (_paymentType == value || _paymentType == null && value != null && _paymentTypeID == value.ID && !value.ID.IsNull)) return;
				_paymentType = value;
				if (_paymentType != null)
					_paymentTypeID = _paymentType.ID;
				else
					_paymentTypeID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("PaymentType"));
			}
		}
		/// <summary>Payment Type ID
		/// </summary>
		[EntityExclude]
		public EntityID PaymentTypeID
		{
			get
			{
				if (_paymentType != null)
					_paymentTypeID = _paymentType.ID;
				return _paymentTypeID;
			}
			set
			{
				if (_paymentTypeID == value) return;
				// Changing the ID drops the cached type, so the getter loads the new one on
				// demand.
				_paymentTypeID = value;
				_paymentType = null;
				OnPropertyChanged(new PropertyChangedEventArgs("PaymentType"));
			}
		}

		/// <summary>Payment category
		/// </summary>
		[EntityDispositionNull(true)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		public PaymentCategory PaymentCategory
		{
			get
			{
				// Loaded through GetEntity and cast to PaymentCategory.
				if (_paymentCategory == null && !_paymentCategoryID.IsNull)
					_paymentCategory = (PaymentCategory)EntityDomain.GetEntity(typeof(PaymentCategory), _paymentCategoryID);
				return _paymentCategory;
			}
			set
			{
				if (_paymentCategory == value) return;
				// Same clone-dependent shortcut as PaymentType.
				if(!IsClone && (_paymentCategory == value || _paymentCategory == null && value != null && _paymentCategoryID == value.ID && !value.ID.IsNull)) return;
				_paymentCategory = value;
				if (_paymentCategory != null)
					_paymentCategoryID = _paymentCategory.ID;
				else
					_paymentCategoryID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("PaymentCategory"));
			}
		}
		/// <summary>Payment category ID
		/// </summary>
		[EntityExclude]
		public EntityID PaymentCategoryID
		{
			get
			{
				if (_paymentCategory != null)
					_paymentCategoryID = _paymentCategory.ID;
				return _paymentCategoryID;
			}
			set
			{
				if (_paymentCategoryID == value) return;
				// The ID setter does not check IsClone; it compares IDs alone.
				_paymentCategoryID = value;
				_paymentCategory = null;
				OnPropertyChanged(new PropertyChangedEventArgs("PaymentCategory"));
			}
		}

		/// <summary>Payment sub category
		/// </summary>
		[EntityDispositionNull(true)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		public PaymentSubCategory PaymentSubCategory
		{
			get
			{
				// Loaded through GetEntity and cast to PaymentSubCategory.
				if (_paymentSubCategory == null && !_paymentSubCategoryID.IsNull)
					_paymentSubCategory = (PaymentSubCategory)EntityDomain.GetEntity(typeof(PaymentSubCategory), _paymentSubCategoryID);
				return _paymentSubCategory;
			}
			set
			{
				if (_paymentSubCategory == value) return;
				// Same clone-dependent shortcut as PaymentType and PaymentCategory.
				if(!IsClone && (_paymentSubCategory == value || _paymentSubCategory == null && value != null && _paymentSubCategoryID == value.ID && !value.ID.IsNull)) return;
				_paymentSubCategory = value;
				if (_paymentSubCategory != null)
					_paymentSubCategoryID = _paymentSubCategory.ID;
				else
					_paymentSubCategoryID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("PaymentSubCategory"));
			}
		}
		/// <summary>Payment sub category ID
		/// </summary>
		[EntityExclude]
		public EntityID PaymentSubCategoryID
		{
			get
			{
				if (_paymentSubCategory != null)
					_paymentSubCategoryID = _paymentSubCategory.ID;
				return _paymentSubCategoryID;
			}
			set
			{
				if (_paymentSubCategoryID == value) return;
				// The cached entity is cleared after the ID is stored, so the next getter call
				// reloads it.
				_paymentSubCategoryID = value;
				_paymentSubCategory = null;
				OnPropertyChanged(new PropertyChangedEventArgs("PaymentSubCategory"));
			}
		}

		/// <summary>Balance type which to accredit or debit
		/// </summary>
		[EntityDispositionNull(true)]
		[MapIgnore]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		public BalanceType BalanceType
		{
			get
			{
				// The domain is cast to EntityDomainBase for the Load call; with any other
				// IEntityDomain implementation, the cast throws InvalidCastException on first
				// read.
				if (_balanceType == null && !_balanceTypeID.IsNull)
					_balanceType = (BalanceType)((EntityDomainBase)EntityDomain).Load(typeof(BalanceType), _balanceTypeID);
				return _balanceType;
			}
			set
			{
				// Same no-change shortcut as LegalFrom, with no IsClone exception.
				if (_balanceType == value || _balanceType == null && value != null && _balanceTypeID == value.ID && !value.ID.IsNull) return;
				_balanceType = value;
				if (_balanceType != null)
					_balanceTypeID = _balanceType.ID;
				else
					_balanceTypeID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("BalanceType"));
			}
		}
		/// <summary>The balance type entity id
		/// </summary>
		[EntityExclude]
		public EntityID BalanceTypeID
		{
			get
			{
				if (_balanceType != null)
					_balanceTypeID = _balanceType.ID;
				return _balanceTypeID;
			}
			set
			{
				if (_balanceTypeID == value) return;
				// Storing a new ID and clearing the cache makes the BalanceType getter run Load
				// again on its next read.
				_balanceTypeID = value;
				_balanceType = null;
				OnPropertyChanged(new PropertyChangedEventArgs("BalanceType"));
			}
		}

		/// <summary>
		/// Invoice number
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		public string InvoiceNumber
		{
			get { return _invoiceNumber; }
			set
			{
				// An equal invoice number raises no event.
				if (_invoiceNumber == value) return;
				_invoiceNumber = value;
				OnPropertyChanged(new PropertyChangedEventArgs("InvoiceNumber"));
			}
		}

		/// <summary>
		/// invoice date
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.WorkFlow)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime InvoiceDate
		{
			get { return _invoiceDate; }
			set
			{
				// Exact DateTime comparison, as in the other date setters.
				if (_invoiceDate == value) return;
				_invoiceDate = value;
				OnPropertyChanged(new PropertyChangedEventArgs("InvoiceDate"));
			}
		}
		/// <summary>
		/// Invoice amount
		/// </summary>
		[EntityDispositionType("decimal(24,2)")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create)]
		public double InvoiceAmount
		{
			get { return _invoiceAmount; }
			set
			{
				// Rounded before comparing, like Amount; for example, 3.14159 is stored as 3.14,
				// and a later 3.141 returns here unchanged.
				if (_invoiceAmount == Math.Round(value, 2) ) return;
				_invoiceAmount = Math.Round(value, 2);
				OnPropertyChanged(new PropertyChangedEventArgs("InvoiceAmount"));
			}
		}
	}
}
