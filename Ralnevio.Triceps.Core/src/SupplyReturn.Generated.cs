/*
 * Models a supply return document that links a warehouse, a supplier, a seller, an enterprise and
 * a balance type, keeps money and product totals and a date, and owns a list of item rows. Each
 * link is held as an ID plus a cached object. The object getter loads it from the entity domain on
 * first use while the ID is set, the object setter copies the object's ID, and the ID setter drops
 * the cached object so the next read loads again. Both setters raise PropertyChanged under the
 * object property's name, and Reload drops the lazily built item list.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Triceps.Core.Entities;
using Ralnevio.Jacar;
using Ralnevio.Utils;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


namespace Ralnevio.Triceps.Core.Entities {
    [EntityCollection(typeof(SupplyReturnCollection))]
    [EntityReplication(14)]
    public class SupplyReturn : EntityWorkflowBase, IEnterpriseObject, IBalanceAffection {
        
        /// <summary>
        /// Every link ID starts as EntityID.Null, which the getters treat as no link, so an unset
        /// link reads as null without a domain call.
        /// </summary>
        private Ralnevio.Jacar.Entity.EntityID _warehouseID = Ralnevio.Jacar.Entity.EntityID.Null;
        
        private Ralnevio.Jacar.Entity.EntityID _supplierID = Ralnevio.Jacar.Entity.EntityID.Null;
        
        private Ralnevio.Jacar.Entity.EntityID _sellerID = Ralnevio.Jacar.Entity.EntityID.Null;
        
        private Ralnevio.Jacar.Entity.EntityID _enterpriseID = Ralnevio.Jacar.Entity.EntityID.Null;
        
        /// <summary>
        /// Cached linked object; null means either no link or not yet loaded, and the matching ID
        /// tells the two apart.
        /// </summary>
        private Warehouse _warehouse;
        
        private Agent _supplier;
        
        private Agent _seller;
        
        /// <summary>
        /// Created on the first read of Items and cleared by Reload; null means not loaded yet.
        /// </summary>
        private SupplyReturnItemCollection _items;
        
        private double _totalMoney;
        
        private double _totalProducts;
        
        private Enterprise _enterprise;
        
        /// <summary>
        /// Starts at the same value that the MapNullValue attribute on the DateTime property names.
        /// </summary>
        private System.DateTime _dateTime = new System.DateTime(1900, 1, 1);
        
        private Ralnevio.Jacar.Entity.EntityID _balanceTypeID = Ralnevio.Jacar.Entity.EntityID.Null;
        
        private BalanceType _balanceType;

        /// <summary>
        /// Binds the document to the given domain, which every lazy getter below uses to load
        /// linked entities and items.
        /// </summary>
        public SupplyReturn(IEntityDomain entityDomain) : 
                base(entityDomain) {
        }
        
        
        [EntityPropertyDefault(EntityPropertyDefaultStyle.DefaultBrowsable)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionNull(false)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        public Warehouse Warehouse {
            get {
                // Loads only when nothing is cached and an ID is set; if the domain returns null,
                // the field stays null and the next read asks again.
                if (((this._warehouse == null) 
                            && !this._warehouseID.IsNull)) {
                    this._warehouse = this.EntityDomain.GetWarehouse(this._warehouseID);
                }
                return this._warehouse;
            }
            set {
                // Skips the same object, and also skips an object whose non-null ID equals the
                // stored ID while nothing is cached: with a stored ID of 5 and no cached
                // warehouse, assigning a warehouse with ID 5 returns here, raises no event and
                // leaves the cache empty, so the next read loads from the domain instead of
                // keeping the passed instance.
                if (((this._warehouse == value) 
                            || ((this._warehouse == null) 
                            && ((value != null) 
                            && ((this._warehouseID == value.ID) 
                            && !value.ID.IsNull))))) {
                    return;
                }
                this._warehouse = value;
                // Null clears the link by resetting the ID to EntityID.Null, which stops the
                // getter from loading.
                if ((this._warehouse != null)) {
                    this._warehouseID = this._warehouse.ID;
                }
                else {
                    this._warehouseID = Ralnevio.Jacar.Entity.EntityID.Null;
                }
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Warehouse"));
            }
        }

        [EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID WarehouseID {
            get {
                // Copies the cached object's current ID first, so callers see whatever ID that
                // object has now and the field is kept in step with it.
                if ((this._warehouse != null)) {
                    this._warehouseID = this._warehouse.ID;
                }
                return this._warehouseID;
            }
            set {
                if ((this._warehouseID == value)) {
                    return;
                }
                // Drops the cached object so the next Warehouse read loads the entity for the new
                // ID; the event carries the name Warehouse, not WarehouseID.
                this._warehouseID = value;
                this._warehouse = null;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Warehouse"));
            }
        }

        [EntityPropertyDefault(EntityPropertyDefaultStyle.DefaultBrowsable)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionNull(false)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        public Agent Supplier {
            get {
                // Same lazy pattern as Warehouse, loading through GetAgent; Seller below uses the
                // same call, so both links are agents told apart only by their own IDs.
                if (((this._supplier == null) 
                            && !this._supplierID.IsNull)) {
                    this._supplier = this.EntityDomain.GetAgent(this._supplierID);
                }
                return this._supplier;
            }
            set {
                if (((this._supplier == value) 
                            || ((this._supplier == null) 
                            && ((value != null) 
                            && ((this._supplierID == value.ID) 
                            && !value.ID.IsNull))))) {
                    return;
                }
                this._supplier = value;
                if ((this._supplier != null)) {
                    this._supplierID = this._supplier.ID;
                }
                else {
                    this._supplierID = Ralnevio.Jacar.Entity.EntityID.Null;
                }
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Supplier"));
            }
        }

        [EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID SupplierID {
            get {
                if ((this._supplier != null)) {
                    this._supplierID = this._supplier.ID;
                }
                return this._supplierID;
            }
            set {
                if ((this._supplierID == value)) {
                    return;
                }
                // As with WarehouseID, setting the ID discards the cached supplier and raises the
                // event under Supplier.
                this._supplierID = value;
                this._supplier = null;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Supplier"));
            }
        }

        [EntityPropertyDefault(EntityPropertyDefaultStyle.DefaultBrowsable)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionNull(false)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        public Agent Seller {
            get {
                if (((this._seller == null) 
                            && !this._sellerID.IsNull)) {
                    this._seller = this.EntityDomain.GetAgent(this._sellerID);
                }
                return this._seller;
            }
            set {
                if (((this._seller == value) 
                            || ((this._seller == null) 
                            && ((value != null) 
                            && ((this._sellerID == value.ID) 
                            && !value.ID.IsNull))))) {
                    return;
                }
                this._seller = value;
                if ((this._seller != null)) {
                    this._sellerID = this._seller.ID;
                }
                else {
                    this._sellerID = Ralnevio.Jacar.Entity.EntityID.Null;
                }
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Seller"));
            }
        }

        [EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID SellerID {
            get {
                if ((this._seller != null)) {
                    this._sellerID = this._seller.ID;
                }
                return this._sellerID;
            }
            set {
                if ((this._sellerID == value)) {
                    return;
                }
                this._sellerID = value;
                this._seller = null;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Seller"));
            }
        }

        /// <summary>
        /// Unlike the links above, this one is marked nullable by its disposition attribute.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionNull(true)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        public Enterprise Enterprise {
            get {
                if (((this._enterprise == null) 
                            && !this._enterpriseID.IsNull)) {
                    // Loads through the domain's GetEntity by type and casts the result; the cast
                    // throws InvalidCastException if the returned entity is not an Enterprise.
                    this._enterprise = ((Enterprise)(this.EntityDomain.GetEntity(typeof(Enterprise), this._enterpriseID)));
                }
                return this._enterprise;
            }
            set {
                if (((this._enterprise == value) 
                            || ((this._enterprise == null) 
                            && ((value != null) 
                            && ((this._enterpriseID == value.ID) 
                            && !value.ID.IsNull))))) {
                    return;
                }
                this._enterprise = value;
                if ((this._enterprise != null)) {
                    this._enterpriseID = this._enterprise.ID;
                }
                else {
                    this._enterpriseID = Ralnevio.Jacar.Entity.EntityID.Null;
                }
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Enterprise"));
            }
        }

        [EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID EnterpriseID {
            get {
                if ((this._enterprise != null)) {
                    this._enterpriseID = this._enterprise.ID;
                }
                return this._enterpriseID;
            }
            set {
                if ((this._enterpriseID == value)) {
                    return;
                }
                this._enterpriseID = value;
                this._enterprise = null;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Enterprise"));
            }
        }

        /// <summary>
        /// Stored as decimal(24,2), so the setter rounds to two places before both the comparison
        /// and the store: with 10.25 stored, assigning 10.2549 rounds to 10.25 and returns without
        /// an event.
        /// </summary>
        [EntityDispositionType("decimal(24,2)")]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        public double TotalMoney {
            get {
                return this._totalMoney;
            }
            set {
                // Math.Round rounds half to even here, so 0.125 becomes 0.12, not 0.13.
                if ((this._totalMoney == Math.Round(value, 2)))
                    return;
                this._totalMoney = Math.Round(value, 2);
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TotalMoney"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionType("decimal(24,5)")]
        public double TotalProducts {
            get {
                return this._totalProducts;
            }
            set {
                // Same scheme with five places to match decimal(24,5): 3.141592 rounds to 3.14159
                // before comparing.
                if ((this._totalProducts == Math.Round(value, 5)))
                    return;
                this._totalProducts = Math.Round(value, 5);
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TotalProducts"));
            }
        }

        [EntityPropertyDefault(EntityPropertyDefaultStyle.DefaultBrowsable)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [Ralnevio.Jacar.Data.Mapping.MapNullValue("01/01/1900", typeof(System.DateTime))]
        public System.DateTime DateTime {
            get {
                return this._dateTime;
            }
            set {
                if ((this._dateTime == value))
                    return;
                this._dateTime = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DateTime"));
            }
        }

        /// <summary>
        /// Has no setter; the collection is replaced only after Reload clears it and the next read
        /// rebuilds it.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
        [EntityDispositionSkip()]
        [Ralnevio.Jacar.Data.Mapping.MapCollection()]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        public SupplyReturnItemCollection Items {
            get {
                // Built on the first read: a document without an ID, or a clone, gets an empty
                // collection rather than a domain lookup, and any other document lists its rows
                // from the domain.
                if ((this._items == null)) {
                    if ((this.ID.IsNull 
                                || this.IsClone)) {
                        this._items = new SupplyReturnItemCollection();
                    }
                    else {
                        this._items = this.EntityDomain.ListSupplyReturnItems(this);
                    }
                    // Both branches end here, so a new and a loaded collection alike get full
                    // tracking and have SetRelation called with SupplyReturnItem, the SupplyReturn
                    // property name and this document.
                    this._items.TrackingAll = true;
                    this._items.SetRelation(typeof(SupplyReturnItem), "SupplyReturn", this);
                }
                return this._items;
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionNull(true)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.DefaultBrowsable)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        public BalanceType BalanceType {
            get {
                if (((this._balanceType == null) 
                            && !this._balanceTypeID.IsNull)) {
                    // Loads through Load on EntityDomainBase, so this getter needs the domain to
                    // be of that type; any other IEntityDomain makes the cast throw
                    // InvalidCastException once a BalanceType ID is set.
                    this._balanceType = ((BalanceType)(((Ralnevio.Jacar.Entity.EntityDomainBase)(this.EntityDomain)).Load(typeof(BalanceType), this._balanceTypeID)));
                }
                return this._balanceType;
            }
            set {
                if (((this._balanceType == value) 
                            || ((this._balanceType == null) 
                            && ((value != null) 
                            && ((this._balanceTypeID == value.ID) 
                            && !value.ID.IsNull))))) {
                    return;
                }
                this._balanceType = value;
                if ((this._balanceType != null)) {
                    this._balanceTypeID = this._balanceType.ID;
                }
                else {
                    this._balanceTypeID = Ralnevio.Jacar.Entity.EntityID.Null;
                }
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BalanceType"));
            }
        }

        [EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID BalanceTypeID {
            get {
                if ((this._balanceType != null)) {
                    this._balanceTypeID = this._balanceType.ID;
                }
                return this._balanceTypeID;
            }
            set {
                if ((this._balanceTypeID == value)) {
                    return;
                }
                this._balanceTypeID = value;
                this._balanceType = null;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BalanceType"));
            }
        }

        /// <summary>
        /// Calls the base reload first, then drops the item list only if it had been loaded,
        /// raising an Items change so bound views read it again; the next Items read lists rows
        /// from the domain or builds an empty list as above.
        /// </summary>
        public override void Reload(bool onlyChilds) {
            base.Reload(onlyChilds);
            if ((this._items != null)) {
                this._items = null;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Items"));
            }
        }
    }
}
