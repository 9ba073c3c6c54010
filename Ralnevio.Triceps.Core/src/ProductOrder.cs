/*
 * Holds one product order: cheque data, money and product totals, dates, a payment type, links to
 * customer, vehicle, enterprise and warehouse, and lazily loaded child collections. Each linked
 * entity is stored twice, as a cached object and as its EntityID, and the paired properties keep
 * both in step. A linked object is fetched from EntityDomain by its ID on first read, and setting
 * the ID drops the cached object so the next read fetches again. Child and sequence collections
 * are built on first access and then cached. Reload drops the cached collections so they are
 * rebuilt on the next read.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
	[ EntityDescription("Под заказ") ]
	[ EntityCollection( typeof( ProductOrderCollection ) ) ]
	[ EntityReplication( 19 ) ]
	public class ProductOrder : EntityWorkflowBase, IEnterpriseObject
	{
		private Boolean _cheque = false;

		private String _chequeNumber;
		/// <summary>
		/// Every date field starts at 1 Jan 1900, the same date named by the MapNullValue
		/// attributes on the date properties.
		/// </summary>
		private DateTime _chequeDate = new DateTime( 1900, 1, 1 );
		private Double _totalMoney;
		private Double _prepayMoney;
		private Double _prepayPercent;
		private Double _totalProducts;
		private DateTime _dateTime = new DateTime( 1900, 1, 1 );
		private DateTime _executeDateTime = new DateTime( 1900, 1, 1 );
		private DateTime _closeDateTime = new DateTime( 1900, 1, 1 );

		/// <summary>
		/// Each link has an object field and an ID field. When the object field is null, the ID
		/// field alone records the link and the object getter uses it to load.
		/// </summary>
		private Agent _customer;
		private EntityID _customerID = EntityID.Null;
		private Vehicle _vehicle;
		private EntityID _vehicleID = EntityID.Null;
		private Enterprise _enterprise;
		private EntityID _enterpriseID = EntityID.Null;
		private Warehouse _warehouse;
		private EntityID _warehouseID = EntityID.Null;

		private DateTime _expectedSuccessDate = new DateTime( 1900, 1, 1 );

		private ProductOrderPaymentType _paymentType = ProductOrderPaymentType.Cash;

		public ProductOrder(Ralnevio.Jacar.Entity.IEntityDomain entityDomain) : base(entityDomain) { }

		[ EntityDispositionDefault( "0" ) ]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		public Boolean Cheque
		{
			get { return _cheque; }
			set
			{
				// As in every setter here, PropertyChanged is raised only when the stored value
				// actually changes.
				if (_cheque != value)
				{
					_cheque = value; OnPropertyChanged(new PropertyChangedEventArgs("Cheque"));
				}
			}
		}

		[ EntityDispositionLength( 50 ) ]
		[ EntityDispositionDefault( "''" ) ]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		public String ChequeNumber
		{
			get { return _chequeNumber; }
			set
			{
				if (_chequeNumber != value)
				{
					_chequeNumber = value; OnPropertyChanged(new PropertyChangedEventArgs("ChequeNumber"));
				}
			}
		}
		
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		[ EntityPropertyDefault( EntityPropertyDefaultStyle.CurrentDateTime ) ]
		[ MapNullValue( "01/01/1900", typeof( DateTime ) ) ]
		public DateTime ChequeDateTime
		{
			get { return _chequeDate; }
			set
			{
				if (_chequeDate != value)
				{
					_chequeDate = value; OnPropertyChanged(new PropertyChangedEventArgs("ChequeDateTime"));
				}
			}
		}
		
		[ EntityDispositionType( "decimal(24,2)" ) ]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		public Double TotalMoney
		{
			get { return _totalMoney; }
			set
			{
				// The incoming value is rounded to 2 places before the comparison, matching
				// decimal(24,2). If 10.00 is stored, setting 10.004 rounds to 10.00 and raises
				// nothing. Setting 10.006 stores 10.01.
				if (_totalMoney != Math.Round(value, 2))
				{
					_totalMoney = Math.Round(value, 2); OnPropertyChanged(new PropertyChangedEventArgs("TotalMoney"));
				}
			}
		}
		
		[ EntityDispositionType( "decimal(24,2)" ) ]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		public Double PrepayMoney
		{
			get { return _prepayMoney; }
			set
			{
				if (_prepayMoney != value)
				{
					_prepayMoney = value; OnPropertyChanged(new PropertyChangedEventArgs("PrepayMoney"));
				}
			}
		}

		[ EntityDispositionType( "[decimal] (24, 2)" ) ]
		[ EntityDispositionDefault( "50" ) ]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		public Double PrepayPercent
		{
			get { return _prepayPercent; }
			set
			{
				if (_prepayPercent != value)
				{
					_prepayPercent = value; OnPropertyChanged(new PropertyChangedEventArgs("PrepayPercent"));
				}
			}
		}

		[ EntityDispositionType( "decimal(24,5)" ) ]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		public Double TotalProducts
		{
			get { return _totalProducts; }
			set
			{
				// Rounds to 5 places, matching decimal(24,5), before comparing. 1.234567 is stored
				// as 1.23457, and a later set of 1.2345701 changes nothing.
				if (_totalProducts != Math.Round(value, 5))
				{
					_totalProducts = Math.Round(value, 5);
					OnPropertyChanged(new PropertyChangedEventArgs("TotalProducts"));
				}
			}
		}

		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		[ EntityPropertyDefault( EntityPropertyDefaultStyle.CurrentDateTime ) ]
		[ MapNullValue( "01/01/1900", typeof( DateTime ) ) ]
		public DateTime DateTime
		{
			get { return _dateTime; }
			set
			{
				if (_dateTime != value)
				{
					_dateTime = value; OnPropertyChanged(new PropertyChangedEventArgs("DateTime"));
				}
			}
		}

		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		[ EntityPropertyDefault( EntityPropertyDefaultStyle.CurrentDateTime ) ]
		[ MapNullValue( "01/01/1900", typeof( DateTime ) ) ]
		public DateTime ExecuteDateTime
		{
			get { return _executeDateTime; }
			set
			{
				if (_executeDateTime != value)
				{
					_executeDateTime = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ExecuteDateTime"));
				}
			}
		}
		
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		[ EntityPropertyDefault( EntityPropertyDefaultStyle.CurrentDateTime ) ]
		[ MapNullValue( "01/01/1900", typeof( DateTime ) ) ]
		public DateTime CloseDateTime
		{
			get { return _closeDateTime; }
			set
			{
				if (_closeDateTime != value)
				{
					_closeDateTime = value; OnPropertyChanged(new PropertyChangedEventArgs("CloseDateTime"));
				}
			}
		}
		
		[MapIgnore]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		[ EntityPropertyDefault( EntityPropertyDefaultStyle.CurrentDateTime ) ]
		[ EntityDispositionNull( false ) ]
		public Agent Customer
		{
			get
			{
				// Lazy load. When no object is cached but an ID is present, the agent is fetched
				// once from EntityDomain and kept. A null ID gives null without a lookup.
				if (_customer == null && !_customerID.IsNull) _customer = EntityDomain.GetAgent( _customerID );
				return _customer;
			}
			set
			{
				// Returns early for the same reference. It also returns early when nothing is
				// cached yet and the incoming object carries the already stored non-null ID. In
				// that case the field stays null and the getter later loads its own instance by
				// ID.
				if (_customer == value || ( _customer == null && value != null && _customerID == value.ID && !value.ID.IsNull )) return;
				_customer = value;
				// Keeps the ID in step with the object. Assigning null resets the ID to
				// EntityID.Null, so the getter will not reload.
				_customerID = _customer != null ? _customer.ID : EntityID.Null;
				OnPropertyChanged( new PropertyChangedEventArgs( "Customer" ) );
			}
		}
		[ EntityExclude ]
		public EntityID CustomerID
		{
			get
			{
				// Reads the ID from the cached object when there is one, so a change to that
				// object's ID is picked up here.
				if (_customer != null) _customerID = _customer.ID;
				return _customerID;
			}
			set
			{
				if (_customerID == value) return;
				// Changing the ID discards the cached object, so the next Customer read fetches
				// the matching agent. The notification uses the name "Customer", not "CustomerID".
				_customerID = value;
				_customer = null;
				OnPropertyChanged( new PropertyChangedEventArgs( "Customer" ) );
			}
		}
		
		[MapIgnore]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		[ EntityPropertyDefault( EntityPropertyDefaultStyle.CurrentDateTime ) ]
		public Vehicle Vehicle
		{
			get
			{
				// Same lazy load as Customer, through EntityDomain.GetVehicle.
				if (_vehicle == null && !_vehicleID.IsNull) _vehicle = EntityDomain.GetVehicle( _vehicleID );
				return _vehicle;
			}
			set
			{
				// Same early return and ID sync as the Customer setter.
				if (_vehicle == value || ( _vehicle == null && value != null && _vehicleID == value.ID && !value.ID.IsNull )) return;
				_vehicle = value;
				_vehicleID = _vehicle != null ? _vehicle.ID : EntityID.Null;
				OnPropertyChanged( new PropertyChangedEventArgs( "Vehicle" ) );
			}
		}
		[ EntityExclude ]
		public EntityID VehicleID
		{
			get
			{
				if (_vehicle != null) _vehicleID = _vehicle.ID;
				return _vehicleID;
			}
			set
			{
				// Clears the cached vehicle and raises "Vehicle", as CustomerID does for Customer.
				if (_vehicleID == value) return;
				_vehicleID = value;
				_vehicle = null;
				OnPropertyChanged( new PropertyChangedEventArgs( "Vehicle" ) );
			}
		}
		
		[MapIgnore]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		[ EntityDispositionNull( true ) ]
		public Enterprise Enterprise
		{
			get
			{
				// Lazy load through EntityDomain.GetEnterprise. This link is marked nullable,
				// unlike Customer and Warehouse.
				if (_enterprise == null && !_enterpriseID.IsNull) _enterprise = EntityDomain.GetEnterprise( _enterpriseID );
				return _enterprise;
			}
			set
			{
				if (_enterprise == value || ( _enterprise == null && value != null && _enterpriseID == value.ID && !value.ID.IsNull )) return;
				_enterprise = value;
				_enterpriseID = _enterprise != null ? _enterprise.ID : EntityID.Null;
				OnPropertyChanged( new PropertyChangedEventArgs( "Enterprise" ) );
			}
		}
		[ EntityExclude ]
		public EntityID EnterpriseID
		{
			get
			{
				if (_enterprise != null) _enterpriseID = _enterprise.ID;
				return _enterpriseID;
			}
			set
			{
				// Clears the cached enterprise so the next read reloads it by the new ID.
				if (_enterpriseID == value) return;
				_enterpriseID = value;
				_enterprise = null;
				OnPropertyChanged( new PropertyChangedEventArgs( "Enterprise" ) );
			}
		}
		
		[MapIgnore]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		[ EntityPropertyDefault( EntityPropertyDefaultStyle.CurrentDateTime ) ]
		[ EntityDispositionNull( false ) ]
		public Warehouse Warehouse
		{
			get
			{
				// Lazy load through EntityDomain.GetWarehouse.
				if (_warehouse == null && !_warehouseID.IsNull) _warehouse = EntityDomain.GetWarehouse( _warehouseID );
				return _warehouse;
			}
			set
			{
				if (_warehouse == value || ( _warehouse == null && value != null && _warehouseID == value.ID && !value.ID.IsNull )) return;
				_warehouse = value;
				_warehouseID = _warehouse != null ? _warehouse.ID : EntityID.Null;
				OnPropertyChanged( new PropertyChangedEventArgs( "Warehouse" ) );
			}
		}
		[ EntityExclude ]
		public EntityID WarehouseID
		{
			get
			{
				if (_warehouse != null) _warehouseID = _warehouse.ID;
				return _warehouseID;
			}
			set
			{
				// Clears the cached warehouse and raises "Warehouse".
				if (_warehouseID == value) return;
				_warehouseID = value;
				_warehouse = null;
				OnPropertyChanged( new PropertyChangedEventArgs( "Warehouse" ) );
			}
		}
		
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		[ ReadOnly( true ) ]
		[ MapNullValue( "01/01/1900", typeof( DateTime ) ) ]
		public DateTime ExpectedSuccessDate
		{
			get { return _expectedSuccessDate; }
			set
			{
				if (_expectedSuccessDate != value) { _expectedSuccessDate = value; OnPropertyChanged(new PropertyChangedEventArgs("ExpectedSuccessDate")); }
			}
		}
		
		[MapIgnore]
		[ EntityDispositionSkip ]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.None ) ]
		[ EntityPropertyReplication( ReplicationDirection.None ) ]
		[ MapCollection ]
		public ProductOrderVehicleCollection Vehicles
		{
			get
			{
				if (_vehicles == null)
				{
					// An order with no ID yet, or a clone, gets a new empty collection instead of
					// a query. Otherwise the ProductOrderVehicle rows whose ProductOrder property
					// equals this order are listed.
					if (ID.IsNull || IsClone) _vehicles = new ProductOrderVehicleCollection();
					else _vehicles = (ProductOrderVehicleCollection)EntityDomain.List(typeof(ProductOrderVehicle), "Condition",
						new Condition( Expression.Equal( Expression.Property( "ProductOrder" ), Expression.Constant( this ) ) ));
					// Applied in both branches, so an empty collection is tracked and tied to this
					// order through its "ProductOrder" property just like a loaded one.
					_vehicles.TrackingAll = true;
					_vehicles.SetRelation( typeof( ProductOrderVehicle ), "ProductOrder", this );
				}
				return _vehicles;
			}
		}
		private ProductOrderVehicleCollection _vehicles;

		[MapIgnore]
		[ EntityDispositionSkip ]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.None ) ]
		[ EntityPropertyReplication( ReplicationDirection.None ) ]
		[ MapCollection ]
		public ProductOrderItemCollection Items
		{
			get
			{
				if (_items == null)
				{
					// Same rule as Vehicles: unsaved orders and clones start empty, and saved
					// orders load through ListProductOrderItems.
					if (ID.IsNull || IsClone) _items = new ProductOrderItemCollection();
					else _items = EntityDomain.ListProductOrderItems(this);
					_items.TrackingAll = true;
					_items.SetRelation( typeof( ProductOrderItem ), "ProductOrder", this );
				}
				return _items;
			}
		}
		private ProductOrderItemCollection _items;

		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		[ EntityPropertyDefault( EntityPropertyDefaultStyle.CurrentDateTime ) ]
		[ EntityDispositionDefault( "0" ) ]
		[ EntityDispositionIndex ]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.ShowAll ) ]
		public ProductOrderPaymentType PaymentType
		{
			get { return _paymentType; }
			set
			{
				if (_paymentType != value) { _paymentType = value; OnPropertyChanged(new PropertyChangedEventArgs("PaymentType")); }
			}
		}

		[ EntityPropertyReplication( ReplicationDirection.None ) ]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.None ) ]
		[MapIgnore]
		[ EntityDispositionSkip ]
		public ProductOrderSupplierSequenceCollection OpenPOSItems
		{
			get
			{
				// A clone keeps no sequence list of its own. It forwards to Root, which this cast
				// requires to be a ProductOrder.
				if (IsClone) return ( ( ProductOrder )Root ).OpenPOSItems;
				if (_openPOSItems == null)
				{
					// New orders and orders in the "draft" state get an empty collection with no
					// query. The result is cached, so a later change of State takes effect only
					// after Reload clears it.
					if (IsNew || State == "draft") _openPOSItems = new ProductOrderSupplierSequenceCollection();
					else _openPOSItems = EntityDomain.ListOpenPOSSequence(this);
				}
				return _openPOSItems;
			}
		}
		private ProductOrderSupplierSequenceCollection _openPOSItems = null;

		[MapIgnore]
		[ EntityDispositionSkip ]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.None ) ]
		[ EntityPropertyReplication( ReplicationDirection.None ) ]
		public ProductOrderClientSequenceCollection OpenPOCItems
		{
			get
			{
				// Forwards to Root for clones, like OpenPOSItems.
				if (IsClone) return ( ( ProductOrder )Root ).OpenPOCItems;
				if (_openPOCItems == null)
				{
					// Empty for new or draft orders. Otherwise loaded through ListOpenPOCSequence
					// and cached.
					if (IsNew || State == "draft") _openPOCItems = new ProductOrderClientSequenceCollection();
					else _openPOCItems = EntityDomain.ListOpenPOCSequence(this);
				}
				return _openPOCItems;
			}
		}
		private ProductOrderClientSequenceCollection _openPOCItems = null;

		[MapIgnore]
		[ EntityDispositionSkip ]
		[ EntityPropertyReplication( ReplicationDirection.None ) ]
		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.None ) ]
		public ProductOrderSupplierSequenceCollection StartPOSItems
		{
			get
			{
				// Clones read the root order's list.
				if (IsClone) return ( ( ProductOrder )Root ).StartPOSItems;
				if (_startPOSItems == null)
				{
					// Empty for new or draft orders. Otherwise loaded through
					// ListStartPOSSequence.
					if (IsNew || State == "draft") _startPOSItems = new ProductOrderSupplierSequenceCollection();
					else _startPOSItems = EntityDomain.ListStartPOSSequence(this);
				}
				return _startPOSItems;
			}
		}
		private ProductOrderSupplierSequenceCollection _startPOSItems = null;

		[ EntityPropertyVisibility( EntityPropertyVisibilityStyle.None ) ]
		[ EntityPropertyReplication( ReplicationDirection.None ) ]
		[ EntityDispositionSkip ]
		[MapIgnore]
		public ProductOrderClientSequenceCollection StartPOCItems
		{
			get
			{
				// Clones read the root order's list.
				if (IsClone) return ( ( ProductOrder )Root ).StartPOCItems;
				if (_startPOCItems == null)
				{
					// Empty for new or draft orders. Otherwise loaded through
					// ListStartPOCSequence.
					if (IsNew || State == "draft") _startPOCItems = new ProductOrderClientSequenceCollection();
					else _startPOCItems = EntityDomain.ListStartPOCSequence(this);
				}
				return _startPOCItems;
			}
		}
		private ProductOrderClientSequenceCollection _startPOCItems = null;
		
		public override void Reload(Boolean onlyChilds)
		{
			// The base reload runs first. After it, each cached sequence collection is dropped,
			// and a notification is raised only for the ones that had been loaded.
			base.Reload( onlyChilds );
			if (_openPOSItems != null) { _openPOSItems = null; OnPropertyChanged( new PropertyChangedEventArgs( "OpenPOSItems" ) ); }
			if (_openPOCItems != null) { _openPOCItems = null; OnPropertyChanged( new PropertyChangedEventArgs( "OpenPOCItems" ) ); }
			if (_startPOSItems != null) { _startPOSItems = null; OnPropertyChanged( new PropertyChangedEventArgs( "StartPOSItems" ) ); }
			if (_startPOCItems != null) { _startPOCItems = null; OnPropertyChanged( new PropertyChangedEventArgs( "StartPOCItems" ) ); }
			// Items is treated differently. Once the field is nulled, the foreach reads the Items
			// property, which rebuilds the collection at once. Each rebuilt item is then reloaded
			// with onlyChilds true before "Items" is announced.
			if (_items != null)
			{
				_items = null;
				foreach (ProductOrderItem item in Items) item.Reload( true );
				OnPropertyChanged( new PropertyChangedEventArgs( "Items" ) );
			}
		}
	}
}
