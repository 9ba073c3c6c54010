/*
 * Defines an entity item that links to an ExpenseBill and, optionally, a LegalProduct, keeping
 * each link as an ID plus a lazily loaded reference. Reading a reference loads it from
 * EntityDomain by ID on first use, and reading an ID refreshes it from a loaded reference. Setting
 * an ID drops the cached reference, setting a reference copies its ID, and both raise
 * PropertyChanged with the reference property's name.
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
  /// <summary>
  /// Clase que representa a las entidades del tipo ExpenseBillItem
  /// </summary>
  [EntityCollection(typeof(ExpenseBillItemCollection))]
  [EntityNonParameter]
  [EntitySkipRefresh]
  [EntityReplication(400)]
  [EntityDefaultProperty("Name")]
  public class ExpenseBillItem : FormalItem, IQuantitiedProductItem, IProductItem
  {
    
    /// <summary>
    /// Constructor de ExpenseBillItem
    /// </summary>
    /// <param name="entityDomain">Dominio de entidades de ExpenseBillItem</param>
    public ExpenseBillItem(IEntityDomain entityDomain) : base(entityDomain) { }
    
    private ExpenseBill _expenseBill;
    private EntityID _expenseBillID = EntityID.Null;
    private LegalProduct _legalProduct;
    private EntityID _legalProductID = EntityID.Null;
        
    [EntityExclude]
    public EntityID ExpenseBillID {
      get {
        // A loaded reference's current ID takes precedence over the cached one, so an ID the
        // referenced entity receives later is picked up here.
        if(_expenseBill!=null)
          _expenseBillID=_expenseBill.ID;
        return _expenseBillID;
      }
      set {
        if(_expenseBillID==value)
          return;
        _expenseBillID=value;
        _expenseBill=null;
        // The event carries "ExpenseBill", not "ExpenseBillID", so listeners see a single property
        // for the link; the reference reloads on the next get.
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ExpenseBill"));
      }
    }

    [EntityDispositionNullAttribute(false)]
    [EntityPropertyReplication(ReplicationDirection.None)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.Parent)]
    [MapIgnore]
    public ExpenseBill ExpenseBill {
      get{
        if(_expenseBill==null && ! _expenseBillID.IsNull)
          _expenseBill=EntityDomain.GetExpenseBill(_expenseBillID);
        return _expenseBill;
      }
      set{
        if(_expenseBill==value)
          return;
        // Outside a clone, assigning an object whose non-null ID already equals the stored ID
        // while nothing is loaded is a no-op: no event is raised and the reference is fetched on
        // the next get.
        if(!IsClone && _expenseBill==null && value!=null && _expenseBillID==value.ID && ! value.ID.IsNull)
          return;
        _expenseBill=value;
        if(_expenseBill!=null)
          _expenseBillID=_expenseBill.ID;
        else
          _expenseBillID=EntityID.Null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ExpenseBill"));
      }
    }
        
    [EntityDispositionNullAttribute(true)]
    [MapIgnore]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
    public LegalProduct LegalProduct {
      get{
        if(_legalProduct==null && ! _legalProductID.IsNull)
          _legalProduct=(LegalProduct)EntityDomain.GetEntity(typeof(LegalProduct),_legalProductID);
        return _legalProduct;
      }
      set{
        // The same no-op rule as for ExpenseBill applies here, but without the clone exception.
        if(_legalProduct==value||(_legalProduct==null && value!=null && _legalProductID==value.ID && ! value.ID.IsNull))
          return;
        _legalProduct=value;
        if(_legalProduct!=null)
          _legalProductID=_legalProduct.ID;
        else
          _legalProductID=EntityID.Null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LegalProduct"));
      }
    }
        
    [EntityExclude]
    public EntityID LegalProductID {
      get {
        if(_legalProduct!=null)
          _legalProductID=_legalProduct.ID;
        return _legalProductID;
      }
      set {
        if(_legalProductID==value)
          return;
        _legalProductID=value;
        _legalProduct=null;
        // Clearing the cached product makes the next LegalProduct get fetch it by the new ID, or
        // return null when the ID is Null.
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LegalProduct"));
      }
    }
  }
}
