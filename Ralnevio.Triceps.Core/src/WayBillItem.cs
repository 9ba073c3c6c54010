/*
 * Defines a way bill line entity, derived from FormalItem and exposed as a quantitied product
 * item. It refers to its WayBill and to an optional LegalProduct. Each reference pairs an ID with
 * a lazily loaded object, and the setters keep the two in step and raise an event named after the
 * object property. The ID setters clear the cached object, so the next read loads it again.
 */
using System.ComponentModel;

using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core.Entities;

namespace Ralnevio.Triceps.Core.Entities
{
  [EntityReplication (400), EntityCollection(typeof (WayBillItemCollection)), EntityDefaultProperty("Name")]
  [EntitySkipRefresh, EntityNonParameter]
  public class WayBillItem : FormalItem, IQuantitiedProductItem
  {
    #region Fields

    private EntityID _wayBillID = EntityID.Null;
    private EntityID _legalProductID = EntityID.Null;
    private WayBill _wayBill = null;
    private LegalProduct _legalProduct;

    #endregion

    #region Constructor

    public WayBillItem(IEntityDomain entityDomain) : base(entityDomain) { }

    #endregion

    #region Properties

    #region Public
    [EntityExclude]
    public EntityID WayBillID
    {
      get
      {
        // Copies the ID from a cached way bill, so the returned ID follows the attached object.
        if (_wayBill != null)
          _wayBillID = _wayBill.ID;
        return _wayBillID;
      }
      set
      {
        if (_wayBillID == value)
          return;
        _wayBillID = value;
        _wayBill = null;
        // Raises WayBill rather than WayBillID, and drops the cached object so that GetWayBill
        // runs on the next read.
        OnPropertyChanged(new PropertyChangedEventArgs("WayBill"));
      }
    }

    [EntityPropertyDefault(EntityPropertyDefaultStyle.PreCreate)]
    [EntityPropertyReplication(ReplicationDirection.None)]
    [EntityDispositionNull(false)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.SpecSheet | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Finder)]
    [Ralnevio.Jacar.Data.Mapping.MapIgnore]
    public WayBill WayBill
    {
      get
      {
        // Loaded through the domain's GetWayBill; a null result leaves the field empty, and the
        // next read tries again.
        if (_wayBill == null && !_wayBillID.IsNull)
          _wayBill = EntityDomain.GetWayBill(_wayBillID);
        return _wayBill;
      }
      set
      {
        // On a clone the same-ID shortcut is off, so assigning a way bill whose ID matches the
        // stored one still caches it and raises WayBill. Otherwise only a different object, or a
        // different ID, triggers the event.
        if (_wayBill == value ||
            (!IsClone && (_wayBill == null && value != null && _wayBillID == value.ID && !value.ID.IsNull)))
          return;
        _wayBill = value;
        if (_wayBill != null)
          _wayBillID = _wayBill.ID;
        else
          _wayBillID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("WayBill"));
      }
    }

    [EntityDispositionNull(true)]
    [Ralnevio.Jacar.Data.Mapping.MapIgnore]
    public LegalProduct LegalProduct
    {
      get
      {
        // Optional reference: with a Null ID the getter returns null without querying, and a
        // lookup that returns null is retried on the next read.
        if (_legalProduct == null && !_legalProductID.IsNull)
          _legalProduct = (LegalProduct)EntityDomain.GetEntity(typeof(LegalProduct), _legalProductID);
        return _legalProduct;
      }
      set
      {
        // An object carrying the stored ID, assigned before the lazy load, is neither cached nor
        // announced.
        if (_legalProduct == value ||
          (_legalProduct == null && value != null && _legalProductID == value.ID && !value.ID.IsNull))
          return;
        _legalProduct = value;
        if (_legalProduct != null)
          _legalProductID = _legalProduct.ID;
        else
          _legalProductID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("LegalProduct"));
      }
    }
    [EntityExclude]
    public EntityID LegalProductID
    {
      get
      {
        if (_legalProduct != null)
          _legalProductID = _legalProduct.ID;
        return _legalProductID;
      }
      set
      {
        if (_legalProductID == value)
          return;
        _legalProductID = value;
        // Clearing the object forces the next LegalProduct read to load the entity for the new ID.
        _legalProduct = null;
        OnPropertyChanged(new PropertyChangedEventArgs("LegalProduct"));
      }
    }
    #endregion

    #endregion
  }
}
