/*
 * ProductKitItem references three other entities: ParentProduct, ProductGroup and PluralProduct.
 * Each reference is kept as an ID field plus a cached object. An ID setter stores the ID and
 * clears the cache, and an object getter fills the cache from EntityDomain on first read while the
 * ID is non-null. An object setter keeps the ID in step, and an ID getter refreshes the ID from a
 * cached object. Both members of a pair raise PropertyChanged under the object's name.
 * PriceFormula is a plain string with the same unchanged-value guard.
 */
using System.ComponentModel;
using Ralnevio.Utils;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityCollection(typeof (ProductKitItemCollection))]
	[EntityDefaultProperty("Product")]
  [EntityReplication(400)]
  [EntityDescription("Под заказ")]
  [EntitySkipRefresh]
	[EntityNonParameter]
  public class ProductKitItem : ProductItemQuantitiedNullable
	{
		#region Constructors

		public ProductKitItem(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion
    #region Parent references

    private EntityID _parentProductID = EntityID.Null;

    [EntityExclude]
    public EntityID ParentProductID
    {
      get
      { 
        // The cached object, when present, overrides the stored ID, so a parent whose ID changes
        // after assignment is still reported correctly.
        if(_parentProduct != null) _parentProductID = _parentProduct.ID;
        return _parentProductID;
      }
      set
      {
        if(_parentProductID == value) return;
        _parentProductID = value;
        // Clearing the cache after storing the new ID makes the next ParentProduct read load the
        // product for that ID.
        _parentProduct = null;
        OnPropertyChanged(new PropertyChangedEventArgs("ParentProduct"));
      }
    }

    private Product _parentProduct;

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
    [EntityDispositionNull(false)]
    [MapIgnore]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.Addition)]
    public Product ParentProduct
    {
      get
      { 
        // Loads at most once per ID. With a null ID, the getter returns null without calling
        // EntityDomain.
        if(_parentProduct == null && !_parentProductID.IsNull) _parentProduct = EntityDomain.GetProduct(_parentProductID);
        return _parentProduct;
      }
      set
      {
        if(_parentProduct == value) return;
        // Skips storing an object whose non-null ID equals the ID already held. For example, with
        // ID 5 held and nothing cached, assigning product 5 returns early, and the next read loads
        // product 5 via GetProduct. Unlike PluralProduct, this guard has no IsClone test, so it
        // also applies on clones.
        if(_parentProduct == null && value != null && _parentProductID == value.ID && !value.ID.IsNull) return;
        _parentProduct = value;
        // Assigning null resets the ID to EntityID.Null, so the next ParentProductID read returns
        // the null ID.
        if(_parentProduct != null) _parentProductID = _parentProduct.ID;
        else _parentProductID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("ParentProduct"));
      }

    }

    #endregion

    #region PriceFormula property

    private string _priceFormula;

    [EntityDispositionLength(4000)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.Addition)]
    public string PriceFormula
    {
      get
      {
        return _priceFormula;
      }
      set
      {
        // Equal strings compare equal by content, so reassigning the same formula raises no
        // PropertyChanged.
        if(_priceFormula == value)
          return;
        _priceFormula = value;
        OnPropertyChanged(new PropertyChangedEventArgs("PriceFormula"));
      }
    }
    #endregion

    #region ProductGroup property
    /// <summary>
    /// The ID and the cached ProductGroup start as null ID and null. The group is loaded only after
    /// an ID or an object has been assigned.
    /// </summary>
    private EntityID _productGroupID = Ralnevio.Jacar.Entity.EntityID.Null;
    private ProductGroup _productGroup;

    [EntityPropertyDefault(EntityPropertyDefaultStyle.Addition)]
    [MapIgnore]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
    public Ralnevio.Triceps.Core.Entities.ProductGroup ProductGroup
    {
      get
      {
        // Fetches via GetProductGroup only when nothing is cached and the ID is non-null. Later
        // reads reuse the cached object.
        if(_productGroup == null && !_productGroupID.IsNull) _productGroup = EntityDomain.GetProductGroup(_productGroupID);
        return _productGroup;
      }	
      set
      {
        if(_productGroup == value) return;
        // As with ParentProduct, an object carrying the ID already held is not cached, and there
        // is no clone exception here.
        if(_productGroup == null && value != null && _productGroupID == value.ID && !value.ID.IsNull) return;
        _productGroup = value;
        if(_productGroup != null) _productGroupID = _productGroup.ID;
        else _productGroupID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("ProductGroup"));
      }
    }

    [EntityExclude]
    public Ralnevio.Jacar.Entity.EntityID ProductGroupID
    {
      get
      {
        if(_productGroup != null) _productGroupID = _productGroup.ID;
        return _productGroupID;
      }
      set
      {
        // The event carries the name ProductGroup, not ProductGroupID, so listeners see one name
        // for both members of the pair.
        if(_productGroupID == value) return;
        _productGroupID = value;
        _productGroup = null;
        OnPropertyChanged(new PropertyChangedEventArgs("ProductGroup"));
      }
    }
    #endregion

    #region PluralProduct property
    private EntityID _pluralProductID = Ralnevio.Jacar.Entity.EntityID.Null;
    private PluralProduct _pluralProduct;

    [EntityDispositionNull(true)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
    [MapIgnore]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.Addition)]
    public Ralnevio.Triceps.Core.Entities.PluralProduct PluralProduct
    {
      get
      {
        // Lazy load through GetPluralProduct, run only when the cache is empty and the ID is set.
        if(_pluralProduct == null && !_pluralProductID.IsNull)
          _pluralProduct = this.EntityDomain.GetPluralProduct(this._pluralProductID);
        return _pluralProduct;
      }	
      set
      {
        if(_pluralProduct == value) 
          return;
        // Returns early when the held ID already matches the incoming non-null object, but not on
        // a clone. On a clone the object is cached and the event fires, even though the ID is
        // unchanged.
        if(!IsClone && _pluralProduct == null && value != null && _pluralProductID == value.ID && !value.ID.IsNull)
          return;

        _pluralProduct = value;

        // A null assignment clears the ID, so the reference is fully removed.
        if(_pluralProduct != null)
          _pluralProductID = _pluralProduct.ID;
        else
          _pluralProductID = EntityID.Null;
          
        OnPropertyChanged(new PropertyChangedEventArgs("PluralProduct"));
      }
    }

    [EntityExclude]
    public Ralnevio.Jacar.Entity.EntityID PluralProductID
    {
      get
      {
        if(_pluralProduct != null)
          _pluralProductID = _pluralProduct.ID;
        return _pluralProductID;
      }
      set
      {
        // An equal ID leaves the cached PluralProduct untouched. Only a different ID drops it.
        if(_pluralProductID == value) 
          return;
        _pluralProductID = value;
        _pluralProduct = null;
        OnPropertyChanged(new PropertyChangedEventArgs("PluralProduct"));
      }
    }
    #endregion
	}
}
