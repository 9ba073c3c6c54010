/*
 * Adds two money amounts to a quantitied product line, CustomPrice and SupplyPrice. Each is kept
 * to two decimal places and raises a change event only when the rounded value differs.
 */
using System;

using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using System.Xml.Serialization;
using System.ComponentModel;
using Ralnevio.Utils;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    public class ProductItemQuantitiedPriced : ProductItemQuantitied
    {
        /// <summary>
        /// Both prices are stored already rounded to two decimals, matching their decimal(24,2)
        /// column type.
        /// </summary>
        private double _customPrice;
        private double _supplyPrice;

        public ProductItemQuantitiedPriced(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }



        /// <summary>
        /// Custom value pertaining this concrete transaction.
        /// </summary>
        [EntityPropertyDefault(EntityPropertyDefaultStyle.AllowNew)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionType("decimal(24,2)")]
        public double CustomPrice
        {
            get { return _customPrice; }
            set
            {
                // The incoming value is rounded before comparing, so 9.999 set over a stored 10.00
                // counts as no change and raises nothing.
                if (_customPrice == Math.Round(value, 2))
                    return;
                _customPrice = Math.Round(value, 2);
                OnPropertyChanged(new PropertyChangedEventArgs("CustomPrice"));
            }
        }

        /// <summary>
        /// Defines the supply cost for this product item differs from the price for this product item seen as a product.
        /// </summary>
        [EntityPropertyDefault(EntityPropertyDefaultStyle.AllowNew)]
        [EntityDispositionType("decimal(24,2)")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public double SupplyPrice
        {
            get { return _supplyPrice; }
            set
            {
                // Uses the same rounding rule as CustomPrice; SupplyPrice is not linked to any
                // other property here.
                if (_supplyPrice == Math.Round(value, 2))
                    return;
                _supplyPrice = Math.Round(value, 2);
                OnPropertyChanged(new PropertyChangedEventArgs("SupplyPrice"));
            }
        }



    }
}
