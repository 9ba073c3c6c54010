/*
 * Pairs a product with a measure and a conversion rate, holding each reference both as a lazily
 * loaded object and as a raw ID. Each ID property and its object property share one backing pair.
 * Setting an ID clears the cached object and raises the object's change event. Setting an object
 * copies its ID. Reading an object fetches it through EntityDomain the first time a non-null ID is
 * present.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
    #region ProductMeasure entity class

    /// <summary>
    /// Unit-of-measure conversion entity for one product; default property is Value, replicated as
    /// metadata.
    /// </summary>
    [
    EntityDefaultProperty("Value")
    ,EntityReplication(7)
    ,EntityNonParameter
    ,EntityCollection(typeof(ProductMeasureCollection))
    ]
    
    public class ProductMeasure : EntitySecureBase, IProductItem
    {
        public ProductMeasure(IEntityDomain entityDomain) : base(entityDomain) { }

        #region Rate

        /// <summary>
        /// Conversion rate for Measure relative to the product; stored as decimal(24,5), so digits
        /// past five decimals are not kept in storage.
        /// </summary>
        double _rate = 0;
        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ,EntityPropertyDefault(EntityPropertyDefaultStyle.Default)
        ,EntityDispositionType("decimal(24,5)")
        ]
        public double Rate
        {
            get { return _rate; }
            set
            {
                // This is an exact double comparison with no rounding, so 1.000001 set over 1.0
                // counts as a change and raises "Rate".
                if (_rate == value) return;
                _rate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Rate"));
            }
        }

        #endregion

        #region ProductID

        /// <summary>
        /// Cached Product object, shared by ProductID and Product; it stays null until it is
        /// assigned or loaded.
        /// </summary>
        Ralnevio.Triceps.Core.Entities.Product _product = null;
        Ralnevio.Jacar.Entity.EntityID _productID = Ralnevio.Jacar.Entity.EntityID.Null;
        [EntityExclude]
        public Ralnevio.Jacar.Entity.EntityID ProductID
        {
            get
            {
                // A loaded Product takes precedence over the stored ID.
                if (_product != null)
                    _productID = _product.ID;
                return _productID;
            }
            set
            {
                if (_productID == value)
                    return;
                _productID = value;
                _product = null;
                // The ID change is reported under "Product", because ProductID raises no event of
                // its own name.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Product"));
            }
        }

        #endregion

        #region Product

        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ,MapIgnore
        ,EntityDispositionNull(false)
        ,EntityPropertyDefault(EntityPropertyDefaultStyle.Default)
        ]
        public Product Product
        {
            get
            {
                // A lookup runs only when nothing is cached and the ID is non-null, so a null ID
                // returns null with no domain call. If the lookup returns null, the field stays
                // null and the next read looks up again.
                if (_product == null && !_productID.IsNull)
                    _product = EntityDomain.GetProduct(_productID);
                return _product;
            }
            set
            {
                // Worked case for the non-clone shortcut below: with _productID set to X and
                // nothing loaded, assigning a product whose ID is X returns early. That instance
                // is not cached, and the next read loads X through the domain.
                if (_product == value) return;
                // The ID-equality shortcut applies only to non-clones; a clone always takes the
                // new object and raises "Product".
                if (!IsClone && (_product == null && value != null && _productID == value.ID && !value.ID.IsNull))
                    return;
                _product = value;
                // Keeps the stored key in step with the object: assigning null resets it to
                // EntityID.Null, otherwise the new object's ID is copied.
                if (_product == null)
                    _productID = Ralnevio.Jacar.Entity.EntityID.Null;
                else
                    _productID = _product.ID;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Product"));
            }
        }

        #endregion

        #region Measure

        /// <summary>
        /// Cached Measure object, shared by MeasureID and Measure in the same way as _product.
        /// </summary>
        Ralnevio.Triceps.Core.Entities.Measure _measure = null;
        Ralnevio.Jacar.Entity.EntityID _measureID = Ralnevio.Jacar.Entity.EntityID.Null;
        [EntityExclude]
        public Ralnevio.Jacar.Entity.EntityID MeasureID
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
                // Drops the cached Measure so the next read looks up the new ID.
                _measure = null;
                // As with ProductID, the event is named "Measure", not "MeasureID".
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Measure"));
            }
        }

        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ,MapIgnore
        ,EntityDispositionNull(false)
        ,EntityPropertyDefault(EntityPropertyDefaultStyle.Default)
        ]
        public Measure Measure
        {
            get
            {
                // Same lazy rule as Product: a null ID gives null without calling GetMeasure.
                if (_measure == null && !_measureID.IsNull)
                    _measure = EntityDomain.GetMeasure(_measureID);
                return _measure;
            }
            set
            {
                if (_measure == value) return;
                // Same clone rule as Product: clones always accept the assigned Measure instance.
                if (!IsClone && (_measure == null && value != null && _measureID == value.ID && !value.ID.IsNull))
                    return;
                _measure = value;
                // Assigning null also clears MeasureID, so both views agree after any set.
                if (_measure == null)
                    _measureID = Ralnevio.Jacar.Entity.EntityID.Null;
                else
                    _measureID = _measure.ID;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Measure"));
            }
        }

		#endregion
    }

    #endregion
}
