/*
 * Holds one supply record and keeps each linked entity (warehouse, enterprise, receiver, supplier,
 * legal supplier, balance type) as a pair of cached object and EntityID. The object is loaded
 * lazily through EntityDomain when only the ID is known. Assigning either side of a pair updates
 * the other, and assigning an ID drops the cached object. Items, Reserves and Payments are built
 * on first read and cached until Reload discards them. Setters raise PropertyChanged only when the
 * stored value actually changes, and money and quantity totals are rounded before that comparison.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using System.Linq;
using Ralnevio.Triceps.Core.Entities;
using System.ComponentModel;


namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Dostawa
	/// </summary>
	[EntityCollection(typeof(SupplyCollection))]
	[EntityReplication(13)]
	public class Supply : Ralnevio.Triceps.Core.Entities.EntityWorkflowBase, IEnterpriseObject, IBalanceAffection
	{

		/// <summary>
		/// The domain given here is passed to the base class, and every lazy getter below uses it
		/// as EntityDomain to load linked entities and child collections.
		/// </summary>
		public Supply (Ralnevio.Jacar.Entity.IEntityDomain entityDomain)
			 : base(entityDomain)
		{

		}

		/// <summary>
		/// EntityID.Null means no link. The lazy getters skip the domain call while an ID is null,
		/// so an unset link reads as null.
		/// </summary>
		Ralnevio.Jacar.Entity.EntityID _warehouseID = EntityID.Null;
		Ralnevio.Jacar.Entity.EntityID _supplierID = EntityID.Null;
		Ralnevio.Jacar.Entity.EntityID _receiverID = EntityID.Null;

		/// <summary>
		/// Platności powiązane z dostawą
		/// </summary>
		[EntityPropertyReplication(ReplicationDirection.Forward)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[EntityDispositionSkip()]
		public Ralnevio.Triceps.Core.Entities.PaymentCollection Payments
		{
			get
			{
				// The collection is built once and kept. Relations that change later are not seen
				// until Reload sets _payments back to null.
				if (_payments == null)
				{
					_payments = new Ralnevio.Triceps.Core.Entities.PaymentCollection();

					foreach (EntityRelation relation in this.Relations)
					{
						// Inactive relations are ignored entirely.
						if (relation.IsActive)
						{
							Payment p = null;

							// A payment may sit at either end of a relation. If both ends are
							// payments, the To end is taken.
							if (relation.To is Payment)
								p = relation.To as Payment;
							else if (relation.From is Payment)
								p = relation.From as Payment;

							// Only payments whose State is "executed" are listed. The Contains
							// check keeps a payment reached through two relations from appearing
							// twice.
							if (p != null && p.State == "executed" && !_payments.Contains(p))
								_payments.Add(p);
						}
					}
				}
				return _payments;
			}
		}

		/// <summary>
		/// Every date starts at 1900-01-01, the same value named in the MapNullValue attributes on
		/// the date properties.
		/// </summary>
		System.DateTime _receivedDateTime = new System.DateTime(1900, 1, 1);
		System.DateTime _plannedDateTime = new System.DateTime(1900, 1, 1);
		System.DateTime _firstPlannedDateTime = new System.DateTime(1900, 1, 1);
		System.DateTime _orderedDateTime = new System.DateTime(1900, 1, 1);

		PaymentCollection _payments = null;
		ExecutionCategory _executionCategory = Entities.ExecutionCategory.Roznica;

		WarehouseReserveCollection _reserves = null;

		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[EntityDispositionSkip]
		[EntityPropertyReplication(ReplicationDirection.Forward)]
		public WarehouseReserveCollection Reserves
		{
			get
			{
				if (_reserves == null)
				{
					// A supply whose ID is still null has nothing stored, so it gets an empty
					// collection instead of a domain query.
					if (ID.IsNull)
						_reserves = new WarehouseReserveCollection();
					else
						_reserves = this.EntityDomain.ListReserves(this);
					// Tracking and the "Reference" relation are set on both paths, so reserves
					// added later are also bound to this supply.
					_reserves.TrackingAll = true;
					_reserves.SetRelation(typeof(WarehouseReserve), "Reference", this);
				}
				return _reserves;
			}
		}

		bool _fixedWarehouse = false;

		[EntityDispositionDefault("0")]
		public bool FixedWarehouse
		{
			get { return _fixedWarehouse; }
			set
			{
				if (_fixedWarehouse != value)
				{
					_fixedWarehouse = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FixedWarehouse"));
				}
			}
		}

		Warehouse _warehouse;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		[MapIgnore]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.None)]
		[EntityDispositionNull(false)]
		public Warehouse Warehouse
		{
			get
			{
				// Loads through GetWarehouse only when nothing is cached and an ID is set. With a
				// null ID this returns null without a domain call.
				if (_warehouse == null && !_warehouseID.IsNull)
					_warehouse = this.EntityDomain.GetWarehouse(_warehouseID);

				return _warehouse;
			}
			set
			{
                // Returns early for the same instance. It also returns early when nothing is
                // cached yet and the value carries the stored non-null ID. Example: _warehouseID
                // is 5 and unloaded; assigning a warehouse with ID 5 raises no event and caches
                // nothing, so the getter still loads it later.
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
		public Ralnevio.Jacar.Entity.EntityID WarehouseID
		{
			get
			{
				// Re-reads the ID from the cached object, so an ID it obtained after assignment is
				// returned.
				if (_warehouse != null)
					_warehouseID = _warehouse.ID;

				return _warehouseID;
			}
			set
			{
				// Changing the ID discards the cached object so the next Warehouse read loads by
				// the new ID. The event is raised under the name "Warehouse".
				if (_warehouseID != value)
				{
					_warehouseID = value;
					_warehouse = null;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Warehouse"));
				}
			}
		}

		double _totalMoney;

		/// <summary>
		/// Wartość brutto dostawy
		/// </summary>
		[EntityDispositionType("decimal(24,2)")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		public double TotalMoney
		{
			get { return _totalMoney; }
			set
			{
				// The comparison uses the rounded value, so a change smaller than half a cent does
				// nothing. Example: 12.3467 is stored as 12.35, and setting 12.3501 afterwards
				// raises no event.
				if (_totalMoney != Math.Round(value, 2))
				{
					_totalMoney = Math.Round(value, 2);
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TotalMoney"));
				}
			}
		}

		double _totalProducts;

		[EntityDispositionType("decimal(24,5)")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		public double TotalProducts
		{
			get { return _totalProducts; }
			set
			{
				// Rounded to five decimals to match decimal(24,5). Example: 1.234567 is stored as
				// 1.23457.
				if (_totalProducts != Math.Round(value, 5))
				{
					_totalProducts = Math.Round(value, 5);
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TotalProducts"));
				}
			}
		}

		Enterprise _enterprise;
		Ralnevio.Jacar.Entity.EntityID _enterpriseID = EntityID.Null;

		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		[EntityDispositionNull(true)]
		public Enterprise Enterprise
		{
			get
			{
				if (_enterprise == null && !_enterpriseID.IsNull)
					_enterprise = this.EntityDomain.GetEntity(typeof(Enterprise), _enterpriseID) as Enterprise;

				return _enterprise;
			}
			set
			{
				// Follows the same early-return rule as Warehouse: same instance, or an unloaded
				// link whose non-null ID already matches.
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
		public Ralnevio.Jacar.Entity.EntityID EnterpriseID
		{
			get
			{
				if (_enterprise != null)
					_enterpriseID = _enterprise.ID;

				return _enterpriseID;
			}
			set
			{
				if (_enterpriseID != value)
				{
					_enterpriseID = value;
					_enterprise = null;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Enterprise"));
				}
			}
		}


		Agent _receiver;

		/// <summary>
		/// Odbiorca
		/// </summary>
		[EntityDispositionNull(false)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.None)]
		public Agent Receiver
		{
			get
			{
				// Loaded through GetAgent only when nothing is cached and _receiverID is set.
				if (_receiver == null && !_receiverID.IsNull)
					_receiver = this.EntityDomain.GetAgent(_receiverID);

				return _receiver;
			}
			set
			{
                if (_receiver == value || (_receiver == null && value != null && _receiverID == value.ID && !value.ID.IsNull))
					return;

				_receiver = value;

				if (_receiver != null)
					_receiverID = _receiver.ID;
				else
					_receiverID = EntityID.Null;

				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Receiver"));
			}
		}

		[EntityExclude]
		public Ralnevio.Jacar.Entity.EntityID ReceiverID
		{
			get
			{
				if (_receiver != null)
					_receiverID = _receiver.ID;

				return _receiverID;
			}
			set
			{
				if (_receiverID != value)
				{
					_receiverID = value;
					_receiver = null;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Receiver"));
				}
			}
		}


		/// <summary>
		/// The <see cref="Agent"/> who delivers goods
		/// </summary>
		Agent _supplier;

		[EntityDispositionNull(false)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		public Agent Supplier
		{
			get
			{
				// Loaded through GetAgent, just like Receiver, when only _supplierID is known.
				if (_supplier == null && !_supplierID.IsNull)
					_supplier = this.EntityDomain.GetAgent(_supplierID);

				return _supplier;
			}
			set
			{
                if (_supplier == value || (_supplier == null && value != null && _supplierID == value.ID && !value.ID.IsNull))
					return;

				_supplier = value;

				if (_supplier != null)
					_supplierID = _supplier.ID;
				else
					_supplierID = EntityID.Null;

				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Supplier"));
			}
		}

		[EntityExclude]
		public Ralnevio.Jacar.Entity.EntityID SupplierID
		{
			// Like the other ID getters, this one refreshes from the cached Supplier, so it
			// follows the assigned agent if that agent obtains its ID later.
			get
			{
				if (_supplier != null)
					_supplierID = _supplier.ID;

				return _supplierID;
			}
			set
			{
				if (_supplierID != value)
				{
					_supplierID = value;
					_supplier = null;

					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Supplier"));
				}
			}
		}

		Agent _legalSupplier;
		EntityID _legalSupplierID = EntityID.Null;

		/// <summary>
		/// Oryginalny kontrahent deklarowany jako dostawca usługi na dokumencie sprzedaży (w tym na schowu)
		/// </summary>
		[Obsolete()]
		[EntityDispositionNull(true)]
		[MapIgnore]
		public Agent LegalSupplier
		{
			get
			{
				// Loaded through the generic GetEntity and cast with "as", so a non-Agent result
				// reads as null.
				if (_legalSupplier == null && !_legalSupplierID.IsNull)
					_legalSupplier = this.EntityDomain.GetEntity(typeof(Agent), _legalSupplierID) as Agent;

				return _legalSupplier;
			}
			set
			{
                if (_legalSupplier == value || (_legalSupplier == null && value != null && _legalSupplierID == value.ID && !value.ID.IsNull))
					return;

				_legalSupplier = value;

				if (_legalSupplier != null)
					_legalSupplierID = _legalSupplier.ID;
				else
					_legalSupplierID = EntityID.Null;

				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LegalSupplier"));
			}
		}

		[EntityExclude]
		public Ralnevio.Jacar.Entity.EntityID LegalSupplierID
		{
			get
			{
				if (_legalSupplier != null)
					_legalSupplierID = _legalSupplier.ID;

				return _legalSupplierID;
			}
			set
			{
				if (_legalSupplierID != value)
				{
					_legalSupplierID = value;
					_legalSupplier = null;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LegalSupplier"));
				}
			}
		}

		/// <summary>
		/// Received date time
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		[MapNullValue("01/01/1900", typeof(System.DateTime))]
		public System.DateTime ReceivedDateTime
		{
			get { return _receivedDateTime; }
			set
			{
				if (_receivedDateTime != value)
				{
					_receivedDateTime = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ReceivedDateTime"));
				}
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		[MapNullValue("01/01/1900", typeof(System.DateTime))]
		public System.DateTime PlannedDateTime
		{
			get { return _plannedDateTime; }
			set
			{
				if (_plannedDateTime != value)
				{
					_plannedDateTime = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PlannedDateTime"));
				}
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		[MapNullValue("01/01/1900", typeof(System.DateTime))]
		public System.DateTime FirstPlannedDateTime
		{
			get { return _firstPlannedDateTime; }
			set
			{
				if (_firstPlannedDateTime != value)
				{
					_firstPlannedDateTime = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FirstPlannedDateTime"));
				}
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		[MapNullValue("01/01/1900", typeof(System.DateTime))]
		public System.DateTime OrderedDateTime
		{
			get { return _orderedDateTime; }
			set
			{
				if (_orderedDateTime != value)
				{
					_orderedDateTime = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OrderedDateTime"));
				}
			}
		}

		SupplyItemCollection _items;

		/// <summary>
		/// Zbiór pozycji
		/// </summary>
		[EntityDispositionSkip()]
		[MapCollection()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[MapIgnore()]
		public SupplyItemCollection Items
		{
			get
			{
				if (_items == null)
				{
					// A supply that is new (null ID) or IsClone starts with an empty collection
					// instead of loading items stored under its ID.
					if (ID.IsNull || IsClone)
						_items = new SupplyItemCollection();
					else
						_items = this.EntityDomain.ListSupplyItems(this);
					// Tracking is enabled and the "Supply" relation is set on both paths, so items
					// added later are tied to this supply.
					_items.TrackingAll = true;
					_items.SetRelation(typeof(SupplyItem), "Supply", this);
				}

				return (_items);
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.None)]
		[EntityDispositionNull(false)]
		[EntityDispositionDefault("0")]
		public ExecutionCategory ExecutionCategory
		{
			get { return _executionCategory; }
			set
			{
				if (_executionCategory != value)
				{
					_executionCategory = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ExecutionCategory"));
				}
			}
		}

		System.DateTime _registerDateTime = new System.DateTime(1900, 1, 1);

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.None)]
		[MapNullValue("01/01/1900", typeof(System.DateTime))]
		public System.DateTime RegisterDateTime
		{
			get
			{
				return _registerDateTime;
			}
			set
			{
                if (_registerDateTime == value)
                    return;

                _registerDateTime = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RegisterDateTime"));
			}
		}

		string _registerNumber = "";

		/// <summary>
		/// Numer dokumentu potwierdzającego dostawę
		/// </summary>
		[EntityDispositionLength(50)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		public string RegisterNumber
		{
			get
			{
				return _registerNumber;
			}
			set
			{
				if (_registerNumber != value)
				{
					_registerNumber = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RegisterNumber"));
				}
			}
		}

		/// <summary>
		/// Starts as null, unlike RegisterNumber, which starts as an empty string.
		/// </summary>
		string _invoiceNumber = null;

		/// <summary>
		/// Numer faktury
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		public string InvoiceNumber
		{
			get { return _invoiceNumber; }
			set
			{
				if (_invoiceNumber != value)
				{
					_invoiceNumber = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("InvoiceNumber"));
				}
			}
		}


		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		public System.DateTime InvoiceDate
		{
			get { return _invoiceDate; }
			set
			{
				if (_invoiceDate != value)
				{
					_invoiceDate = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("InvoiceDate"));
				}
			}
		}

		System.DateTime _invoiceDate = new System.DateTime(1900, 1, 1);

		double _invoiceAmount = 0;

		/// <summary>
		/// Amount to pay for the invoice
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionType("decimal(24,2)")]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.None)]
		public double InvoiceAmount
		{
			get { return _invoiceAmount; }
			set
			{
				if (_invoiceAmount != Math.Round(value, 2))
				{
					_invoiceAmount = Math.Round(value, 2);
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("InvoiceAmount"));
				}
			}
		}

		BalanceType _balanceType;
		EntityID _balanceTypeID = EntityID.Null;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		[MapIgnore]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.None)]
		[EntityDispositionNull(true)]
		public BalanceType BalanceType
		{
			get
			{
				if (_balanceType == null && !_balanceTypeID.IsNull)
					_balanceType = (BalanceType)((EntityDomainBase)this.EntityDomain).Load(typeof(BalanceType), _balanceTypeID);

				return _balanceType;
			}
			set
			{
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
		public Ralnevio.Jacar.Entity.EntityID BalanceTypeID
		{
			get
			{
				if (_balanceType != null)
					_balanceTypeID = _balanceType.ID;

				return _balanceTypeID;
			}
			set
			{
				if (_balanceTypeID != value)
				{
					_balanceTypeID = value;
					_balanceType = null;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BalanceType"));
				}
			}
		}

		/// <summary>
		/// Gets value indicationg wether at least one product has been checked
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.EditAndList)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.None)]
		[EntityDispositionNull(true)]
		[MapIgnore]
		[EntityDispositionSkip()]
		public bool IsCheckStarted
		{
			get
			{
				bool ret = false;

				// Reading Items here loads them from the domain if they were not loaded yet.
				foreach (SupplyItem item in this.Items)
				{
					// Looks at the root item's QuantityLeft and stops at the first one above zero.
					// With no items, the result is false.
					if (((SupplyItem)item.Root).QuantityLeft > 0)
					{
						ret = true;
						break;
					}
				}

				return ret;
			}
		}

		public override void Reload(bool onlyChilds)
		{
			// The base reload runs first, and then the cached children are reset.
			base.Reload (onlyChilds);

			// Items are touched only if already loaded, so Reload never triggers a fresh query.
			// Each loaded item is reloaded, then the cache is dropped and the next read lists
			// items again.
			if (_items != null)
			{
				foreach (SupplyItem item in this.Items)
					item.Reload(onlyChilds);

				_items = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Items"));
			}

			// Dropping the cache makes the next Payments read rebuild the list from Relations.
			if (_payments != null)
			{
				_payments = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Payments"));
			}

			// The next Reserves read queries ListReserves again.
			if (_reserves != null)
			{
				_reserves = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Reserves"));
			}
		}

		/// <summary>
		/// Performs shallow copy of <paramref name="source"/> to <c>this</c> instance
		/// </summary>
		/// <param name="source"></param>
		public void FillCopy(Supply source)
		{
			// Each value goes through its property setter, so ID fields follow the copied objects
			// and change events fire only where values differ. Reading a link from source may load
			// it from the domain. Linked entities are shared, not cloned. Items, Payments,
			// Reserves and LegalSupplier are not copied.
			Warehouse = source.Warehouse;
			FixedWarehouse = source.FixedWarehouse;
			Enterprise = source.Enterprise;
			ExecutionCategory = source.ExecutionCategory;
			ReceivedDateTime = source.ReceivedDateTime;
			Receiver = source.Receiver;
			RegisterDateTime = source.RegisterDateTime;
			RegisterNumber = source.RegisterNumber;
			TotalMoney = source.TotalMoney;
			TotalProducts = source.TotalProducts;
			BalanceType = source.BalanceType;
			FirstPlannedDateTime = source.FirstPlannedDateTime;
			InvoiceAmount = source.InvoiceAmount;
			InvoiceDate = source.InvoiceDate;
			InvoiceNumber = source.InvoiceNumber;
			OrderedDateTime = source.OrderedDateTime;
			PlannedDateTime = source.PlannedDateTime;
			// The supplier comes last. No later step in this method depends on it.
			Supplier = source.Supplier;
		}
	}
}
