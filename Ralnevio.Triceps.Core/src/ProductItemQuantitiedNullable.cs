/*
 * Models a product line with a quantity held two ways: Quantity, and MeasureQuantity expressed in
 * the chosen Measure, linked by a rate from CurrentTransitionRate. Product, Measure and
 * ProductBatch each pair a cached object with an EntityID and load the object from EntityDomain on
 * first read. Setting either quantity outside initialization rewrites the other, so changing
 * Product or Measure afterwards leaves both stored values as they are until a quantity is set
 * again. FillCopy pushes all of these onto another instance through its setters.
 */
namespace Ralnevio.Triceps.Core.Entities {
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Elvezo.Collections;
    using Ralnevio.Jacar.Data;
    using Ralnevio.Jacar.Entity;
    using Ralnevio.Jacar.Data.Mapping;



[DataContract()]
public class ProductItemQuantitiedNullable: EntitySecureBase, IQuantitiedProductItem, IProductItem {

    #region Member Variables
    protected double _quantity;
    private bool _fQuantity = false;
    /// <summary>
    /// The quantity in Measure's units. Outside initialization it equals Quantity times the current
    /// rate, rounded to five decimals.
    /// </summary>
    protected double _measureQuantity;
    protected Measure _measure;
    protected Product _product;
    
        /// <summary>
        /// Each reference below is cached next to its ID, and EntityID.Null means none. An object
        /// may stay null while its ID is set, until the getter loads it.
        /// </summary>
        private ProductBatch _productBatch = null;
        
        
        
        private EntityID _ProductBatchID = EntityID.Null;
        
    protected EntityID _measureID = EntityID.Null;
    protected EntityID _productID = EntityID.Null;
        #endregion // Member Variables
    #region Constructors

    public ProductItemQuantitiedNullable(IEntityDomain entityDomain)
            : base(entityDomain)
    {
    }

        #endregion // Constructors

    #region Properties

    #region Public Properties


