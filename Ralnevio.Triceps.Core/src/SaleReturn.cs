/*
 * Workflow entity for a sale return. It holds references to a warehouse, seller, customer,
 * enterprise and balance type, money and product totals, a date, and two lazily built collections.
 * Each reference keeps an object and an EntityID in step: the object is loaded on first read from
 * the ID, and setting the ID discards the cached object. Items is loaded from the domain once the
 * return has an ID, and Payments is gathered from active relations. Reload clears both caches so
 * the next read rebuilds them.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityReplication(15)]
	[EntityCollection(typeof(SaleReturnCollection))]
	public class SaleReturn : EntityWorkflowBase, IEnterpriseObject, IBalanceAffection
	{
		// Fields.
		private DateTime _dateTime = new DateTime(1900, 01, 01);
		/// <summary>
		/// Built on the first read of Payments and kept until Reload sets it back to null.
		/// </summary>
		private PaymentCollection _payments;
		private Warehouse _warehouse;
		private EntityID _warehouseID = EntityID.Null;
		private Agent _seller;
		private EntityID _sellerID = EntityID.Null;
		private Agent _customer;
		private EntityID _customerID = EntityID.Null;
		private double _totalProducts;
		private double _totalMoney;
		/// <summary>
		/// Stays null until Items is first read; Reload resets it to null.
		/// </summary>
		private SaleReturnItemCollection _items;
		private Enterprise _enterprise;
		private EntityID _enterpriseID = EntityID.Null;
		/// <summary>
		/// New returns start in the Roznica category.
		/// </summary>
		private ExecutionCategory _executionCategory = ExecutionCategory.Roznica;
		private BalanceType _balanceType;
		private EntityID _balanceTypeID = EntityID.Null;
		// Constructor.
		public SaleReturn(IEntityDomain entityDomain) : base(entityDomain) {}
		// Properties.
		#region Warehouse
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.SimpleData)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public Warehouse Warehouse
		{
			get {
				if (_warehouse == null && !_warehouseID.IsNull)
					_warehouse = EntityDomain.GetWarehouse(_warehouseID);
				return _warehouse;
			}
			set {
				// Same early exit as the other references: an uncached object whose ID equals the
				// stored non-null ID raises no event and is not cached.
				if (_warehouse == value || (_warehouse == null && value != null && _warehouseID == value.ID && !value.ID.IsNull))
					return;
				_warehouse = value;
				if (_warehouse != null)
					_warehouseID = _warehouse.ID;
				else
					_warehouseID = EntityID.Null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Warehouse"));
			}
		}
		[EntityExclude]
		public EntityID WarehouseID
		{
			get {
				if (_warehouse != null)
					_warehouseID = _warehouse.ID;
				return _warehouseID;
			}
			set {
				if (_warehouseID == value)
					return;
				_warehouseID = value;
				// Setting the ID clears the cached warehouse, so Warehouse loads the new one on
				// its next read.
				_warehouse = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Warehouse"));
			}
		}
		#endregion
		#region Seller
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.SimpleData)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		[Obsolete]
		public Agent Seller
		{
			// Seller is marked Obsolete, so callers get a compiler warning, but it still loads and
			// stores like the other agent references.
			get {
				if (_seller == null && !_sellerID.IsNull)
					_seller = EntityDomain.GetAgent(_sellerID);
				return _seller;
			}
			set {
				if (_seller == value || (_seller == null && value != null && _sellerID == value.ID && !value.ID.IsNull))
					return;
				_seller = value;
				if (_seller != null)
					_sellerID = _seller.ID;
				else
					_sellerID = EntityID.Null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Seller"));
			}
		}
		[EntityExclude]
		public EntityID SellerID
		{
			get {
				if (_seller != null)
					_sellerID = _seller.ID;
				return _sellerID;
			}
			set {
				if (_sellerID == value)
					return;
				_sellerID = value;
				_seller = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Seller"));
			}
		}
		#endregion
		#region Enterprise
		/// <summary>
		/// Unlike Warehouse, Seller and Customer, Enterprise is declared nullable and loads through
		/// the generic GetEntity call with an explicit type and a cast.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public Enterprise Enterprise 
		{
			get {
				if (_enterprise == null && !_enterpriseID.IsNull)
					_enterprise = (Enterprise)EntityDomain.GetEntity(typeof(Enterprise), _enterpriseID);
				return _enterprise;
			}
			set {
				if (_enterprise == value || (_enterprise == null && value != null && _enterpriseID == value.ID && !value.ID.IsNull))
					return;
				_enterprise = value;
				if (_enterprise != null)
					_enterpriseID = _enterprise.ID;
				else
					_enterpriseID = EntityID.Null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Enterprise"));
			}
		}
		[EntityExclude]
		public EntityID EnterpriseID
		{
			get {
				if (_enterprise != null)
					_enterpriseID = _enterprise.ID;
				return _enterpriseID;
			}
			set {
				if (_enterpriseID == value)
					return;
				_enterpriseID = value;
				_enterprise = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Enterprise"));
			}
		}
		#endregion
		#region Customer
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public Agent Customer
		{
			get {
				if (_customer == null && !_customerID.IsNull)
					_customer = EntityDomain.GetAgent(_customerID);
				return _customer;
			}
			set {
				if (_customer == value || (_customer == null && value != null && _customerID == value.ID && !value.ID.IsNull))
					return;
				_customer = value;
				if (_customer != null)
					_customerID = _customer.ID;
				else
					_customerID = EntityID.Null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Customer"));
			}
		}
		[EntityExclude]
		public EntityID CustomerID
		{
			get {
				if (_customer != null)
					_customerID = _customer.ID;
				return _customerID;
			}
			set {
				if (_customerID == value)
					return;
				_customerID = value;
				_customer = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Customer"));
			}
		}
		#endregion
		
		#region TotalMoney
		/// <summary>
		/// The column has two decimals, but the setter compares raw doubles and does not round.
		/// </summary>
		[EntityDispositionType("decimal(24,2)")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public double TotalMoney
		{
			get { return _totalMoney; }
			set {
				if (_totalMoney == value)
					return;
				_totalMoney = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TotalMoney"));
			}
		}
		#endregion

		#region TotalProducts
		[EntityDispositionType("decimal(24,5)")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public double TotalProducts
		{
			get { return _totalProducts; }
			set {
				// The value is rounded to 5 places, the scale of its decimal(24,5) column, before
				// both the comparison and the store. With 2.5 stored, setting 2.500000004 rounds
				// to 2.5 and raises no event.
				if (_totalProducts == Math.Round(value, 5))
					return;
				_totalProducts = Math.Round(value, 5);
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TotalProducts"));
			}
		}
		#endregion
		#region DateTime
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public DateTime DateTime
		{
			// 1900-01-01 is the initial value and matches the MapNullValue date, so an unset
			// return date keeps that marker.
			get { return _dateTime; }
			set {
				if (_dateTime == value)
					return;
				_dateTime = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DateTime"));
			}
		}
		#endregion
		#region Items
		/// <summary>
		/// Items of current <see cref="SaleReturn"/>.
		/// </summary>
		[MapIgnore]
		[EntityDispositionSkip]
		[MapCollection]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database)]
		public SaleReturnItemCollection Items
		{
			get {
				if (_items == null)
				{
					// A return with no ID yet, or a clone, starts with an empty collection instead
					// of querying the domain by this entity.
					if (ID.IsNull || IsClone)
						_items = new SaleReturnItemCollection();
					else
						_items = EntityDomain.ListSaleReturnItems(this);
					// Both the empty and the loaded collection get full tracking and are related
					// to this return through SaleReturnItem.SaleReturn.
					_items.TrackingAll = true;
					_items.SetRelation(typeof(SaleReturnItem), "SaleReturn", this);
				}
				return _items;
			}
		}
		#endregion
		#region Payments
		/// <summary>
		/// Платежи.
		/// </summary>
		[MapIgnore]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database)]
		[EntityPropertyReplication(ReplicationDirection.None)]
		public PaymentCollection Payments
		{
			get
			{
				if (_payments == null)
				{
					_payments = new PaymentCollection();

					// A payment may sit at either end of a relation, and inactive relations are
					// skipped.
					foreach(EntityRelation er in Relations)
						if (er.IsActive)
						{
							Payment p = null;
							if (er.To is Payment)
								p = (Payment)er.To;
							else if (er.From is Payment)
								p = (Payment)er.From;
							// Contains stops the same payment from being added twice when several
							// relations point to it.
							if (p != null && p.State == "executed" && !_payments.Contains(p))
								// только подтвержденные
								_payments.Add(p);
						}
				}
				// The list is not rebuilt when relations change later; only Reload discards it.
				return _payments;
			}
		}
		#endregion
		#region ExecutionCategory
		[EntityPropertyDefault(EntityPropertyDefaultStyle.SimpleData)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		[EntityDispositionNull(false)]
		[EntityDispositionDefault("0")]
		public ExecutionCategory ExecutionCategory
		{
			get { return _executionCategory; }
			set {
				if (_executionCategory == value)
					return;
				_executionCategory = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ExecutionCategory"));
			}
		}
		#endregion
		#region BalanceType
		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.SimpleData)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public BalanceType BalanceType
		{
			get {
				if (_balanceType == null && !_balanceTypeID.IsNull)
					_balanceType = (BalanceType)EntityDomain.Load(typeof(BalanceType), _balanceTypeID);
				return _balanceType;
			}
			set {
				if (_balanceType == value || (_balanceType == null && value != null && _balanceTypeID == value.ID && !value.ID.IsNull))
					return;
				_balanceType = value;
				if (_balanceType != null)
					_balanceTypeID = _balanceType.ID;
				else
					_balanceTypeID = EntityID.Null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BalanceType"));
			}
		}
		[EntityExclude]
		public EntityID BalanceTypeID
		{
			get {
				if (_balanceType != null)
					_balanceTypeID = _balanceType.ID;
				return _balanceTypeID;
			}
			set {
				if (_balanceTypeID == value)
					return;
				_balanceTypeID = value;
				_balanceType = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BalanceType"));
			}
		}
		#endregion
		public override void Reload(bool onlyChilds)
		{
			// The base reload runs first, and then the cached collections are dropped.
			base.Reload(onlyChilds);
			if (_items != null)
			{
				// The change event fires only for a collection that had been built; the next Items
				// read reloads it from the domain or starts empty.
				_items = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Items"));
			}
			if (_payments != null)
			{
				// After clearing, the next Payments read gathers executed payments from Relations
				// again.
				_payments = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Payments"));
			}
		}
	}
}
