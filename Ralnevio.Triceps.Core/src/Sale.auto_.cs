/*
 * Holds one sale as a domain entity: its warehouse, customer, seller, enterprise, balance type and
 * vehicle, cheque data, money and product totals, three dates, and child collections of items,
 * payments, bonuses and reserves. Each reference is kept twice, as a cached object and as an
 * EntityID. The object is fetched from EntityDomain on first read, and setting either the object
 * or the ID brings the other into step and raises PropertyChanged under the object property's
 * name. Child collections are built on first read, empty for an unsaved sale or fetched from the
 * domain or from relations, and Reload discards them so the next read builds them again. Every
 * setter returns early when the value does not change, so PropertyChanged is raised only on a real
 * change.
 */
using Ralnevio.Jacar.Entity;
namespace Ralnevio.Triceps.Core.Entities {
    [Ralnevio.Jacar.Entity.EntityReplication(14)]
    [Ralnevio.Jacar.Entity.EntityCollection(typeof(SaleCollection))]
    public class Sale : EntityWorkflowBase, IEnterpriseObject, IBalanceAffection {
        /// <summary>
        /// Cached related entities. Each stays null until it is first read or assigned, and each is
        /// paired with an ID field below that stands for the reference while the object is not
        /// loaded.
        /// </summary>
        private Warehouse _warehouse;
        private Agent _customer;
        private Agent _seller;
        private Enterprise _enterprise;
        private string _chequeNumber;
        /// <summary>
        /// Both totals are stored already rounded by their setters: money to 2 decimals and
        /// products to 5.
        /// </summary>
        private double _totalMoney;
        private double _totalProducts;
        /// <summary>
        /// Child collections. All are null until their getter builds them, and Reload sets them
        /// back to null.
        /// </summary>
        private SaleItemCollection _items;
        private PaymentCollection _payments;
        private BonusCollection _bonuses;
        private BalanceType _balanceType;
        private Vehicle _vehicle;
        /// <summary>
        /// IDs of the related entities. EntityID.Null means no reference, and the getters ask the
        /// domain for an object only when the ID is not null.
        /// </summary>
        private Ralnevio.Jacar.Entity.EntityID _warehouseID=Ralnevio.Jacar.Entity.EntityID.Null;
        private Ralnevio.Jacar.Entity.EntityID _customerID=Ralnevio.Jacar.Entity.EntityID.Null;
        private Ralnevio.Jacar.Entity.EntityID _sellerID=Ralnevio.Jacar.Entity.EntityID.Null;
        private Ralnevio.Jacar.Entity.EntityID _enterpriseID=Ralnevio.Jacar.Entity.EntityID.Null;
        private bool _cheque=false;
        /// <summary>
        /// The date fields start at 1 January 1900, the same date the DateTime properties pass to
        /// MapNullValue.
        /// </summary>
        private System.DateTime _chequeDate=new System.DateTime(1900,1,1);
        private System.DateTime _dateTime=new System.DateTime(1900,1,1);
        private System.DateTime _saleDateTime=new System.DateTime(1900,1,1);
        private WarehouseReserveCollection _reserves=null;
        /// <summary>
        /// A new sale starts with ExecutionCategory.Roznica.
        /// </summary>
        private ExecutionCategory _executionCategory=ExecutionCategory.Roznica;
        private Ralnevio.Jacar.Entity.EntityID _balanceTypeID=Ralnevio.Jacar.Entity.EntityID.Null;
        private Ralnevio.Jacar.Entity.EntityID _vehicleID=Ralnevio.Jacar.Entity.EntityID.Null;
        /// <summary>
        /// The entity domain passed here is what the reference getters and collection getters later
        /// use to fetch related data.
        /// </summary>
        public Sale(Ralnevio.Jacar.Entity.IEntityDomain entityDomain) : base(entityDomain) {
        }
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        [Ralnevio.Jacar.Entity.EntityPropertyDefault(Ralnevio.Jacar.Entity.EntityPropertyDefaultStyle.Creation)]
        [Ralnevio.Jacar.Entity.EntityDispositionNull(false)]
        public Warehouse Warehouse {
            get {
                // The warehouse is fetched through GetWarehouse only when nothing is cached and
                // the ID is set. A null ID returns null without a domain call, and a null result
                // from the domain leaves the cache empty, so the next read asks again.
                if (_warehouse==null && !_warehouseID.IsNull) _warehouse = EntityDomain.GetWarehouse(_warehouseID);
                return _warehouse;
            }
            set {
                // Returns early for the identical object. It also returns early when nothing is
                // cached yet but the new object's non-null ID already equals the stored ID; in
                // that case the object is not cached and no event fires, and the next read loads
                // it by ID.
                if (_warehouse==value || (_warehouse==null && value!=null && _warehouseID==value.ID && !value.ID.IsNull)) return;
                _warehouse = value;
                // Keeps the ID in step with the object. Assigning null resets the ID to
                // EntityID.Null, which makes the getter return null from then on.
                if (_warehouse != null) _warehouseID = _warehouse.ID; else _warehouseID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Warehouse"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID WarehouseID {
            get {
                // Refreshes the stored ID from the cached object first, so any change to that
                // object's ID after it was assigned is picked up.
                if (_warehouse!=null) _warehouseID = _warehouse.ID;
                return _warehouseID;
            }
            set {
                if (_warehouseID==value) return;
                _warehouseID = value;
                // Drops the cached object so the next Warehouse read fetches the entity for the
                // new ID. The event is raised under the name Warehouse, not WarehouseID, as with
                // every ID property here.
                _warehouse = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Warehouse"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityPropertyDefault(Ralnevio.Jacar.Entity.EntityPropertyDefaultStyle.Creation)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        [Ralnevio.Jacar.Entity.EntityDispositionNull(false)]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        public Agent Customer {
            get {
                // Same lazy pattern as Warehouse, fetching through GetAgent.
                if (_customer==null && !_customerID.IsNull) _customer = EntityDomain.GetAgent(_customerID);
                return _customer;
            }
            set {
                // Same early return as Warehouse: a matching non-null ID with no cached object
                // counts as no change.
                if (_customer==value || (_customer==null && value!=null && _customerID==value.ID && !value.ID.IsNull)) return;
                _customer = value;
                if (_customer != null) _customerID = _customer.ID; else _customerID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Customer"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID CustomerID {
            get {
                // Takes the ID from a loaded customer so the two cannot drift apart.
                if (_customer!=null) _customerID = _customer.ID;
                return _customerID;
            }
            set {
                if (_customerID==value) return;
                _customerID = value;
                // Clearing the object forces a fetch by the new ID on the next read. For example,
                // changing CustomerID from agent A's ID to agent B's makes the next Customer read
                // call GetAgent for B.
                _customer = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Customer"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityPropertyDefault(Ralnevio.Jacar.Entity.EntityPropertyDefaultStyle.Creation)]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        [Ralnevio.Jacar.Entity.EntityDispositionNull(false)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        [System.Obsolete]
        public Agent Seller {
            get {
                if (_seller==null && !_sellerID.IsNull) _seller = EntityDomain.GetAgent(_sellerID);
                return _seller;
            }
            set {
                if (_seller==value || (_seller==null && value!=null && _sellerID==value.ID && !value.ID.IsNull)) return;
                _seller = value;
                if (_seller != null) _sellerID = _seller.ID; else _sellerID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Seller"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID SellerID {
            get {
                // Same ID refresh from the cached object as the other ID getters.
                if (_seller!=null) _sellerID = _seller.ID;
                return _sellerID;
            }
            set {
                if (_sellerID==value) return;
                _sellerID = value;
                // Reset so Seller refetches by the new ID and raises the event named Seller.
                _seller = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Seller"));
            }
        }
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        [Ralnevio.Jacar.Entity.EntityDispositionNull(true)]
        public Enterprise Enterprise {
            get {
                // Enterprise is fetched through the generic GetEntity with its type and cast back.
                // Unlike Warehouse, Customer and Seller, it is marked EntityDispositionNull(true),
                // and it has no creation-default attribute.
                if (_enterprise==null && !_enterpriseID.IsNull) _enterprise = (Enterprise)EntityDomain.GetEntity(typeof(Enterprise), _enterpriseID);
                return _enterprise;
            }
            set {
                if (_enterprise==value || (_enterprise==null && value!=null && _enterpriseID==value.ID && !value.ID.IsNull)) return;
                _enterprise = value;
                // Keeps EnterpriseID in step with the object, or resets it to EntityID.Null when
                // null is assigned.
                if (_enterprise != null) _enterpriseID = _enterprise.ID; else _enterpriseID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Enterprise"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID EnterpriseID {
            get {
                // Refreshes the ID from a loaded enterprise before returning it.
                if (_enterprise!=null) _enterpriseID = _enterprise.ID;
                return _enterpriseID;
            }
            set {
                if (_enterpriseID==value) return;
                _enterpriseID = value;
                // The cached enterprise is discarded, and the next Enterprise read calls GetEntity
                // with the new ID.
                _enterprise = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Enterprise"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityDispositionDefault("0")]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        public bool Cheque {
            get {
                // Plain value with no lazy loading. The field starts false, matching the
                // disposition default "0".
                return _cheque;
            }
            set {
                if (_cheque==value) return;
                _cheque = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Cheque"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityDispositionDefault("''")]
        [Ralnevio.Jacar.Entity.EntityDispositionLength(50)]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        public string ChequeNumber {
            get {
                // The backing field has no initializer, so on a new sale this returns null until a
                // value is set, even though the disposition default is an empty string.
                return _chequeNumber;
            }
            set {
                // String equality compares by value, so assigning an equal string raises no event.
                if (_chequeNumber==value) return;
                _chequeNumber = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ChequeNumber"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        [Ralnevio.Jacar.Entity.EntityPropertyDefault(Ralnevio.Jacar.Entity.EntityPropertyDefaultStyle.Creation)]
        [Ralnevio.Jacar.Data.Mapping.MapNullValue("01/01/1900", typeof(System.DateTime))]
        public System.DateTime ChequeDateTime {
            get {
                // Starts at 1 January 1900 until it is set.
                return _chequeDate;
            }
            set {
                if (_chequeDate==value) return;
                _chequeDate = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ChequeDateTime"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityDispositionType("decimal(24,2)")]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        public double TotalMoney {
            get {
                return _totalMoney;
            }
            set {
                // The comparison uses the rounded value, so a write that rounds to the stored
                // amount is ignored. With 12.35 stored, setting 12.349 rounds to 12.35 and raises
                // no event.
                if (_totalMoney==System.Math.Round(value, 2)) return;
                // Stores the rounded value, so 12.3456 becomes 12.35, two decimals as in its
                // decimal(24,2) disposition type.
                _totalMoney = System.Math.Round(value, 2);
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TotalMoney"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityDispositionType("decimal(24,5)")]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        public double TotalProducts {
            get {
                return _totalProducts;
            }
            set {
                // Same rule at 5 decimals for decimal(24,5): with 1.23457 stored, setting 1.234567
                // rounds to 1.23457 and is ignored.
                if (_totalProducts==System.Math.Round(value, 5)) return;
                // For example, 2.0000049 is stored as 2.
                _totalProducts = System.Math.Round(value, 5);
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TotalProducts"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityPropertyDefault(Ralnevio.Jacar.Entity.EntityPropertyDefaultStyle.Creation)]
        [Ralnevio.Jacar.Data.Mapping.MapNullValue("01/01/1900", typeof(System.DateTime))]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        public System.DateTime DateTime {
            get {
                return _dateTime;
            }
            set {
                if (_dateTime==value) return;
                // Exact DateTime comparison; a value that differs only in ticks still counts as a
                // change.
                _dateTime = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DateTime"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        [Ralnevio.Jacar.Entity.EntityPropertyDefault(Ralnevio.Jacar.Entity.EntityPropertyDefaultStyle.Creation)]
        [Ralnevio.Jacar.Data.Mapping.MapNullValue("01/01/1900", typeof(System.DateTime))]
        public System.DateTime SaleDateTime {
            get {
                return _saleDateTime;
            }
            set {
                if (_saleDateTime==value) return;
                // Independent of DateTime; neither setter touches the other.
                _saleDateTime = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SaleDateTime"));
            }
        }
        [Ralnevio.Jacar.Data.Mapping.MapCollection()]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Entity)]
        [Ralnevio.Jacar.Entity.EntityDispositionSkip()]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        public SaleItemCollection Items {
            get {
                if (_items==null) {
                    // An unsaved sale (null ID) or a clone starts with an empty collection instead
                    // of loading from the domain. Otherwise ListSaleItems fetches the items for
                    // this sale.
                    if (this.ID.IsNull || this.IsClone) _items = new SaleItemCollection(); else _items = EntityDomain.ListSaleItems(this);
                    // Tracking is turned on for the whole collection, and SetRelation binds it to
                    // this sale through the SaleItem property named Sale. Both steps run only when
                    // the collection is first created.
                    _items.TrackingAll = true;
                    _items.SetRelation(typeof(SaleItem), "Sale", this);
                }
                return _items;
            }
        }
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Entity)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        [Ralnevio.Jacar.Entity.EntityDispositionSkip()]
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.None)]
        public PaymentCollection Payments {
            get {
                if (_payments==null) {
                    // Built from this entity's Relations rather than fetched by a query, and then
                    // cached. Relations added later are not reflected until Reload clears the
                    // cache.
                    _payments = new PaymentCollection();
                    foreach (EntityRelation rel in this.Relations) {
                        // Inactive relations are skipped.
                        if (rel.IsActive) {
                            Payment pay = null;
                            // A payment may sit at either end of a relation, so both To and From
                            // are checked.
                            if (rel.To is Payment) {
                                pay = (Payment)rel.To;
                            } else if( rel.From is Payment) {
                                pay = (Payment)rel.From;
                            }
                            // Only payments whose State is exactly "executed" are kept. Contains
                            // stops the same payment from being added twice when several relations
                            // point to it.
                            if (pay != null && pay.State == "executed" && !_payments.Contains(pay)) {
                                _payments.Add(pay);
                            }
                        }
                    }
                }
                return _payments;
            }
        }
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Entity)]
        [Ralnevio.Jacar.Entity.EntityDispositionSkip()]
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.None)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        public BonusCollection Bonuses{
            get{
                if(_bonuses==null){
                    // An unsaved sale gets an empty collection, and a saved one loads through
                    // ListUsedBonuses. Unlike Items, a clone with an ID still loads, and no
                    // tracking or relation is set on the result.
                    if(this.ID.IsNull)_bonuses=new BonusCollection();else _bonuses=EntityDomain.ListUsedBonuses(this);}
                return _bonuses;
            }
        }
        [Ralnevio.Jacar.Entity.EntityDispositionSkip()]
        [Ralnevio.Jacar.Entity.EntityPropertyReplication(Ralnevio.Jacar.Entity.ReplicationDirection.None)]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Entity)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        public WarehouseReserveCollection Reserves {
            get {
                if (_reserves==null) {
                    // A saved sale loads its reserves through ListReserves, and an unsaved one
                    // starts empty. The relation binds each WarehouseReserve to this sale through
                    // its property named Reference, not Sale.
                    if (this.ID.IsNull) _reserves = new WarehouseReserveCollection(); else _reserves = EntityDomain.ListReserves(this);
                    // Tracking and relation setup run once, when the collection is first built.
                    _reserves.TrackingAll = true;
                    _reserves.SetRelation(typeof(WarehouseReserve), "Reference", this);
	            }
                return _reserves;
            }
        }
        [Ralnevio.Jacar.Entity.EntityPropertyDefault(Ralnevio.Jacar.Entity.EntityPropertyDefaultStyle.Creation)]
        [Ralnevio.Jacar.Entity.EntityDispositionNull(false)]
        [Ralnevio.Jacar.Entity.EntityDispositionDefault("0")]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        public ExecutionCategory ExecutionCategory {
            get {
                // Starts at Roznica, with disposition default "0".
                return _executionCategory;
            }
            set {
                if (_executionCategory==value) return;
                _executionCategory = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ExecutionCategory"));
            }
        }
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        [Ralnevio.Jacar.Entity.EntityPropertyDefault(Ralnevio.Jacar.Entity.EntityPropertyDefaultStyle.Creation)]
        [Ralnevio.Jacar.Entity.EntityDispositionNull(true)]
        public BalanceType BalanceType {
            get {
                // Unlike the other references, this one is fetched through Load on
                // EntityDomainBase. The domain must therefore be an EntityDomainBase, or the cast
                // throws InvalidCastException.
                if (_balanceType==null && !_balanceTypeID.IsNull) _balanceType = (BalanceType)((Ralnevio.Jacar.Entity.EntityDomainBase)EntityDomain).Load(typeof(BalanceType), _balanceTypeID);
                return _balanceType;
            }
            set {
                // Same no-change rule as the other references: same object, or an unloaded match
                // on a non-null ID.
                if (_balanceType==value || (_balanceType==null && value!=null && _balanceTypeID==value.ID && !value.ID.IsNull)) return;
                _balanceType = value;
                if (_balanceType != null) _balanceTypeID = _balanceType.ID; else _balanceTypeID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BalanceType"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID BalanceTypeID {
            get {
                // Syncs the ID from a loaded balance type before returning it.
                if (_balanceType!=null) _balanceTypeID = _balanceType.ID;
                return _balanceTypeID;
            }
            set {
                if (_balanceTypeID==value) return;
                _balanceTypeID = value;
                // Forces the next BalanceType read to call Load with the new ID.
                _balanceType = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BalanceType"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityPropertyVisibility(Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Editable | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.Details | Ralnevio.Jacar.Entity.EntityPropertyVisibilityStyle.List)]
        [Ralnevio.Jacar.Entity.EntityPropertyDefault(Ralnevio.Jacar.Entity.EntityPropertyDefaultStyle.Creation)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore()]
        public Vehicle Vehicle {
            get {
                // Fetched through GetVehicle. Vehicle has no EntityDispositionNull attribute,
                // unlike the other references.
                if (_vehicle==null && !_vehicleID.IsNull) _vehicle = EntityDomain.GetVehicle(_vehicleID);
                return _vehicle;
            }
            set {
                if (_vehicle==value || (_vehicle==null && value!=null && _vehicleID==value.ID && !value.ID.IsNull)) return;
                _vehicle = value;
                // Null clears VehicleID to EntityID.Null.
                if (_vehicle != null) _vehicleID = _vehicle.ID; else _vehicleID = Ralnevio.Jacar.Entity.EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Vehicle"));
            }
        }
        [Ralnevio.Jacar.Entity.EntityExclude()]
        public Ralnevio.Jacar.Entity.EntityID VehicleID {
            get {
                // Same ID refresh as the other reference IDs.
                if (_vehicle!=null) _vehicleID = _vehicle.ID;
                return _vehicleID;
            }
            set {
                if (_vehicleID==value) return;
                _vehicleID = value;
                // The next Vehicle read fetches the vehicle for the new ID.
                _vehicle = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Vehicle"));
            }
        }
        public override void Reload(bool onlyChilds) {
            // The flag only goes to the base reload, which runs first. Then each child collection
            // that was built is dropped and announced, so the next read builds it again.
            // Collections never read stay null and raise no event. Cached reference objects such
            // as _warehouse are not cleared here.
            base.Reload(onlyChilds);
            if( _items != null) {
                _items = null;
                OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs( "Items" ) );
            }
            if (_payments!=null) {
                _payments = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Payments"));
            }
            if (_bonuses!=null) {
                _bonuses=null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bonuses"));
            }
            if (_reserves!=null) {
                _reserves = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Reserves"));
            }
        }
    }
}
