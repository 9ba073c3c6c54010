/*
 * Defines a plural product entity: a named group of PluralProductItem entries, each pointing to a
 * Product, with text fields, classification enums and an import code. Display and search strings
 * are composed from OEM, Name, Comment and Barcode, and the search string stays cached until
 * Reload. Items loads lazily from the entity domain for saved, non-clone instances. Reload and
 * CommitChange both walk those items and ask each linked Product to rebuild its plural-product
 * data through InitializePluralProducts.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;


namespace Ralnevio.Triceps.Core.Entities
{
    [EntityCollection(typeof(PluralProductCollection))]
    [EntityReplication(7)]
    [EntityDefaultProperty("FullName")]

    public class PluralProduct : EntityAuditedBase
    {
        #region private fields

        private bool _active;
        private string _name = "";
        private string _oem = "";
        private string _barcode = "";
        private string _comment = "";
        /// <summary>
        /// Null means the search text has not been built yet; SearchText fills it and Reload clears
        /// it.
        /// </summary>
        private string _searchText = null;
        /// <summary>
        /// Stays null until Items or InitializePluralProductItem creates or loads the collection.
        /// </summary>
        private PluralProductItemCollection _items;
        private int _importCode;
        private ProductSpecialty _productSpecialty = ProductSpecialty.Common;
        private ProductImportance _productImportance = ProductImportance.Optional;
        private PluralType _pluralType = PluralType.Replacement;
        private int _priority;

        #endregion

        #region constructors

        public PluralProduct(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

        #endregion

        #region propeties

        /// <summary>
        /// Joins OEM, Name and Comment in that order with single spaces, skipping null or empty
        /// parts; for OEM "A-1", an empty Name and Comment "used" the result is "A-1 used", and
        /// three empty parts give "".
        /// </summary>
        [Jacar.Entity.EntityPropertyReplication(ReplicationDirection.LocalToRemote)]
        [Jacar.Data.Mapping.MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All | EntityPropertyVisibilityStyle.DefaultProperty)]
        [EntityDispositionSkip]
        public string FullName
        {
            get
            {
                var result = "";
                foreach (string s in new[] { OEM, Name, Comment })
                {
                    if (result.Length > 0)
                    {
                        if (s != null && s.Length > 0)
                            result = string.Concat(result, " ", s);
                    }
                    else
                    {
                        if (s != null && s.Length > 0)
                            result = s;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Uses the same joining rule as FullName but over OEM and Name only, so the comment never
        /// appears here.
        /// </summary>
        [Jacar.Data.Mapping.MapIgnore]
        [EntityDispositionSkip]
        [Jacar.Entity.EntityPropertyReplication(ReplicationDirection.LocalToRemote)]
        public string ShortName
        {
            get
            {
                var result = "";
                foreach (string s in new[] { OEM, Name })
                {
                    if (result.Length > 0)
                    {
                        if (s != null && s.Length > 0)
                            result = string.Concat(result, " ", s);
                    }
                    else
                    {
                        if (s != null && s.Length > 0)
                            result = s;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Built once and then served from the cache; only Reload resets it, so edits to the source
        /// properties show up here only after a reload.
        /// </summary>
        [EntityDispositionSkip]
        [Jacar.Data.Mapping.MapIgnore]
        [Jacar.Entity.EntityPropertyReplication(ReplicationDirection.LocalToRemote)]
        public string SearchText
        {
            get
            {
                // Adds hyphen-free copies of Barcode and OEM so a search matches either form;
                // Barcode "12-34" contributes both "12-34" and "1234".
                if (_searchText == null)
                    _searchText = string.Format("{0} {1} {2} {3} {4} {5}", Name, OEM, Comment, Barcode, Barcode.Replace("-", ""), OEM.Replace("-", ""));
                return _searchText;
            }
        }

        [EntityPropertyDefault(EntityPropertyDefaultStyle.Text)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All | EntityPropertyVisibilityStyle.DefaultProperty)]
        [EntityDispositionIndex]
        [EntityDispositionLength(200)]
        public string Name
        {
            get { return _name; }
            set
            {
                // Each setter returns early on an unchanged value, so PropertyChanged is raised
                // only for a real change.
                if (_name == value)
                    return;
                _name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }

        [EntityPropertyDefault(EntityPropertyDefaultStyle.TextBox)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All | EntityPropertyVisibilityStyle.DefaultProperty)]
        [EntityDispositionLength(50)]
        [EntityDispositionIndex]
        public string OEM
        {
            get { return _oem; }
            set
            {
                if (_oem == value)
                    return;
                _oem = value;
                OnPropertyChanged(new PropertyChangedEventArgs("OEM"));
            }
        }

        [EntityDispositionLength(128)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All | EntityPropertyVisibilityStyle.DefaultProperty)]
        public string Barcode
        {
            get { return _barcode; }
            set
            {
                if (_barcode == value)
                    return;
                _barcode = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Barcode)));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All | EntityPropertyVisibilityStyle.DefaultProperty)]
        [EntityDispositionLength(4000)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.TextBox)]
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment == value)
                    return;
                _comment = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
            }
        }
        
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All | EntityPropertyVisibilityStyle.DefaultProperty)]
        public bool Active
        {
            get { return _active; }
            set
            {
                if (_active == value)
                    return;
                _active = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Active"));
            }
        }

        #region Collections

        [Jacar.Data.Mapping.MapIgnore]
        [EntityDispositionSkip]
        [Jacar.Data.Mapping.MapCollection]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Minimal)]
        public PluralProductItemCollection Items
        {
            get
            {
                if (_items == null)
                {
                    // A new entity with a null ID, or a clone, gets an empty collection instead of
                    // a query; otherwise the items whose PluralProduct property equals this entity
                    // are listed from the entity domain.
                    if (ID.IsNull || IsClone)
                        _items = new PluralProductItemCollection();
                    else
                        _items = (PluralProductItemCollection)EntityDomain.List(typeof(PluralProductItem), "Condition", new Jacar.Expressions.Condition(Jacar.Expressions.Expression.Equal(Jacar.Expressions.Expression.Property("PluralProduct"), Jacar.Expressions.Expression.Constant(this))));
                    // Both calls run on either branch, turning on tracking for the collection and
                    // relating it to this owner through the PluralProduct property.
                    _items.TrackingAll = true;
                    _items.SetRelation(typeof(PluralProductItem), "PluralProduct", this);
                }
                return _items;
            }
        }

        /// <summary>
        /// Adds an item straight to the backing collection without triggering the lazy load. When
        /// none exists yet, a bare collection is created without the tracking and relation setup
        /// that Items performs, and an item that is already present is not added twice.
        /// </summary>
        public void InitializePluralProductItem(PluralProductItem item)
        {
            if (_items == null)
                _items = new PluralProductItemCollection();
            if (!_items.Contains(item))
                _items.Add(item);
        }
        #endregion

        #region Manageable

        [EntityPropertyDefault(EntityPropertyDefaultStyle.TextBox)]
        [EntityDispositionNull(false)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All | EntityPropertyVisibilityStyle.DefaultProperty)]
        [EntityDispositionDefault("0")]
        [EntityDispositionIndex]
        public ProductSpecialty ProductSpecialty
        {
            get { return _productSpecialty; }
            set
            {
                if (_productSpecialty == value)
                    return;
                _productSpecialty = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductSpecialty"));
            }
        }

        [EntityPropertyDefault(EntityPropertyDefaultStyle.TextBox)]
        [EntityDispositionDefault("0")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All | EntityPropertyVisibilityStyle.DefaultProperty)]
        [EntityDispositionIndex]
        [EntityDispositionNull(false)]
        public ProductImportance ProductImportance
        {
            get { return _productImportance; }
            set
            {
                if (_productImportance == value)
                    return;
                _productImportance = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductImportance"));
            }
        }
        #endregion

        #region Integration

        [EntityDispositionDefault("0")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Minimal)]
        public int ImportCode
        {
            get { return _importCode; }
            set
            {
                if (_importCode == value)
                    return;
                _importCode = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ImportCode"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All | EntityPropertyVisibilityStyle.DefaultProperty)]
        [EntityDispositionDefault("0")]
        public PluralType PluralType
        {
            get { return _pluralType; }
            set
            {
                if (_pluralType == value)
                    return;
                _pluralType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PluralType"));
            }
        }
        #endregion

        public int Priority
        {
            get { return _priority; }
            set
            {
                if (_priority == value)
                    return;
                _priority = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Priority"));
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Rebuilds the item list from the domain and refreshes every product on either side of the
        /// change. Products from the items held before the reload and from those loaded after it
        /// are gathered without duplicates, then each gets InitializePluralProducts once; old items
        /// on products A and B and new items on B and C refresh A, B and C once each.
        /// </summary>
        public override void Reload(bool onlyChilds)
        {
            // Drops the cached search text so it is recomputed from the reloaded values.
            _searchText = null;
            base.Reload(onlyChilds);
            var productCollection = new ProductCollection();
            if (_items != null)
            {
                // Items returns the existing collection here because _items is not null; it is
                // cleared afterwards so the next read queries again.
                foreach (PluralProductItem item in Items)
                {
                    if (item.Product != null && !productCollection.Contains(item.Product))
                        productCollection.Add(item.Product);
                }
                _items = null;
            }
            // This read of Items performs the fresh load, or creates an empty collection for a new
            // or cloned entity.
            foreach (PluralProductItem item in Items)
            {
                if (item.Product != null && !productCollection.Contains(item.Product))
                    productCollection.Add(item.Product);
            }
            foreach (Product product in productCollection)
                product.InitializePluralProducts();
            // Raised every time, because the read above always builds a new Items collection.
            OnPropertyChanged(new PropertyChangedEventArgs("Items"));
        }

        /// <summary>
        /// Uses the composed FullName, so an entity with all three parts empty prints as an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            return FullName;
        }

        /// <summary>
        /// Before the base commit, a non-clone refreshes the plural-product data of each item's
        /// product; reading Items here loads the items if they are not loaded yet.
        /// </summary>
        public override void CommitChange()
        {
            if (!IsClone)
            {
                foreach (PluralProductItem item in Items)
                {
                    item.Product.InitializePluralProducts();
                }
            }
            base.CommitChange();
        }
        #endregion
    }
}
