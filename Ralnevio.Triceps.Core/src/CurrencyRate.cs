/*
 * Describes an exchange rate from CurrencyFrom to CurrencyTo, with a validity window and a
 * comment. The two currencies follow the cached-object-plus-EntityID pattern and are loaded on
 * demand through EntityDomain.GetCurrency. Rate, Comment, ValidFrom and ValidTo are plain
 * change-notifying values. IsCurrent is computed from the window against the current clock on each
 * read and is excluded from mapping, storage, replication and display.
 */
#region Using

using System;
using System.Linq;
using System.Linq.Expressions;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
#endregion

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityDefaultProperty("Name")]
    [EntityCollectionAttribute(typeof(CurrencyRateCollection))]
    [EntityDescription("Административные")]
    [EntityReplication(2)]
    public class CurrencyRate : EntityAuditedBase
    {
        #region Construction
        /// <summary>
        /// Protected parameterless constructor that passes no domain to the base class.
        /// </summary>
        protected CurrencyRate() { }
        public CurrencyRate(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }
        #endregion

        #region Properties
        Currency _currencyFrom;
        EntityID _currencyFromID = EntityID.Null;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [MapIgnore]         
        public Currency CurrencyFrom
        {
            get
            {
                // The currency is loaded only when nothing is cached and the ID is set; a Null ID
                // yields null with no lookup.
                if (_currencyFrom == null && !_currencyFromID.IsNull) _currencyFrom = EntityDomain.GetCurrency(_currencyFromID);
                return _currencyFrom;
            }
            set
            {
                // There is no clone exception here: an unloaded object whose non-null ID matches
                // the stored ID is always ignored, so the cache stays empty and no event fires.
                if (_currencyFrom == value || (_currencyFrom == null && value != null && _currencyFromID == value.ID && !value.ID.IsNull)) return;

                _currencyFrom = value;
                if (_currencyFrom != null) _currencyFromID = _currencyFrom.ID; else _currencyFromID = EntityID.Null;
                OnPropertyChanged("CurrencyFrom");

            }
        }
        /// <summary>
        /// исходная позиция для курса
        /// </summary>
        [EntityExclude]
        public EntityID CurrencyFromID
        {
            get
            {
                if (_currencyFrom != null) _currencyFromID = _currencyFrom.ID;
                return _currencyFromID;
            }
            set
            {
                if (_currencyFromID == value) return;

                _currencyFromID = value;
                // Clearing the cache makes the next CurrencyFrom read fetch the currency for the
                // new ID. The event is raised under the name CurrencyFrom.
                _currencyFrom = null;
                OnPropertyChanged("CurrencyFrom");
            }
        }

        Currency _currencyTo;
        EntityID _currencyToID = EntityID.Null;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [MapIgnore]
        public Currency CurrencyTo
        {
            get
            {
                if (_currencyTo == null && !_currencyToID.IsNull) _currencyTo = EntityDomain.GetCurrency(_currencyToID);
                return _currencyTo;
            }
            set
            {
                // Same rule as CurrencyFrom: an equal reference, or a matching non-null ID with
                // nothing cached, leaves the state as it is and fires no event.
                if (_currencyTo == value || (_currencyTo == null && value != null && _currencyToID == value.ID && !value.ID.IsNull)) return;

                _currencyTo = value;
                if (_currencyTo != null) _currencyToID = _currencyTo.ID; else _currencyToID = EntityID.Null;
                OnPropertyChanged("CurrencyTo");

            }
        }
        /// <summary>
        /// валюта, для которой устанавливается курс
        /// </summary>
        [EntityExclude]
        public EntityID CurrencyToID
        {
            get
            {
                if (_currencyTo != null) _currencyToID = _currencyTo.ID;
                return _currencyToID;
            }
            set
            {
                if (_currencyToID == value) return;

                _currencyToID = value;
                _currencyTo = null;
                OnPropertyChanged("CurrencyTo");
            }
        }



        /// <summary>
        /// Defaults to 1, so a new rate converts one-to-one until it is set. There is no range
        /// check, so zero or negative rates are kept.
        /// </summary>
        private double _rate = 1;

        /// <summary>
        /// Курс
        /// </summary>
        [EntityDispositionType("decimal(24,5)")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public double Rate
        {
            get { return _rate; }
            set
            {
                if (_rate == value) return;
                _rate = value;
                OnPropertyChanged("Rate");
            }
        }

        private string _comment;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionLength(4000)]
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment == value) return;
                _comment = value;
                OnPropertyChanged("Comment");
            }
        }

        /// <summary>
        /// Taken from the clock when the object is constructed, so a new rate is valid from its
        /// creation moment.
        /// </summary>
        private System.DateTime _validFrom = System.DateTime.Now;       
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [MapNullValue("01/01/1900", typeof(System.DateTime))]
        public System.DateTime ValidFrom {
            get { return _validFrom; }
            set
            {
                if (_validFrom == value) return;
                _validFrom = value;
                OnPropertyChanged("ValidFrom");
            }
        }

        /// <summary>
        /// Far-future default end (year 2999), so a new rate has no practical expiry.
        /// </summary>
        private System.DateTime _validTo = new System.DateTime(2999, 12, 31);
        [MapNullValue("01/01/1900", typeof(System.DateTime))]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public System.DateTime ValidTo
        {
            get { return _validTo; }
            set
            {
                if (_validTo == value) return;
                _validTo = value;
                OnPropertyChanged("ValidTo");
            }
        }

        [MapIgnore]
        [EntityDispositionSkip]
        [EntityPropertyReplication(ReplicationDirection.None)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        public bool IsCurrent
        {
            get
            {
                // True when the window contains the present moment. An end date in year 1900, the
                // MapNullValue date, counts as open-ended. For example, ValidFrom a week ago with
                // ValidTo yesterday gives false, but the same start with a ValidTo in 1900 gives
                // true. A future ValidFrom gives false whatever the end.
                return ValidFrom <= System.DateTime.Now && (ValidTo >= System.DateTime.Now || ValidTo.Year==1900);
            }
        }
        #endregion

    }
}
