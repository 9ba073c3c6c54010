/*
 * TransportItem is a product line linked to a parent Transport and, optionally, to a SupplyItem.
 * Each link is held as an ID plus a cached object. An ID setter clears the cache, an object getter
 * loads from EntityDomain on first read, and an object setter keeps the ID in step. EntityWorkflow
 * exposes the Transport link as the item's IEntityWorkflow. WarehouseItemCode is a plain string
 * property.
 */
using System.ComponentModel;
using Ralnevio.Utils;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
  [EntityCollection(typeof (TransportItemCollection))]
  [EntityReplication(400)]
  [EntitySkipRefresh]
  [EntityDefaultProperty("Product")]
  [EntityNonParameter]
  public class TransportItem : ProductItemQuantitied, IFQuantitiedProductItem, IEntityWorkflowItem
	{
		#region Constructors

    public TransportItem(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion

    #region Transport parent reference

    private EntityID _transportID = EntityID.Null;
    private Transport _transport;

    [EntityExclude]
    public EntityID TransportID
    {
      get
      {
        // A cached Transport overrides the stored ID, so the ID stays in line with the loaded
        // parent.
        if (this._transport != null)
          _transportID = _transport.ID;
        return _transportID;
      }
      set
      {
        if (_transportID == value)
          return;
        _transportID = value;
        _transport = null;
        OnPropertyChanged(new PropertyChangedEventArgs("Transport"));
      }
    }

    [EntityPropertyDefault(EntityPropertyDefaultStyle.Addition)]
    [EntityDispositionNull(false)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
    [MapIgnore]
    [EntityPropertyReplication(ReplicationDirection.None)]
    public Transport Transport
    {
      get
      {
        // Fetches through GetTransport only when nothing is cached and the ID is non-null, then
        // reuses the cached object.
        if (_transport == null && !_transportID.IsNull)
          _transport = EntityDomain.GetTransport(_transportID);
        return _transport;
      }
      set
      {
        if (_transport == value) return;
        // Outside clones, an object whose non-null ID equals the held ID is not cached and raises
        // no event. A clone stores it anyway.
        if(!IsClone && _transport == null && value != null && _transportID == value.ID && !value.ID.IsNull)
          return;
        _transport = value;

        if (_transport != null)
          _transportID = _transport.ID;
        else
          _transportID = EntityID.Null;
        OnPropertyChanged(new PropertyChangedEventArgs("Transport"));
      }
    }
    #endregion

    #region SupplyItem parent reference
    private EntityID _supplyItemID = EntityID.Null;
    private SupplyItem _supplyItem;

    [EntityExclude]
    public EntityID SupplyItemID
    {
      get
      {
        if(_supplyItem != null) _supplyItemID = _supplyItem.ID;
        return _supplyItemID;
      }
      set
      {
        // An equal ID keeps the cached SupplyItem. A different one drops it and raises
        // PropertyChanged under SupplyItem.
        if (_supplyItemID == value) return;
        _supplyItemID = value;
        _supplyItem = null;
        OnPropertyChanged(new PropertyChangedEventArgs("SupplyItem"));
      }
    }

    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
    [MapIgnore]
    public SupplyItem SupplyItem
    {
      get
      {
        // SupplyItem is optional here, so a null ID simply yields null without a lookup.
        if (_supplyItem == null && !_supplyItemID.IsNull) 
          _supplyItem = EntityDomain.GetSupplyItem(_supplyItemID);
        return _supplyItem;
      }
      set
      {
        // Unlike the Transport setter, assigning null does not stop early while an ID is held. For
        // example, with ID 7 held and nothing cached, assigning null passes this check because the
        // ID is non-null. The line below then sets the ID to EntityID.Null and raises the event,
        // clearing a link that was never loaded.
        if (_supplyItem == value && (value != null || _supplyItemID.IsNull)) return;
        // The same shortcut as the other references, with no clone exception: a matching non-null
        // ID leaves the object uncached.
        if(_supplyItem == null && value != null && _supplyItemID == value.ID && !value.ID.IsNull) return;
        _supplyItem = value;
        _supplyItemID = _supplyItem == null ? EntityID.Null : _supplyItem.ID;
        OnPropertyChanged(new PropertyChangedEventArgs("SupplyItem"));
      }
    }
    #endregion

    #region WarehouseItemCode properry
    private string _WarehouseItemCode;

    [EntityDispositionDefault("''")]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
    public string WarehouseItemCode
    {
      get
      {
        return _WarehouseItemCode;
      }
      set
      {
        // Reassigning an equal code raises no PropertyChanged.
        if(_WarehouseItemCode == value) return;
        _WarehouseItemCode = value;
        OnPropertyChanged(new PropertyChangedEventArgs("WarehouseItemCode"));
      }
    }

    #endregion

    #region IEntityWorkflowItem Members

    [EntityPropertyReplication(ReplicationDirection.None)]
    [EntityDispositionSkip]
    [MapIgnore]
    public IEntityWorkflow EntityWorkflow
    {
      // Reading this goes through the Transport getter, so it can trigger the lazy GetTransport
      // load and returns null when no transport ID is set.
      get { return this.Transport; }
    }


    #endregion
  }
}
