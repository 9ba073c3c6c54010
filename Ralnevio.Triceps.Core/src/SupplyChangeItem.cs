/*
 * Defines one line of a supply change document. The line links a SupplyChange, a SupplyItem and an
 * optional ProductBatch, and carries PriceIn and PriceOut. Each reference is cached as an object
 * beside its EntityID. The object is loaded with EntityDomain.GetEntity on first read when only
 * the ID is set, and the cache is cleared whenever the ID is assigned. Setters raise events under
 * the object property names, so an ID change and an object change look the same to listeners.
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using System.ComponentModel;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
  /// <summary>
  /// Строка документа изменения партии товаров.
  /// </summary>
  [EntityCollection(typeof(SupplyChangeItemCollection)), EntitySkipRefresh, EntityNonParameter,
  EntityDefaultProperty("SupplyItem")]
  public class SupplyChangeItem : EntitySecureBase
  {
    #region Field definition
    private SupplyChange _supplyChange = null;
    private EntityID _supplyChangeID = EntityID.Null;
    private SupplyItem _supplyItem = null;
    private EntityID _supplyItemID = EntityID.Null;
    private double _priceIn = 0;
    private double _priceOut = 0;
    private ProductBatch _productBatch = null;
    /// <summary>
    /// ID paired with _productBatch; an EntityID.Null value means no batch, which the nullable
    /// disposition on ProductBatch allows.
    /// </summary>
    private EntityID _ProductBatchID = EntityID.Null;
    #endregion

    #region Constructor
    /// <summary>
    /// Создает экземпляр класса SupplyChangeItem.
    /// </summary>
    public SupplyChangeItem(IEntityDomain entityDomain)
      : base(entityDomain) {
    }
    #endregion

    #region Property definition
    [EntityDispositionNull(false),
     EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),
     EntityPropertyDefault(EntityPropertyDefaultStyle.All),
     EntityPropertyReplicationAttribute(ReplicationDirection.None),
     MapIgnore]
    public SupplyChange SupplyChange {
      get {
        if (_supplyChange == null && !_supplyChangeID.IsNull)
          _supplyChange =
            (SupplyChange)EntityDomain.GetEntity(typeof(SupplyChange), _supplyChangeID);
        return _supplyChange;
      }
      set {
        // The same instance is always a no-op, including on clones.
        if (_supplyChange == value) return;
        // The shortcut for an uncached value whose non-null ID matches _supplyChangeID applies
        // only when this item is not a clone. On a clone, assigning the parent with the held ID
        // still caches it and raises "SupplyChange".
        if (!IsClone && (_supplyChange == null && value != null && _supplyChangeID == value.ID && !value.ID.IsNull))
          return;
        _supplyChange = value;
        _supplyChangeID = _supplyChange != null ? _supplyChange.ID : EntityID.Null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SupplyChange"));
      }
    }

    [EntityExclude]
    public EntityID SupplyChangeID {
      get {
        // Syncs from the cached parent so the ID follows that object's current ID.
        if (_supplyChange != null)
          _supplyChangeID = _supplyChange.ID;
        return _supplyChangeID;
      }
      set {
        if (_supplyChangeID == value)
          return;
        _supplyChangeID = value;
        _supplyChange = null;
        // Clearing the cache makes the next SupplyChange read fetch the entity for the new ID.
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SupplyChange"));
      }
    }

    [EntityDispositionNull(false),
     EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),
     EntityPropertyDefault(EntityPropertyDefaultStyle.All), MapIgnore]
    public SupplyItem SupplyItem {
      get {
        if (_supplyItem == null && !_supplyItemID.IsNull)
          _supplyItem =
            (SupplyItem)EntityDomain.GetEntity(typeof(SupplyItem), _supplyItemID);
        return _supplyItem;
      }
      set {
        // No clone check here: an uncached item with the held non-null ID is always ignored,
        // leaving the cache empty.
        if (_supplyItem == value || _supplyItem == null && value != null && _supplyItemID == value.ID && !value.ID.IsNull)
          return;
        _supplyItem = value;
        _supplyItemID = _supplyItem != null ? _supplyItem.ID : EntityID.Null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SupplyItem"));
      }
    }

    [EntityExclude]
    public EntityID SupplyItemID {
      get {
        if (_supplyItem != null)
          _supplyItemID = _supplyItem.ID;
        return _supplyItemID;
      }
      set {
        if (_supplyItemID == value)
          return;
        _supplyItemID = value;
        // Drops the cached item so it is reloaded for the new ID.
        _supplyItem = null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SupplyItem"));
      }
    }

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),
     EntityDispositionType("decimal(24,2)")]
    public double PriceIn {
      get { return _priceIn; }
      set {
        // Exact equality on double; any different value, however small the difference, raises
        // "PriceIn".
        if (_priceIn == value) return;
        _priceIn = value;

        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PriceIn"));
      }
    }

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All),
     EntityDispositionType("decimal(24,2)")]
    public double PriceOut {
      get { return _priceOut; }
      set {
        // Same rule as PriceIn: only a changed value raises "PriceOut".
        if (_priceOut == value) return;
        _priceOut = value;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PriceOut"));
      }
    }
    #region ProductBatch

    [EntityDispositionNull(true),
     EntityPropertyVisibility(EntityPropertyVisibilityStyle.All), MapIgnore]
    public ProductBatch ProductBatch {
      get {
        // With no batch ID this returns null without a lookup, which is the normal state for a
        // line without a batch.
        if (_productBatch == null && !_ProductBatchID.IsNull)
          _productBatch =
            (ProductBatch)EntityDomain.GetEntity(typeof(ProductBatch), _ProductBatchID);
        return _productBatch;
      }
      set {
        // Same early-return rule as SupplyItem; assigning null clears both the cache and the ID.
        if (_productBatch == value || _productBatch == null && value != null && _ProductBatchID == value.ID && !value.ID.IsNull)
          return;
        _productBatch = value;
        _ProductBatchID = _productBatch != null ? _productBatch.ID : EntityID.Null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductBatch"));
      }
    }

    [EntityExclude]
    public EntityID ProductBatchID {
      get {
        // Reads the ID from the cached batch when one is held, otherwise returns the stored value,
        // possibly EntityID.Null.
        if (_productBatch != null)
          _ProductBatchID = _productBatch.ID;
        return _ProductBatchID;
      }
      set {
        if (_ProductBatchID == value)
          return;
        _ProductBatchID = value;
        // Dropping the cached batch makes the next ProductBatch read load the one for the new ID.
        _productBatch = null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductBatch"));
      }
    }

    #endregion
  }
  #endregion
}
