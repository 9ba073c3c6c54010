/*
 * Models an order line that points to its ProductOrder, an optional vehicle and a contract type.
 * Each reference is held as a cached object plus an ID and is resolved through EntityDomain on
 * demand. Four sequence lists are filtered on first read from the matching lists of the parent
 * order, and the wait and success counts sum quantities over the open ones by status type. Clones
 * forward those lists to their Root, CommitChange and GetEditableCopy keep the vehicle pointing at
 * its root entity, and Reload drops the cached lists so the next read rebuilds them.
 */
namespace Ralnevio.Triceps.Core.Entities {
    #region using

    using System;
    using System.ComponentModel;
    using Ralnevio.Jacar.Entity;
    using Ralnevio.Jacar.Expressions;
    using Ralnevio.Jacar.Data.Mapping;

    #endregion

    #region entity

    [EntityCollection(typeof(ProductOrderItemCollection))]
    [EntityDescription("Под заказ")]
    [EntitySkipRefresh()]
    [EntityDefaultProperty("Product")]
    [EntityReplication(21)]
    [EntityNonParameter()]
    [EntityDispositionSoftDelete]
    public class ProductOrderItem : ProductItemQuantitiedPricedControlled, ICustomPricedControlledProductItem, IFQuantitiedProductItem
    {

        #region construct

        public ProductOrderItem(IEntityDomain entityDomain) : base(entityDomain)
        {
        }

        #endregion

        #region entity properties

        #region ProductOrder

        /// <summary>
        /// The reference is kept twice, as the loaded object and as its ID. Either may be set
        /// alone; the getters and setters below keep them in step.
        /// </summary>
        private ProductOrder _productOrder;
        private EntityID _productOrderID = EntityID.Null;
        [EntityPropertyDefault(EntityPropertyDefaultStyle.MasteredObject)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.UserDefined)]
        [MapIgnore]
        [EntityDispositionNull(false)]
        public ProductOrder ProductOrder
        {
            get
            {
                // Lazy load: when only an ID is known, the order is fetched from EntityDomain on
                // first read and cached. With a null ID the property stays null.
                if (_productOrder == null && _productOrderID != EntityID.Null) _productOrder = EntityDomain.GetProductOrder(_productOrderID);
                return _productOrder;
            }
            set
            {
                // The same reference means no change and no event.
                if (_productOrder == value) return;
                // Outside clones, assigning an object whose non-null ID already equals the stored
                // ID while nothing is loaded does nothing. For example, with _productOrderID 7 and
                // a value with ID 7 this returns, raises no event, and the next read still loads
                // order 7 through EntityDomain. Clones skip this shortcut and store the object.
                if (!IsClone) if (_productOrder == null && value != null && _productOrderID == value.ID && value.ID != EntityID.Null) return;
                _productOrder = value;
                // The ID follows the object; clearing the object also clears the ID.
                if (_productOrder != null) _productOrderID = _productOrder.ID; else _productOrderID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductOrder"));
            }
        }

        [EntityExclude()]
        public EntityID ProductOrderID
        {
            get
            {
                // Re-reads the ID from a loaded object so the result reflects that object's
                // current ID.
                if (_productOrder != null) _productOrderID = _productOrder.ID;
                return _productOrderID;
            }
            set
            {
                if (_productOrderID == value) return;
                // Setting the ID drops the cached object, so the next ProductOrder read fetches
                // the new one. The event carries the name ProductOrder, not ProductOrderID.
                _productOrderID = value;
                _productOrder = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductOrder"));
            }
        }

        #endregion

        #region Vehicle

