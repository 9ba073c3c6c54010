/*
 * Holds one change record in an order-to-supplier workflow: dates, three flags, a change type, an
 * invoice text, links to a supply marker, a product supplier and a supplier agent, and its child
 * items. Each link is kept as a cached object plus an EntityID. The ID is the stored form, and the
 * object is fetched through EntityDomain on first read. Setting the object updates the ID, setting
 * the ID drops the object, and both raise the object property's change event. Items are queried
 * lazily by a back-reference condition and cached until Reload discards them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityCollection(typeof(ProductOrderSupplierChangeCollection))]
    [EntityDescription("Под заказ")]
    [EntityReplication(301)]
    public class ProductOrderSupplierChange : EntityWorkflowBase
    {
        /// <summary>
        /// Starts at 1 January 1900, the same date given to MapNullValue, so an unset date and the
        /// mapped null value coincide.
        /// </summary>
        private DateTime _dateTime = new DateTime(1900, 1, 1);
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Now), MapNullValueAttribute("01/01/1900", typeof(DateTime)),
         EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Search)]
        public DateTime DateTime
        {
            get { return _dateTime; }
            set
            {
                // Returns early on an equal value, so PropertyChanged is raised only for real
                // changes; every setter in this class uses the same guard.
                if (_dateTime == value) return;
                _dateTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DateTime"));
            }
        }

        /// <summary>
        /// Starts false, matching the disposition default "0".
        /// </summary>
        private bool _createSupplyMarker;
        [EntityDispositionDefault("0"), EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Search)]
        public bool CreateSupplyMarker
        {
            get { return _createSupplyMarker; }
            set
            {
                if (_createSupplyMarker == value) return;
                _createSupplyMarker = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CreateSupplyMarker"));
            }
        }

        private bool _createInvoiceMarker;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Search)]
        public bool CreateInvoiceMarker
        {
            get { return _createInvoiceMarker; }
            set
            {
                if (_createInvoiceMarker == value) return;
                _createInvoiceMarker = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CreateInvoiceMarker"));
            }
        }

        /// <summary>
        /// Starts true, matching the disposition default "1", so a new object in memory and a
        /// defaulted column agree.
        /// </summary>
        private bool _checkMarkerConstraint = true;
        [EntityDispositionDefault("1"), EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Search)]
        public bool CheckMarkerConstraint
        {
            get { return _checkMarkerConstraint; }
            set
            {
                if (_checkMarkerConstraint == value) return;
                _checkMarkerConstraint = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CheckMarkerConstraint"));
            }
        }

        /// <summary>
        /// _marker is a cache that may be null while _markerID still names a marker; _markerID is
        /// the value that is stored.
        /// </summary>
        private ProductOrderSupplyMarker _marker;
        private EntityID _markerID = EntityID.Null;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Search),
         MapIgnore, EntityDispositionNull(true)]
        public ProductOrderSupplyMarker Marker
        {
            get
            {
                // Loads lazily: only when nothing is cached and the ID is not null does it fetch
                // the marker through EntityDomain.GetEntity and cache it, so later reads skip the
                // lookup.
                if (_marker == null && !_markerID.IsNull)
                    _marker = (ProductOrderSupplyMarker) EntityDomain.GetEntity(typeof(ProductOrderSupplyMarker), _markerID);
                return _marker;
            }
            set
            {
                // Skips the assignment when the same object is given, or when nothing is loaded
                // yet and the value carries the non-null ID already held; in that second case the
                // object is not cached, and the next read fetches it by ID.
                if (_marker == value || (_marker == null && value != null &&
                    _markerID == value.ID && !value.ID.IsNull))
                    return;
                _marker = value;
                // Keeps the ID in step with the new object; a null value resets the ID to
                // EntityID.Null.
                if (_marker != null)
                    _markerID = _marker.ID;
                else
                    _markerID = EntityID.Null;
                // Raised after both fields are set, so handlers reading Marker or MarkerID see the
                // new link.
                OnPropertyChanged(new PropertyChangedEventArgs("Marker"));
            }
        }

        [EntityExclude]
        public EntityID MarkerID
        {
            get
            {
                // Refreshes the ID from a loaded marker first, so a marker whose ID changed after
                // assignment is reported by its current ID.
                if (_marker != null) _markerID = _marker.ID;
                return _markerID;
            }
            set
            {
                if (_markerID == value) return;
                _markerID = value;
                // Drops the cached object so the next Marker read loads the entity for the new ID;
                // the event is raised under the name Marker, not MarkerID.
                _marker = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Marker"));
            }
        }

        private ProductOrderSupplierChangeItemCollection _items;
        [EntityDispositionSkip, MapIgnore, MapCollection,
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        public ProductOrderSupplierChangeItemCollection Items
        {
            get
            {
                // Built once and kept until Reload clears it.
                if (_items == null)
                {
                    // An entity with no ID yet, or a clone, gets a new empty collection instead of
                    // a query; otherwise the domain lists the items whose
                    // ProductOrderSupplierChange property equals this entity.
                    if (ID.IsNull || IsClone)
                        _items = new ProductOrderSupplierChangeItemCollection();
                    else
                        _items = (ProductOrderSupplierChangeItemCollection) ((EntityDomainBase) EntityDomain).List(typeof(ProductOrderSupplierChangeItem),
                                   "Condition", new Condition(Expression.Equal(Expression.Property("ProductOrderSupplierChange"), Expression.Constant(this))));
                    // Tracking and the relation are set on both paths, binding the collection to
                    // this entity through the items' ProductOrderSupplierChange property.
                    _items.TrackingAll = true;
                    _items.SetRelation(typeof(ProductOrderSupplierChangeItem), "ProductOrderSupplierChange", this);
                }
                return _items;
            }
        }

        private ProductOrderSupplierChangeType _changeType = ProductOrderSupplierChangeType.Order;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Search),
        EntityDispositionDefault("0"),
        EntityDispositionIndex]
        public ProductOrderSupplierChangeType ChangeType
        {
            get { return _changeType; }
            set
            {
                if (_changeType == value) return;
                _changeType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ChangeType"));
            }
        }

        #region ProductSupplier

        /// <summary>
        /// Same cached-object and ID pattern as Marker, loaded through
        /// EntityDomain.GetProductSupplier.
        /// </summary>
        private ProductSupplier _productSupplier;
        private EntityID _productSupplierID = EntityID.Null;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Search),
         MapIgnore, EntityDispositionNull(true)]
        public ProductSupplier ProductSupplier
        {
            get
            {
                if (_productSupplier == null && !_productSupplierID.IsNull)
                    _productSupplier = EntityDomain.GetProductSupplier(_productSupplierID);
                return _productSupplier;
            }
            set
            {
                if (_productSupplier == value || (_productSupplier == null && value != null &&
                    _productSupplierID == value.ID && !value.ID.IsNull))
                    return;
                _productSupplier = value;
                if (_productSupplier != null)
                    _productSupplierID = _productSupplier.ID;
                else
                    _productSupplierID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductSupplier"));
            }
        }

        [EntityExclude]
        public EntityID ProductSupplierID
        {
            get
            {
                if (_productSupplier != null) _productSupplierID = _productSupplier.ID;
                return _productSupplierID;
            }
            set
            {
                if (_productSupplierID == value) return;
                _productSupplierID = value;
                _productSupplier = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ProductSupplier"));
            }
        }
        #endregion

        #region Supplier

        /// <summary>
        /// Same pattern again, with the Agent loaded through EntityDomain.GetAgent.
        /// </summary>
        private Agent _supplier;
        private EntityID _supplierID = EntityID.Null;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Search),
         MapIgnore, EntityDispositionNull(true)]
        public Agent Supplier
        {
            get
            {
                if (_supplier == null && !_supplierID.IsNull)
                    _supplier = EntityDomain.GetAgent(_supplierID);

                return _supplier;
            }
            set
            {
                if (_supplier == value || (_supplier == null && value != null &&
                    _supplierID == value.ID && !value.ID.IsNull))
                    return;
                _supplier = value;
                if (_supplier != null)
                    _supplierID = _supplier.ID;
                else
                    _supplierID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Supplier"));
            }
        }

        [EntityExclude]
        public EntityID SupplierID
        {
            get
            {
                if (_supplier != null) _supplierID = _supplier.ID;
                return _supplierID;
            }
            set
            {
                if (_supplierID == value) return;
                _supplierID = value;
                _supplier = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Supplier"));
            }
        }

        #endregion

        /// <summary>
        /// ReadOnly(true) marks the property read-only for component-model consumers, yet the
        /// setter stays public and raises changes like the others.
        /// </summary>
        private DateTime _nextStatusDate = new DateTime(1900, 1, 1);
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Search), 
        Ralnevio.Jacar.Data.Mapping.MapNullValueAttribute("01/01/1900", typeof(DateTime)), ReadOnly(true)]
        public DateTime NextStatusDate
        {
            get { return _nextStatusDate; }
            set
            {
                if (_nextStatusDate == value) return;
                _nextStatusDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("NextStatusDate"));
            }
        }
        private DateTime _expectedSuccessDate = new DateTime(1900, 1, 1);
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Pick | EntityPropertyVisibilityStyle.Display | EntityPropertyVisibilityStyle.Search),
        Ralnevio.Jacar.Data.Mapping.MapNullValueAttribute("01/01/1900", typeof(DateTime)), ReadOnly(true)]
        public DateTime ExpectedSuccessDate
        {
            get { return _expectedSuccessDate; }
            set
            {
                if (_expectedSuccessDate == value) return;
                _expectedSuccessDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ExpectedSuccessDate"));
            }
        }
        private string _invoiceDoc;
        /// <summary>
        /// Mapped with the ntext type through SqlDbType.NText and given visibility None.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None), EntityDispositionType("ntext", SqlDbType.NText)]
        public string InvoiceDoc
        {
            get { return _invoiceDoc; }
            set
            {
                if (_invoiceDoc == value) return;
                _invoiceDoc = value;
                OnPropertyChanged(new PropertyChangedEventArgs("InvoiceDoc"));
            }
        }

        /// <summary>
        /// Reloads through the base, then discards the cached items so the next Items read queries
        /// again; the Items event is raised only if items had been loaded.
        /// </summary>
        public override void Reload(bool onlyChilds)
        {
            base.Reload(onlyChilds);
            if (_items != null)
            {
                _items = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Items"));
            }
        }

        /// <summary>
        /// Passes the domain to the base; no fields are set here, so all links start null and the
        /// items start unloaded.
        /// </summary>
        public ProductOrderSupplierChange(IEntityDomain entityDomain) : base(entityDomain)
        {
        }
    }
    
}
