/*
 * Defines a stored retail-sale workflow entity holding references to an enterprise, a seller agent
 * and a warehouse, plus tax settings, registration details, a date range and rounded money totals.
 * It also carries a lazily loaded list of sale lines. Each reference is kept as a cached object
 * plus an ID: the object getter loads through EntityDomain on demand, and the ID setter discards
 * the cache. Both raise the change under the object property's name. Dates start at 1 Jan 1900,
 * the value named in their MapNullValue attributes. Reload asks the base for a full reload, then
 * drops the cached items so the next read queries again.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities {

	/// <summary>
	/// Excluded from replication and flagged as non-parameter; RetailSaleCollection is its
	/// collection type.
	/// </summary>
	[EntityReplication(false)]
	[EntityNonParameter]
	[EntityDescription("1C")]
	[EntityCollection(typeof(RetailSaleCollection))]

	public class RetailSale : EntityWorkflowBase {

		/// <summary>
		/// Enterprise
		/// </summary>
		private EntityID _enterpriseID = EntityID.Null;
		private Enterprise _enterprise;
		
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault]
		[MapIgnore]
		public Enterprise Enterprise {
			get { 
				// Resolved through EntityDomain.GetEnterprise on first read when only the ID is
				// set. A null ID returns null with no lookup.
				if (_enterprise == null && !_enterpriseID.IsNull) 
					_enterprise = EntityDomain.GetEnterprise(_enterpriseID); 
				return _enterprise;
			} 
			set {
                        // Skips a same-instance assignment. It also skips an object whose non-null
                        // ID already equals the stored ID while nothing is loaded. For example,
                        // with ID 12 stored, assigning an object with ID 12 raises nothing and
                        // leaves it uncached.
                        if (_enterprise == value || _enterprise == null && value != null && _enterpriseID == value.ID && !value.ID.IsNull) return;
				_enterprise = value;
				if (_enterprise != null)
					_enterpriseID = _enterprise.ID; 
				else 
					_enterpriseID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Enterprise"));
			}
		}

		[EntityExclude]
		public EntityID EnterpriseID {
			get { 
                    // A cached object's current ID overrides the stored one, so the two fields
                    // cannot drift apart.
                    if (_enterprise != null) _enterpriseID = _enterprise.ID;
                    return _enterpriseID;
			} 
			set {
                        if (_enterpriseID == value) return;
				_enterpriseID = value;
				// Clearing the cache makes the next Enterprise read load the entity for the new
				// ID. Observers are notified as Enterprise, not EnterpriseID.
				_enterprise = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Enterprise"));
			}
		}
        
        /// <summary>
        /// Taxation
        /// </summary>
        private Taxation _taxation = Taxation.None;
        
        /// <summary>
        /// Starts as Taxation.None in memory, with a stored default of 0.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionDefault("0")]
        public Taxation Taxation
        {
                get
                {
                    return _taxation;
                }
                set
                {
                    if (_taxation == value) return;
                    _taxation = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Taxation"));
                }
        }


		/// <summary>
		/// Seller
		/// </summary>
		private EntityID _agentSellerID = EntityID.Null;
		private Agent _agentSeller;
		
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault]
		[MapIgnore]
		public Agent Seller {
			get { 
				// Same lazy lookup as Enterprise, through EntityDomain.GetAgent.
				if (_agentSeller == null && !_agentSellerID.IsNull) 
					_agentSeller = EntityDomain.GetAgent(_agentSellerID);
				return _agentSeller;
			} 
			set {
                        if (_agentSeller == value || _agentSeller == null && value != null && _agentSellerID == value.ID && !value.ID.IsNull) return;
				_agentSeller = value;
				if (_agentSeller != null) 
					_agentSellerID = _agentSeller.ID; 
				else 
					_agentSellerID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Seller"));
			}
		}

		[EntityExclude]
		public EntityID SellerID {
			get { 
                    if (_agentSeller != null) _agentSellerID = _agentSeller.ID;
                    return _agentSellerID;
			} 
			set {
                        if (_agentSellerID == value) return;
				_agentSellerID = value;
				// As with EnterpriseID, the cached agent is dropped and the change is raised as
				// Seller.
				_agentSeller = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Seller"));
			}
		}

		/// <summary>
		/// Tax
		/// </summary>
		private int _tax;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault]		
		public int Tax {
			get { 
				return _tax;
			} 
			set {
                        if (_tax == value) return;
				_tax = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Tax"));
			}
		}

		/// <summary>
		/// Warehouse
		/// </summary>
		private EntityID _warehouseID = EntityID.Null;
		private Warehouse _warehouse;
		
		/// <summary>
		/// Declared with EntityDispositionNull(false), though a new instance starts with
		/// EntityID.Null until a warehouse is assigned.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault]		
		[EntityDispositionNull(false)]		
		[MapIgnore]
		public Warehouse Warehouse {
			get { 
				if (_warehouse == null && !_warehouseID.IsNull) 
					_warehouse = EntityDomain.GetWarehouse(_warehouseID); 
				return _warehouse;
			} 
			set {
                        // Same early-return rule as the Enterprise setter.
                        if (_warehouse == value || _warehouse == null && value != null && _warehouseID == value.ID && !value.ID.IsNull) return;
				_warehouse = value;
				if (_warehouse != null) 
					_warehouseID = _warehouse.ID; 
				else 
					_warehouseID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
			}
		}

		[EntityExclude]
		public EntityID WarehouseID {
			get { 
                    if (_warehouse != null) _warehouseID = _warehouse.ID;
                    return _warehouseID;
			} 
			set {
                        if (_warehouseID == value) return;
				_warehouseID = value;
				// Dropping the cache lets the getter call EntityDomain.GetWarehouse for the new
				// ID.
				_warehouse = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
			}
		}

       
		/// <summary>
		/// RegisterDateTime
		/// </summary>
		private DateTime _registerDateTime = new DateTime(1900, 1, 1);

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime RegisterDateTime {
			get { 
				return _registerDateTime; 
			} 
			set {
                        if (_registerDateTime == value) return;
				_registerDateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs("RegisterDateTime"));
			}
		}

		/// <summary>
		/// RegisterNumber
		/// </summary>
		private string _registerNumber = "";

		/// <summary>
		/// Starts as an empty string rather than null; the declared storage length is 50.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(50)]
		public string RegisterNumber {
			get { 
				return _registerNumber; 
			} 
			set {
                        if (_registerNumber == value) return;
				_registerNumber = value;
				OnPropertyChanged(new PropertyChangedEventArgs("RegisterNumber"));
			}
		}

		/// <summary>
		/// IsRegistered
		/// </summary>
		private bool _isRegistered = false;

		[EntityDispositionType("tinyint")]
		[EntityPropertyDefault]
		[EntityDispositionDefault("0")]
		[EntityDispositionIndex]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public bool IsRegistered {
			get { 
				return _isRegistered; 
			} 
			set {
                        if (_isRegistered == value) return;
				_isRegistered = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IsRegistered"));
			}
		}

		/// <summary>
		/// ExecuteDateTime
		/// </summary>
		private DateTime _executeDateTime = new DateTime(1900, 1, 1);

		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyDefault]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public DateTime ExecuteDateTime {
			get { 
				return _executeDateTime; 
			} 
			set {
                        if (_executeDateTime == value) return;
				_executeDateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ExecuteDateTime"));
			}
		}




		/// <summary>
		/// Items
		/// </summary>
		private RetailSaleItemCollection _items;

		/// <summary>
		/// Hidden, not mapped and skipped in the layout; the lines come from
		/// EntityDomain.ListRetailSaleItems instead.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[MapIgnore]
		[EntityDispositionSkip]
		[MapCollection]
		public RetailSaleItemCollection Items {
			get { 
			    if (_items == null)	{
			        // A sale with a null ID, or a clone, gets an empty collection and makes no
			        // domain call.
			        if (ID.IsNull || IsClone)
			            _items = new RetailSaleItemCollection();
			        else 
			            _items = EntityDomain.ListRetailSaleItems(this);
			        // Applied after either branch, so the collection tracks all changes and is
			        // tied to this sale through RetailSaleItem.RetailSale.
			        _items.TrackingAll = true;
			        _items.SetRelation(typeof(RetailSaleItem), "RetailSale", this);
			    }
				return _items;
			} 
		}

		/// <summary>
		/// DateTimeFrom
		/// </summary>
		private DateTime _dateTimeFrom = new DateTime(1900, 1, 1);
		

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime DateTimeFrom {
			get { 
				return _dateTimeFrom; 
			} 
			set {
                        if (_dateTimeFrom == value) return;
				_dateTimeFrom = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateTimeFrom"));
			}
		}

		/// <summary>
		/// DateTimeTo
		/// </summary>
		private DateTime _dateTimeTo = new DateTime(1900, 1, 1);

		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyDefault]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public DateTime DateTimeTo {
			get { 
				return _dateTimeTo; 
			} 
			set {
                        if (_dateTimeTo == value) return;
				_dateTimeTo = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateTimeTo"));
			}
		}

		/// <summary>
		/// Summ
		/// </summary>
		private double _totalAmount = 0;

		[EntityDispositionType("decimal(24,2)")]
		public double TotalAmount {
			get { 
				return _totalAmount; 
			} 
			set {
                        // The value is rounded to 2 decimals, matching decimal(24,2), before both
                        // the comparison and the store. For example, with 12.35 held, assigning
                        // 12.349 rounds to 12.35 and raises nothing. With 10 held, assigning
                        // 12.3456 stores 12.35.
                        if (_totalAmount == Math.Round(value, 2)) return;
				_totalAmount = Math.Round(value, 2);
				OnPropertyChanged(new PropertyChangedEventArgs("TotalAmount"));
			}
		}

		/// <summary>
		/// LegalAmount
		/// </summary>
		private double _legalAmount = 0;

		[EntityDispositionType("decimal(24,2)")]
		public double LegalAmount {
			get { 
				return _legalAmount; 
			} 
			set {
                        // Same two-decimal rounding before compare and store as TotalAmount.
                        if (_legalAmount == Math.Round(value, 2)) return;
				_legalAmount = Math.Round(value, 2);
				OnPropertyChanged(new PropertyChangedEventArgs("LegalAmount"));
			}
		}

        /// <summary>
        /// SaleType
        /// </summary>
        private RetailSaleType _saleType = RetailSaleType.Sale;
        
        /// <summary>
        /// Defaults to Sale both for a new instance and, through MapNullValue, for a stored null.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
        [EntityDispositionDefault("0")]
        [MapNullValue(RetailSaleType.Sale)]
        public RetailSaleType SaleType
        {
                get
                {
                    return _saleType;
                }
                set
                {
                    if (_saleType == value) return;
                    _saleType = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SaleType"));
                }
        }

		#region Constructor
		public RetailSale(IEntityDomain entityDomain) : base(entityDomain) {}

		#endregion

		#region service function
        
		/// <summary>
		/// Passes false to the base whatever onlyChilds is, so the base always does a full reload.
		/// It then discards any loaded items and raises Items.
		/// </summary>
		public override void Reload(bool onlyChilds) {
			base.Reload(false);
			if (_items != null) {_items = null; OnPropertyChanged(new PropertyChangedEventArgs("Items"));}
		}
		#endregion
		
	}
}
