/*
 * A site's warehouse, with a default flag, a warehouse type and the stock lines it holds. Site is
 * held as a cached object plus its ID and is resolved through the entity domain on first read.
 * Items is loaded from the domain on first access, unless the warehouse has no ID yet or is a
 * clone; in those cases an empty collection is used. Reload drops a loaded Items collection so the
 * next read queries again, and ItemsLoaded tells whether a load has happened without causing one.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Склад узла; его остатки по товарам — Items (WarehouseItem).
	/// </summary>
	[EntityReplication(2)]
	[EntityCollection(typeof(WarehouseCollection))]
	public class Warehouse : EntityAuditedBase
	{
		#region Constructors

		protected Warehouse()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="Warehouse"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public Warehouse(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion

		#region Private Fields

		private Site _site = null;
		private EntityID _siteID = EntityID.Null;
		private bool _default = false;
		private WarehouseType _warehouseType = WarehouseType.NotDefined;
		/// <summary>
		/// Stays null until Items is first read and is reset to null by Reload; ItemsLoaded depends
		/// on that null.
		/// </summary>
		private WarehouseItemCollection _items;

		#endregion

		#region Public Properties

		/// <summary>
		/// Узел, которому принадлежит склад
		/// </summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionNull(true)]
		public Site Site
		{
			get
			{
				// The domain is asked only when no site is cached and an ID is set; with a null ID
				// the getter returns null.
				if (_site == null && !_siteID.IsNull)
					_site = EntityDomain.GetSite(_siteID);
				return _site;
			}
			set
			{
				// Returns early for the same object. It also returns early when nothing is cached
				// and the value's ID equals the stored ID, so filling in a freshly loaded site
				// raises no notification.
				if (_site == value || (_site == null && value != null && _siteID == value.ID && !value.ID.IsNull))
					return;
				_site = value;
				if (_site != null)
					_siteID = _site.ID;
				else
					_siteID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Site"));
			}
		}

		[EntityExclude]
		public EntityID SiteID
		{
			get
			{
				if (_site != null)
					_siteID = _site.ID;
				return _siteID;
			}
			set
			{
				if (_siteID == value) return;
				_siteID = value;
				// Drops the cached site so the next Site read loads the one with the new ID; the
				// event uses the "Site" name.
				_site = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Site"));
			}
		}

		/// <summary>
		/// Склад по умолчанию узла для своего вида (GetDefaultWarehouse).
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		public bool Default
		{
			get { return _default; }
			set
			{
				if (_default == value) return;
				_default = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Default"));
			}
		}

		/// <summary>
		/// Вид склада
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		public WarehouseType WarehouseType
		{
			get { return _warehouseType; }
			set
			{
				if (_warehouseType == value) return;
				_warehouseType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("WarehouseType"));
			}
		}

		#endregion

		#region Child Collections

		/// <summary>
		/// Остатки товаров на складе
		/// </summary>
		[MapIgnore]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public WarehouseItemCollection Items
		{
			get
			{
				if (_items == null)
				{
					// A warehouse without an ID has no stored rows to list, and a clone gets an
					// empty list instead of a domain query.
					if (ID.IsNull || IsClone)
						_items = new WarehouseItemCollection();
					else
						_items = EntityDomain.ListWarehouseItems(this);
				}
				return _items;
			}
		}

		/// <summary>
		/// Needed by the "Items" child collection the domain registers on Warehouse.
		/// </summary>
		[MapIgnore]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public bool ItemsLoaded
		{
			// Reads the field directly, so checking this never triggers the domain query that
			// Items would run.
			get { return _items != null; }
		}

		#endregion

		public override void Reload(bool onlyChilds)
		{
			// Base reload comes first; the child collection is dropped only afterwards.
			base.Reload(onlyChilds);
			// Only a collection that was actually loaded is discarded and announced. If Items was
			// never read, nothing is stale and no event fires.
			if (_items != null)
			{
				_items = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Items"));
			}
		}
	}
}
