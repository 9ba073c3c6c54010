/*
 * Holds a retail sale return as an entity with dates, register data, taxation, amounts and sale
 * type, references to an enterprise, a warehouse and a seller agent, and a lazily built list of
 * return items. Each reference is kept twice, as an EntityID and as a cached object. The object is
 * fetched through the injected entity domain on first read and is dropped whenever its ID is set
 * directly. Every setter returns early when the value would not change and otherwise raises
 * PropertyChanged, so listeners see only real changes. Reload refreshes the base state and
 * discards any built item list so it is fetched again.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityDescription("1C")]
	[EntityCollection(typeof(RetailSaleReturnCollection))]
    [EntityReplication(false)]
	[EntityNonParameter]
	public class RetailSaleReturn : EntityWorkflowBase
	{
		/// <summary>
		/// The ID and the cached object form one reference: the ID drives loading while the cache
		/// is empty, and a cached object's own ID overrides the stored one when EnterpriseID is
		/// read.
		/// </summary>
		private Ralnevio.Jacar.Entity.EntityID _enterpriseID = Ralnevio.Jacar.Entity.EntityID.Null;
		private Enterprise _enterprise;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Plausible | EntityPropertyVisibilityStyle.Flat | EntityPropertyVisibilityStyle.Nested)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
		[MapIgnore]
		public Enterprise Enterprise
		{
			get
			{
				// The domain is queried only when nothing is cached and an ID is known, so a null
				// ID yields null without a lookup, and a non-null result is kept for later reads.
				if (_enterprise == null && !_enterpriseID.IsNull) _enterprise = EntityDomain.GetEnterprise(_enterpriseID);
				return _enterprise;
			}
			set
			{
				// Besides the same reference, this also skips a different instance carrying the
				// already-stored non-null ID while nothing is cached; e.g. with _enterpriseID 5
				// and no cached object, assigning an Enterprise whose ID is 5 leaves the cache
				// empty and raises no event.
				if (_enterprise == value || (_enterprise == null && value != null && _enterpriseID == value.ID && !value.ID.IsNull)) return;
				_enterprise = value;
				// Assigning null also clears the ID, so the getter will not load the previous
				// enterprise again.
				if (_enterprise != null) _enterpriseID = _enterprise.ID; else _enterpriseID = Ralnevio.Jacar.Entity.EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Enterprise"));
			}
		}

		[EntityExclude]
		public Ralnevio.Jacar.Entity.EntityID EnterpriseID
		{
			get
			{
				// Taking the cached object's ID first means the returned ID follows that object's
				// current ID rather than the one captured when it was assigned.
				if (_enterprise != null) _enterpriseID = _enterprise.ID;
				return _enterpriseID;
			}
			set
			{
				if (_enterpriseID == value) return;
				_enterpriseID = value;
				// Clearing the cache makes the next Enterprise read fetch the entity for the new
				// ID; the event uses the name "Enterprise", not "EnterpriseID".
				_enterprise = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Enterprise"));
			}
		}

		/// <summary>
		/// Starts at 1 January 1900, the same date given to MapNullValue, so an unset value equals
		/// that date.
		/// </summary>
		private DateTime _dateTimeFrom =  new DateTime(1900, 1, 1);
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Plausible | EntityPropertyVisibilityStyle.Flat | EntityPropertyVisibilityStyle.Nested)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
		[MapNullValue("01/01/1900",typeof(System.DateTime))]
		public DateTime DateTimeFrom
		{
			get { return _dateTimeFrom; }
			set
			{
				if (_dateTimeFrom == value) return;
				_dateTimeFrom = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateTimeFrom"));
			}
		}

		private DateTime _dateTimeTo =  new DateTime(1900, 1, 1);
		[MapNullValue("01/01/1900",typeof(System.DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Plausible | EntityPropertyVisibilityStyle.Flat | EntityPropertyVisibilityStyle.Nested)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
		public DateTime DateTimeTo
		{
			get { return _dateTimeTo; }
			set
			{
				if (_dateTimeTo == value) return;
				_dateTimeTo = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateTimeTo"));
			}
		}

		private Ralnevio.Jacar.Entity.EntityID _warehouseID = Ralnevio.Jacar.Entity.EntityID.Null;
		private Warehouse _warehouse;

		[EntityDispositionNull(false)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Plausible | EntityPropertyVisibilityStyle.Flat | EntityPropertyVisibilityStyle.Nested)]
		[MapIgnore]
		public Warehouse Warehouse
		{
			get
			{
				// Same lazy load as Enterprise: one domain call per reference, and only when an ID
				// is set and nothing is cached yet.
				if (_warehouse == null && !_warehouseID.IsNull) _warehouse = EntityDomain.GetWarehouse(_warehouseID);
				return _warehouse;
			}
			set
			{
				// Same skip rule as Enterprise, so reassigning an equal-ID warehouse before it is
				// loaded raises nothing.
				if (_warehouse == value || (_warehouse == null && value != null && _warehouseID == value.ID && !value.ID.IsNull)) return;
				_warehouse = value;
				if (_warehouse != null) _warehouseID = _warehouse.ID; else _warehouseID = Ralnevio.Jacar.Entity.EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
			}
		}

		[EntityExclude]
		public Ralnevio.Jacar.Entity.EntityID WarehouseID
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
				// Dropping the cached warehouse keeps Warehouse and WarehouseID from disagreeing
				// after the ID changes.
				_warehouse = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
			}
		}

		private Ralnevio.Jacar.Entity.EntityID _agentSellerID = Ralnevio.Jacar.Entity.EntityID.Null;
		private Agent _agentSeller;

		[MapIgnore]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Plausible | EntityPropertyVisibilityStyle.Flat | EntityPropertyVisibilityStyle.Nested)]
		public Agent Seller
		{
			get
			{
				if (_agentSeller == null && !_agentSellerID.IsNull) _agentSeller = EntityDomain.GetAgent(_agentSellerID);
				return _agentSeller;
			}
			set
			{
				if (_agentSeller == value || (_agentSeller == null && value != null && _agentSellerID == value.ID && !value.ID.IsNull)) return;
				_agentSeller = value;
				if (_agentSeller != null) _agentSellerID = _agentSeller.ID; else _agentSellerID = Ralnevio.Jacar.Entity.EntityID.Null;
				// Both this setter and SellerID raise the event under "Seller", the property name,
				// rather than a name built from the field.
				OnPropertyChanged(new PropertyChangedEventArgs("Seller"));
			}
		}

		[EntityExclude]
		public Ralnevio.Jacar.Entity.EntityID SellerID
		{
			get
			{
				if (_agentSeller != null) _agentSellerID = _agentSeller.ID;
				return _agentSellerID;
			}
			set
			{
				if (_agentSellerID == value) return;
				_agentSellerID = value;
				_agentSeller = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Seller"));
			}
		}

		/// <summary>
		/// Same 1900 default as the other dates, matching its MapNullValue attribute.
		/// </summary>
		private System.DateTime _registerDateTime =  new DateTime(1900, 1, 1);
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Plausible | EntityPropertyVisibilityStyle.Flat | EntityPropertyVisibilityStyle.Nested)]
		[MapNullValue("01/01/1900",typeof(System.DateTime))]
		public System.DateTime RegisterDateTime
		{
			get { return _registerDateTime; }
			set
			{
				if (_registerDateTime == value) return;
				_registerDateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs("RegisterDateTime"));
			}
		}

		private string _registerNumber =  "";
		[EntityDispositionLength(50)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Plausible | EntityPropertyVisibilityStyle.Flat | EntityPropertyVisibilityStyle.Nested)]
		public string RegisterNumber
		{
			get { return _registerNumber; }
			set
			{
				if (_registerNumber == value) return;
				_registerNumber = value;
				OnPropertyChanged(new PropertyChangedEventArgs("RegisterNumber"));
			}
		}

		/// <summary>
		/// Starts at Taxation.None, alongside a disposition default of "0".
		/// </summary>
		private Taxation _taxation =  Triceps.Core.Entities.Taxation.None;
		[EntityDispositionDefault("0")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Plausible | EntityPropertyVisibilityStyle.Flat | EntityPropertyVisibilityStyle.Nested)]
		public Taxation Taxation
		{
			get { return _taxation; }
			set
			{
				if (_taxation == value) return;
				_taxation = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Taxation"));
			}
		}


		private int _tax;
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Plausible | EntityPropertyVisibilityStyle.Flat | EntityPropertyVisibilityStyle.Nested)]
		public int Tax
		{
			get { return _tax; }
			set
			{
				if (_tax == value) return;
				_tax = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Tax"));
			}
		}

		private DateTime _executeDateTime =  new DateTime(1900, 1, 1);
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Plausible | EntityPropertyVisibilityStyle.Flat | EntityPropertyVisibilityStyle.Nested)]
		[MapNullValue("01/01/1900",typeof(System.DateTime))]
		public DateTime ExecuteDateTime
		{
			get { return _executeDateTime; }
			set
			{
				if (_executeDateTime == value) return;
				_executeDateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ExecuteDateTime"));
			}
		}

		/// <summary>
		/// The flag is stored with the tinyint disposition type and the default "0" declared on it.
		/// </summary>
		private bool _isRegistered = false;
		[EntityDispositionType("tinyint")]
		[EntityDispositionDefault("0")]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Insert)]
		[EntityDispositionIndex]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Plausible | EntityPropertyVisibilityStyle.Flat | EntityPropertyVisibilityStyle.Nested)]
		public bool IsRegistered
		{
			get { return _isRegistered; }
			set
			{
				if (_isRegistered == value) return;
				_isRegistered = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IsRegistered"));
			}
		}

		private RetailSaleReturnItemCollection _items;
		[MapIgnore]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[MapCollection()]
		public RetailSaleReturnItemCollection Items
		{
			get
			{
				if (_items == null)
				{
					// A return with a null ID or a clone gets a new empty collection instead of a
					// domain query; otherwise the items are listed from the domain for this
					// return.
					if (ID.IsNull || IsClone) _items = new RetailSaleReturnItemCollection();
					else _items = EntityDomain.ListRetailSaleReturnItems(this);
					// Both settings are applied whichever source built the list; SetRelation
					// receives the item type, the "RetailSaleReturn" property name and this
					// instance.
					_items.TrackingAll = true;
					_items.SetRelation(typeof(RetailSaleReturnItem), "RetailSaleReturn", this);
				}
				return _items;
			}
		}

		private double _totalAmount = 0.00;
		[EntityDispositionType("decimal(24,2)")]
		public double TotalAmount
		{
			get { return _totalAmount; }
			set
			{
				// Compares against the value rounded to two places, matching decimal(24,2): with
				// 12.34 stored, assigning 12.3449 rounds to 12.34 and raises nothing, while 12.346
				// stores 12.35 and raises the event.
				if (_totalAmount == Math.Round(value, 2)) return;
				_totalAmount = Math.Round(value, 2);
				OnPropertyChanged(new PropertyChangedEventArgs("TotalAmount"));
			}
		}

        private double _legalAmount = 0.00;
        [EntityDispositionType("decimal(24,2)")]
        public double LegalAmount
        {
            get { return _legalAmount; }
            set
            {
                // Same two-place rounding and comparison as TotalAmount, so sub-cent differences
                // never raise a change.
                if (_legalAmount == Math.Round(value, 2)) return;
                _legalAmount = Math.Round(value, 2);
                OnPropertyChanged(new PropertyChangedEventArgs("LegalAmount"));
            }
        }

		/// <summary>
		/// Defaults to Sale, the same value MapNullValue names for this property.
		/// </summary>
		private RetailSaleType _saleType =  Triceps.Core.Entities.RetailSaleType.Sale;
		[EntityDispositionDefault("0")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Plausible | EntityPropertyVisibilityStyle.Flat | EntityPropertyVisibilityStyle.Nested)]
		[MapNullValue(RetailSaleType.Sale)]
		public RetailSaleType SaleType
		{
			get { return _saleType; }
			set
			{
				if (_saleType == value) return;
				_saleType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("SaleType"));
			}
		}

		public RetailSaleReturn(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

        // Reloads the whole RetailSaleReturn and not just the items
        public override void Reload(bool onlyChilds)
        {
            base.Reload(false);
            // Only an item list that was already built is dropped and announced; if Items was
            // never read, no event is raised, and the next read builds the list fresh either way.
            if (_items != null)
            {
                _items = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Items"));
            }
        }

	}
}
