/*
 * Represents a sale line: a priced, discounted product item tied to its Sale, a SupplyItem and a
 * Vehicle, with a tax figure and warranty limits. Each link is an ID plus a cached object. Reading
 * the object loads it from the entity domain on first use, setting the ID drops the cache, and
 * setting the object rewrites the ID. Every setter returns early when the value is unchanged, so
 * change events fire only on real changes.
 */
using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using System.ComponentModel;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityCollection(typeof(SaleItemCollection))]
	[EntityDefaultProperty("Product")]
	[EntityNonParameter]
	[EntitySkipRefresh]
	[EntityReplication(400)]
	public class SaleItem : ProductItemQuantitiedPricedControlled
		, IFQuantitiedProductItem
	{
		private Sale _sale;
		private int _tax = 0;
		private SupplyItem _supplyItem;
		private Vehicle _vehicle;
		private int _warrantyDays;
		private int _warrantyHaulDistance;

		/// <summary>
		/// Each ID pairs with the object field above it, and a Null ID means no link.
		/// </summary>
		private EntityID _saleID = EntityID.Null;
		private EntityID _supplyItemID = EntityID.Null;
		private EntityID _vehicleID = EntityID.Null;

		public SaleItem(IEntityDomain entityDomain)
			: base(entityDomain)
		{
		}

		[EntityExclude]
		public EntityID SaleID
		{
			// The ID is taken from the cached Sale first, so it follows an object set through the
			// Sale setter.
			get { if (_sale != null) _saleID = _sale.ID; return _saleID; }
			set
			{
				if (_saleID == value) return;
				_saleID = value;
				// Dropping the cached Sale makes the next read load the one for the new ID; the
				// event is raised as Sale.
				_sale = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Sale"));
			}
		}

		[EntityPropertyReplication(ReplicationDirection.ToNodeMaster)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.AllowNew)]
		[EntityDispositionNull(false)]
		[MapIgnore]
        public Sale Sale
		{
			get
			{
				if (_sale == null && !_saleID.IsNull)
					_sale = EntityDomain.GetSale(_saleID);
				return _sale;
			}
			set
			{
				// For a clone only this same-object check applies, so a distinct object with a
				// matching ID still replaces the cache; other items also skip that case, which
				// avoids an event when the cache was only empty.
				if (_sale == value)
					return;
				if (!IsClone && (_sale == value || (_sale == null && value != null && _saleID == value.ID && !value.ID.IsNull)))
					return;
				_sale = value;
				if (_sale != null)
					_saleID = _sale.ID;
				else _saleID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Sale"));
			}
		}

		public int Tax
		{
			get { return _tax; }
			set
			{
				// Stored as given, with no rounding or range check.
				if (_tax == value)
					return;
				_tax = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Tax"));
			}
		}

		[EntityExclude]
		public EntityID SupplyItemID
		{
			get { if (_supplyItem != null) _supplyItemID = _supplyItem.ID; return _supplyItemID; }
			set
			{
				if (_supplyItemID == value) return;
				_supplyItemID = value;
				_supplyItem = null;
				OnPropertyChanged(new PropertyChangedEventArgs("SupplyItem"));
			}
		}


		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[MapIgnore]
		public SupplyItem SupplyItem
		{
			get
			{
				if (_supplyItem == null && !_supplyItemID.IsNull)
					_supplyItem = EntityDomain.GetSupplyItem(_supplyItemID);
				return _supplyItem;
			}
			set
			{
				// An empty cache plus a matching non-null ID counts as no change.
				if (_supplyItem == value || (_supplyItem == null && value != null && _supplyItemID == value.ID && !value.ID.IsNull))
					return;
				_supplyItem = value;
				if (_supplyItem != null)
					_supplyItemID = _supplyItem.ID;
				else _supplyItemID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("SupplyItem"));
			}
		}

		


		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.AllowNew)]
		[MapIgnore]
		public Vehicle Vehicle
		{
			get
			{
				// Loaded from the entity domain on first read and kept until VehicleID or Vehicle
				// is set.
				if (_vehicle == null && !_vehicleID.IsNull)
					_vehicle = EntityDomain.GetVehicle(_vehicleID);
				return _vehicle;
			}
			set
			{
				if (_vehicle == value || (_vehicle == null && value != null && _vehicleID == value.ID && !value.ID.IsNull))
					return;
				_vehicle = value;
				if (_vehicle != null)
					_vehicleID = _vehicle.ID;
				else _vehicleID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Vehicle"));
			}
		}


		[EntityExclude]
		public EntityID VehicleID
		{
			get { if (_vehicle != null) _vehicleID = _vehicle.ID; return _vehicleID; }
			set
			{
				if (_vehicleID == value) return;
				_vehicleID = value;
				_vehicle = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Vehicle"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionType("int")]
		public int WarrantyDays
		{
			get { return _warrantyDays; }
			set
			{
				// Warranty limits are plain integers with no range check, and an event fires only
				// when the value differs.
				if (_warrantyDays == value)
					return;
				_warrantyDays = value;
				OnPropertyChanged(new PropertyChangedEventArgs("WarrantyDays"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionType("int")]
		public int WarrantyHaulDistance
		{
			get { return _warrantyHaulDistance; }
			set
			{
				if (_warrantyHaulDistance == value)
					return;
				_warrantyHaulDistance = value;
				OnPropertyChanged(new PropertyChangedEventArgs("WarrantyHaulDistance"));
			}
		}
	}
}
