/*
 * Secured entity linking a Product to an optional Filter. Each link is held as a lazily loaded
 * instance plus its EntityID. Reading the entity fetches it from the domain by ID on first use,
 * and reading the ID refreshes it from any loaded instance. Setting the ID discards the instance
 * so it is fetched again. Notifications for both forms use the entity property name.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Elvezo.Collections;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityCollection(typeof(ProductConditionCollection))]
	[EntityReplication(400)]
	[EntitySkipRefresh]
	[EntityNonParameter]
	[EntityDefaultProperty("Filter")]
	[EntityDescription("СТО")]
	public class ProductCondition : EntitySecureBase
	{
		private Product _Product;
		private Filter _filter;
		/// <summary>
		/// Both IDs start as EntityID.Null, which the getters treat as no link, so they return null
		/// without querying the domain.
		/// </summary>
		private EntityID _ProductID = EntityID.Null;
		private EntityID _filterID = EntityID.Null;


		//#####################
		// Constructors
		//#####################
		public ProductCondition(IEntityDomain entityDomain) : base(entityDomain) { }

		//#####################
		// Entity Properties
		//#####################
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Print)]
		[EntityDispositionNull(false)]
		[EntityPropertyReplication(ReplicationDirection.Publisher)]
		public Product Product
		{
			get
			{
				if (_Product == null && !_ProductID.IsNull) _Product = (Product)this.EntityDomain.GetEntity(typeof(Product), _ProductID);
				return _Product;
			}
			set
			{
				if (_Product == value) return;
				// Outside a clone, assigning an entity whose non-null ID equals the stored ID
				// while nothing is loaded does nothing: the instance stays unloaded and no event
				// fires. In a clone the same assignment stores the instance and notifies.
				if (!this.IsClone && (_Product == value || (_Product == null && value != null && _ProductID == value.ID && !value.ID.IsNull))) return;
				_Product = value;
				if (_Product != null) _ProductID = _Product.ID;
				else _ProductID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Product"));
			}
		}

		[EntityExclude]
		public EntityID ProductID
		{
			get
			{
				if (_Product != null) _ProductID = _Product.ID;
				return _ProductID;
			}
			set
			{
				if (_ProductID == value) return;
				_ProductID = value;
				_Product = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Product"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Print)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Create | EntityPropertyDefaultStyle.Move)]
		[MapIgnore]
		[EntityDispositionNull(true)]
		public Filter Filter
		{
			get
			{
				if (_filter == null && !_filterID.IsNull) _filter = (Filter)this.EntityDomain.GetEntity(typeof(Filter), _filterID);
				return _filter;
			}
			set
			{
				if (_filter == value) return;
				// Same rule as for Product; Filter differs in carrying EntityDispositionNull(true)
				// rather than false.
				if (!this.IsClone && (_filter == value || (_filter == null && value != null && _filterID == value.ID && !value.ID.IsNull))) return;
				_filter = value;
				if (_filter != null) _filterID = _filter.ID;
				else _filterID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Filter"));
			}
		}

		[EntityExclude]
		public EntityID FilterID
		{
			get
			{
				if (_filter != null) _filterID = _filter.ID;
				return _filterID;
			}
			set
			{
				if (_filterID == value) return;
				_filterID = value;
				_filter = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Filter"));
			}
		}
	}
}
