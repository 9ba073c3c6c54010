/*
 * Defines a payment entity that holds an amount rounded to cents, optional cheque details, a
 * free-text reason, several dates, a signature and a set of related entities: sender and receiver
 * agents, their legal agents, a target agent, the signing user, type, category, subcategory,
 * balance type and a reference to any entity. Each relation keeps a cached object next to an
 * EntityID, and the two are kept in step. Objects load lazily through EntityDomain on first read.
 * Setting the ID drops the cached object, and setting the object rewrites the ID. Every setter
 * returns early when nothing changes and otherwise raises OnPropertyChanged, so listeners see only
 * real changes.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// The hidden-type attribute names the nested PaymentND class, which stands in for a payment
    /// whose data is not available. The collection attribute names PaymentCollection as the list
    /// type for this entity.
    /// </summary>
    [EntityHiddenType(typeof(Payment.PaymentND))]
    [EntityCollection(typeof(PaymentCollection))]
    [EntityReplication(100)]
    public class Payment : EntityWorkflowBase, ISignedEntity, IBalanceAffection
    {
        /// <summary>
        /// A placeholder subclass that carries only an ID. It also implements IHiddenEntity, which
        /// the Reference setter checks to record the base type name instead of this nested type's
        /// name.
        /// </summary>
        internal class PaymentND : Payment, IHiddenEntity
        {
            #region Constructors

            /// <summary>
            /// Calls the plain Payment constructor, so every field keeps its declared default. Only
            /// the ID and the Number text are set.
            /// </summary>
            public PaymentND(IEntityDomain entityDomain, EntityID id)
                : base(entityDomain)
            {
                ID = id;
                this.Number = " << Значение не доступно >> ";
            }

            #endregion
        }

        #region Members

        /// <summary>
        /// The amount is stored already rounded to two decimals by the Amount setter.
        /// </summary>
        private double _amount = default(System.Double);
        private Agent _agentFrom = default(Agent);
        /// <summary>
        /// Each relation is held as an object field plus an ID field. While the object is null, the
        /// ID alone describes the relation and the object getter loads from it.
        /// </summary>
        private EntityID _agentFromID = EntityID.Null;
        private Agent _agentTo = default(Agent);
        private EntityID _agentToID = EntityID.Null;
        /// <summary>
        /// 1900-01-01 is the same date given to MapNullValue on the DateTime properties, so a field
        /// that was never set holds exactly the value mapped as null.
        /// </summary>
        private DateTime _dateTime = new System.DateTime(1900, 1, 1);
        private DateTime _registrationDateTime = new System.DateTime(1900, 1, 1);
        private string _reason = default(System.String);
        private string _chequeNumber = default(System.String);
        private Boolean _cheque = false;
        private DateTime _chequeDate = new System.DateTime(1900, 1, 1);
        private TricepsEntityBase _reference = default(TricepsEntityBase);
        private EntityID _referenceID = EntityID.Null;
        private string _referenceType = default(System.String);
        private Agent _legalFrom = default(Agent);
        private EntityID _legalFromID = EntityID.Null;
        private Agent _target = default(Agent);
        private EntityID _targetID = EntityID.Null;
        private Agent _legalTo = default(Agent);
        private EntityID _legalToID = EntityID.Null;
        private User _signedBy = default(User);
        private EntityID _signedByID = EntityID.Null;
        private string _signatureInfo = default(System.String);
        private DateTime _signedDateTime = new System.DateTime(1900, 1, 1);
        private PaymentType _paymentType = default(PaymentType);
        private EntityID _paymentTypeID = EntityID.Null;
        private PaymentCategory _paymentCategory = default(PaymentCategory);
        private EntityID _paymentCategoryID = EntityID.Null;
        private PaymentSubCategory _paymentSubCategory = default(PaymentSubCategory);
        private EntityID _paymentSubCategoryID = EntityID.Null;
        /// <summary>
        /// Has no initializer, unlike the other object fields, but as a reference field it still
        /// starts as null.
        /// </summary>
        private BalanceType _balanceType;
        private EntityID _balanceTypeID = EntityID.Null;
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field at its declared default. The EntityDomain passed here is what the
        /// lazy getters use later to load related entities.
        /// </summary>
        public Payment(IEntityDomain entityDomain) : base(entityDomain)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to "0", which is false. Like most user-facing properties here, it is marked to
        /// be shown in the property grid and hidden on a non-null reference.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference
            | EntityPropertyVisibilityStyle.UserVisible
            )]
        [EntityDispositionDefault("0")]
        public Boolean Cheque
        {
            get { return _cheque; }
            set
            {
                // Returning early on an equal value means setting a property to what it already
                // holds raises no PropertyChanged event.
                if (_cheque == value)
                    return;
                _cheque = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Cheque"));
            }
        }

        /// <summary>
        /// The length attribute limits the stored number to 50 characters. The setter itself does
        /// not check length, so a longer string is accepted here.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference
            | EntityPropertyVisibilityStyle.UserVisible
            )]
        [EntityDispositionLength(50)]
        [EntityDispositionDefault("''")]
        public string ChequeNumber
        {
            get { return _chequeNumber; }
            set
            {
                if (_chequeNumber == value)
                    return;
                _chequeNumber = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ChequeNumber"));
            }
        }

        /// <summary>
        /// Unlike the cheque flag and number, this property asks for the database current date as
        /// its default. An unset field still holds 1900-01-01, which MapNullValue maps as null.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference
            | EntityPropertyVisibilityStyle.UserVisible
            )]
        [Ralnevio.Jacar.Data.Mapping.MapNullValue("01/01/1900", typeof(System.DateTime))]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.DatabaseCurrentDate)]
        public DateTime ChequeDateTime
        {
            get { return _chequeDate; }
            set
            {
                if (_chequeDate == value)
                    return;
                _chequeDate = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ChequeDateTime"));
            }
        }

        /// <summary>
        /// Holds the entity type name that the Reference getter passes to EntityDomain.GetReference
        /// together with ReferenceID. Both values are needed to load the reference.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference
            | EntityPropertyVisibilityStyle.UserVisible
            )]
        [EntityPropertyReplication(ReplicationDirection.Local)]
        public string ReferenceType
        {
            get { return _referenceType; }
            set
            {
                if (_referenceType == value)
                    return;
                _referenceType = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ReferenceType"));
            }
        }

        /// <summary>
        /// The raw ID half of the Reference pair. It is excluded from the entity layer, while
        /// Reference is excluded from mapping.
        /// </summary>
        [EntityPropertyReplication(ReplicationDirection.Local)]
        [EntityExclude()]
        public EntityID ReferenceID
        {
            // Reading the ID copies it from a loaded reference first, so an ID the object received
            // after the cache was filled is still returned.
            get { if (_reference != null) _referenceID = _reference.ID; return _referenceID; }
            set
            {
                if (_referenceID == value)
                    return;
                // Only the ID and cached object change here. ReferenceType keeps its old value, so
                // a caller who points at another kind of entity must set ReferenceType as well, or
                // the next load will use the wrong type name.
                _referenceID = value;
                _reference = null;
                // The event names Reference, not ReferenceID, so listeners bound to the object
                // property see the change.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Reference"));
            }
        }

        /// <summary>
        /// A reference that can point to any TricepsEntityBase, so the type name is stored
        /// alongside the ID instead of being fixed by the property type.
        /// </summary>
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference
            | EntityPropertyVisibilityStyle.UserVisible
            )]
        public TricepsEntityBase Reference
        {
            get
            {
                // Loads only when nothing is cached and the ID is set. With a null ID the getter
                // returns null without calling the domain.
                if (_reference == null && !_referenceID.IsNull)
                    _reference = EntityDomain.GetReference(_referenceType, _referenceID);
                return _reference;
            }
            set
            {
                // This setter compares object references only. Assigning an unloaded copy of the
                // same entity is treated as a change.
                if (_reference == value)
                    return;
                _reference = value;
                // Keeps the ID in step with the object. Clearing the object also clears the ID to
                // EntityID.Null.
                if (_reference != null) _referenceID = _reference.ID; else _referenceID = EntityID.Null;
                if (_reference == null) _referenceType = null;
                else _referenceType = (_reference is Ralnevio.Jacar.Entity.IHiddenEntity) ?
                    _reference.GetType().BaseType.Name : _reference.GetType().Name;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Reference"));
            }
        }
        
        /// <summary>
        /// Free-text reason. The default attribute on it is the same database-current-date style
        /// used on the date and agent properties.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference            
            | EntityPropertyVisibilityStyle.UserVisible)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.DatabaseCurrentDate)]
        public string Reason
        {
            get { return _reason; }
            set
            {
                if (_reason == value)
                    return;
                _reason = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Reason"));
            }
        }
        
        /// <summary>
        /// Marked read-only for display, but the public setter still accepts values from code. The
        /// database type decimal(24,2) matches the two-decimal rounding done in the setter.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ReadOnly
            | EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference
            | EntityPropertyVisibilityStyle.UserVisible
            )]
        [EntityDispositionType ("decimal(24,2)")]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.DatabaseCurrentDate)]
        public double Amount
        {
            get { return _amount; }
            set
            {
                // The incoming value is rounded before the comparison. For example, with 12.35
                // stored, setting 12.3456 rounds to 12.35 and no event is raised.
                if (_amount == Math.Round(value, 2))
                    return;
                // Math.Round with two digits uses its default midpoint rule, so the stored value
                // never has more than two decimals. This lets it fit decimal(24,2).
                _amount = Math.Round(value, 2);
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Amount"));
            }
        }

        /// <summary>
        /// Nullable relation loaded through the generic GetEntity with typeof(Agent) and then cast.
        /// From and To use GetAgent instead.
        /// </summary>
        [EntityDispositionNull(true)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        public Agent LegalFrom
        {
            get
            {
                // The cast assumes GetEntity returns an Agent for this ID. Any other type would
                // throw InvalidCastException here.
                if (_legalFrom == null && !_legalFromID.IsNull)
                    _legalFrom = (Agent)EntityDomain.GetEntity(typeof(Agent), _legalFromID);
                return _legalFrom;
            }
            set
            {
                // The second test skips the assignment when nothing is loaded yet but the new
                // agent has the same non-null ID as the stored one. The field stays unloaded and
                // no event is raised.
                if (_legalFrom == value || (_legalFrom == null && value != null && _legalFromID == value.ID && !value.ID.IsNull))
                    return;
                _legalFrom = value;
                // Setting null also resets the ID, so a cleared relation cannot be reloaded by the
                // getter.
                if (_legalFrom != null) _legalFromID = _legalFrom.ID; else _legalFromID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LegalFrom"));
            }
        }

        /// <summary>
        /// Setting this ID drops any loaded LegalFrom, and the next read of LegalFrom loads the
        /// agent for the new ID.
        /// </summary>
        [EntityExclude()]
        public EntityID LegalFromID
        {
            // If an agent object is cached, its current ID overwrites the stored one before the ID
            // is returned.
            get { if (_legalFrom != null) _legalFromID = _legalFrom.ID; return _legalFromID; }
            set
            {
                if (_legalFromID == value)
                    return;
                _legalFromID = value;
                _legalFrom = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LegalFrom"));
            }
        }

        /// <summary>
        /// Sender agent, loaded by ID through EntityDomain.GetAgent on first read.
        /// </summary>
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.DatabaseCurrentDate)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference            
            | EntityPropertyVisibilityStyle.UserVisible)]
        public Agent From
        {
            get
            {
                // The result is cached in _agentFrom, so later reads do not call the domain until
                // FromID is changed.
                if (_agentFrom == null && !_agentFromID.IsNull)
                    _agentFrom = EntityDomain.GetAgent(_agentFromID);
                return _agentFrom;
            }
            set
            {
                // Same unloaded-same-ID shortcut as LegalFrom: assigning the agent whose ID is
                // already stored leaves the relation unloaded and silent.
                if (_agentFrom == value || (_agentFrom == null && value != null && _agentFromID == value.ID && !value.ID.IsNull))
                    return;
                _agentFrom = value;
                if (_agentFrom != null) _agentFromID = _agentFrom.ID; else _agentFromID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("From"));
            }
        }

        /// <summary>
        /// The event raised on change is "From", so bindings on the agent refresh when only the ID
        /// is set.
        /// </summary>
        [EntityExclude()]
        public EntityID FromID
        {
            get { if (_agentFrom != null) _agentFromID = _agentFrom.ID; return _agentFromID; }
            set
            {
                if (_agentFromID == value)
                    return;
                _agentFromID = value;
                _agentFrom = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("From"));
            }
        }

        /// <summary>
        /// Nullable relation to an agent. Its setter treats clones differently from other
        /// instances.
        /// </summary>
        [EntityDispositionNull(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference            
            | EntityPropertyVisibilityStyle.UserVisible)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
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
                // A plain reference-equality check runs first, for clones and non-clones alike.
                if (_target == value)
                    return;
                // отношение от Платежа к директору нужно только для формально,
                // ужасно тормозит сохранение платежа поэтому обрезаем
                if (!IsClone)
                {
                    // Only non-clones use the unloaded-same-ID shortcut. On a clone, assigning an
                    // agent with the stored ID still replaces the cached field and raises
                    // "Target".
                    if (_target == value || (_target == null && value != null && _targetID == value.ID && !value.ID.IsNull))
                        return;
                }
                // Reached for every new object reference on a clone, and for non-clones whose ID
                // differs or whose field was already loaded.
                _target = value;
                if (_target != null) _targetID = _target.ID; else _targetID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Target"));
            }
        }

        /// <summary>
        /// Setting the ID clears _target, so a clone's assigned agent is dropped and reloaded
        /// through GetEntity on the next read.
        /// </summary>
        [EntityExclude()]
        public EntityID TargetID
        {
            get { if (_target != null) _targetID = _target.ID; return _targetID; }
            set
            {
                if (_targetID == value)
                    return;
                _targetID = value;
                _target = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Target"));
            }
        }

        /// <summary>
        /// Receiver agent, loaded through GetAgent in the same way as From.
        /// </summary>
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference            
            | EntityPropertyVisibilityStyle.UserVisible)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.DatabaseCurrentDate)]
        public Agent To
        {
            get
            {
                // Nothing is loaded while ToID is null. A null ID simply gives a null To.
                if (_agentTo == null && !_agentToID.IsNull)
                    _agentTo = EntityDomain.GetAgent(_agentToID);
                return _agentTo;
            }
            set
            {
                if (_agentTo == value || (_agentTo == null && value != null && _agentToID == value.ID && !value.ID.IsNull))
                    return;
                _agentTo = value;
                if (_agentTo != null) _agentToID = _agentTo.ID; else _agentToID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("To"));
            }
        }

        /// <summary>
        /// Writing the same ID that is already stored leaves the cached agent in place and raises
        /// no event.
        /// </summary>
        [EntityExclude()]
        public EntityID ToID
        {
            get { if (_agentTo != null) _agentToID = _agentTo.ID; return _agentToID; }
            set
            {
                if (_agentToID == value)
                    return;
                _agentToID = value;
                _agentTo = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("To"));
            }
        }

        /// <summary>
        /// Receiver-side legal agent. It is nullable and loaded through GetEntity with a cast to
        /// Agent, like LegalFrom.
        /// </summary>
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        [EntityDispositionNull(true)]
        public Agent LegalTo
        {
            get
            {
                if (_legalTo == null && !_legalToID.IsNull)
                    _legalTo = (Agent)EntityDomain.GetEntity(typeof(Agent), _legalToID);
                return _legalTo;
            }
            set
            {
                // An unloaded relation whose stored ID equals the new agent's non-null ID is left
                // as is.
                if (_legalTo == value || (_legalTo == null && value != null && _legalToID == value.ID && !value.ID.IsNull))
                    return;
                _legalTo = value;
                if (_legalTo != null) _legalToID = _legalTo.ID; else _legalToID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LegalTo"));
            }
        }

        /// <summary>
        /// The change event names LegalTo, matching the object property rather than this ID
        /// property.
        /// </summary>
        [EntityExclude()]
        public EntityID LegalToID
        {
            get { if (_legalTo != null) _legalToID = _legalTo.ID; return _legalToID; }
            set
            {
                if (_legalToID == value)
                    return;
                _legalToID = value;
                _legalTo = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LegalTo"));
            }
        }

        /// <summary>
        /// The user who signed. It is loaded by ID through GetEntity and cast to User, so the ID
        /// must belong to a User.
        /// </summary>
        [EntityDispositionNull(true)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        public User SignedBy
        {
            get
            {
                if (_signedBy == null && !_signedByID.IsNull)
                    _signedBy = (User)EntityDomain.GetEntity(typeof(User), _signedByID);
                return _signedBy;
            }
            set
            {
                // The same ID shortcut applies: setting the signing user to an unloaded copy of
                // the stored user changes nothing.
                if (_signedBy == value || (_signedBy == null && value != null && _signedByID == value.ID && !value.ID.IsNull))
                    return;
                _signedBy = value;
                if (_signedBy != null) _signedByID = _signedBy.ID; else _signedByID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SignedBy"));
            }
        }

        /// <summary>
        /// Reading this returns the loaded user's ID when one is cached, otherwise the stored ID.
        /// </summary>
        [EntityExclude()]
        public EntityID SignedByID
        {
            get { if (_signedBy != null) _signedByID = _signedBy.ID; return _signedByID; }
            set
            {
                if (_signedByID == value)
                    return;
                _signedByID = value;
                _signedBy = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SignedBy"));
            }
        }

        /// <summary>
        /// Plain text kept with the signature. The setter raises the event only when the string
        /// differs by ordinal equality.
        /// </summary>
        public string SignatureInfo
        {
            get { return _signatureInfo; }
            set
            {
                if (_signatureInfo == value)
                    return;
                _signatureInfo = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SignatureInfo"));
            }
        }

        /// <summary>
        /// Defaults to 1900-01-01, which MapNullValue maps as null, so an unsigned payment has no
        /// signed date in storage.
        /// </summary>
        [Ralnevio.Jacar.Data.Mapping.MapNullValue("01/01/1900", typeof(System.DateTime))]
        public DateTime SignedDateTime
        {
            get { return _signedDateTime; }
            set
            {
                if (_signedDateTime == value)
                    return;
                _signedDateTime = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SignedDateTime"));
            }
        }

        /// <summary>
        /// The payment's own date. The field default of 1900-01-01 is the mapped null value, as on
        /// the other dates.
        /// </summary>
        [Ralnevio.Jacar.Data.Mapping.MapNullValue("01/01/1900", typeof(System.DateTime))]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference            
            | EntityPropertyVisibilityStyle.UserVisible)]
        public DateTime DateTime
        {
            get { return _dateTime; }
            set
            {
                if (_dateTime == value)
                    return;
                _dateTime = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DateTime"));
            }
        }

        /// <summary>
        /// Registration date, separate from DateTime, with the same null-date mapping and change
        /// check.
        /// </summary>
        [Ralnevio.Jacar.Data.Mapping.MapNullValue("01/01/1900", typeof(System.DateTime))]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference            
            | EntityPropertyVisibilityStyle.UserVisible)]
        public DateTime RegistrationDateTime
        {
            get { return _registrationDateTime; }
            set
            {
                if (_registrationDateTime == value)
                    return;
                _registrationDateTime = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RegistrationDateTime"));
            }
        }

        /// <summary>
        /// Nullable type relation. Its setter uses the same clone rule as Target.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference            
            | EntityPropertyVisibilityStyle.UserVisible)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        [EntityDispositionNull(true)]
        public PaymentType PaymentType
        {
            get
            {
                if (_paymentType == null && !_paymentTypeID.IsNull)
                    _paymentType = (PaymentType)EntityDomain.GetEntity(typeof(PaymentType), _paymentTypeID);
                return _paymentType;
            }
            set
            {
                // The plain equality check applies before the clone test, so assigning the
                // identical object is always a no-op.
                if (_paymentType == value)
                    return;
                // отношение от Платежа к типу нужно только для формально,
                // ужасно тормозит сохранение платежа поэтому обрезаем
                if (!IsClone)
                {
                    // For non-clones, assigning an unloaded type with the stored ID is skipped.
                    // For clones the field is assigned and "PaymentType" is raised.
                    if (_paymentType == value || (_paymentType == null && value != null && _paymentTypeID == value.ID && !value.ID.IsNull))
                        return;
                }
                _paymentType = value;
                if (_paymentType != null) _paymentTypeID = _paymentType.ID; else _paymentTypeID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PaymentType"));
            }
        }

        /// <summary>
        /// Clearing or changing this ID drops the cached PaymentType. The next read loads from the
        /// domain again.
        /// </summary>
        [EntityExclude()]
        public EntityID PaymentTypeID
        {
            get { if (_paymentType != null) _paymentTypeID = _paymentType.ID; return _paymentTypeID; }
            set
            {
                if (_paymentTypeID == value)
                    return;
                _paymentTypeID = value;
                _paymentType = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PaymentType"));
            }
        }


        /// <summary>
        /// Nullable category relation, loaded through GetEntity and cast to PaymentCategory.
        /// </summary>
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        [EntityDispositionNull(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference            
            | EntityPropertyVisibilityStyle.UserVisible)]
        public PaymentCategory PaymentCategory
        {
            get
            {
                if (_paymentCategory == null && !_paymentCategoryID.IsNull)
                    _paymentCategory = (PaymentCategory)EntityDomain.GetEntity(typeof(PaymentCategory), _paymentCategoryID);
                return _paymentCategory;
            }
            set
            {
                if (_paymentCategory == value)
                    return;
                // отношение от Платежа к категории нужно только для формально,
                // ужасно тормозит сохранение платежа поэтому обрезаем
                if (!IsClone)
                {
                    // The same clone rule applies as for Target and PaymentType: only non-clones
                    // skip the same-ID assignment to an unloaded field.
                    if (_paymentCategory == value || (_paymentCategory == null && value != null && _paymentCategoryID == value.ID && !value.ID.IsNull))
                        return;
                }
                _paymentCategory = value;
                if (_paymentCategory != null) _paymentCategoryID = _paymentCategory.ID; else _paymentCategoryID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PaymentCategory"));
            }
        }

        /// <summary>
        /// On read, the ID comes from the cached category when one is loaded, so it tracks that
        /// object's ID.
        /// </summary>
        [EntityExclude()]
        public EntityID PaymentCategoryID
        {
            get { if (_paymentCategory != null) _paymentCategoryID = _paymentCategory.ID; return _paymentCategoryID; }
            set
            {
                if (_paymentCategoryID == value)
                    return;
                _paymentCategoryID = value;
                _paymentCategory = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PaymentCategory"));
            }
        }

        /// <summary>
        /// Nullable subcategory relation. It has its own ID and is not derived from PaymentCategory
        /// in this class.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference            
            | EntityPropertyVisibilityStyle.UserVisible)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        [EntityDispositionNull(true)]
        public PaymentSubCategory PaymentSubCategory
        {
            get
            {
                if (_paymentSubCategory == null && !_paymentSubCategoryID.IsNull)
                    _paymentSubCategory = (PaymentSubCategory)EntityDomain.GetEntity(typeof(PaymentSubCategory), _paymentSubCategoryID);
                return _paymentSubCategory;
            }
            set
            {
                if (_paymentSubCategory == value)
                    return;
                // отношение от Платежа к субкатегории нужно только для формально,
                // ужасно тормозит сохранение платежа поэтому обрезаем
                if (!IsClone)
                {
                    // Clones bypass this shortcut and always store the given subcategory object,
                    // even when its ID matches.
                    if (_paymentSubCategory == value || (_paymentSubCategory == null && value != null && _paymentSubCategoryID == value.ID && !value.ID.IsNull))
                        return;
                }
                _paymentSubCategory = value;
                if (_paymentSubCategory != null) _paymentSubCategoryID = _paymentSubCategory.ID; else _paymentSubCategoryID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PaymentSubCategory"));
            }
        }

        /// <summary>
        /// The event raised names PaymentSubCategory, so listeners on the object are told when only
        /// the ID changes.
        /// </summary>
        [EntityExclude()]
        public EntityID PaymentSubCategoryID
        {
            get { if (_paymentSubCategory != null) _paymentSubCategoryID = _paymentSubCategory.ID; return _paymentSubCategoryID; }
            set
            {
                if (_paymentSubCategoryID == value)
                    return;
                _paymentSubCategoryID = value;
                _paymentSubCategory = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PaymentSubCategory"));
            }
        }

        /// <summary>
        /// Nullable balance-type relation. Unlike the others, it is loaded through
        /// EntityDomainBase.Load.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.PropertyGridDisplayed
            | EntityPropertyVisibilityStyle.HiddenOnNonNullReference            
            | EntityPropertyVisibilityStyle.UserVisible)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.DatabaseCurrentDate)]
        [EntityDispositionNull(true)]
        public BalanceType BalanceType
        {
            get
            {
                // The domain must be an EntityDomainBase for this cast. Any other IEntityDomain
                // throws InvalidCastException on the first read with a non-null ID.
                if (_balanceType == null && !_balanceTypeID.IsNull)
                    _balanceType = (BalanceType)((EntityDomainBase)EntityDomain).Load(typeof(BalanceType), _balanceTypeID);
                return _balanceType;
            }
            set
            {
                // Non-clones and clones alike skip the assignment when the unloaded field's stored
                // ID equals the new value's non-null ID.
                if (_balanceType == value || (_balanceType == null && value != null && _balanceTypeID == value.ID && !value.ID.IsNull))
                    return;
                _balanceType = value;
                if (_balanceType != null) _balanceTypeID = _balanceType.ID; else _balanceTypeID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BalanceType"));
            }
        }

        /// <summary>
        /// Setting the ID drops the cached balance type, which is reloaded through Load on the next
        /// read.
        /// </summary>
        [EntityExclude()]
        public EntityID BalanceTypeID
        {
            // A loaded balance type's ID overwrites the stored one before it is returned, as with
            // every other relation ID here.
            get { if (_balanceType != null) _balanceTypeID = _balanceType.ID; return _balanceTypeID; }
            set
            {
                if (_balanceTypeID == value)
                    return;
                _balanceTypeID = value;
                _balanceType = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BalanceType"));
            }
        }
        #endregion
    }
}
