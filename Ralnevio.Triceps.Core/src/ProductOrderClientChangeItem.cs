/*
 * Holds one line of a change to a client product order: incoming and outgoing products, the order
 * it belongs to, two warehouses, two statuses, a price, a quantity with its unit of measure, and a
 * flag. Each link is kept as a pair of a cached entity and its EntityID. The entity getter loads
 * the entity lazily through EntityDomain by ID, and the ID getter refreshes the ID from the cached
 * entity, so either side can be set and the other follows. Every setter returns early when nothing
 * changes; otherwise it raises OnPropertyChanged under the entity property's name, including the
 * ID setters. PriceOut and QuantityOut copy Price and Quantity whenever a change named "All" is
 * raised.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;


namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// ProductOrderClientChangeItem returned persistent and non-persistent object.
	/// </summary>
	[EntityReplication(400)]
	[EntityCollection(typeof(ProductOrderClientChangeItemCollection))]
	[EntityDefaultProperty("Product")]
	[EntityNonParameter]
	[EntityDescription("Под заказ")]
	[EntitySkipRefresh]
	public class ProductOrderClientChangeItem : EntitySecureBase
	{
		#region [Fields]
		/// <summary>
		/// Each link below uses two fields: the loaded entity, which may be null while only the ID
		/// is known, and the ID itself. EntityID.Null in the ID field means the link is unset.
		/// </summary>
		private ProductOrderClientChange _productOrderClientChange;
		private EntityID _productOrderClientChangeID = EntityID.Null;

		private Product _productIn;
		private EntityID _productInID = EntityID.Null;

		private Product _productOut;
		private EntityID _productOutID = EntityID.Null;

		private ProductOrder _productOrder;
		private EntityID _productOrderID = EntityID.Null;
		
		private Warehouse _warehouseIn;
		private EntityID _warehouseInID = EntityID.Null;

		private Warehouse _warehouseOut;
		private EntityID _warehouseOutID = EntityID.Null;

		private ProductOrderClientStatus _statusIn;
		private EntityID _statusInID = EntityID.Null;

		private ProductOrderClientStatus _statusOut;
		private EntityID _statusOutID = EntityID.Null;

		private double _price;
		private double _quantity;
		private Measure _measure;
		/// <summary>
		/// The measure link follows the same entity-plus-ID pattern as the links above.
		/// </summary>
		private EntityID _measureID;
		private double _measureQuantity;
		/// <summary>
		/// Backs FQuantity; it is persisted as a tinyint with a default of 0, which reads as false.
		/// </summary>
		private bool _fQuantity;
		#endregion


		#region [Constructors]
		/// <summary>
		/// The domain passed here is the one every lazy getter below uses to load linked entities
		/// by ID.
		/// </summary>
		public ProductOrderClientChangeItem(IEntityDomain entityDomain) : base (entityDomain)
		{

		}
		#endregion

        #region [Public properties]
        [MapIgnore]
        [EntityPropertyReplication()]
        public ProductOrderClientChange ProductOrderClientChange
        {
            get
            {
                // Loads the entity only when none is cached and the ID is set, then keeps it for
                // later reads. If the domain call returns null, the cache stays empty and the next
                // read tries again.
                if (_productOrderClientChange == null && !_productOrderClientChangeID.IsNull)
                    _productOrderClientChange = this.EntityDomain.GetProductOrderClientChange(_productOrderClientChangeID);
                return _productOrderClientChange;
            }

            set
            {
                // Returns early for the same reference. It also returns early when nothing is
                // cached yet but the incoming entity has the same non-null ID as the stored one.
                // Example: the ID is 5 and the cache is empty; assigning a loaded entity with ID 5
                // returns without caching it and without raising a change, so the next get loads
                // the entity through the domain.
                if (_productOrderClientChange == value || (_productOrderClientChange == null && value != null && _productOrderClientChangeID == value.ID && !value.ID.IsNull))
                    return;
                // Both fields are updated before the notification, so handlers read a matching
                // entity and ID; a null value clears the ID to EntityID.Null.
                _productOrderClientChange = value;
                if (_productOrderClientChange != null)
                    _productOrderClientChangeID = _productOrderClientChange.ID;
                else
                    _productOrderClientChangeID = EntityID.Null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ProductOrderClientChange"));
            }
        }
        
        [EntityExclude]
        public EntityID ProductOrderClientChangeID
        {
            get
            {
                // Re-reads the ID from the cached entity, so if that entity's ID changes after
                // assignment, this getter returns the new value rather than the one stored at
                // assignment.
                if (_productOrderClientChange != null)
                    _productOrderClientChangeID = _productOrderClientChange.ID;

                return _productOrderClientChangeID;
            }

            set
            {
                if (_productOrderClientChangeID == value)
                    return;

                // A new ID makes the cached entity stale, so the cache is dropped and the next
                // read of ProductOrderClientChange loads the entity matching this ID.
                _productOrderClientChangeID = value;
                _productOrderClientChange = null;
                // The change is reported under the entity property's name, not under
                // ProductOrderClientChangeID; listeners watching the ID name see nothing.
                this.OnPropertyChanged(new PropertyChangedEventArgs("ProductOrderClientChange"));
            }
        }

        /// <summary>
        /// Uses the same lazy-load and sync pattern as ProductOrderClientChange, loading through
        /// GetProduct. It is marked read-only for editors, but the setter stays usable from code.
        /// </summary>
        [MapIgnore]
        [ReadOnly(true)]
        public Product ProductIn
        {
            get
            {
                if (_productIn == null && !_productInID.IsNull)
                    _productIn = this.EntityDomain.GetProduct(_productInID);
                return _productIn;
            }

            set
            {
                if (_productIn == value || (_productIn == null && value != null && _productInID == value.ID && !value.ID.IsNull))
                    return;
                _productIn = value;
                if (_productIn != null)
                    _productInID = _productIn.ID;
                else
                    _productInID = EntityID.Null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ProductIn"));
            }
        }
        
        [EntityExclude]
        public EntityID ProductInID
        {
            get
            {
                if (_productIn != null)
                    _productInID = _productIn.ID;

                return _productInID;
            }

            set
            {
                // Setting the ID to its current value returns without dropping the cached product.
                if (_productInID == value)
                    return;

                _productInID = value;
                _productIn = null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ProductIn"));
            }
        }

        /// <summary>
        /// This is the second product link; it has its own ID pair and is also resolved through
        /// GetProduct, independent of ProductIn.
        /// </summary>
        [MapIgnore]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Major)]
        public Product ProductOut
        {
            get
            {
                if (_productOut == null && !_productOutID.IsNull)
                    _productOut = this.EntityDomain.GetProduct(_productOutID);
                return _productOut;
            }

            set
            {
                if (_productOut == value || (_productOut == null && value != null && _productOutID == value.ID && !value.ID.IsNull))
                    return;
                _productOut = value;
                if (_productOut != null)
                    _productOutID = _productOut.ID;
                else
                    _productOutID = EntityID.Null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ProductOut"));
            }
        }

        [EntityExclude]
        public EntityID ProductOutID
        {
            get
            {
                if (_productOut != null)
                    _productOutID = _productOut.ID;

                return _productOutID;
            }

            set
            {
                if (_productOutID == value)
                    return;

                _productOutID = value;
                _productOut = null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ProductOut"));
            }
        }

        /// <summary>
        /// The order this line belongs to follows the same pattern, loading through GetProductOrder
        /// when only the ID is known.
        /// </summary>
        [MapIgnore]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Major)]
        public ProductOrder ProductOrder
        {
            get
            {
                if (_productOrder == null && !_productOrderID.IsNull)
                    _productOrder = this.EntityDomain.GetProductOrder(_productOrderID);
                return _productOrder;
            }

            set
            {
                if (_productOrder == value || (_productOrder == null && value != null && _productOrderID == value.ID && !value.ID.IsNull))
                    return;
                _productOrder = value;
                if (_productOrder != null)
                    _productOrderID = _productOrder.ID;
                else
                    _productOrderID = EntityID.Null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ProductOrder"));
            }
        }
        
        [EntityExclude]
        public EntityID ProductOrderID
        {
            get
            {
                if (_productOrder != null)
                    _productOrderID = _productOrder.ID;

                return _productOrderID;
            }

            set
            {
                if (_productOrderID == value)
                    return;

                _productOrderID = value;
                _productOrder = null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ProductOrder"));
            }
        }
		
        /// <summary>
        /// A null warehouse is allowed here; setting null clears the ID to EntityID.Null and raises
        /// "WarehouseIn".
        /// </summary>
        [MapIgnore]
        [EntityDispositionNull(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Major)]
        public Warehouse WarehouseIn
        {
            get
            {
                if (_warehouseIn == null && !_warehouseInID.IsNull)
                    _warehouseIn = this.EntityDomain.GetWarehouse(_warehouseInID);
                return _warehouseIn;
            }

            set
            {
                if (_warehouseIn == value || (_warehouseIn == null && value != null && _warehouseInID == value.ID && !value.ID.IsNull))
                    return;
                _warehouseIn = value;
                if (_warehouseIn != null)
                    _warehouseInID = _warehouseIn.ID;
                else
                    _warehouseInID = EntityID.Null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("WarehouseIn"));
            }
        }
        
        [EntityExclude]
        public EntityID WarehouseInID
        {
            get
            {
                if (_warehouseIn != null)
                    _warehouseInID = _warehouseIn.ID;

                return _warehouseInID;
            }

            set
            {
                if (_warehouseInID == value)
                    return;

                _warehouseInID = value;
                _warehouseIn = null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("WarehouseIn"));
            }
        }
		
        /// <summary>
        /// Mirrors WarehouseIn with separate fields, so the two warehouses can differ or be the
        /// same entity.
        /// </summary>
        [MapIgnore]
        [EntityDispositionNull(true)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Major)]
        public Warehouse WarehouseOut
        {
            get
            {
                if (_warehouseOut == null && !_warehouseOutID.IsNull)
                    _warehouseOut = this.EntityDomain.GetWarehouse(_warehouseOutID);
                return _warehouseOut;
            }

            set
            {
                if (_warehouseOut == value || (_warehouseOut == null && value != null && _warehouseOutID == value.ID && !value.ID.IsNull))
                    return;
                _warehouseOut = value;
                if (_warehouseOut != null)
                    _warehouseOutID = _warehouseOut.ID;
                else
                    _warehouseOutID = EntityID.Null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("WarehouseOut"));
            }
        }
        
        [EntityExclude]
        public EntityID WarehouseOutID
        {
            get
            {
                if (_warehouseOut != null)
                    _warehouseOutID = _warehouseOut.ID;

                return _warehouseOutID;
            }

            set
            {
                if (_warehouseOutID == value)
                    return;

                _warehouseOutID = value;
                _warehouseOut = null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("WarehouseOut"));
            }
        }
		
        /// <summary>
        /// Both status links resolve through GetProductOrderClientStatus; StatusIn and StatusOut
        /// keep separate caches and IDs.
        /// </summary>
        [MapIgnore]
        public ProductOrderClientStatus StatusIn
        {
            get
            {
                if (_statusIn == null && !_statusInID.IsNull)
                    _statusIn = this.EntityDomain.GetProductOrderClientStatus(_statusInID);
                return _statusIn;
            }

            set
            {
                if (_statusIn == value || (_statusIn == null && value != null && _statusInID == value.ID && !value.ID.IsNull))
                    return;
                _statusIn = value;
                if (_statusIn != null)
                    _statusInID = _statusIn.ID;
                else
                    _statusInID = EntityID.Null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("StatusIn"));
            }
        }
        
        [EntityExclude]
        public EntityID StatusInID
        {
            get
            {
                if (_statusIn != null)
                    _statusInID = _statusIn.ID;

                return _statusInID;
            }

            set
            {
                if (_statusInID == value)
                    return;

                _statusInID = value;
                _statusIn = null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("StatusIn"));
            }
        }
		
        [MapIgnore]
        public ProductOrderClientStatus StatusOut
        {
            get
            {
                if (_statusOut == null && !_statusOutID.IsNull)
                    _statusOut = this.EntityDomain.GetProductOrderClientStatus(_statusOutID);
                return _statusOut;
            }

            set
            {
                if (_statusOut == value || (_statusOut == null && value != null && _statusOutID == value.ID && !value.ID.IsNull))
                    return;
                _statusOut = value;
                if (_statusOut != null)
                    _statusOutID = _statusOut.ID;
                else
                    _statusOutID = EntityID.Null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("StatusOut"));
            }
        }
        
        [EntityExclude]
        public EntityID StatusOutID
        {
            get
            {
                if (_statusOut != null)
                    _statusOutID = _statusOut.ID;

                return _statusOutID;
            }

            set
            {
                if (_statusOutID == value)
                    return;

                _statusOutID = value;
                _statusOut = null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("StatusOut"));
            }
        }

        /// <summary>
        /// Price is compared and stored exactly, without rounding, even though its storage type has
        /// two decimals. Example: setting 1.004 keeps 1.004 in memory and raises a change.
        /// </summary>
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Major)]
        [EntityDispositionType("decimal(24,2)")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Major)]
        public double Price
        {
            get
            {
                return _price;
            }
            set
            {
                if (_price == value)
                    return;

                _price = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Price"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Major)]
        [EntityDispositionType("decimal(24,2)")]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Major)]
        public double Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                // Rounds before comparing, so values that round to the current quantity raise no
                // change. Example: _quantity is 2.5 and value is 2.504; Math.Round(2.504, 2) gives
                // 2.5, which matches, so the setter returns. Math.Round rounds midpoints to even
                // by default.
                if (_quantity == Math.Round(value, 2))
                    return;

                _quantity = Math.Round(value, 2);
                this.OnPropertyChanged(new PropertyChangedEventArgs("Quantity"));
            }
        }

        /// <summary>
        /// Same ID-side logic as the other links, but the change is raised as "Measure", and the
        /// cached Measure is dropped on a new ID.
        /// </summary>
        [EntityExclude]
        [EntityDispositionNull(true)]
        public EntityID MeasureID
        {
            get
            {
                if (_measure != null)
                    _measureID = _measure.ID;
                return _measureID;
            }

            set
            {
                if (_measureID == value)
                    return;

                _measureID = value;
                _measure = null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Measure"));
            }
        }

        [MapIgnore]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Major)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Major)]
        [EntityDispositionNull(true)]
        public Measure Measure
        {
            get
            {
                if (_measure == null && !_measureID.IsNull)
                    _measure = this.EntityDomain.GetMeasure(_measureID);
                return _measure;
            }

            set
            {
                // Uses the same early-return rule as the other entity setters; a null measure is
                // permitted and clears MeasureID.
                if (_measure == value || (_measure == null && value != null && _measureID == value.ID && !value.ID.IsNull))
                    return;
                _measure = value;
                if (_measure != null)
                    _measureID = _measure.ID;
                else
                    _measureID = EntityID.Null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Measure"));
            }
        }

        [EntityPropertyDefault(EntityPropertyDefaultStyle.Major)]
        [EntityDispositionType("decimal(24,5)")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Major | EntityPropertyVisibilityStyle.Rating)]
        public double MeasureQuantity
        {
            get
            {
                return _measureQuantity;
            }
            set
            {
                // Rounds to five decimals to match the decimal(24,5) storage type. Example:
                // 0.123456 becomes 0.12346, and a later set of 0.1234649 rounds to the same value
                // and is ignored.
                if (_measureQuantity == Math.Round(value, 5))
                    return;

                _measureQuantity = Math.Round(value, 5);
                this.OnPropertyChanged(new PropertyChangedEventArgs("MeasureQuantity"));
            }
        }

        /// <summary>
        /// This is a plain flag with no link or rounding; the setter raises "FQuantity" only when
        /// the value actually flips.
        /// </summary>
        [EntityDispositionDefault("0")]
        [EntityDispositionType("tinyint")]
        public bool FQuantity
        {
            get
            {
                return _fQuantity;
            }
            set
            {
                if (_fQuantity == value)
                    return;

                _fQuantity = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("FQuantity"));
            }
        }
        #endregion
        
        #region [Public properties - out]
        /// <summary>
        /// Holds a snapshot of Price taken when an "All" change is raised. Setting it directly
        /// raises "PriceOut", which does not trigger a copy, so the snapshot can differ from Price
        /// until the next "All".
        /// </summary>
        [EntityPropertyReplication()]
        [EntityDispositionSkip]
        public double PriceOut
        {
            get
            {
                return _priceOut;
            }
            set
            {
                if (_priceOut == value)
                    return;

                _priceOut = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("PriceOut"));
            }
        }

        [EntityDispositionType("decimal(24,2)")]
        [EntityDispositionSkip]
        [EntityPropertyReplication()]
        public double QuantityOut
        {
            get
            {
                return _quantityOut;
            }
            set
            {
                // Rounds to two decimals with the same comparison as Quantity, so a direct set
                // behaves like Quantity's setter.
                if (_quantityOut == Math.Round(value, 2))
                    return;

                _quantityOut = Math.Round(value, 2);
                this.OnPropertyChanged(new PropertyChangedEventArgs("QuantityOut"));
            }
        }
        #endregion


        /// <summary>
        /// These backing fields for the out-properties are declared after their use, which C#
        /// allows. They start at 0 until the first "All" change or a direct set.
        /// </summary>
        private double _priceOut;
        private double _quantityOut;

        #region [Overhead]
        /// <summary>
        /// Calls the base first, so any handlers it runs during an "All" change still read the old
        /// PriceOut and QuantityOut. The copy happens only after the base returns.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.PropertyName == "All")
            {
                // Writes the fields directly, so no "PriceOut" or "QuantityOut" change is raised.
                // Quantity is copied already rounded; Price is copied as stored.
                _priceOut = _price;
                _quantityOut = _quantity;
            }
        }
        #endregion
	}
}