        /// <summary>
        /// Uses the same object-plus-ID scheme as ProductOrder, with null allowed by its
        /// disposition attribute.
        /// </summary>
        private ProductOrderVehicle _vehicle;
        private EntityID _vehicleID = EntityID.Null;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.UserDefined)]
        [MapIgnore]
        [EntityDispositionNull(true)]
        public ProductOrderVehicle Vehicle
        {
            get
            {
                if (_vehicle == null && _vehicleID != EntityID.Null) _vehicle = EntityDomain.GetProductOrderVehicle(_vehicleID);
                return _vehicle;
            }
            set
            {
                if (_vehicle == value) return;
                // Unlike ProductOrder, this shortcut applies to clones too.
                if (_vehicle == null && value != null && _vehicleID == value.ID && value.ID != EntityID.Null) return;
                _vehicle = value;
                if (_vehicle != null) _vehicleID = _vehicle.ID; else _vehicleID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Vehicle"));
            }
        }

        [EntityExclude()]
        public EntityID VehicleID
        {
            get
            {
                // As with ProductOrderID, the ID is refreshed from a loaded vehicle before it is
                // returned.
                if (_vehicle != null) _vehicleID = _vehicle.ID;
                return _vehicleID;
            }
            set
            {
                if (_vehicleID == value) return;
                _vehicleID = value;
                // Clearing the cache forces a lookup by the new ID on the next Vehicle read.
                _vehicle = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Vehicle"));
            }
        }

        #endregion

        #region PrepayMoney

        private double _prepayMoney;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.UserDefined)]
        [EntityDispositionDefault("0")]
        [EntityDispositionType("[decimal] (24, 2)")]
        [Obsolete]
        public double PrepayMoney
        {
            get
            {
                return _prepayMoney;
            }
            set
            {
                // An exact double comparison decides whether a change is raised.
                if (_prepayMoney == value) return;
                _prepayMoney = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PrepayMoney"));
            }
        }

        #endregion

        #region PrepayPercent

        private double _prepayPercent;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.UserDefined)]
        [EntityDispositionDefault("0")]
        [EntityDispositionType("[decimal] (24, 2)")]
        [Obsolete]
        public double PrepayPercent
        {
            get
            {
                return _prepayPercent;
            }
            set
            {
                if (_prepayPercent == value) return;
                _prepayPercent = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PrepayPercent"));
            }
        }

        #endregion

        #region Comment

        private string _comment;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.UserDefined)]
        [EntityDispositionLength(4000)]
        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                // An equal string, including null to null, raises no event.
                if (_comment == value) return;
                _comment = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
            }
        }

        #endregion

        #region ContractType

        /// <summary>
        /// Optional contract type, again stored as a cached object plus an ID, with lazy lookup
        /// through EntityDomain.GetContractType.
        /// </summary>
        private ContractType _contractType;
        private EntityID _contractTypeID = EntityID.Null;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.UserDefined)]
        [MapIgnore]
        public ContractType ContractType
        {
            get
            {
                if (_contractType == null && _contractTypeID != EntityID.Null) _contractType = EntityDomain.GetContractType(_contractTypeID);
                return _contractType;
            }
            set
            {
                if (_contractType == value) return;
                if (_contractType == null && value != null && _contractTypeID == value.ID && value.ID != EntityID.Null) return;
                _contractType = value;
                if (_contractType != null) _contractTypeID = _contractType.ID; else _contractTypeID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("ContractType"));
            }
        }

        [EntityExclude()]
        public EntityID ContractTypeID
        {
            get
            {
                if (_contractType != null) _contractTypeID = _contractType.ID;
                return _contractTypeID;
            }
            set
            {
                if (_contractTypeID == value) return;
                _contractTypeID = value;
                // Dropping the object makes the next ContractType read resolve the new ID.
                _contractType = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ContractType"));
            }
        }

        #endregion

        #region ClientStatus

        private string _clientStatus;
        [Obsolete()]
        public string ClientStatus
        {
            get
            {
                return _clientStatus;
            }
            set
            {
                if (_clientStatus == value) return;
                _clientStatus = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ClientStatus"));
            }
        }

        #endregion

        #region SupplierStatus

        private string _supplierStatus;
        [Obsolete()]
        public string SupplierStatus
        {
            get
            {
                return _supplierStatus;
            }
            set
            {
                if (_supplierStatus == value) return;
                _supplierStatus = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SupplierStatus"));
            }
        }

        #endregion

        #region Sequences

        /// <summary>
        /// Cache of this line's open supplier sequences; null means the list has not been built
        /// yet.
        /// </summary>
        private ProductOrderSupplierSequenceCollection _openPOSItems = null;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenSystem)]
        [EntityDispositionSkip]
        [MapIgnore]
        [EntityPropertyReplication(ReplicationDirection.Duplex)]
        public ProductOrderSupplierSequenceCollection OpenPOSItems
        {
            get
            {
                // A clone never builds its own list. It returns the Root's list, so edits made
                // through the clone or the root touch one collection.
                if (IsClone) return ((ProductOrderItem)this.Root).OpenPOSItems;
                if (_openPOSItems == null)
                {
                    _openPOSItems = new ProductOrderSupplierSequenceCollection();
                    // A new item, or one without an order, gets an empty list that stays cached
                    // until Reload. Otherwise the order's open supplier sequences are scanned.
                    if (!IsNew && ProductOrder != null)
                        
                        foreach (ProductOrderSupplierSequence item in ProductOrder.OpenPOSItems)
                        {
                            // Only sequences whose ProductOrderItem is this item's Root are copied
                            // in; the rest belong to other lines of the same order.
                            if (item.ProductOrderItem == this.Root) _openPOSItems.Add(item);
                        }
                }
                return _openPOSItems;
            }
        }

        /// <summary>
        /// Client-side counterpart of OpenPOSItems, built the same way from
        /// ProductOrder.OpenPOCItems.
        /// </summary>
        private ProductOrderClientSequenceCollection _openPOCItems = null;
        [EntityPropertyVisibility( EntityPropertyVisibilityStyle.HiddenSystem)]
        [EntityDispositionSkip]
        [MapIgnore]
        [EntityPropertyReplication(ReplicationDirection.Duplex)]
        public ProductOrderClientSequenceCollection OpenPOCItems
        {
            get
            {
                if (IsClone) return ((ProductOrderItem)this.Root).OpenPOCItems;
                if (_openPOCItems == null)
                {
                    _openPOCItems = new ProductOrderClientSequenceCollection();
                    if (!IsNew && ProductOrder != null)
                        foreach (ProductOrderClientSequence item in ProductOrder.OpenPOCItems)
                        {
                            if (item.ProductOrderItem == this.Root) _openPOCItems.Add(item);
                        }
                }
                return _openPOCItems;
            }
        }

        /// <summary>
        /// Start supplier sequences, filtered the same way from ProductOrder.StartPOSItems and
        /// cleared by Reload.
        /// </summary>
        private ProductOrderSupplierSequenceCollection _startPOSItems = null;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenSystem)]
        [MapIgnore]
        [EntityDispositionSkip]
        [EntityPropertyReplication(ReplicationDirection.Duplex)]
        public ProductOrderSupplierSequenceCollection StartPOSItems
        {
            get
            {
                if (IsClone) return ((ProductOrderItem)this.Root).StartPOSItems;
                if (_startPOSItems == null)
                {
                    _startPOSItems = new ProductOrderSupplierSequenceCollection();
                    if(!IsNew && ProductOrder != null)
                    foreach (ProductOrderSupplierSequence item in ProductOrder.StartPOSItems)
                    {
                        if (item.ProductOrderItem == this.Root) _startPOSItems.Add(item);
                    }
                }
                return _startPOSItems;
            }
        }

        /// <summary>
        /// Start client sequences, filtered from ProductOrder.StartPOCItems on first read.
        /// </summary>
        private ProductOrderClientSequenceCollection _startPOCItems = null;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenSystem)]
        [EntityDispositionSkip]
        [MapIgnore]
        [EntityPropertyReplication(ReplicationDirection.Duplex)]
        public ProductOrderClientSequenceCollection StartPOCItems
        {
            get
            {
                if (IsClone) return ((ProductOrderItem)this.Root).StartPOCItems;
                if (_startPOCItems == null)
                {
                    _startPOCItems = new ProductOrderClientSequenceCollection();
                    if (!IsNew && ProductOrder != null)
                    foreach (ProductOrderClientSequence item in ProductOrder.StartPOCItems)
                    {
                        if (item.ProductOrderItem == this.Root) _startPOCItems.Add(item);
                    }
                }
                return _startPOCItems;
            }
        }

        #endregion

        #region "Deleted properity"

        private bool _deleted;
        [EntityDispositionSkip(typeof(ProductOrderItem))]
        [EntityDispositionSkipStore(true)]
        public bool Deleted
        {
            get { return _deleted; }
            set
            {
                // An equal value returns early, so setting the current state again raises nothing.
                if (_deleted == value) return;
                _deleted = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Deleted"));
            }
        }

        #endregion

        #region calculated properties

        [EntityPropertyReplication(ReplicationDirection.Duplex)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenSystem)]
        [EntityDispositionSkip]
        [MapIgnore]
        public double ClientWaitCount
        {
            get
            {
                // Recomputed on every read from OpenPOCItems, which is built on first use. Each
                // sequence's Status must be set.
                double count = 0;
                foreach (ProductOrderClientSequence seq in OpenPOCItems)
                {
                    // Start and Intermediate count as waiting. Quantities 2 (Start), 3
                    // (Intermediate) and 4 (Success) give 5 here. Types other than these three add
                    // to no count.
                    if (seq.Status.Type == ProductOrderStatusType.Intermediate || seq.Status.Type == ProductOrderStatusType.Start)
                    {
                        count += seq.Quantity;
                    }
                }
                return count;
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenSystem)]
        [EntityDispositionSkip]
        [MapIgnore]
        [EntityPropertyReplication(ReplicationDirection.Duplex)]
        public double ClientSuccessCount
        {
            get
            {
                double count = 0;
                foreach (ProductOrderClientSequence seq in OpenPOCItems)
                {
                    // Only Success quantities add up; with the example above this returns 4.
                    if (seq.Status.Type == ProductOrderStatusType.Success)
                    {
                        count += seq.Quantity;
                    }
                }
                return count;
            }
        }

        [EntityPropertyReplication(ReplicationDirection.Duplex)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenSystem)]
        [EntityDispositionSkip]
        [MapIgnore]
        public double SupplierWaitCount
        {
            get
            {
                // Supplier-side wait count over OpenPOSItems, using the same Start-or-Intermediate
                // rule as ClientWaitCount.
                double count = 0;
                foreach (ProductOrderSupplierSequence seq in OpenPOSItems)
                {
                    if (seq.Status.Type == ProductOrderStatusType.Intermediate || seq.Status.Type == ProductOrderStatusType.Start)
                    {
                        count += seq.Quantity;
                    }
                }
                return count;
            }
        }

        [EntityPropertyReplication(ReplicationDirection.Duplex)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.HiddenSystem)]
        [EntityDispositionSkip]
        [MapIgnore]
        public double SupplierSuccessCount
        {
            get
            {
                // Supplier-side success total over OpenPOSItems.
                double count = 0;
                foreach (ProductOrderSupplierSequence seq in OpenPOSItems)
                {
                    if (seq.Status.Type == ProductOrderStatusType.Success)
                    {
                        count += seq.Quantity;
                    }
                }
                return count;
            }
        }

        #endregion

        #endregion

        #region internals

        /// <summary>
        /// After the base commit, the vehicle is copied back onto Original when one exists.
        /// </summary>
        public override void CommitChange()
        {
            base.CommitChange();
            if (Original != null)
            {
                // Reading Vehicle may load it by ID. Original is given the vehicle's Root rather
                // than this line's vehicle object, and a null vehicle clears Original's vehicle.
                ProductOrderVehicle vehicle = Vehicle;
                ((ProductOrderItem)Original).Vehicle = (ProductOrderVehicle)(vehicle == null ? null : vehicle.Root);
            }
        }

        /// <summary>
        /// Builds the copy in the base, then repoints its vehicle at the vehicle's Root. With no
        /// vehicle, the copy keeps whatever the base set.
        /// </summary>
        public override EntityBase GetEditableCopy()
        {
            ProductOrderItem copy = (ProductOrderItem)base.GetEditableCopy();
            if (Vehicle != null) copy.Vehicle = (ProductOrderVehicle)Vehicle.Root;
            return copy;
        }

        /// <summary>
        /// Runs the base reload first, then drops each sequence cache that had been built and
        /// raises PropertyChanged for it. Listeners then re-read, and the next access filters again
        /// from ProductOrder. Caches that were never built raise nothing.
        /// </summary>
        public override void Reload( bool onlyChilds )
        {
            base.Reload( onlyChilds );
            if( _openPOSItems != null )
            {
                _openPOSItems = null;
                OnPropertyChanged( new PropertyChangedEventArgs( "OpenPOSItems" ) );
            }
            if( _openPOCItems != null )
            {
                _openPOCItems = null;
                OnPropertyChanged( new PropertyChangedEventArgs( "OpenPOCItems" ) );
            }
            if( _startPOSItems != null )
            {
                _startPOSItems = null;
                OnPropertyChanged( new PropertyChangedEventArgs( "StartPOSItems" ) );
            }
            if( _startPOCItems != null )
            {
                _startPOCItems = null;
                OnPropertyChanged( new PropertyChangedEventArgs( "StartPOCItems" ) );
            }
        }

        #endregion

    }

    #endregion

}
