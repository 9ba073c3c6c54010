/*
 * Defines a bonus entity that ties a customer, a template, a balance type and two references of
 * any entity type ("in" and "out") to an amount and an expiration date. Each link is kept as a
 * pair: a cached entity object and its EntityID. The object is loaded lazily from EntityDomain the
 * first time it is read. Setting the object also sets the ID, and setting the ID drops the cached
 * object so the next read reloads it. The two references also keep a type name, because the lookup
 * needs it to know what kind of entity to load. Any real change raises PropertyChanged, and
 * assigning the same value raises nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Configuration;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityCollection(typeof(BonusCollection))]
    [EntityReplication(100)]
    public class Bonus : EntityWorkflowBase, IBalanceAffection
    {
        /// <summary>
        /// Cached referenced entity. It is null until ReferenceIn is read or assigned, and while it
        /// is null, _referenceInID and _referenceInType decide what gets loaded.
        /// </summary>
        private TricepsEntityBase _referenceIn;
        private EntityID _referenceInID = EntityID.Null;
        /// <summary>
        /// Type name passed to EntityDomain.GetReference together with the ID. ReferenceIn's setter
        /// writes it, and it can also be set directly through ReferenceInType.
        /// </summary>
        private string _referenceInType;
        private TricepsEntityBase _referenceOut;
        private EntityID _referenceOutID = EntityID.Null;
        private string _referenceOutType;
        private Agent _customer;
        private EntityID _customerID = EntityID.Null;
        private double _amount;
        /// <summary>
        /// The starting value is the same date that MapNullValue on ExpirationDate names, so a new
        /// bonus begins with the mapped "null" date rather than DateTime.MinValue.
        /// </summary>
        private DateTime _expirationDate = new DateTime(1900, 1, 1);
        private BonusTemplate _template;
        private EntityID _templateID = EntityID.Null;
        private BalanceType _balanceType;
        private EntityID _balanceTypeID = EntityID.Null;


        #region Properties
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(ReplicationDirection.BiDirectional)]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Bound | EntityPropertyVisibilityStyle.FormUpdate)]
        public string ReferenceInType
        {
            get { return _referenceInType; }
            set
            {
                // Returning early on an equal value keeps PropertyChanged from firing when nothing
                // changed.
                if (_referenceInType == value) return;
                _referenceInType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ReferenceInType"));
            }
        }
        [EntityExclude]
        [EntityPropertyReplication(ReplicationDirection.BiDirectional)]
        public EntityID ReferenceInID
        {
            get
            {
                // If the entity is already loaded, its current ID wins and is copied back into the
                // field. The field can therefore never disagree with a loaded object.
                if (_referenceIn != null)
                    _referenceInID = _referenceIn.ID;

                return _referenceInID;
            }
            set
            {
                // Setting an ID leaves ReferenceInType untouched, so the type name must match the
                // new ID for the lazy load in ReferenceIn to find the right entity.
                if (_referenceInID == value) return;
                _referenceInID = value;
                // Dropping the cached object makes the next ReferenceIn read load the entity for
                // the new ID. The notification is raised under "ReferenceIn", the entity
                // property's name.
                _referenceIn = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ReferenceIn"));
            }
        }
        [MapIgnore]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Set)]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Bound | EntityPropertyVisibilityStyle.FormUpdate)]
        public TricepsEntityBase ReferenceIn
        {
            get
            {
                // Loads only when nothing is cached and an ID is present, so a null ID simply
                // gives null without a domain call.
                if (_referenceIn == null && !_referenceInID.IsNull)
                    _referenceIn = EntityDomain.GetReference(_referenceInType, _referenceInID);

                return _referenceIn;
            }
            set
            {
                if (_referenceIn == value) return;
                _referenceIn = value;
                // Keeps the ID in step with the object, and a null assignment clears the ID to
                // EntityID.Null.
                if (_referenceIn != null)
                    _referenceInID = _referenceIn.ID;
                else
                    _referenceInID = EntityID.Null;
                // For an IHiddenEntity the base class name is stored instead of the runtime class
                // name. For example, a hidden subclass of a type named Order records "Order", so
                // the later GetReference call uses the visible type.
                if (_referenceIn == null)
                    _referenceInType = null;
                else
                    _referenceInType = _referenceIn is IHiddenEntity ? _referenceIn.GetType().BaseType.Name : _referenceIn.GetType().Name;
                OnPropertyChanged(new PropertyChangedEventArgs("ReferenceIn"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(ReplicationDirection.BiDirectional)]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Bound | EntityPropertyVisibilityStyle.FormUpdate)]
        public string ReferenceOutType
        {
            get { return _referenceOutType; }
            set
            {
                if (_referenceOutType == value) return;
                _referenceOutType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ReferenceOutType"));
            }
        }
        [EntityExclude]
        [EntityPropertyReplication(ReplicationDirection.BiDirectional)]
        public EntityID ReferenceOutID
        {
            get
            {
                // Same pattern as ReferenceInID: a loaded entity's ID is copied back before
                // returning it.
                if (_referenceOut != null)
                    _referenceOutID = _referenceOut.ID;

                return _referenceOutID;
            }
            set
            {
                if (_referenceOutID == value) return;
                _referenceOutID = value;
                // Clears the cached object so ReferenceOut reloads by the new ID, using whatever
                // ReferenceOutType currently holds.
                _referenceOut = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ReferenceOut"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Bound | EntityPropertyVisibilityStyle.FormUpdate)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Set)]
        [MapIgnore]
        public TricepsEntityBase ReferenceOut
        {
            get
            {
                // Lazy load by stored type name and ID, exactly as ReferenceIn does.
                if (_referenceOut == null && !_referenceOutID.IsNull)
                    _referenceOut = EntityDomain.GetReference(_referenceOutType, _referenceOutID);

                return _referenceOut;
            }
            set
            {
                if (_referenceOut == value) return;
                _referenceOut = value;
                if (_referenceOut != null)
                    _referenceOutID = _referenceOut.ID;
                else
                    _referenceOutID = EntityID.Null;
                // The type name is derived just as in ReferenceIn's setter, with hidden entities
                // recorded under their base class name.
                if (_referenceOut == null)
                    _referenceOutType = null;
                else
                    _referenceOutType = _referenceOut is IHiddenEntity ? _referenceOut.GetType().BaseType.Name : _referenceOut.GetType().Name;
                OnPropertyChanged(new PropertyChangedEventArgs("ReferenceOut"));
            }
        }
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Set)]
        [MapIgnore]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Bound | EntityPropertyVisibilityStyle.FormUpdate)]
        public Agent Customer
        {
            get
            {
                // The agent is fetched through EntityDomain.GetAgent only once. Later reads return
                // the cached object.
                if (this._customer == null && !this._customerID.IsNull)
                    this._customer = this.EntityDomain.GetAgent(this._customerID);
                return this._customer;
            }
            set
            {
                // The early return also covers an unloaded customer whose ID already matches the
                // incoming value. In that case the object stays uncached, no event fires, and the
                // next read loads it through GetAgent.
                if (this._customer == value || (this._customer == null && value != null && this._customerID == value.ID && !value.ID.IsNull))
                    return;
                this._customer = value;
                if (this._customer != null)
                    this._customerID = this._customer.ID;
                else
                    this._customerID = EntityID.Null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Customer"));
            }
        }

        [EntityExclude]
        public EntityID CustomerID
        {
            get
            {
                // Refreshes the stored ID from a loaded customer before returning it.
                if (this._customer != null)
                    this._customerID = this._customer.ID;
                return this._customerID;
            }
            set
            {
                if (this._customerID == value)
                    return;
                this._customerID = value;
                // Clearing the cached agent forces Customer to reload it for the new ID on its
                // next read.
                this._customer = null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("From"));
            }
        }
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Set)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Bound | EntityPropertyVisibilityStyle.FormUpdate| EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.FormView)]
        [EntityDispositionType("decimal(24,2)")]
        public double Amount
        {
            get { return _amount; }
            set
            {
                // Values are rounded to two places, in keeping with decimal(24,2), before they are
                // compared and stored. For example, assigning 12.344 when 12.34 is stored rounds
                // to 12.34, matches, and raises no event, while 12.345678 is stored as 12.35.
                if (_amount == Math.Round(value, 2)) return;
                _amount = Math.Round(value, 2);
                this.OnPropertyChanged(new PropertyChangedEventArgs("Amount"));
            }
        }
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Set)]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Bound | EntityPropertyVisibilityStyle.FormUpdate)]
        [MapNullValue("01/01/1900", typeof(DateTime))]
        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set 
            {
                if (_expirationDate == value) return;
                _expirationDate = value;
                // The event name matches the property name, so binding to "ExpirationDate"
                // sees this notification.
                OnPropertyChanged(new PropertyChangedEventArgs("ExpirationDate"));
            }
        }
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Set)]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Bound | EntityPropertyVisibilityStyle.FormUpdate)]
        [MapIgnore]
        public BonusTemplate Template
        {
            get
            {
                // The template is loaded through GetBonusTemplate only when it is not cached and
                // its ID is not null.
                if (this._template == null && !this._templateID.IsNull)
                    this._template = this.EntityDomain.GetBonusTemplate(this._templateID);
                return this._template;
            }
            set
            {
                // An unloaded template with the same non-null ID counts as unchanged, which
                // matches the Customer setter.
                if (this._template == value || (this._template == null && value != null && this._templateID == value.ID && !value.ID.IsNull))
                    return;
                this._template = value;
                if (this._template != null)
                    this._templateID = this._template.ID;
                else
                    this._templateID = EntityID.Null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Template"));
            }
        }
        [EntityExclude]
        public EntityID TemplateID
        {
            get
            {
                if (this._template != null)
                    this._templateID = this._template.ID;
                return this._templateID;
            }
            set
            {
                if (this._templateID == value)
                    return;
                this._templateID = value;
                this._template = null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Template"));
            }
        }

        /// <summary>
        /// Visibility None keeps this link out of lists and forms, and the disposition attribute
        /// allows it to be null.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [EntityDispositionNull(true)]
        [MapIgnore]
        public BalanceType BalanceType
        {
            get
            {
                // Loads through EntityDomainBase.Load, so EntityDomain must be an EntityDomainBase
                // here or the cast throws InvalidCastException.
                if (_balanceType == null && !_balanceTypeID.IsNull)
                    _balanceType = (BalanceType)((EntityDomainBase)EntityDomain).Load(typeof(BalanceType), _balanceTypeID);
                return _balanceType;
            }
            set
            {
                // The same no-op rules as Customer and Template: an identical object, or an
                // unloaded link whose non-null ID matches, changes nothing.
                if (_balanceType == value || (_balanceType == null && value != null && _balanceTypeID == value.ID && !value.ID.IsNull))
                    return;
                _balanceType = value;
                if (_balanceType != null)
                    _balanceTypeID = _balanceType.ID;
                else
                    _balanceTypeID = EntityID.Null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("BalanceType"));
            }
        }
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
                if (_balanceTypeID == value)
                    return;
                _balanceTypeID = value;
                // Dropping the cached object makes BalanceType reload by the new ID on its next
                // read.
                _balanceType = null;
                OnPropertyChanged(new PropertyChangedEventArgs("BalanceType"));
            }
        }
        #endregion
        #region Ctor
        /// <summary>
        /// This constructor passes no domain. Every lazy getter reads EntityDomain, so it must be
        /// available before any link is read.
        /// </summary>
        protected Bonus(){}
        /// <summary>
        /// Hands the domain to the base class, and all lazy lookups in this class go through it.
        /// </summary>
        public Bonus(IEntityDomain entityDomain): base(entityDomain)
        {
        } 
        #endregion
    }
}
