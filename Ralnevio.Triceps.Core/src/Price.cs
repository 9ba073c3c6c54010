/*
 * Price entity that ties one amount to a product and a price list, with an optional validity
 * window. Each reference is kept both as a cached object and as an ID. The ID setters drop the
 * cached object, the object getters reload it from the Triceps entity domain on demand, and the ID
 * getters resync from any loaded object. Dates default to 1900-01-01, which the mapping treats as
 * null and which IsCurrent and Used read as "not set". GetHistory queries the prices sharing this
 * product and price list, and the copy constructor builds a new price from an existing one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
    [
        EntityCollection(typeof(PriceCollection)),
        EntityDefaultProperty("Value"),
        EntityReplication(10),
        EntityNonParameter
    ]
    public class Price : EntitySecureBase, IProductItem
    {
        /// <summary>
        /// Cached references. Null means either not loaded yet or unassigned; the matching ID field
        /// below decides which.
        /// </summary>
        private PriceList _priceList;
        private Product _product;
        private double _value;
        private double _baseValue;
        private bool _attention;

        /// <summary>
        /// IDs start as EntityID.Null, so the lazy getters try no load for a fresh price.
        /// </summary>
        private EntityID _priceListID = EntityID.Null;
        private EntityID _productID = EntityID.Null;
        /// <summary>
        /// 1900-01-01 is the no-date marker that matches the MapNullValue on the date properties.
        /// </summary>
        private System.DateTime _validFrom = new System.DateTime(1900, 1, 1);
        private System.DateTime _validTo = new System.DateTime(1900, 1, 1);
        private System.DateTime _lastUsed = new System.DateTime(1900, 1, 1);
        
        public Price(IEntityDomain entityDomain) : base(entityDomain)
        {
        }
        
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Nullable),EntityDispositionType("decimal(24,2)"),EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal | EntityPropertyVisibilityStyle.Multiple)]
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Assigning the same amount returns early and raises no change notification.
                if (_value == value) return;
                _value = value;
                
                OnPropertyChanged(new PropertyChangedEventArgs("Value"));
            }
        }
        
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Nullable),EntityDispositionType("decimal(24,2)"),EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal | EntityPropertyVisibilityStyle.Multiple)]
        public double BaseValue
        {
            get
            {
                return _baseValue;
            }
            set
            {
                if (_baseValue == value) return;
                _baseValue = value;
                
                OnPropertyChanged(new PropertyChangedEventArgs("BaseValue"));
            }
        }
        [EntityExclude()] //IDs
        public EntityID ProductID
        {
            get
            {
                // A loaded product wins over the stored ID, so the returned ID always reflects the
                // cached object's current ID.
                if (_product != null) _productID = _product.ID;
                return _productID;
            }
            set
            {
                if (_productID == value) return;
                _productID = value;
                
                // Dropping the cached object forces the Product getter to reload by the new ID.
                // The notification names "Product", so listeners see one property for both forms.
                _product = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Product"));
            }
        }
        
        [
            EntityPropertyDefault(EntityPropertyDefaultStyle.Nullable),
            EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal | EntityPropertyVisibilityStyle.Multiple),
            EntityDispositionNull(false), MapIgnore
        ]
        public Product Product
        {
            get
            {
                // Loads only when nothing is cached and an ID is known. The domain is cast with
                // "as", so a domain that is not EntityDomainTriceps yields null and the call
                // throws NullReferenceException.
                if (_product == null && !_productID.IsNull) _product = (EntityDomain as EntityDomainTriceps).GetProduct(_productID);
                return _product;
            }
            set
            {
                if (_product == value) return;
                // Outside clones, assigning the product whose ID is already stored while nothing
                // is cached just returns, caching nothing and raising nothing. The getter loads it
                // later. Example: _productID 5, _product null, value.ID 5 → return.
                if (!IsClone && (_product == null && value != null && _productID == value.ID && !value.ID.IsNull)) return;
                _product = value;
                if (_product != null)
                    _productID = _product.ID;
                else
                    _productID = EntityID.Null;



                OnPropertyChanged(new PropertyChangedEventArgs("Product"));
            }
        }
        [EntityExclude()] //IDs
        public EntityID PriceListID
        {
            get
            {
                // Same resync as ProductID: a cached price list overrides the stored ID.
                if (_priceList != null) _priceListID = _priceList.ID;
                return _priceListID;
            }
            set
            {
                if (_priceListID == value) return;
                _priceListID = value;
                
                // Clears the cache so the PriceList getter reloads by the new ID, and reports the
                // change under "PriceList".
                _priceList = null;
                OnPropertyChanged(new PropertyChangedEventArgs("PriceList"));
            }
        }
        
        [
            MapIgnore,
            EntityPropertyDefault(EntityPropertyDefaultStyle.Nullable),
            EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal | EntityPropertyVisibilityStyle.Multiple),
            EntityDispositionNull(false)
        ]
        public PriceList PriceList
        {
            get
            {
                // Same lazy load as Product, through GetPriceList.
                if (_priceList == null && !_priceListID.IsNull) _priceList = (EntityDomain as EntityDomainTriceps).GetPriceList(_priceListID);
                return _priceList;
            }
            set
            {
                if (_priceList == value) return;
                // Same early return as the Product setter, but without the IsClone exception, so
                // it applies to clones too.
                if (_priceList == null && value != null && _priceListID == value.ID && !value.ID.IsNull) return;
                _priceList = value;
                if (_priceList != null)
                    _priceListID = _priceList.ID;
                else
                    _priceListID = EntityID.Null;



                OnPropertyChanged(new PropertyChangedEventArgs("PriceList"));
            }
        }
        
        [
            EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal | EntityPropertyVisibilityStyle.Multiple),
            MapNullValue("01/01/1900", typeof(System.DateTime))
        ]
        public System.DateTime ValidFrom
        {
            get
            {
                return _validFrom;
            }
            set
            {
                if (_validFrom == value) return;
                _validFrom = value;
                
                OnPropertyChanged(new PropertyChangedEventArgs("ValidFrom"));
            }
        }
        
        [
            EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal | EntityPropertyVisibilityStyle.Multiple),
            MapNullValue("01/01/1900", typeof(System.DateTime))
        ]
        public System.DateTime ValidTo
        {
            get
            {
                return _validTo;
            }
            set
            {
                if (_validTo == value) return;
                _validTo = value;
                
                OnPropertyChanged(new PropertyChangedEventArgs("ValidTo"));
            }
        }
        
        [
            System.Obsolete,
            EntityPropertyVisibility(EntityPropertyVisibilityStyle.None),
            MapNullValue("01/01/1900", typeof(System.DateTime))
        ]
        public System.DateTime LastUsed
        {
            get
            {
                return _lastUsed;
            }
            set
            {
                if (_lastUsed == value) return;
                _lastUsed = value;
                
                OnPropertyChanged(new PropertyChangedEventArgs("LastUsed"));
            }
        }
        
        [EntityPropertyReplication(ReplicationDirection.None),EntityDispositionSkip,EntityPropertyVisibility(EntityPropertyVisibilityStyle.None), MapIgnore,System.Obsolete]
        public bool Used
        {
            get
            {
                // True once LastUsed holds any year other than the 1900 marker.
                return this.LastUsed.Year != 1900;
            }
        }
        
        [EntityPropertyReplication(ReplicationDirection.None),EntityDispositionSkip,EntityPropertyVisibility(EntityPropertyVisibilityStyle.None), MapIgnore]
        public bool IsCurrent
        {
            get
            {
                // Both bounds are inclusive and compared with local time. A ValidTo in 1900 means
                // open-ended. Example: ValidFrom 1900-01-01 and ValidTo 1900-01-01 give always
                // current. A future ValidFrom is never current, whatever ValidTo is.
                return this.ValidFrom <= System.DateTime.Now && (this.ValidTo >= System.DateTime.Now || this.ValidTo.Year == 1900);
            }
        }
        
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Internal | EntityPropertyVisibilityStyle.Multiple)]
        public bool Attention
        {
            get
            {
                return _attention;
            }
            set
            {
                if (_attention == value) return;
                _attention = value;
                
                OnPropertyChanged(new PropertyChangedEventArgs("Attention"));
            }
        }

        /// <summary>
        /// ANDs the two equality tests, passes them as a "Condition" to the domain's List, and
        /// casts the result to PriceCollection. Product must be set: if it is null,
        /// Product.EntityDomain throws.
        /// </summary>
        public PriceCollection GetHistory()
        {
            ExpressionEqual eP = Expression.Equal(Expression.Property("Product"), Expression.Constant(Product));
            ExpressionEqual ePL = Expression.Equal(Expression.Property("PriceList"), Expression.Constant(PriceList));

            EntityDomainTriceps ed = Product.EntityDomain;
	        return (PriceCollection) ((EntityDomainBase) ed).List(typeof(Price), "Condition", new Condition(Expression.And(eP, ePL)));
        }

        [EntityPropertyReplication(ReplicationDirection.None),EntityDispositionSkip,EntityPropertyVisibility(EntityPropertyVisibilityStyle.None), MapIgnore]
        public string Pgn // ProductGroupName
        {
            // Returns an empty string rather than null when there is no product or the product has
            // no group.
            get { return Product != null && Product.ProductGroup != null ? Product.ProductGroup.Name : ""; }
        }
        
        /// <summary>
        /// Copies each persisted field from original through the normal setters, so the assignments
        /// may raise PropertyChanged. Uuid is set to Guid.Empty instead of being copied.
        /// </summary>
        public Price(Price original) : base(original.EntityDomain)
        {
            this.Attention = original.Attention;
            this.BaseValue = original.BaseValue;
            this.DBVersion = original.DBVersion;
            this.EntityState = original.EntityState;
            // Reading original.PriceList may load it from the domain. The PriceListID assignment
            // after it then finds the same ID and returns early. If the load gave null, that
            // assignment still carries the original's ID.
            this.PriceList = original.PriceList;
            this.PriceListID = original.PriceListID;
            // Same order for the product: first the object, then the ID, which covers the case
            // where the object could not be loaded.
            this.Product = original.Product;
            this.ProductID = original.ProductID;
            this.SecurityGroup = original.SecurityGroup;
            this.SecurityGroupID = original.SecurityGroupID;
            this.Uuid = System.Guid.Empty;
            this.ValidFrom = original.ValidFrom;
            this.ValidTo = original.ValidTo;
            this.Value = original.Value;
            this.Version = original.Version;
        }
    }
}
