/*
 * One stock line, which is the amount of one product held in one warehouse, along with the amount
 * reserved and a storage-place code. Product and Warehouse are each kept as a cached object plus
 * its ID and are resolved through the entity domain on first read; setting an ID drops the cached
 * object. Quantity and Reserved are rounded to five decimal places before they are compared and
 * stored, matching the decimal(24,5) column. So a value that differs only past the fifth decimal
 * counts as unchanged.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Остаток товара на складе: количество, резерв и место хранения.
	/// </summary>
	[EntityReplication(7)]
	[EntityCollection(typeof(WarehouseItemCollection))]
	[EntityDefaultProperty("Product")]
	public class WarehouseItem : EntitySecureBase
	{
		#region Constructors

		protected WarehouseItem()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="WarehouseItem"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public WarehouseItem(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion

		#region Private Fields

		private Product _product = null;
		private EntityID _productID = EntityID.Null;
		private Warehouse _warehouse = null;
		private EntityID _warehouseID = EntityID.Null;
		private double _quantity = 0d;
		private double _reserved = 0d;
		/// <summary>
		/// Starts as an empty string, so a new line has a non-null Code until one is set.
		/// </summary>
		private string _code = "";

		#endregion

		#region Public Properties

		/// <summary>
		/// Товар
		/// </summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault]
		[EntityDispositionNull(false)]
		public Product Product
		{
			get
			{
				// A null product ID yields null without a domain call; otherwise the product is
				// loaded once and cached.
				if (_product == null && !_productID.IsNull)
					_product = EntityDomain.GetProduct(_productID);
				return _product;
			}
			set
			{
				// Returns early when the same product is given, or when nothing is cached and the
				// value carries the stored ID, so attaching the loaded object raises no
				// notification.
				if (_product == value || (_product == null && value != null && _productID == value.ID && !value.ID.IsNull))
					return;
				_product = value;
				if (_product != null)
					_productID = _product.ID;
				else
					_productID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Product"));
			}
		}

		[EntityExclude]
		public EntityID ProductID
		{
			get
			{
				if (_product != null)
					_productID = _product.ID;
				return _productID;
			}
			set
			{
				if (_productID == value) return;
				_productID = value;
				// Clears the cached product so the getter reloads the product matching the new ID.
				_product = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Product"));
			}
		}

		/// <summary>
		/// Склад
		/// </summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault]
		[EntityDispositionNull(false)]
		public Warehouse Warehouse
		{
			get
			{
				if (_warehouse == null && !_warehouseID.IsNull)
					_warehouse = EntityDomain.GetWarehouse(_warehouseID);
				return _warehouse;
			}
			set
			{
				// Same early return as Product, applied to the warehouse reference.
				if (_warehouse == value || (_warehouse == null && value != null && _warehouseID == value.ID && !value.ID.IsNull))
					return;
				_warehouse = value;
				if (_warehouse != null)
					_warehouseID = _warehouse.ID;
				else
					_warehouseID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
			}
		}

		[EntityExclude]
		public EntityID WarehouseID
		{
			get
			{
				if (_warehouse != null)
					_warehouseID = _warehouse.ID;
				return _warehouseID;
			}
			set
			{
				if (_warehouseID == value) return;
				_warehouseID = value;
				// Drops the cached warehouse so the object and ID cannot disagree.
				_warehouse = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Warehouse"));
			}
		}

		/// <summary>
		/// Количество на складе, в базовой единице товара.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionType("decimal(24,5)")]
		public double Quantity
		{
			get { return _quantity; }
			set
			{
				// Example: with _quantity at 1.5, setting 1.500004 rounds to 1.5 and returns with
				// no event. Setting 1.500006 rounds to 1.50001, which is stored and announced.
				if (_quantity == Math.Round(value, 5)) return;
				_quantity = Math.Round(value, 5);
				OnPropertyChanged(new PropertyChangedEventArgs("Quantity"));
			}
		}

		/// <summary>
		/// Зарезервированное количество; доступно Quantity - Reserved.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionType("decimal(24,5)")]
		public double Reserved
		{
			get { return _reserved; }
			set
			{
				// Uses the same five-decimal rounding as Quantity. The setter does not compare
				// Reserved with Quantity or check its sign.
				if (_reserved == Math.Round(value, 5)) return;
				_reserved = Math.Round(value, 5);
				OnPropertyChanged(new PropertyChangedEventArgs("Reserved"));
			}
		}

		/// <summary>
		/// Место хранения товара на складе
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(50)]
		public string Code
		{
			get { return _code; }
			set
			{
				// The 50-character length from the attribute is not enforced in this setter, and
				// null is stored as given.
				if (_code == value) return;
				_code = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Code"));
			}
		}

		#endregion
	}
}