    /// <summary>
    /// Rounded to five decimals before comparing, so values that differ only past the fifth decimal
    /// raise no event.
    /// </summary>
    [DataMember ()]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.Edit)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.AllEntities)]
    
    /// <summary>
    /// Količina
    /// </summary>
    [EntityDispositionType("decimal(24,5)")]
    public double Quantity {
        get { return _quantity; }
        set
        {
            if (_quantity != Math.Round(value, 5))
            {
                _quantity = Math.Round(value, 5);
                if (!IsInitializing)
                {
                    // The unrounded value is multiplied, e.g. rate 12 and value 2 gives
                    // MeasureQuantity 24. During initialization this is skipped, so stored values
                    // load independently.
                    _measureQuantity = Math.Round(value*CurrentTransitionRate(), 5);
                    OnPropertyChanged(new PropertyChangedEventArgs("MeasureQuantity"));
                }
                OnPropertyChanged(new PropertyChangedEventArgs("Quantity"));
            }
        }
    }

        /// <summary>
        /// Not mapped or stored. It only views Quantity as an integer.
        /// </summary>
        [EntityPropertyReplication(ReplicationDirection.Down)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Filter)]
        [EntityDispositionSkip]
        [MapIgnore]
        public Int32 QuantityValue
        {
            // Convert.ToInt32 rounds halves to even, so 2.5 reads as 2 and 3.5 as 4.
            get { return Convert.ToInt32(Quantity); }
            set
            {
                if (QuantityValue != value)
                {
                    // Going through Quantity keeps MeasureQuantity in step, and both change events
                    // fire before this one.
                    Quantity = Convert.ToDouble(value);
                    OnPropertyChanged(new PropertyChangedEventArgs("QuantityValue"));
                }
            }
        }
        

    [EntityDispositionType("tinyint")]
    [EntityDispositionDefault("0")]
    public bool FQuantity {
        get { return _fQuantity; }
        set
        {
            if (_fQuantity != value)
            {
                _fQuantity = value;
                OnPropertyChanged(new PropertyChangedEventArgs("FQuantity"));
            }
        }
    }
    
        /// <summary>
        /// Exposed as an object but backed by _measureID. A held ID with no object triggers a load
        /// through EntityDomain.GetMeasure on read.
        /// </summary>
        [EntityDispositionNull(true)]
        [MapIgnore()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Filter)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.AllEntities)]
        [DataMember()]
        public Measure Measure {
            get {
                if ((_measure == null) && !_measureID.IsNull) _measure = EntityDomain.GetMeasure(_measureID);
                return _measure;
            }
            set
            {
                // No change is made when the same object is assigned. None is made either when
                // nothing is loaded yet and the value carries the ID already held, so attaching
                // the matching object raises no event and leaves the field to the lazy load.
                if (!(_measure == value) && !((_measure == null) && (value != null) && (_measureID == value.ID) && !(value.ID.IsNull))) {
                    _measure = value;
                    if (_measure != null) _measureID = _measure.ID;
                    else _measureID = EntityID.Null;
                    // Changing the measure does not recompute either quantity.
                    OnPropertyChanged(new PropertyChangedEventArgs("Measure"));
                }
            }
        }

        
        
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.Edit)]
        [EntityDispositionType("decimal(24,5)")]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.AllEntities)]
        public double MeasureQuantity {
            get { return _measureQuantity; }
            set
            {
                if (_measureQuantity != Math.Round(value,5))
                {
                    if (!IsInitializing)
                    {
                        // Inverse of the Quantity setter, e.g. 24 at rate 12 gives Quantity 2.
                        _quantity = Math.Round(value/CurrentTransitionRate(),5);
                        OnPropertyChanged(new PropertyChangedEventArgs("Quantity"));
                    }
                    // Stored after Quantity is derived, so both events fire with consistent
                    // values.
                    _measureQuantity = Math.Round(value,5);
                    OnPropertyChanged(new PropertyChangedEventArgs("MeasureQuantity"));
                }
            }
        }

        /// <summary>
        /// Returns 1 when there is no product, when Measure is the product's default measure, or
        /// when no ProductMeasure matches. If several match, the last one wins. A product known
        /// only by ID is loaded first.
        /// </summary>
        public double CurrentTransitionRate()
        {
            double rate = 1;
            // Reading Product may load it from its ID, which makes _product usable on the next
            // line. Measure is read the same way and may also load.
            if (Product != null)
            {
                if (Measure != _product.DefaultMeasure)
                {
                    foreach (ProductMeasure productMeasure in _product.ProductMeasures)
                    {
                        if (productMeasure.Measure == Measure)
                            rate = productMeasure.Rate;
                    }
                }
            }
            return rate;
        }
        
        
    [EntityDispositionNull(true)]
    [EntityExclude()]
    public EntityID MeasureID {
        get {
            // The loaded object's ID takes precedence and is copied back into the field.
            if (_measure!=null) _measureID = _measure.ID;
            return _measureID;
        }
        set {
            if (_measureID!=value) {
                // Clearing the cached object forces the next Measure read to reload by the new ID.
                // The event is named for Measure, not MeasureID.
                _measureID = value;
                _measure = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Measure"));
            }
        }
    }
    
        [EntityDispositionNull(true)]
        [MapIgnore()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Filter)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.AllEntities)]
        [DataMember()]
        public Product Product {
            get {
                if ((_product == null) && !_productID.IsNull) _product = EntityDomain.GetProduct(_productID);
                return _product;
            }
            set
            {
                // Uses the same change test as the Measure setter.
                if (!(_product == value) && !((_product == null) && (value != null) && (_productID == value.ID) && !(value.ID.IsNull))) {
                    _product = value;
                    // The default measure is adopted only when no measure is held, neither as an
                    // object nor as an ID. Because it is written straight to the field, no Measure
                    // change event is raised.
                    if ((_measure == null) && _measureID.IsNull && (_product != null))
                    {
                        _measure = _product.DefaultMeasure;
                    }
                    if (_product != null) _productID = _product.ID;
                    else _productID = EntityID.Null;
                    OnPropertyChanged(new PropertyChangedEventArgs("Product"));
                }
            }
        }

        
    [EntityDispositionNull(true)]
    [EntityExclude()]
    public EntityID ProductID {
        get {
            // The loaded product's ID takes precedence.
            if (_product!=null) _productID = _product.ID;
            return _productID;
        }
        set {
            if (_productID!=value) {
                // Dropping the cached product makes Product reload on next read. The default
                // measure is not applied on this path.
                _productID = value;
                _product = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Product"));
            }
        }
    }

        [EntityDispositionNull(true)]
        [MapIgnore()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Create | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Filter)]
        public ProductBatch ProductBatch {
            get {
                // Loaded through the generic GetEntity and cast, unlike Measure and Product, which
                // have typed loaders.
                if ((_productBatch == null) && !_ProductBatchID.IsNull) _productBatch = (ProductBatch) EntityDomain.GetEntity(typeof(ProductBatch), _ProductBatchID);
                return _productBatch;
            }
            set {
                if (!(_productBatch == value) && !((_productBatch == null) && (value != null) && (_ProductBatchID == value.ID) && !(value.ID.IsNull))) {
                    _productBatch = value;
                    if (_productBatch != null) _ProductBatchID = _productBatch.ID;
                    else _ProductBatchID = EntityID.Null;
                    OnPropertyChanged(new PropertyChangedEventArgs("ProductBatch"));
                }
            }
        }
        
        
        [EntityExclude()]
        public EntityID ProductBatchID {
            get {
                // The ID of a loaded batch overrides the stored one.
                if (_productBatch!=null) _ProductBatchID = _productBatch.ID;
                return _ProductBatchID;
            }
            set {
                // Only the ID changes, and the batch is reloaded lazily under the ProductBatch
                // event name.
                if (_ProductBatchID!=value) {
                    _ProductBatchID = value;
                    _productBatch = null;
                    OnPropertyChanged(new PropertyChangedEventArgs("ProductBatch"));
                }
            }
        }

    #endregion // Public Properties

    #region Internal Properties

    #endregion // Internal Properties

    #region Private Properties

    #endregion // Private Properties

    #region Protected Properties

    #endregion // Protected Properties

    #endregion

    #region Methods

    #region Public Methods
        /// <summary>
        /// Copies onto the argument, not from it. Values go through the target's setters, so the
        /// target raises change events and applies its own rounding and rate logic.
        /// </summary>
        public void FillCopy(ProductItemQuantitiedNullable productItemQuantitiedNullable)
        {
            base.FillCopy((EntitySecureBase) productItemQuantitiedNullable);
            productItemQuantitiedNullable.FQuantity = FQuantity;
            // Measure is set before Product so the target's Product setter keeps the copied
            // measure instead of adopting the default. That only happens when the copied Measure
            // is null and the target holds no measure ID.
            productItemQuantitiedNullable.Measure = Measure;
            // When the target is not initializing, this derives its Quantity with whatever product
            // the target holds at this point, which may not be the copied one yet.
            productItemQuantitiedNullable.MeasureQuantity = MeasureQuantity;
            productItemQuantitiedNullable.Product = Product;
            productItemQuantitiedNullable.ProductBatch = ProductBatch;
            productItemQuantitiedNullable.Quantity = Quantity;
        }

    #endregion // Public Methods
    #endregion
}
}
