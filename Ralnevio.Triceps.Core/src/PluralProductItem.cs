/*
 * A PluralProduct item entity that links a Product to a PluralProduct and carries a free-text
 * comment. Each reference is kept twice: as a cached object and as its EntityID. The object getter
 * loads lazily through EntityDomain from the stored ID. The ID setter drops the cached object so
 * the next read reloads it. Every setter raises PropertyChanged under the object property's name,
 * so listeners need to watch only Product and PluralProduct.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
    #region PluralProductItem entity class

    [
    EntityDefaultProperty("Product")
    ,EntityReplication(400)
    ,EntityNonParameter
    ,EntityCollection(typeof(PluralProductItemCollection))
    ,EntitySkipRefresh
    ]
    public class PluralProductItem : TricepsEntityBase
    {
        public PluralProductItem(IEntityDomain entityDomain) : base(entityDomain) { }

        #region Product

        /// <summary>
        /// The cached Product and its ID. When the object has not been loaded, the ID is the source
        /// of truth; when the object is present, the ID is refreshed from it.
        /// </summary>
        Product _product = null;
        Ralnevio.Jacar.Entity.EntityID _productID = Ralnevio.Jacar.Entity.EntityID.Null;
        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ,EntityDispositionNull(false)
        , EntityPropertyDefault(EntityPropertyDefaultStyle.Default)
        ,MapIgnore
        ]
        public Product Product
        {
            get
            {
                // Lazy load: with no cached object and a non-null ID, the product is fetched once
                // and kept. A null ID leaves the result null.
                if (_product == null && !_productID.IsNull)
                    _product = EntityDomain.GetProduct(_productID);
                return _product;
            }
            set
            {
                // Skips the assignment when it is the same reference. It also skips when nothing
                // is loaded yet and the incoming product carries the same non-null ID already
                // stored, because the getter would load that same product anyway. In that case no
                // notification is raised.
                if (_product == value || (_product == null && value != null && _productID == value.ID && !value.ID.IsNull))
                    return;
                _product = value;
                if (_product == null)
                    _productID = Ralnevio.Jacar.Entity.EntityID.Null;
                else
                    _productID = _product.ID;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Product"));
            }
        }

        [EntityExclude]
        public Ralnevio.Jacar.Entity.EntityID ProductID
        {
            get
            {
                // Re-reads the ID from the loaded object, so a product whose ID was assigned after
                // linking is still reported correctly.
                if (_product != null)
                    _productID = _product.ID;
                return _productID;
            }
            set
            {
                if (_productID == value)
                    return;
                _productID = value;
                // Clearing the cached object forces the Product getter to load the entity for the
                // new ID. The event uses the name "Product", not "ProductID".
                _product = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Product"));
            }
        }

        #endregion

        #region PluralProduct

        PluralProduct _pluralProduct = null;
        Ralnevio.Jacar.Entity.EntityID _pluralProductID = Ralnevio.Jacar.Entity.EntityID.Null;
        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ,EntityDispositionNull(false)
        ,EntityPropertyReplication(ReplicationDirection.None)
        ,MapIgnore
        ]
        public PluralProduct PluralProduct
        {
            get
            {
                // Same lazy-load rule as Product, fetched through GetPluralProduct.
                if (_pluralProduct == null && !_pluralProductID.IsNull)
                    _pluralProduct = EntityDomain.GetPluralProduct(_pluralProductID);
                return _pluralProduct;
            }
            set
            {
                if (_pluralProduct == value) return;
                // Unlike Product, the same-ID shortcut is bypassed on a clone (IsClone). A clone
                // therefore always stores the given object and raises PluralProduct.
                if (!IsClone && (_pluralProduct == null && value != null && _pluralProductID == value.ID && !value.ID.IsNull))
                    return;
                _pluralProduct = value;
                if (_pluralProduct == null)
                    _pluralProductID = Ralnevio.Jacar.Entity.EntityID.Null;
                else
                    _pluralProductID = _pluralProduct.ID;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PluralProduct"));
            }
        }

        [EntityExclude]
        public Ralnevio.Jacar.Entity.EntityID PluralProductID
        {
            get
            {
                // Keeps the stored ID in step with a loaded PluralProduct before returning it.
                if (_pluralProduct != null)
                    _pluralProductID = _pluralProduct.ID;
                return _pluralProductID;
            }
            set
            {
                if (_pluralProductID == value)
                    return;
                _pluralProductID = value;
                // Drops the cached PluralProduct so the next read fetches the entity for the new
                // ID.
                _pluralProduct = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PluralProduct"));
            }
        }

        #endregion

        #region Comment

        string _comment;
        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.ServiceVisible)
        ,EntityDispositionLength(4000)
        ,EntityPropertyDefault(EntityPropertyDefaultStyle.Default)
        ]
        public string Comment
        {
            get { return _comment; }
            set
            {
                // Ordinal string equality, so two nulls or two equal strings raise no event.
                if (_comment == value) return;
                _comment = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
            }
        }

        #endregion
    }

    #endregion
}
