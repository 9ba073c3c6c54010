/*
 * Defines an obligation-to-agent entity with an amount rounded to cents, registration and
 * signature dates, a reason, and links to a contractor, an arbitrary referenced entity, a signing
 * user, a payment type, category and subcategory, and a balance type. Each link is held twice, as
 * a cached object and as an EntityID. Setting the ID drops the cached object, and setting the
 * object rewrites the ID. Reading the object loads it lazily from EntityDomain when only the ID is
 * known. Every setter returns early on an unchanged value and otherwise raises OnPropertyChanged,
 * and ID setters report the name of the object property. The nested ObligationND is the hidden
 * variant named in EntityHiddenTypeAttribute.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Класс описывающий сущность "Сумма.Обязательство перед агентом"
    /// </summary>
    [EntityCollectionAttribute(typeof(ObligationCollection))]
    [EntityReplicationAttribute(100)]
    [EntityHiddenTypeAttribute(typeof(Obligation.ObligationND))]
    public class Obligation : EntityWorkflowBase, ISignedEntity, IBalanceAffection
    {
        #region Members

        /// <summary>
        /// Сумма.Обязательство перед агентом
        /// </summary>
        private double _amount;
        /// <summary>
        /// Контрагент. Объект
        /// </summary>
        private Agent _contractor;
        /// <summary>
        /// Дата регистрации
        /// </summary>
        private DateTime _dateTime=new DateTime(1900,1,1);
        /// <summary>
        /// Контрагент - ID
        /// </summary>
        private EntityID _contractorID=EntityID.Null;
        /// <summary>
        /// Основание.Обязательства перед агентом
        /// </summary>
        private string _reason;
        /// <summary>
        /// Ссылка на сущность.Объект
        /// </summary>
        private TricepsEntityBase _reference;
        /// <summary>
        /// Ссылка на сущность. - тип сущности
        /// </summary>
        private string _referenceType;
        /// <summary>
        /// Ссылка на сущность. - ID
        /// </summary>
        private EntityID _referenceID=EntityID.Null;
        /// <summary>
        /// Кем подписано. Объект
        /// </summary>
        private User          _signedBy;
        /// <summary>
        /// Кем подписано. ID
        /// </summary>
        private EntityID _signedByID=EntityID.Null;
        /// <summary>
        /// Информация, переданная ОФД 
        /// </summary>
        private string        _signatureInfo;
        /// <summary>
        /// Дата подписи
        /// </summary>
        private DateTime      _signedDateTime=new DateTime(1900,1,1);
        /// <summary>
        /// Зарегистрирован в базе.
        /// </summary>
        private DateTime      _registrationDateTime = new DateTime(1900,1,1);
        /// <summary>
        /// Тип платежа.
        /// </summary>
        private PaymentType _paymentType = null;
        /// <summary>
        /// ID типа платежа.
        /// </summary>
        private EntityID _paymentTypeID = EntityID.Null;
        /// <summary>
        /// Категория платежа.
        /// </summary>
        private PaymentCategory _paymentCategory = null;
        /// <summary>
        /// ID категории платежа.
        /// </summary>
        private EntityID _paymentCategoryID = EntityID.Null;
        /// <summary>
        /// Subкатегория платежа.
        /// </summary>
        private PaymentSubCategory _paymentSubCategory = null;
        /// <summary>
        /// ID Subкатегория платежа.
        /// </summary>
        private EntityID _paymentSubCategoryID = EntityID.Null;
        /// <summary>
        /// Тип баланса.
        /// </summary>
        private BalanceType _balanceType = null;
        /// <summary>
        /// ID типа баланса.
        /// </summary>
        private EntityID _balanceTypeID = EntityID.Null;

        #endregion

        #region Constructor

        /// <summary>
        /// No setup beyond the base: links start as EntityID.Null and all three dates as
        /// 1900-01-01, the same date given to the MapNullValue attributes below.
        /// </summary>
        public Obligation(IEntityDomain entityDomain)
            : base(entityDomain)
        {
            
        }    
        #endregion
        #region Properties

        /// <summary>
        /// Ссылка на сущность. - тип сущности
        /// </summary>
        [EntityPropertyReplicationAttribute(ReplicationDirection.None)]
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        public string ReferenceType
        {
            get { return _referenceType; }
            set
            {
                // Changing only the type name leaves _reference and _referenceID untouched. A
                // later lazy load in Reference therefore combines the new name with the old ID.
                if (_referenceType == value) return;

                _referenceType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ReferenceType"));
            }
        }

        /// <summary>
        /// Ссылка на сущность. - ID
        /// </summary>
        [EntityPropertyReplicationAttribute(ReplicationDirection.None)]
        [EntityExcludeAttribute()]
        public EntityID ReferenceID
        {
            get
            {
                // A loaded object's ID wins: it is copied into _referenceID before returning, so
                // the field follows any later change to that object's ID.
                if (_reference != null)
                    _referenceID = _reference.ID;

                return _referenceID;
            }
            set
            {
                // A new ID discards the cached object so the next Reference read reloads it, and
                // the event is raised as Reference, not ReferenceID. _referenceType is kept, so it
                // must already name the type that the new ID belongs to.
                if (_referenceID == value) return;

                _referenceID = value;
                _reference = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
            }
        }

        /// <summary>
        /// Ссылка на сущность. - Объект
        /// </summary>
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        [MapIgnore()]
        public TricepsEntityBase Reference
        {
            get
            {
                // Loads only when nothing is cached and the ID is set, passing both the stored
                // type name and the ID to EntityDomain.GetReference. With a null ID it returns
                // null without any lookup.
                if (_reference == null && !_referenceID.IsNull)
                    _reference = EntityDomain.GetReference(_referenceType, _referenceID);

                return _reference;
            }
            set
            {
                if (_reference == value) return;

                _reference = value;

                // Assigning an object rewrites all three parts together: the ID comes from the
                // object or becomes EntityID.Null, and the type name is set below or cleared to
                // null.
                if (_reference != null)
                    _referenceID = _reference.ID;
                else
                    _referenceID = EntityID.Null;

                // For a hidden entity the name of its base class is stored, so an
                // Obligation.ObligationND is recorded as Obligation and GetReference can resolve
                // it. Other entities store their own class name.
                if (_reference == null)
                    _referenceType = null;
                else if (_reference is IHiddenEntity)
                    _referenceType = _reference.GetType().BaseType.Name;
                else
                    _referenceType = _reference.GetType().Name;

                OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
            }
        }

        /// <summary>
        /// Основание более подробно обязательства
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityPropertyDefaultAttribute(EntityPropertyDefaultStyle.Default)]
        public string Reason
        {
            get { return _reason; }
            set
            {
                // String == compares by value, so null and an empty string count as different and
                // switching between them raises Reason.
                if (_reason == value) return;

                _reason = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Reason"));
            }
        }

        /// <summary>
        /// Сумма обязательств
        /// </summary>
        [EntityPropertyDefaultAttribute(EntityPropertyDefaultStyle.Default)]
        [EntityDispositionType("decimal(24,2)")]
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All | EntityPropertyVisibilityStyle.Summary)]
        public double Amount
        {
            get { return _amount; }
            set
            {
                // The incoming value is rounded to two decimals before both the comparison and the
                // store, in line with the decimal(24,2) column. With 12.34 stored, setting 12.3449
                // rounds to 12.34 and raises nothing, while 12.347 stores 12.35.
                if (_amount == Math.Round(value, 2)) return;

                _amount = Math.Round(value, 2);
                OnPropertyChanged(new PropertyChangedEventArgs("Amount"));
            }
        }

        /// <summary>
        /// Контрагент. - Объект
        /// </summary>
        [MapIgnore()]
        [EntityPropertyDefaultAttribute(EntityPropertyDefaultStyle.Default)]
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        public Agent Contractor
        {
            get
            {
                // Loads through EntityDomain.GetAgent, not GetEntity. It does so only once, while
                // the ID is set and no agent is cached.
                if (_contractor == null && !_contractorID.IsNull)
                    _contractor = EntityDomain.GetAgent(_contractorID);

                return _contractor;
            }
            set
            {
                // Besides the same-reference case, it returns early when nothing is cached but the
                // stored ID already equals the new object's non-null ID. The object is then not
                // cached and no event fires, so the next read still goes through GetAgent.
                if (_contractor == value || (_contractor == null && value != null && _contractorID == value.ID && !value.ID.IsNull)) return;

                _contractor = value;
                if (_contractor != null)
                    _contractorID = _contractor.ID;
                else
                    _contractorID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("Contractor"));
            }
        }

        /// <summary>
        /// Контрагент. - ID
        /// </summary>
        [EntityExcludeAttribute()]
        public EntityID ContractorID
        {
            get
            {
                if (_contractor != null) _contractorID = _contractor.ID;
                return _contractorID;
            }
            set
            {
                if (_contractorID == value) return;

                // Clearing the cached agent makes the next Contractor read load the agent for the
                // new ID. The change is reported as Contractor.
                _contractorID = value;
                _contractor = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Contractor"));
            }
        }


        /// <summary>
        /// Кем подписано
        /// </summary>
        [MapIgnore()]
        [EntityDispositionNullAttribute(true)]
        public User SignedBy
        {
            get
            {
                // Loaded by type through EntityDomain.GetEntity and cast to User. A null ID skips
                // the lookup and yields null.
                if (_signedBy == null && !_signedByID.IsNull)
                    _signedBy = (User)EntityDomain.GetEntity(typeof(User), _signedByID);

                return _signedBy;
            }
            set
            {
                // Same early return as Contractor: a matching non-null ID with no cached user
                // counts as unchanged, and the user is not cached.
                if (_signedBy == value || (_signedBy == null && value != null && _signedByID == value.ID && !value.ID.IsNull)) return;

                _signedBy = value;
                if (_signedBy != null)
                    _signedByID = _signedBy.ID;
                else
                    _signedByID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("SignedBy"));
            }
        }

        /// <summary>
        /// Кем подписано
        /// </summary>
        [EntityExcludeAttribute()]
        public EntityID SignedByID
        {
            get
            {
                if (_signedBy != null) _signedByID = _signedBy.ID;
                return _signedByID;
            }
            set
            {
                if (_signedByID == value) return;

                _signedByID = value;
                _signedBy = null;
                OnPropertyChanged(new PropertyChangedEventArgs("SignedBy"));
            }
        }

        /// <summary>
        /// Информация, переданная ОФД
        /// </summary>
        public string SignatureInfo
        {
            get { return _signatureInfo; }
            set
            {
                if (_signatureInfo == value) return;

                _signatureInfo = value;
				OnPropertyChanged(new PropertyChangedEventArgs("SignatureInfo"));
            }
        }

        /// <summary>
        /// Дата подписи
        /// </summary>
        [MapNullValue("01/01/1900", typeof (DateTime))]
        public DateTime SignedDateTime
        {
            get { return _signedDateTime; }
            set
            {
                // An unset signature date stays 1900-01-01, the date named in MapNullValue.
                if (_signedDateTime == value) return;

                _signedDateTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SignedDateTime"));
            }
        }

        /// <summary>
        /// Дата регистрации
        /// </summary>
        [MapNullValue("01/01/1900", typeof(DateTime))]
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        public DateTime DateTime
        {
            get { return _dateTime; }
            set
            {
                // DateTime equality compares ticks only, so a value that differs just in Kind
                // counts as unchanged and raises nothing.
                if (_dateTime == value) return;

                _dateTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DateTime"));
            }
        }

        /// <summary>
        /// Зарегистрирован в базе.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [MapNullValue("01/01/1900", typeof(DateTime))]
        public DateTime RegistrationDateTime
        {
            get { return _registrationDateTime; }
            set
            {
                if (_registrationDateTime == value) return;

                _registrationDateTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("RegistrationDateTime"));
            }
        }

        /// <summary>
        /// Тип платежа. - Объект
        /// </summary>
        [EntityDispositionNullAttribute(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [MapIgnore()]
        public PaymentType PaymentType
        {
            get
            {
                // Lazy load through GetEntity, cast to PaymentType, made only while the ID is set
                // and nothing is cached.
                if (_paymentType == null && !_paymentTypeID.IsNull)
                    _paymentType = (PaymentType)EntityDomain.GetEntity(typeof(PaymentType), _paymentTypeID);

                return _paymentType;
            }
            set
            {
                if (_paymentType == value) return;

                // On a non-clone, a new object whose non-null ID equals the stored ID, with
                // nothing cached, is treated as unchanged and ignored. On a clone that case falls
                // through, so the object is cached, the ID is rewritten and PaymentType is raised.
                if (!IsClone && (_paymentType == value || (_paymentType == null && value != null && _paymentTypeID == value.ID && !value.ID.IsNull))) return;

                _paymentType = value;

                if (_paymentType != null)
                    _paymentTypeID = _paymentType.ID;
                else
                    _paymentTypeID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("PaymentType"));
            }
        }

        /// <summary>
        /// Тип платежа. - ID
        /// </summary>
        [EntityExcludeAttribute()]
        public EntityID PaymentTypeID
        {
            get
            {
                if (_paymentType != null) _paymentTypeID = _paymentType.ID;
                return _paymentTypeID;
            }
            set
            {
                if (_paymentTypeID == value) return;

                _paymentTypeID = value;
                // Clearing the cached object makes the next PaymentType read reload it for the new
                // ID.
                _paymentType = null;
                OnPropertyChanged(new PropertyChangedEventArgs("PaymentType"));
            }
        }

        /// <summary>
        /// Категория платежа. - Объект
        /// </summary>
        [EntityDispositionNullAttribute(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [MapIgnore()]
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
                if (_paymentCategory == value) return;

                // Same clone rule as PaymentType: only a clone accepts an object whose ID already
                // matches.
                if (!IsClone && (_paymentCategory == value || (_paymentCategory == null && value != null && _paymentCategoryID == value.ID && !value.ID.IsNull))) return;

                _paymentCategory = value;

                if (_paymentCategory != null)
                    _paymentCategoryID = _paymentCategory.ID;
                else
                    _paymentCategoryID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("PaymentCategory"));
            }
        }

        /// <summary>
        /// Категория платежа. - ID
        /// </summary>
        [EntityExcludeAttribute()]
        public EntityID PaymentCategoryID
        {
            get
            {
                if (_paymentCategory != null) _paymentCategoryID = _paymentCategory.ID;
                return _paymentCategoryID;
            }
            set
            {
                if (_paymentCategoryID == value) return;

                _paymentCategoryID = value;
                _paymentCategory = null;
                OnPropertyChanged(new PropertyChangedEventArgs("PaymentCategory"));
            }
        }

        /// <summary>
        /// Подкатегория платежа. - Объект
        /// </summary>
        [EntityDispositionNullAttribute(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [MapIgnore()]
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
                if (_paymentSubCategory == value) return;

                // Same clone rule as PaymentType and PaymentCategory.
                if (!IsClone && (_paymentSubCategory == value || (_paymentSubCategory == null && value != null && _paymentSubCategoryID == value.ID && !value.ID.IsNull))) return;

                _paymentSubCategory = value;

                if (_paymentSubCategory != null)
                    _paymentSubCategoryID = _paymentSubCategory.ID;
                else
                    _paymentSubCategoryID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("PaymentSubCategory"));
            }
        }

        /// <summary>
        /// Подкатегория платежа. - ID
        /// </summary>
        [EntityExcludeAttribute()]
        public EntityID PaymentSubCategoryID
        {
            get
            {
                if (_paymentSubCategory != null) _paymentSubCategoryID = _paymentSubCategory.ID;
                return _paymentSubCategoryID;
            }
            set
            {
                if (_paymentSubCategoryID == value) return;

                _paymentSubCategoryID = value;
                _paymentSubCategory = null;
                OnPropertyChanged(new PropertyChangedEventArgs("PaymentSubCategory"));
            }
        }

        /// <summary>
        /// Тип баланса. - Объект
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionNullAttribute(true)]
        [MapIgnore()]
        [EntityPropertyDefaultAttribute(EntityPropertyDefaultStyle.Default)]
        public BalanceType BalanceType
        {
            get
            {
                // Unlike the other links, this one loads through Load on EntityDomain cast to
                // EntityDomainBase. The cast throws InvalidCastException if the domain is any
                // other IEntityDomain implementation.
                if (_balanceType == null && !_balanceTypeID.IsNull)
                    _balanceType = (BalanceType)((EntityDomainBase)EntityDomain).Load(typeof(BalanceType), _balanceTypeID);

                return _balanceType;
            }
            set
            {
                // There is no IsClone branch here: a match by ID counts as unchanged on clones
                // too.
                if ((_balanceType == value || (_balanceType == null && value != null && _balanceTypeID == value.ID && !value.ID.IsNull))) return;

                _balanceType = value;

                if (_balanceType != null)
                    _balanceTypeID = _balanceType.ID;
                else
                    _balanceTypeID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("BalanceType"));
            }
        }

        /// <summary>
        /// Тип баланса. - ID
        /// </summary>
        [EntityExcludeAttribute()]
        public EntityID BalanceTypeID
        {
            get
            {
                // A cached BalanceType's ID overrides the stored field before it is returned.
                if (_balanceType != null) _balanceTypeID = _balanceType.ID;
                return _balanceTypeID;
            }
            set
            {
                if (_balanceTypeID == value) return;

                _balanceTypeID = value;
                _balanceType = null;
                OnPropertyChanged(new PropertyChangedEventArgs("BalanceType"));
            }
        }

        #endregion

        #region Nested Entity

        /// <summary>
        /// Hidden subtype built from a domain and a known ID. It sets Number to a fixed
        /// not-available text, and because it implements IHiddenEntity, assigning it to a Reference
        /// stores Obligation as the type name.
        /// </summary>
        internal class ObligationND: Obligation, IHiddenEntity
        {
            public ObligationND(IEntityDomain entityDomain, EntityID id)
                : base(entityDomain)
            {
                ID= id;
                Number= " << Значение не доступно >> ";
            }
        }

        #endregion
    }
}
