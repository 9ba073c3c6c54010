/*
 * Defines a retail payment document entity tied to an external register. It holds an enterprise
 * link and a counterparty link, the register date, number, document type and registered flag, an
 * execution date, bank account text, purpose, document text and an amount. Enterprise and Target
 * are each kept as a cached object plus an EntityID, loaded lazily through EntityDomain.GetEntity
 * when only the ID is known. Setting the ID drops the object, and setting the object rewrites the
 * ID. Every setter stores the value only when it differs and then raises OnPropertyChanged.
 */
using System;
using Ralnevio.Jacar.Entity;
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Класс описывающий сущность "Документ 1С - розничный сектор"
    /// </summary>
	[EntityReplication(false)]
    [EntityCollectionAttribute(typeof(RetailPaymentCollection))]
    [EntityDescription("1C")]
    [EntityNonParameterAttribute()]
    public class RetailPayment : EntityWorkflowBase
    {
        #region Members

        /// <summary>
        /// Предприятие Объект
        /// </summary>
        private Enterprise _enterprise;
        /// <summary>
        /// Предприятие - ID
        /// </summary>
        private EntityID _enterpriseID = EntityID.Null;
        /// <summary>
        /// Регистрация - дата создания в 1С
        /// </summary>
        private DateTime _registerDateTime = new DateTime(1900,1,1);
        /// <summary>
        /// Регистрация - номер документа в 1С
        /// </summary>
        private string _registerNumber = "";
        /// <summary>
        /// Регистрация
        /// </summary>
        private Boolean _isRegistered = false;
        /// <summary>
        /// Дата исполнения
        /// </summary>
        private DateTime _executeDateTime = new DateTime(1900,1,1);
        /// <summary>
        /// Регистрация - тип документа в 1С
        /// </summary>
        private RetailPaymentType _paymentType;
        /// <summary>
        /// Регистрация - документ является чеком или нет
        /// </summary>
        private bool _isRetail;
        /// <summary>
        /// Банк.счет - текст
        /// </summary>
        private String _bankAccount = "";
        /// <summary>
        /// Контрагент - Объект
        /// </summary>
        private Agent _target;
        /// <summary>
        /// Контрагент - ID
        /// </summary>
        private EntityID _targetID = EntityID.Null;
        /// <summary>
        /// Назначение платежа
        /// </summary>
        private String _reason;
        /// <summary>
        /// Документ платежа
        /// </summary>
        private String _document;
        /// <summary>
        /// Сумма документа
        /// </summary>
        private double _amount;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initial state: no links, both dates at 1900-01-01 to match MapNullValue, RegisterNumber
        /// and BankAccount as empty strings, Reason and Document null, and both flags false.
        /// </summary>
        public RetailPayment(IEntityDomain entityDomain)
            : base(entityDomain)
        {
            
        }
        #endregion
        #region Properties
        
        /// <summary>
        /// Предприятие - Объект
        /// </summary>
        [EntityDispositionNullAttribute(false)]
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        [MapIgnore()]
        public Enterprise Enterprise
        {
            get
            {
                // Lazy load, once, through GetEntity cast to Enterprise. While the ID is null it
                // returns null without a lookup.
                if (_enterprise == null && !_enterpriseID.IsNull)
                    _enterprise = (Enterprise)EntityDomain.GetEntity(typeof(Enterprise), _enterpriseID);

                return _enterprise;
            }
            set
            {
                if (_enterprise == value) return;

                // On a non-clone, a new object whose non-null ID equals the stored ID, with
                // nothing cached, is ignored: it is not cached and no event fires. On a clone the
                // same assignment goes through, caching the object and raising Enterprise.
                if (!IsClone && (_enterprise == value || (_enterprise == null && value != null && _enterpriseID == value.ID && !value.ID.IsNull))) return;
                
                _enterprise = value;

                if (_enterprise != null)
                    _enterpriseID = _enterprise.ID;
                else
                    _enterpriseID = EntityID.Null;

               OnPropertyChanged(new PropertyChangedEventArgs("Enterprise"));
            }
        }
        /// <summary>
        /// Предприятие - ID
        /// </summary>
        [EntityExcludeAttribute()]
        public EntityID EnterpriseID
        {
            get
            {
                // A loaded enterprise's ID is copied into the field first, so the object's current
                // ID always wins over the stored one.
                if (_enterprise != null) _enterpriseID = _enterprise.ID;
                return _enterpriseID;
            }
            set
            {
                // A new ID clears the cached enterprise so the next read reloads it. The event is
                // named Enterprise, so listeners on the object property also see ID changes.
                if (_enterpriseID == value) return;

                _enterpriseID = value;
                _enterprise = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Enterprise"));
            }
        }

        /// <summary>
        /// Регистрация - дата создания в 1С
        /// </summary>
        [MapNullValue("01/01/1900", typeof(DateTime))]
        [EntityPropertyDefaultAttribute(EntityPropertyDefaultStyle.Default)]
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        public DateTime RegisterDateTime
        {
            get { return _registerDateTime; }
            set
            {
                // Comparison uses DateTime equality, which looks at ticks only, so a value that
                // differs only in Kind is ignored.
                if (_registerDateTime == value) return;

                _registerDateTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("RegisterDateTime"));
            }
        }

        /// <summary>
        /// Регистрация - номер документа в 1С
        /// </summary>
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionLength(50)]
        public string RegisterNumber
        {
            get { return _registerNumber; }
            set
            {
                // The setter does not check the 50-character length from EntityDispositionLength;
                // any string, null included, is stored as given.
                if (_registerNumber == value) return;

                _registerNumber = value;
                OnPropertyChanged(new PropertyChangedEventArgs("RegisterNumber"));
            }
        }

        /// <summary>
        /// Регистрация
        /// </summary>
        [EntityPropertyDefaultAttribute(EntityPropertyDefaultStyle.Default)]
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionIndex()]
        [EntityDispositionType("tinyint")]
        [EntityDispositionDefault("0")]
        public Boolean IsRegistered
        {
            get { return _isRegistered; }
            set
            {
                // Indexed and stored as a tinyint column with default 0 per its attributes. The
                // field starts as false.
                if (_isRegistered == value) return;

                _isRegistered = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IsRegistered"));
            }
        }

        /// <summary>
        /// Дата исполнения
        /// </summary>
        [MapNullValue("01/01/1900", typeof(DateTime))]
        [EntityPropertyDefaultAttribute(EntityPropertyDefaultStyle.Default)]
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        public DateTime ExecuteDateTime
        {
            get { return _executeDateTime; }
            set
            {
                if (_executeDateTime == value) return;

                _executeDateTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ExecuteDateTime"));
            }
        }

        /// <summary>
        /// Регистрация - тип документа в 1С
        /// </summary>
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        public RetailPaymentType PaymentType
        {
            get { return _paymentType; }
            set
            {
                // Plain value with no ID pair or lazy load, unlike Enterprise and Target.
                if (_paymentType == value) return;

                _paymentType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PaymentType"));
            }
        }

        /// <summary>
        /// Регистрация - документ является чеком или нет
        /// </summary>
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        public Boolean IsRetail
        {
            get { return _isRetail; }
            set
            {
                if (_isRetail == value) return;

                _isRetail = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsRetail"));
            }
        }

        /// <summary>
        /// Банк.счет
        /// </summary>
        public string BankAccount
        {
            get { return _bankAccount; }
            set
            {
                if (_bankAccount == value) return;

                _bankAccount = value;
                OnPropertyChanged(new PropertyChangedEventArgs("BankAccount"));
            }
        }

        /// <summary>
        /// Контрагент - Объект
        /// </summary>
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionNullAttribute(false)]

        [MapIgnore()]
        public Agent Target
        {
            get
            {
                // Loaded through GetEntity and cast to Agent only when the ID is set and nothing
                // is cached.
                if (_target == null && !_targetID.IsNull)
                    _target = (Agent)EntityDomain.GetEntity(typeof(Agent), _targetID);

                return _target;
            }
            set
            {
                if (_target == value) return;

                // Same clone rule as Enterprise: outside a clone, an object matching the stored
                // non-null ID with nothing cached is ignored.
                if (!IsClone && (_target == value || (_target == null && value != null && _targetID == value.ID && !value.ID.IsNull))) return;
                
                _target = value;
                if (_target != null)
                    _targetID = _target.ID;
                else
                    _targetID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("Target"));
            }
        }

        /// <summary>
        /// Контрагент - ID
        /// </summary>
        [EntityExcludeAttribute()]
        public EntityID TargetID
        {
            get
            {
                // Sync rule as for EnterpriseID: a cached agent's ID replaces the stored one on
                // read.
                if (_target != null) _targetID = _target.ID;
                return _targetID;
            }
            set
            {
                if (_targetID == value) return;

                // Dropping the cached agent forces the next Target read to load the agent for this
                // ID. The change is reported as Target.
                _targetID = value;
                _target = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Target"));
            }
        }

        /// <summary>
        /// Назначение платежа
        /// </summary>
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        public string Reason
        {
            get { return _reason; }
            set
            {
                if (_reason == value) return;

                _reason = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Reason"));
            }
        }

        /// <summary>
        /// Документ платежа
        /// </summary>
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        public string Document
        {
            get { return _document; }
            set
            {
                if (_document == value) return;

                _document = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Document"));
            }
        }

        /// <summary>
        /// Сумма документа
        /// </summary>
        [EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionType("decimal(24,2)")]
        public double Amount
        {
            get { return _amount; }
            set
            {
                // Stored exactly as given, with no rounding to the two decimals of the
                // decimal(24,2) column. The check is exact double equality, so going from 10.0 to
                // 10.0000001 raises Amount.
                if (_amount == value) return;

                _amount = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Amount"));
            }
        }
        #endregion
    }
}
