/*
 * Keeps the amount of a product line twice: in the product's base units and in the chosen measure.
 * Setting Quantity or MeasureQuantity recomputes the other through CurrentTransitionRate, which
 * reads the chosen measure's rate from the product's ProductMeasures. While IsInitializing is set,
 * neither setter recomputes the other, so stored values load without changing each other. Product,
 * Measure and ProductBatch are each held as an ID field plus a cached object. Reading the object
 * loads it from the entity domain on first use, setting the ID drops the cache, and setting the
 * object rewrites the ID.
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
    public class ProductItemQuantitied : EntitySecureBase, IQuantitiedProductItem
        {
        /// <summary>
        /// _quantity and _measureQuantity hold one amount in two units, related by measure quantity
        /// = quantity × CurrentTransitionRate(); outside initialization each setter keeps the pair
        /// in step.
        /// </summary>
        protected double _quantity;
        private bool _fQuantity;
        protected double _measureQuantity;
        protected Measure _measure;
        protected Product _product;
        private ProductBatch _productBatch;
        /// <summary>
        /// A Null ID with no cached object means no reference; a non-null ID with a null object
        /// means the object has not been loaded yet.
        /// </summary>
        protected EntityID _measureID = EntityID.Null;
        protected EntityID _productID = EntityID.Null;

        private EntityID _ProductBatchID = EntityID.Null;



        public ProductItemQuantitied(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

        /// <summary>
        /// Quantity of product item. Can differ from measure item.
        /// </summary>
        [EntityPropertyDefault(EntityPropertyDefaultStyle.AllowNew)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionType("decimal(24,5)")]
        public virtual double Quantity
        {
            get { return _quantity; }
            set
            {
                // The value is rounded before comparing, so setting 2.000001 over a stored 2
                // counts as no change and raises no events.
                if (_quantity == Math.Round(value, 5))
                    return;
                _quantity = Math.Round(value, 5);

                // While loading, the stored MeasureQuantity is left as it is rather than derived;
                // otherwise rate 12 and Quantity 2 give MeasureQuantity 24.
                if (!IsInitializing)
                {
                    _measureQuantity = Math.Round(value * CurrentTransitionRate(), 5);
                    OnPropertyChanged(new PropertyChangedEventArgs("MeasureQuantity"));
                }

                OnPropertyChanged(new PropertyChangedEventArgs("Quantity"));
            }
        }

        [EntityDispositionSkip]
        [MapIgnore]
        [EntityPropertyReplication(ReplicationDirection.ToNodeMaster)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public int QuantityValue
        {
            // Convert.ToInt32 rounds to the nearest integer with ties to even, so Quantity 2.5
            // reads as 2 and 3.5 as 4.
            get { return Convert.ToInt32(Quantity); }
            set
            {
                // Going through Quantity also recomputes MeasureQuantity and raises its events
                // before QuantityValue is announced.
                if (QuantityValue == value)
                    return;
                Quantity = Convert.ToDouble(value);
                OnPropertyChanged(new PropertyChangedEventArgs("QuantityValue"));
            }
        }


        [EntityDispositionType("tinyint")]
        [EntityDispositionDefault("0")]
        public virtual bool FQuantity
        {
            get { return _fQuantity; }
            set
            {
                if (_fQuantity == value)
                    return;
                _fQuantity = value;
                OnPropertyChanged(new PropertyChangedEventArgs("FQuantity"));
            }
        }

        /// <summary>
        /// Measure item (box, pallet, piece...). It's always a <see cref="Product"/> unit.
        /// </summary>
        [EntityExclude]
        public EntityID MeasureID
        {
            // The ID is refreshed from the cached Measure first, so it follows an object assigned
            // through the Measure setter.
            get { if (_measure != null) _measureID = _measure.ID; return _measureID; }
            set
            {
                if (_measureID == value) return;
                _measureID = value;
                // Clearing the cache makes the next Measure read load the object for the new ID;
                // the change is announced as Measure, not MeasureID.
                _measure = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Measure"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.AllowNew)]
        [MapIgnore]
        public Measure Measure
        {
            get
            {
                // Loaded once from the entity domain and then reused until MeasureID or Measure is
                // set again.
                if (_measure == null && !_measureID.IsNull)
                    _measure = EntityDomain.GetMeasure(_measureID);
                // With no measure chosen the product's DefaultMeasure stands in, which makes
                // CurrentTransitionRate return 1.
                if (_measureID == EntityID.Null)
                {
                    return _product != null ? _product.DefaultMeasure : null;
                }
                return _measure;
            }
            set
            {
                // Skips the case where the cache is merely empty and the new object has the same
                // non-null ID, so attaching the already referenced object raises no event.
                if (_measure == value || (_measure == null && value != null && _measureID == value.ID && !value.ID.IsNull))
                    return;
                // Changing Measure here does not rescale either stored quantity; they change only
                // when Quantity or MeasureQuantity is set again.
                _measure = value;
                if (_measure != null)
                    _measureID = _measure.ID;
                else _measureID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Measure"));
            }
        }

        /// <summary>
        /// Measure quantity.
        /// </summary>
        [EntityDispositionType("decimal(24,5)")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.AllowNew)]
        public double MeasureQuantity
        {
            get
            {
                // With no measure chosen the amount is already in base units, so Quantity is
                // returned and _measureQuantity is not read.
                if (_measureID == EntityID.Null)
                {
                    return Quantity;
                }
                return _measureQuantity;
            }
            set
            {
                int t;
                // Decimal places kept: 5 while loading, so stored values survive as they are;
                // otherwise 5 for a fractal product and 0 for any other product or none, so 2.6
                // becomes 3 and 2.5 becomes 2, because ties go to even.
                if (IsInitializing)
                    t = 5;
                else
                    t = Product == null ? 0 : Product.Fractal ? 5 : 0;
                if (_measureQuantity == Math.Round(value, t))
                    return;

                if (!IsInitializing)
                {
                    // Divides by the rate to get base units, so 36 at rate 12 gives Quantity 3;
                    // the rounded input is used so both fields agree.
                    _quantity = Math.Round(Math.Round(value, t) / CurrentTransitionRate(), 5);
                    OnPropertyChanged(new PropertyChangedEventArgs("Quantity"));
                }

                _measureQuantity = Math.Round(value, t);
                OnPropertyChanged(new PropertyChangedEventArgs("MeasureQuantity"));
            }
        }

        /// <summary>
        /// Returns 1 when there is no product or the measure is the product's default; otherwise
        /// returns the Rate of the ProductMeasure whose Measure matches, or 1 if none does. If
        /// several match, the last one in the loop wins.
        /// </summary>
        public double CurrentTransitionRate()
        {
            double multiplier = 1;
            if (Product != null)
            {
                // Product is read first so its lazy load fills _product before the field is used
                // here.
                if (Measure != _product.DefaultMeasure)
                {
                    foreach (ProductMeasure pm in _product.ProductMeasures)
                        if (pm.Measure == Measure) multiplier = pm.Rate;
                }
            }
            return multiplier;

        }

        /// <summary>
        /// Identifier of product.
        /// </summary>
        [EntityExclude]
        public EntityID ProductID
        {
            get { if (_product != null) _productID = _product.ID; return _productID; }
            set
            {
                if (_productID == value) return;
                _productID = value;
                // Same ID and cache pairing as MeasureID; the change is announced as Product.
                _product = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Product"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.AllowNew)]
        [MapIgnore]
        [EntityDispositionNull(false)]
        public Product Product
        {
            get
            {
                // Loaded from the entity domain on first read and kept until ProductID or Product
                // is set.
                if (_product == null && !_productID.IsNull)
                    _product = EntityDomain.GetProduct(_productID);
                return _product;
            }
            set
            {
                // Same shortcut as Measure: an empty cache plus a matching non-null ID counts as
                // no change.
                if (_product == value || (_product == null && value != null && _productID == value.ID && !value.ID.IsNull))
                    return;
                _product = value;
                if (_product != null)
                    _productID = _product.ID;
                else _productID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Product"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [MapIgnore]
        [EntityDispositionNull(true)]
        public ProductBatch ProductBatch
        {
            get
            {
                // Loaded through the generic GetEntity lookup by type and ID, then cast to
                // ProductBatch.
                if (_productBatch == null && !_ProductBatchID.IsNull)
                    _productBatch = (ProductBatch)EntityDomain.GetEntity(typeof(ProductBatch), _ProductBatchID);
                return _productBatch;
            }
            set
            {
                if (_productBatch == value || (_productBatch == null && value != null && _ProductBatchID == value.ID && !value.ID.IsNull))
                    return;
                _productBatch = value;
                if (_productBatch != null)
                    _ProductBatchID = _productBatch.ID;
                else _ProductBatchID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("ProductBatch"));
            }
        }

        [EntityExclude]
        public EntityID ProductBatchID
        {
            get { if (_productBatch != null) _ProductBatchID = _productBatch.ID; return _ProductBatchID; }
            set
            {
                if (_ProductBatchID == value) return;
                _ProductBatchID = value;
                _productBatch = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductBatch"));
            }
        }



       }
}
