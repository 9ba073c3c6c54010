/*
 * Extends the priced line with price-list data and a fractional discount that drives CustomPrice.
 * Setting InitialPrice or Discount recomputes CustomPrice as InitialPrice × (1 − Discount) and
 * overwrites whatever CustomPrice held, so a CustomPrice meant to stay must be set after both.
 * DiscountValue shows the same discount as a whole percent. PriceList, and the Price reference
 * marked Obsolete, use the base class pattern of an ID plus a cached object loaded lazily from the
 * entity domain.
 */
using System;
using System.Linq;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using System.Xml.Serialization;
using Ralnevio.Utils;
using Ralnevio.Jacar.Data.Mapping;
using System.ComponentModel;

namespace Ralnevio.Triceps.Core.Entities
{
    public class ProductItemQuantitiedPricedControlled : ProductItemQuantitiedPriced
        , ICustomPricedControlledProductItem
    {
        private Price _price;

        /// <summary>
        /// This is the undiscounted price, and CustomPrice is derived from it and _discount.
        /// </summary>
        private double _initialPrice;

        private PriceList _priceList;
        private double _fixedDiscount;
        private EntityID _priceID = EntityID.Null;
        private double _priceValue = 0;

        private EntityID _priceListID = EntityID.Null;
        /// <summary>
        /// A fraction, not a percent: 0.15 means 15 percent off.
        /// </summary>
        private double _discount = 0;

        public ProductItemQuantitiedPricedControlled(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }


        [EntityExclude]
        [Obsolete]
        public EntityID PriceID
        {
            get { if (_price != null) _priceID = _price.ID; return _priceID; }
            set
            {
                if (_priceID == value) return;
                _priceID = value;
                _price = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Price"));
            }
        }

        [Obsolete]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.AllowNew)]
        [MapIgnore]
        public Price Price
        {
            get
            {
                // Loaded by ID from the entity domain on first read, like the other references.
                if (_price == null && !_priceID.IsNull)
                    _price = EntityDomain.GetPrice(_priceID);
                return _price;
            }
            set
            {
                if (_price == value || (_price == null && value != null && _priceID == value.ID && !value.ID.IsNull))
                    return;
                _price = value;
                if (_price != null)
                    _priceID = _price.ID;
                else _priceID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Price"));
            }
        }

        /// <summary>
        /// Current value for Product at moment of transaction.
        /// </summary>
        [EntityPropertyDefault(EntityPropertyDefaultStyle.AllowNew)]
        [EntityDispositionType("decimal(24,2)")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public double PriceValue
        {
            get { return _priceValue; }
            set
            {
                // Stored to two decimals and not linked to CustomPrice or InitialPrice in this
                // code.
                if (_priceValue == Math.Round(value, 2))
                    return;
                _priceValue = Math.Round(value, 2);
                OnPropertyChanged(new PropertyChangedEventArgs("PriceValue"));
            }
        }






        [EntityDispositionType("decimal(24,2)")]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.AllowNew)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public double InitialPrice
        {
            set
            {
                if (_initialPrice == Math.Round(value, 2))
                    return;
                _initialPrice = Math.Round(value, 2);
                // Uses the stored _discount, so InitialPrice 100 with Discount 0.15 gives
                // CustomPrice 85, which the CustomPrice setter rounds to two decimals.
                CustomPrice = _initialPrice * (1 - _discount);
                OnPropertyChanged(new PropertyChangedEventArgs("InitialPrice"));
            }
            get { return _initialPrice; }
        }



        [EntityDispositionNull(true)]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public PriceList PriceList
        {
            get
            {
                if (_priceList == null && !_priceListID.IsNull)
                    _priceList = (PriceList)EntityDomain.GetEntity(typeof(PriceList), _priceListID);
                return _priceList;
            }
            set
            {
                // The first check catches the same object. The second, taken only when the item is
                // not a clone, skips attaching an object whose non-null ID already matches, so a
                // clone takes any distinct object into its cache.
                if (_priceList == value)
                    return;
                if (!IsClone && (_priceList == value || (_priceList == null && value != null && _priceListID == value.ID && !value.ID.IsNull)))
                    return;
                _priceList = value;
                if (_priceList != null)
                    _priceListID = _priceList.ID;
                else _priceListID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("PriceList"));
            }
        }

        [EntityExclude]
        public EntityID PriceListID
        {
            get { if (_priceList != null) _priceListID = _priceList.ID; return _priceListID; }
            set
            {
                if (_priceListID == value) return;
                _priceListID = value;
                _priceList = null;
                OnPropertyChanged(new PropertyChangedEventArgs("PriceList"));
            }
        }


        [EntityDispositionType("[decimal] (24, 2)")]
        [EntityDispositionDefault("0")]
        public double Discount
        {
            get { return _discount; }
            set
            {
                // Rounding to two decimals limits the discount to whole percents, so 0.157 becomes
                // 0.16.
                if (_discount == Math.Round(value, 2))
                    return;
                _discount = Math.Round(value, 2);
                // Reads InitialPrice, so Discount 0.2 with InitialPrice 50 makes CustomPrice 40.
                CustomPrice = InitialPrice * (1 - _discount);
                OnPropertyChanged(new PropertyChangedEventArgs("Discount"));
            }
        }

        [MapIgnore]
        [EntityDispositionSkip]
        [EntityPropertyReplication(ReplicationDirection.ToNodeMaster)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public int DiscountValue
        {
            get
            {
                // Converts the fraction to a percent, so 0.16 gives 16; the Math.Round call
                // absorbs binary error such as 0.29 × 100 coming out just under 29.
                return (int)Math.Round(_discount * 100);
            }
            set
            {
                if (DiscountValue == value)
                    return;
                // Converts the percent back to a fraction, so 16 becomes 0.16, which also
                // recomputes CustomPrice; Discount is announced again here together with
                // DiscountValue.
                Discount = value / 100.0;
                OnPropertyChanged(new PropertyChangedEventArgs("Discount"));
                OnPropertyChanged(new PropertyChangedEventArgs("DiscountValue"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionType("decimal(24,2)")]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.AllowNew)]
        public double FixedDiscount
        {
            get { return _fixedDiscount; }
            set
            {
                // FixedDiscount is kept apart from Discount and does not enter the CustomPrice
                // formula in this code.
                if (_fixedDiscount == Math.Round(value, 2))
                    return;
                _fixedDiscount = Math.Round(value, 2);
                OnPropertyChanged(new PropertyChangedEventArgs("FixedDiscount"));
            }
        }

    }
}
