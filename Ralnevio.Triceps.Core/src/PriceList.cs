/*
 * A price list entity holding name, code, order, currency, formula, value and list types, a
 * fast-creation flag, an optional base price list, and its child Prices. Currency and
 * BasePriceList follow a cached-object-plus-ID pattern: the object getter loads lazily from the
 * ID, and the ID setter drops the cached object. Prices is loaded on first read and discarded
 * again by Reload, which is the only place it is cleared. The nested PriceListND is a placeholder
 * with a given ID and a fixed name, registered through the EntityHiddenType attribute.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;


namespace Ralnevio.Triceps.Core.Entities
{
    #region PriceList entity class

    [
    EntityDefaultProperty("Name"),
    EntityReplication(2),
    EntityHiddenType(typeof(PriceList.PriceListND)),
    EntityCollection(typeof(PriceListCollection)),
    EntityDescription("Административные")
    ]
    public class PriceList : EntityAuditedBase
    {
        protected PriceList() { }
        public PriceList(IEntityDomain entityDomain) : base(entityDomain) { }

        #region Name property (default)

        /// <summary>
        /// Starts as an empty string rather than null, so Name begins as a value that compares
        /// equal to "".
        /// </summary>
        string _name = "";
        [EntityDispositionLength(200), EntityPropertyDefault(EntityPropertyDefaultStyle.Default)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
            }
        }

        #endregion

        #region Code property (default)

        string _code = "";
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Default), EntityDispositionLength(50)]
        public string Code
        {
            get { return _code; }
            set
            {
                if (_code == value)
                    return;
                _code = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Code"));
            }
        }

        #endregion

        #region Order

        /// <summary>
        /// The field starts at 0 in memory. The "1" in EntityDispositionDefault applies only where
        /// that attribute is used.
        /// </summary>
        int _order = 0;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Filter), EntityDispositionDefault("1")]
        public int Order
        {
            get { return _order; }
            set
            {
                if (_order == value)
                    return;
                _order = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Order"));
            }
        }

        #endregion

        #region Currency

        /// <summary>
        /// The cached Currency and its ID. Currency may be null (EntityDispositionNull(true)), and
        /// a null ID means no currency.
        /// </summary>
        Currency _currency = null;
        Ralnevio.Jacar.Entity.EntityID _currencyID = Ralnevio.Jacar.Entity.EntityID.Null;

        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible), EntityDispositionNull(true)]
        public Currency Currency
        {
            get
            {
                // Loads the currency only when it is not cached and an ID is present; otherwise it
                // returns the cached value or null.
                if (_currency == null && !_currencyID.IsNull)
                    _currency = EntityDomain.GetCurrency(_currencyID);
                return _currency;
            }
            set
            {
                // Returns early for the same reference, or when nothing is loaded and the new
                // currency has the same non-null ID already stored. Either way no change event is
                // raised.
                if (_currency == value || (_currency == null && value != null && _currencyID == value.ID && !value.ID.IsNull))
                    return;
                _currency = value;
                if (_currency == null)
                    _currencyID = Ralnevio.Jacar.Entity.EntityID.Null;
                else
                    _currencyID = _currency.ID;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Currency"));
            }
        }

        [EntityExclude]
        public Ralnevio.Jacar.Entity.EntityID CurrencyID
        {
            get
            {
                // Syncs the ID from a loaded currency before returning it.
                if (_currency != null)
                    _currencyID = _currency.ID;
                return _currencyID;
            }
            set
            {
                if (_currencyID == value)
                    return;
                _currencyID = value;
                // Clears the cached object so the next Currency read loads the entity for the new
                // ID. Listeners are notified under "Currency".
                _currency = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Currency"));
            }
        }

        #endregion

        #region Prices

        /// <summary>
        /// Stays null until Prices is first read; PricesLoaded reports whether that has happened.
        /// </summary>
        private PriceCollection _prices = null;
        [
        MapIgnore
        ,MapCollection
        ,EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)
        ,EntityDispositionSkip
        ,EntityPropertyReplication(ReplicationDirection.None)
        ]
        public PriceCollection Prices
        {
            get
            {
                if (_prices == null)
                {
                    // A new price list (null ID) or a clone has no stored prices to fetch, so it
                    // gets an empty collection. Otherwise the prices are listed through the domain
                    // for this list.
                    if (ID.IsNull || IsClone) _prices = new PriceCollection();
                    else _prices = EntityDomain.ListPrices(this);
                    // Turns on tracking and ties the collection to this list through the Price
                    // "PriceList" property. This runs for fresh and loaded collections alike.
                    _prices.TrackingAll = true;
                    _prices.SetRelation(typeof(Price), "PriceList", this);
                }
                return _prices;
            }
        }

        [
        MapIgnore
        ,EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)
        ,EntityDispositionSkip
        ,EntityPropertyReplication(ReplicationDirection.None)
        ]
        public bool PricesLoaded
        {
            // Lets callers test for loaded prices without triggering the fetch that reading Prices
            // would cause.
            get { return _prices != null; }
        }

        #endregion

        #region Formula property (default)

        /// <summary>
        /// Null by default, unlike Name and Code, which start empty.
        /// </summary>
        string _formula = null;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Default)]
        [EntityDispositionLength(4000)]
        public string Formula
        {
            get { return _formula; }
            set
            {
                if (_formula == value) return;
                _formula = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Formula"));
            }
        }

        #endregion

        #region PriceListValuesType property

        /// <summary>
        /// Defaults to PriceListValuesType.Values.
        /// </summary>
        PriceListValuesType _priceListValuesType = PriceListValuesType.Values;
        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ,EntityDispositionDefault("0")
            ,EntityDispositionNull(false)
        ]
        public PriceListValuesType PriceListValuesType
        {
            get { return _priceListValuesType; }
            set
            {
                if (_priceListValuesType == value) return;
                _priceListValuesType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PriceListValuesType"));
            }
        }


        #endregion


        #region PriceListType property

        /// <summary>
        /// Left at the enum's default value; the column may be null and is indexed.
        /// </summary>
        PriceListType _priceListType;
        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ,EntityDispositionDefault("0")
        ,EntityDispositionNull(true)
        ,EntityDispositionIndex
        ]
        public PriceListType PriceListType
        {
            get { return _priceListType; }
            set
            {
                if (_priceListType == value) return;
                _priceListType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PriceListType"));
            }
        }


        #endregion


        #region Base price list

        /// <summary>
        /// The parent price list this one is based on. It uses the same cached-object-plus-ID
        /// pattern as Currency, and both members may be null.
        /// </summary>
        PriceList _basePriceList;
        Ralnevio.Jacar.Entity.EntityID _basePriceListID = Ralnevio.Jacar.Entity.EntityID.Null;
        [EntityExclude]
        public Ralnevio.Jacar.Entity.EntityID BasePriceListID
        {
            get
            {
                // Refreshes the ID from a loaded base list before returning it.
                if (_basePriceList != null)
                    _basePriceListID = _basePriceList.ID;
                return _basePriceListID;
            }
            set
            {
                if (_basePriceListID == value)
                    return;
                _basePriceListID = value;
                // Drops the cached base list so the next BasePriceList read loads the entity for
                // the new ID. The event is raised as "BasePriceList".
                _basePriceList = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BasePriceList"));
            }
        }
        [EntityDispositionNull(true)]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)]
        public PriceList BasePriceList
        {
            get
            {
                // Lazily fetched through GetPriceList when only the ID is known.
                if (_basePriceList == null && !_basePriceListID.IsNull)
                    _basePriceList = EntityDomain.GetPriceList(_basePriceListID);
                return _basePriceList;
            }
            set
            {
                // Returns early for the same reference, or when nothing is loaded and the incoming
                // list has the stored non-null ID, avoiding a redundant change event.
                if (_basePriceList == value || (_basePriceList == null && value != null && _basePriceListID == value.ID && !value.ID.IsNull))
                    return;
                _basePriceList = value;
                if (_basePriceList == null)
                    _basePriceListID = Ralnevio.Jacar.Entity.EntityID.Null;
                else
                    _basePriceListID = _basePriceList.ID;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BasePriceList"));
            }
        }
        #endregion

        #region FastCreation property

        /// <summary>
        /// Stored as a tinyint column with default 0 and indexed.
        /// </summary>
        bool _fastCreation = false;
        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ,EntityDispositionType("tinyint")
        ,EntityDispositionIndex
        ,EntityDispositionDefault("0")
        ]
        public bool FastCreation
        {
            get { return _fastCreation; }
            set
            {
                if (_fastCreation == value) return;
                _fastCreation = value;
                OnPropertyChanged(new PropertyChangedEventArgs("FastCreation"));
            }
        }

        #endregion

        #region Reload, as Proxy for other sub-entities
        /// <summary>
        /// Runs the base reload with false whatever onlyChilds is. It then discards the cached
        /// Prices so the next read fetches them again. The Prices event is raised only when a
        /// collection had actually been loaded.
        /// </summary>
        public override void Reload(bool onlyChilds)
        {
            base.Reload(false);

            if (_prices != null)
            {
                _prices = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Prices"));
            }

        }
        #endregion

        #region ToString
        /// <summary>
        /// Formats as "Name (Code)"; for example, Name "Retail" and Code "R1" give "Retail (R1)".
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} ({1})", Name, Code);
        }
        #endregion

        #region HiddenType
        /// <summary>
        /// A placeholder price list built with the supplied ID and a fixed display name in place of
        /// real data.
        /// </summary>
        internal class PriceListND : PriceList, Ralnevio.Jacar.Entity.IHiddenEntity
        {
            public PriceListND(Ralnevio.Jacar.Entity.IEntityDomain entityDomain, Ralnevio.Jacar.Entity.EntityID id)
                : base(entityDomain)
            {
                ID = id;
                Name = " << Значение не доступно >> ";
            }
        }
        #endregion
    }

    #endregion
}
