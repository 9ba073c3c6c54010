using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Line of a formal document (invoice, waybill, expense bill): a quantitied product with the
    /// name printed on the document and a price per measure unit.
    /// </summary>
    public abstract class FormalItem : ProductItemQuantitied
    {
        private string _name = "";
        private double _price;

        protected FormalItem(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        [EntityDispositionLength(255)]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value) return;
                _name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }

        /// <summary>
        /// Price of one unit of Measure; the line total is Price * MeasureQuantity.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        [EntityDispositionType("decimal(24,2)")]
        public double Price
        {
            get { return _price; }
            set
            {
                if (_price == Math.Round(value, 2)) return;
                _price = Math.Round(value, 2);
                OnPropertyChanged(new PropertyChangedEventArgs("Price"));
            }
        }
    }
}
