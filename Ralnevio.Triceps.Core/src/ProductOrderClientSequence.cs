/*
 * Holds one client step of an order line as an entity: a quantity from its base type, a price, and
 * references to a client status, an order item and a warehouse. Each reference is kept as a cached
 * entity plus an ID field. The entity getter loads from EntityDomain on first read, the entity
 * setter rewrites the ID, and the ID setter drops the cache. Change events always carry the entity
 * property name, even when only the ID was set.
 */
namespace Ralnevio.Triceps.Core.Entities {
    #region using
    using System.ComponentModel;
    using Ralnevio.Jacar.Entity;
    using Ralnevio.Jacar.Data.Mapping;

    #endregion

    #region entity

    /// <summary>
    /// One client step of an order line: a quantity at a client status, with price and warehouse.
    /// </summary>
    [EntityCollection( typeof( ProductOrderClientSequenceCollection ) )]
    [EntityDescription("Под заказ")]
    [EntityReplication(302)]
    [EntitySkipRefresh()]
    [EntityDefaultProperty("Product")]
    public class ProductOrderClientSequence : QuantitySequenceBase, IPricedProductItem
    {

        #region construct

        /// <summary>
        /// The domain passed here is the one the lazy getters later query for the status, order
        /// item and warehouse.
        /// </summary>
        public ProductOrderClientSequence(IEntityDomain entityDomain) : base(entityDomain)
        {
        }

        #endregion

        #region enity properties

        #region Status

        /// <summary>
        /// Either field of the pair may be set alone: a null _status with a non-null _statusID
        /// means not yet loaded, and both null means no status.
        /// </summary>
        private ProductOrderClientStatus _status;
        private EntityID _statusID = EntityID.Null;
        [MapIgnore]
        public ProductOrderClientStatus Status
        {
            get
            {
                // The status is loaded by ID on first read; the wait and success totals read it
                // for every step.
                if (_status == null && _statusID != EntityID.Null) _status = EntityDomain.GetProductOrderClientStatus(_statusID);
                return _status;
            }
            set
            {
                if (_status == value) return;
                // Given the entity that matches the stored ID while nothing is cached, the setter
                // keeps the lazy state and raises no change event.
                if (_status == null && value != null && _statusID == value.ID && value.ID != EntityID.Null) return;
                _status = value;
                // Assigning null clears the stored ID too, so StatusID then reads EntityID.Null.
                if (_status != null) _statusID = _status.ID; else _statusID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Status"));
            }
        }

        [EntityExclude()]
        public EntityID StatusID
        {
            get
            {
                // A loaded entity's ID overwrites the stored field on each read, so the pair
                // cannot drift while the entity is cached.
                if (_status != null) _statusID = _status.ID;
                return _statusID;
            }
            set
            {
                if (_statusID == value) return;
                _statusID = value;
                // Clearing the cache forces Status to load the entity for the new ID.
                _status = null;
                // The event is named Status, not StatusID, so listeners on Status see ID edits.
                // For example, with status 5 loaded, setting StatusID to 7 clears the cache, and
                // the next Status read loads status 7.
                OnPropertyChanged(new PropertyChangedEventArgs("Status"));
            }
        }

        #endregion

        #region Price

        private double _price;
        /// <summary>
        /// The storage type is decimal(24,2) per its attribute, while the value is held as a double
        /// in memory.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.UserDefined)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.MasteredProperty)]
        [EntityDispositionType("decimal(24,2)")]
        public double Price
        {
            get
            {
                return _price;
            }
            set
            {
                // This is an exact double comparison, so any difference, however small, raises the
                // event.
                if (_price == value) return;
                _price = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Price"));
            }
        }

        #endregion

        #region ProductOrderItem

        private ProductOrderItem _productOrderItem;
        private EntityID _productOrderItemID = EntityID.Null;
        [MapIgnore]
        public ProductOrderItem ProductOrderItem
        {
            get
            {
                // Loads the owning line by ID on first read; with a null ID it returns null
                // without a lookup.
                if (_productOrderItem == null && _productOrderItemID != EntityID.Null) _productOrderItem = EntityDomain.GetProductOrderItem(_productOrderItemID);
                return _productOrderItem;
            }
            set
            {
                if (_productOrderItem == value) return;
                // The same shortcut as Status; ProductOrderItem totals match a step by comparing
                // this reference to the root item.
                if (_productOrderItem == null && value != null && _productOrderItemID == value.ID && value.ID != EntityID.Null) return;
                _productOrderItem = value;
                if (_productOrderItem != null) _productOrderItemID = _productOrderItem.ID; else _productOrderItemID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductOrderItem"));
            }
        }

        [EntityExclude()]
        public EntityID ProductOrderItemID
        {
            get
            {
                // Refreshes the stored ID from the cached item, as StatusID does.
                if (_productOrderItem != null) _productOrderItemID = _productOrderItem.ID;
                return _productOrderItemID;
            }
            set
            {
                if (_productOrderItemID == value) return;
                _productOrderItemID = value;
                // Changing the ID drops the cached item, so the next read loads the item for the
                // new ID.
                _productOrderItem = null;
                // Raised under ProductOrderItem, as with the other ID setters.
                OnPropertyChanged(new PropertyChangedEventArgs("ProductOrderItem"));
            }
        }

        #endregion

        #region Warehouse

        private Warehouse _warehouse;
        private EntityID _warehouseID = EntityID.Null;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.UserDefined)]
        [MapIgnore]
        [EntityDispositionNull(true)]
        public Warehouse Warehouse
        {
            get
            {
                // Warehouse follows the same lazy load, so a step with a null warehouse ID reads
                // as no warehouse.
                if (_warehouse == null && _warehouseID != EntityID.Null) _warehouse = EntityDomain.GetWarehouse(_warehouseID);
                return _warehouse;
            }
            set
            {
                if (_warehouse == value) return;
                // Assigning the matching entity before the cached one is loaded is a no-op here as
                // well.
                if (_warehouse == null && value != null && _warehouseID == value.ID && value.ID != EntityID.Null) return;
                _warehouse = value;
                if (_warehouse != null) _warehouseID = _warehouse.ID; else _warehouseID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
            }
        }

        [EntityExclude()]
        public EntityID WarehouseID
        {
            get
            {
                if (_warehouse != null) _warehouseID = _warehouse.ID;
                return _warehouseID;
            }
            set
            {
                if (_warehouseID == value) return;
                _warehouseID = value;
                // Dropping the cache here makes the next Warehouse read fetch the entity for the
                // new ID.
                _warehouse = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
            }
        }

        #endregion

        #endregion

    }

    #endregion

}
