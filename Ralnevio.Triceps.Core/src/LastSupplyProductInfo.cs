/*
 * Holds one record that ties together a product, a supply and a supplier agent, plus a supply
 * number, a date and a price. Each of the three references is kept twice, as a cached entity
 * object and as an EntityID. The object getter loads the entity through EntityDomain when only the
 * ID is known, and the ID getter re-reads the ID from a cached object. Setting either side resets
 * the other, so the object and the ID cannot point at different records. Every setter returns
 * early on an unchanged value, and each ID setter raises PropertyChanged under the name of its
 * reference property.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;


namespace Ralnevio.Triceps.Core.Entities
{
	[EntitySkipRefresh]
	[Obsolete]
	[EntityReplication(false)]
	[EntityNonParameter()]
	public class LastSupplyProductInfo : TricepsEntityBase
	{
		/// <summary>
		/// Null here means either that there is no product or that it has not been loaded yet;
		/// _productID tells the two cases apart.
		/// </summary>
		private Product _product;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[MapIgnore()]
		[EntityDispositionNull(false)]
		public Product Product
		{
			get
			{
				// The lookup runs only when nothing is cached and an ID is present, so a null ID
				// leaves Product null without a domain call.
				if (this._product is null && !this._productID.IsNull)
					this._product = (Product)EntityDomain.GetEntity(typeof(Product), this._productID);
				return this._product;
			}
			set
			{
				if (this._product == value)
					return;
				// Outside a clone, assigning an object whose non-null ID equals the stored ID
				// while nothing is cached counts as no change, so it neither caches the object nor
				// raises an event; on a clone the assignment goes through.
				if (!base.IsClone &&
					((this._product == value) || ((this._product is null) && (value is object) && (this._productID == value.ID) && !value.ID.IsNull)))
					return;
				this._product = value;
				// Assigning null also clears the ID, so the getter will not reload the old product
				// afterwards.
				if (this._product is object)
					this._productID = this._product.ID;
				else
					this._productID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Product)));
			}
		}

		[EntityExclude()]
		public EntityID ProductID
		{
			get
			{
				// A cached object takes priority, and the ID field is rewritten from it on each
				// read.
				if (this._product is object)
					this._productID = this._product.ID;
				return this._productID;
			}
			set
			{
				if (this._productID == value)
					return;
				this._productID = value;
				// Dropping the cached object makes the next Product read load the entity for the
				// new ID; the event is raised under Product so that its listeners see the change.
				this._product = null;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Product)));
			}
		}

		private Supply _supply;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[EntityDispositionNull(true)]
		[MapIgnore()]
		public Supply Supply
		{
			// Supply and Supplier follow the same lazy-load and ID-sync rules as Product.
			get
			{
				if (this._supply is null && !this._supplyID.IsNull)
					this._supply = (Supply)EntityDomain.GetEntity(typeof(Supply), this._supplyID);
				return this._supply;
			}
			set
			{
				if (this._supply == value)
					return;
				if (!base.IsClone &&
					((this._supply == value) || ((this._supply is null) && (value is object) && (this._supplyID == value.ID) && !value.ID.IsNull)))
					return;
				this._supply = value;
				if (this._supply is object)
					this._supplyID = this._supply.ID;
				else
					this._supplyID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Supply)));
			}
		}

		[EntityExclude()]
		public EntityID SupplyID
		{
			get
			{
				if (this._supply is object)
					this._supplyID = this._supply.ID;
				return this._supplyID;
			}
			set
			{
				if (this._supplyID == value)
					return;
				this._supplyID = value;
				this._supply = null;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Supply)));
			}
		}

		private Agent _supplier;
		/// <summary>
		/// The ID fields start as EntityID.Null, which the getters treat as no reference, so they
		/// skip the domain lookup.
		/// </summary>
		private EntityID _productID = EntityID.Null;
		private EntityID _supplyID = EntityID.Null;
		private EntityID _supplierID = EntityID.Null;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[MapIgnore()]
		[EntityDispositionNull(true)]
		public Agent Supplier
		{
			get
			{
				if (this._supplier is null && !this._supplierID.IsNull)
					this._supplier = (Agent)EntityDomain.GetEntity(typeof(Agent), this._supplierID);
				return this._supplier;
			}
			set
			{
				if (this._supplier == value)
					return;
				if (!base.IsClone &&
					((this._supplier == value) || ((this._supplier is null) && (value is object) && (this._supplierID == value.ID) && !value.ID.IsNull)))
					return;
				this._supplier = value;
				if (this._supplier is object)
					this._supplierID = this._supplier.ID;
				else
					this._supplierID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Supplier)));
			}
		}

		[EntityExclude()]
		public EntityID SupplierID
		{
			get
			{
				if (this._supplier is object)
					this._supplierID = this._supplier.ID;
				return this._supplierID;
			}
			set
			{
				if (this._supplierID == value)
					return;
				this._supplierID = value;
				this._supplier = null;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Supplier)));
			}
		}

		private string _supplyNumber;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		public string SupplyNumber
		{
			get
			{
				return this._supplyNumber;
			}
			set
			{
				if (this._supplyNumber == value)
					return;
				this._supplyNumber = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(SupplyNumber)));
			}
		}

		private DateTime _supplyDateTime;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime SupplyDateTime
		{
			get
			{
				return this._supplyDateTime;
			}
			set
			{
				if (this._supplyDateTime == value)
					return;
				this._supplyDateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(SupplyDateTime)));
			}
		}

		private double _price;

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[EntityDispositionType("decimal(24,2)")]
		public double Price
		{
			get
			{
				return this._price;
			}
			set
			{
				if (this._price == value)
					return;
				this._price = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Price)));
			}
		}



		public LastSupplyProductInfo(IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
