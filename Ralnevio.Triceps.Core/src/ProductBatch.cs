/*
 * Keeps a batch of a product: an identifier, a comment, a GTD string, an origin country and the
 * owning product, plus a quantity worked out from warehouse product sequences. The product and
 * country references follow the cache-plus-ID pattern. They load on the first read through
 * EntityDomain, and setting an ID clears the cached object. Quantity is not stored: each read asks
 * the domain for the batch's sequences and adds up those without a ReferenceOutID.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityCollection(typeof(ProductBatchCollection))]
    [EntityDefaultProperty("Identifier")]
    [EntityReplication(10)]
    public class ProductBatch : EntityAuditedBase
    {


        /// <summary>
        /// Protected, so derived types can read or write these directly; a direct write skips the
        /// change event and the ID sync that the properties do.
        /// </summary>
        protected EntityID _productID = EntityID.Null;
        protected Product _product;


        public ProductBatch(IEntityDomain entityDomain)
            : base(entityDomain)
        { }
        #region Properties

        /// <summary>
        /// Gets or sets the product's ID of this batch
        /// </summary>
        [EntityExclude()]
        [EntityDispositionNull(true)]
        public EntityID ProductID
        {
            get
            {
                // Takes the ID from the loaded product when there is one.
                if (_product != null) _productID = _product.ID;
                return _productID;
            }
            set
            {
                if (_productID == value)
                    return;
                // Setting the ID discards the cached product, so the next read of Product loads
                // the one with the new ID; the change is announced under Product.
                _productID = value;
                _product = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Product"));
            }
        }

        /// <summary>
        /// Gets or sets the product of this batch
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        [MapIgnore]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Copy)]
        [EntityDispositionNull(true)]
        public Product Product
        {
            get
            {
                // Loaded through EntityDomain.GetProduct, not through the generic GetEntity that
                // the country uses.
                if (_product == null && !_productID.IsNull)
                    _product = EntityDomain.GetProduct(_productID);
                return _product;
            }
            set
            {
                // There is no clone test here, so for clones too, an unloaded object carrying the
                // stored non-null ID counts as no change. Assigning null while only ProductID is
                // set also returns, because both references are null.
                if (_product == value || (_product == null && value != null && _productID == value.ID && !value.ID.IsNull))
                    return;
                _product = value;
                if (_product != null)
                    _productID = _product.ID;
                else
                    _productID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Product"));
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the product's batch
        /// </summary>
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Search)]
        [EntityDispositionIndex()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        public string Identifier
        {
            get
            {
                return _identifier;
            }
            set
            {
                if (_identifier == value)
                    return;
                _identifier = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Identifier"));
            }
        }
        /// <summary>
        /// Identifier and Comment start as empty strings, and GTD starts as null.
        /// </summary>
        private string _identifier = "";

        /// <summary>
        /// Gets or sets the Comment
        /// </summary>
        [EntityDispositionLength(4000)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Copy)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                if (_comment == value)
                    return;
                _comment = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
            }
        }
        private string _comment = "";

        Country _originCountry;
        EntityID _originCountryID = EntityID.Null;

        /// <summary>
        /// Gets or sets the country of origin of the product batch
        /// </summary>
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Copy)]
        [EntityDispositionNull(true)]
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        public Country OriginCountry
        {
            get
            {
                // Loads the country on the first read when only its ID is known.
                if (_originCountry == null && !_originCountryID.IsNull)
                    _originCountry = (Country)EntityDomain.GetEntity(typeof(Country), _originCountryID);
                return _originCountry;
            }
            set
            {
                // Assigning null while only OriginCountryID is set returns here and keeps the ID;
                // clear it through OriginCountryID.
                if (_originCountry == value)
                    return;
                // For a non-clone, an unloaded object with the stored non-null ID counts as no
                // change.
                if (!IsClone && (_originCountry == value || (_originCountry == null && value != null && _originCountryID == value.ID && !value.ID.IsNull)))
                    return;
                _originCountry = value;
                if (_originCountry != null)
                    _originCountryID = _originCountry.ID;
                else
                    _originCountryID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("OriginCountry"));
            }
        }
        /// <summary>
        /// Gets or sets the origin country ID of this batch
        /// </summary>
        [EntityExclude()]
        public EntityID OriginCountryID
        {
            get
            {
                if (_originCountry != null) _originCountryID = _originCountry.ID;
                return _originCountryID;
            }
            set
            {
                if (_originCountryID == value)
                    return;
                // Drops the cached country so the next read loads the one with the new ID; the
                // change is announced under OriginCountry.
                _originCountryID = value;
                _originCountry = null;
                OnPropertyChanged(new PropertyChangedEventArgs("OriginCountry"));
            }
        }

        /// <summary>
        /// Номер ГТД
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Detail)]
        [EntityDispositionNull(true)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Copy)]
        public string GTD
        {
            get
            {
                return _gtd;
            }
            set
            {
                if (_gtd == value)
                    return;
                _gtd = value;
                OnPropertyChanged(new PropertyChangedEventArgs("GTD"));
            }
        }
        private string _gtd;

        /// <summary>
        /// Gets the collection of wps
        /// </summary>
        [MapIgnore]
        [EntityDispositionSkip()]
        public WarehouseProductSequenceCollection WpsCollection
        {
            // Nothing is cached: every read calls the domain again and casts the result to the
            // typed collection.
            get { return (WarehouseProductSequenceCollection)EntityDomain.ListWarehouseProductSequencesByProductBatch(this); }
        }

        /// <summary>
        /// Gets the product batch quantity in warehouses
        /// </summary>
        [MapIgnore]
        [EntityDispositionSkip()]
        public Double Quantity
        {
            get
            {
                double quantity = 0;
                // Reads WpsCollection once per call, so every read of Quantity calls the domain
                // again.
                foreach (WarehouseProductSequence wps in WpsCollection)
                {
                    // Only sequences with a null ReferenceOutID count. For example, quantities 5,
                    // 2 and 3, where the 2 has a ReferenceOutID, give 8; a batch with no sequences
                    // gives 0.
                    if (wps.ReferenceOutID.IsNull)
                    {
                        quantity += wps.Quantity;
                    }
                }
                return quantity;
            }
        }
        #endregion
    }
}
