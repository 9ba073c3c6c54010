/*
 * Adds a link to the owning WarehouseReserve on top of the product and quantity behaviour
 * inherited from ProductItemQuantitied. The link is kept as a cached object plus its EntityID. The
 * object is loaded on demand through EntityDomain.GetWarehouseReserve and discarded when the ID is
 * assigned.
 */
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
  /// <summary>
  /// Товарная позиция резервирования
  /// </summary>
  [EntityReplication(400), EntitySkipRefresh]
  [EntityCollection(typeof(WarehouseReserveItemCollection))]
  [EntityDefaultProperty("Product")]
  [EntityNonParameter]
  public class WarehouseReserveItem : ProductItemQuantitied, IFQuantitiedProductItem, IQuantitiedProductItem, IProductItem
  {
		#region Public Constructors

    /// <summary>
    /// Creates new instance of type <see cref="WarehouseReserveItem"/>
    /// </summary>
    /// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
    public WarehouseReserveItem(IEntityDomain entityDomain) : base(entityDomain)
    {
    }

		#endregion //Public Constructors

		#region Private Fields
		
		private WarehouseReserve _warehouseReserve = null;
		
		private EntityID _warehouseReserveID=EntityID.Null;
		
		#endregion //Private Fields

		#region Public Properties
		[EntityExclude] 
		public EntityID WarehouseReserveID 
		{
      get 
			{
        // Syncs the stored ID from the cached reserve before returning it.
        if(this._warehouseReserve!=null) _warehouseReserveID = this._warehouseReserve.ID;
        return this._warehouseReserveID;
      }

      set 
			{
        if (_warehouseReserveID==value) return;

        _warehouseReserveID = value;
        // Clears the cached reserve so the next read loads the one for the new ID. Listeners are
        // notified under the WarehouseReserve name.
        _warehouseReserve = null;

        OnPropertyChanged(new PropertyChangedEventArgs("WarehouseReserve"));
      }
    }

		/// <summary>
		/// Складское зарезервирование
		/// </summary>
		[EntityPropertyDefault, EntityPropertyVisibility(EntityPropertyVisibilityStyle.All), EntityDispositionNull(false), 
    MapIgnore, EntityPropertyReplication(ReplicationDirection.None)]
    public WarehouseReserve WarehouseReserve 
		{
      get 
			{
        // Fetches only when nothing is cached and an ID is present. The result then stays cached.
        if((null==_warehouseReserve)&&(!_warehouseReserveID.IsNull))
          _warehouseReserve = EntityDomain.GetWarehouseReserve(_warehouseReserveID);
        return _warehouseReserve;
      }
      set 
			{
        if (_warehouseReserve==value) return;
        // Outside a clone, assigning the reserve whose ID is already stored while nothing is
        // cached does nothing and raises no event.
        if (!IsClone && (null==_warehouseReserve && value!=null && _warehouseReserveID == value.ID && !value.ID.IsNull)) return;

        _warehouseReserve = value;

        if (_warehouseReserve!=null)
          _warehouseReserveID = _warehouseReserve.ID;
        else 
					_warehouseReserveID = EntityID.Null;

        OnPropertyChanged(new PropertyChangedEventArgs("WarehouseReserve"));
      }
    }
		#endregion //Public Properties
	}
}
