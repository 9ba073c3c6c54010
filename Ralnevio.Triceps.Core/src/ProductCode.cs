/*
 * Defines a product code, which is a string value tied to a product and classified by a CodeType
 * and an optional ProductCodeType, together with a typed collection for it. Each reference is held
 * two ways, as a cached object and as its EntityID. The object getters load lazily from
 * EntityDomain by ID, and the ID getters copy the ID back from any cached object, so setting
 * either side keeps the pair consistent. Every setter raises OnPropertyChanged only when the
 * stored value actually differs.
 */
using System;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{	/// <summary>
	/// Summary description for ProductCode
	/// </summary>
	[EntityNonParameter, EntityDefaultProperty("Value")]
	[EntitySkipRefresh]
    [EntityCollection(typeof(ProductCodeCollection))]
    public class ProductCode : EntitySecureBase
	{	
        /// <summary>
        /// A null here means either that there is no product or that it is not loaded yet;
        /// _productID tells the two apart.
        /// </summary>
        private Ralnevio.Triceps.Core.Entities.Product _product;

        private Ralnevio.Triceps.Core.Entities.ProductCodeType _productCodeType;
		private EntityID _productID = EntityID.Null;
		private EntityID _productCodeTypeID = EntityID.Null;
        /// <summary>
        /// New codes are EAN-13 until CodeType is set.
        /// </summary>
        private Ralnevio.Triceps.Core.Entities.CodeType _codeType = Core.Entities.CodeType.BarCodeEan13;

		private String _value = "";
		private Boolean _isDisabled = false;
		private Boolean _isDefault = false;

		public ProductCode(IEntityDomain entityDomain)
			:base(entityDomain)
		{
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.SearchList | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.All), MapIgnore]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.AllowDisplay | EntityPropertyDefaultStyle.CategoryMaster), EntityPropertyReplication(default(ReplicationDirection))]
		public Ralnevio.Triceps.Core.Entities.Product Product
		{
			get
			{
				// Loads only when nothing is cached and an ID exists; if GetProduct returns null,
				// the cache stays empty and the next read asks again.
				if( _product == null && !_productID.IsNull) _product = EntityDomain.GetProduct(_productID);
				return _product;
			}
			set
			{
				// Skips the same reference, and also skips an object whose ID is already stored
				// while nothing is cached. For example, with _productID 7 and a Product whose ID
				// is 7, no event fires and the object is not cached, so the getter later fetches
				// it by ID.
				if( _product != value && !(_product == null && value != null && _productID == value.ID && !value.ID.IsNull) )
				{
					_product = value;
					// Assigning null also clears the ID, so the getter cannot reload the old
					// product.
					if( _product != null ) _productID = _product.ID;
					else _productID = EntityID.Null;
					OnPropertyChanged("Product");
				}
			}
		}

		[EntityExclude]
        public EntityID ProductID
		{
			get
			{
				// The cached object wins, so an ID assigned earlier is overwritten by the ID of
				// whatever object is currently cached.
				if( _product != null ) _productID = _product.ID;
				return _productID;
			}
			set
			{
				if( _productID != value )
				{
					_productID = value;
					// Dropping the cached object is required, because otherwise the getter would
					// copy the old object's ID back over the new one; note that the event is named
					// Product, not ProductID.
					_product = null;
					OnPropertyChanged("Product");
				}
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.SearchList | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.All), MapIgnore]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.AllowDisplay | EntityPropertyDefaultStyle.CategoryMaster), EntityDispositionNull(true)]
		[EntityPropertyReplication(default(ReplicationDirection))]
		public Ralnevio.Triceps.Core.Entities.ProductCodeType ProductCodeType
		{
			get
			{
				// Same lazy load as Product, through GetProductCodeType;
				// EntityDispositionNull(true) declares this reference as nullable, unlike Site in
				// SiteNumber.
				if( _productCodeType == null && !_productCodeTypeID.IsNull) _productCodeType = EntityDomain.GetProductCodeType(_productCodeTypeID);
				return _productCodeType;
			}
			set
			{
				// Same guard as Product: a matching non-null ID with an empty cache counts as no
				// change.
				if( _productCodeType != value && !(_productCodeType == null && value != null && _productCodeTypeID == value.ID && !value.ID.IsNull) )
				{
					_productCodeType = value;
					if( _productCodeType != null ) _productCodeTypeID = _productCodeType.ID;
					else _productCodeTypeID = EntityID.Null;
					OnPropertyChanged("ProductCodeType");
				}
			}
		}

		[EntityExclude]
        public EntityID ProductCodeTypeID
		{
			get
			{
				if( _productCodeType != null ) _productCodeTypeID = _productCodeType.ID;
				return _productCodeTypeID;
			}
			set
			{
				if( _productCodeTypeID != value )
				{
					_productCodeTypeID = value;
					// Clearing the cache keeps the ProductCodeTypeID getter from restoring the
					// previous object's ID.
					_productCodeType = null;
					OnPropertyChanged("ProductCodeType");
				}
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.SearchList | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.AllowDisplay | EntityPropertyDefaultStyle.CategoryMaster)]
		public Ralnevio.Triceps.Core.Entities.CodeType CodeType
		{
			get { return _codeType; }
			set
			{
				if( _codeType != value )
				{
					_codeType = value;
					OnPropertyChanged("CodeType");
				}
			}
		}

		[EntityDispositionIndex]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.SearchList | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.AllowDisplay | EntityPropertyDefaultStyle.CategoryMaster)]
		[EntityDispositionLength(50)]
		public String Value
		{
			get { return _value; }
            set
			{
				// This is an ordinal string comparison, so a change of letter case alone raises
				// the event; the field starts as an empty string, not null.
				if( _value != value )
				{
					_value = value;
					OnPropertyChanged("Value");
				}
			}
		}


		[EntityDispositionIndex]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.AllowDisplay | EntityPropertyDefaultStyle.CategoryMaster)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.SearchList | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		[EntityDispositionType("tinyint")]
		public Boolean IsDisabled
		{
			get { return _isDisabled; }
			set
			{
				// The attributes map this flag to a tinyint column with a declared default of "0",
				// which matches the false initial value.
				if( _isDisabled != value )
				{
					_isDisabled = value;
					OnPropertyChanged("IsDisabled");
				}
			}
		}

		[EntityDispositionIndex]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.SearchList | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.AllowDisplay | EntityPropertyDefaultStyle.CategoryMaster)]
		[EntityDispositionDefault("0")]
		[EntityDispositionType("tinyint")]
		public Boolean IsDefault
		{
			get { return _isDefault; }
			set
			{
				// Nothing here clears IsDefault on the product's other codes, so several codes can
				// hold true at once.
				if( _isDefault != value )
				{
					_isDefault = value;
					OnPropertyChanged("IsDefault");
				}
			}
		}
    }

    /// <summary>
    /// Summary description for ProductCodeCollection
    /// </summary>
    public class ProductCodeCollection : TricepsEntityCollection
    {		
        public ProductCodeCollection(CollectionState state) : base(state)
		{
		}

		public ProductCodeCollection()
		{
		}

		/// <summary>
		/// Typed pass-through to List for ProductCode, using the same pattern as the other entity
		/// collections.
		/// </summary>
		public void Insert(int index, ProductCode value) {
			this.List.Insert(index, value);
		}
		
		public int Add(ProductCode value) {
			return this.List.Add(value);
		}

		public void Remove(ProductCode value) {
			this.List.Remove(value);
		}

		public ProductCode this[int index] {
			get { return (ProductCode) this.List[index]; }
			set { this.List[index] = value; }
		}

		public int IndexOf(ProductCode value) {
			return this.List.IndexOf(value);
		}

		public bool Contains(ProductCode value) {
			return this.List.Contains(value);
		}

        protected override void OnValidate(Object value)
        {
            base.OnValidate(value);

            // Rejects null and every type other than ProductCode with ArgumentException, after the
            // base validation has run.
            if (!(value is ProductCode))
                throw new ArgumentException("value should be ProductCode for this collection", "value");
        }
    }
}
