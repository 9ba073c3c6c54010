/*
 * An entity that ties an agent record to one ProductSupplier, keeping the supplier both as a
 * cached object and as its EntityID. Reading ProductSupplier loads the supplier through
 * EntityDomain.GetProductSupplier when only the ID is known. Writing either property keeps the
 * pair consistent and raises PropertyChanged as "ProductSupplier".
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Agent record listed under a product supplier (its Agents collection).
	/// </summary>
	[EntityReplication(7)]
	[EntityCollection(typeof(ProductSupplierAgentCollection))]
	[EntityDescription("Под заказ")]
	[EntityNonParameter]
	public class ProductSupplierAgent : TricepsEntityBase
	{
		private ProductSupplier _productSupplier;
		/// <summary>
		/// EntityID.Null means no supplier is set; the getter then returns null without a lookup.
		/// </summary>
		private EntityID _productSupplierID = EntityID.Null;

		protected ProductSupplierAgent()
		{
		}

		public ProductSupplierAgent(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Supplier the record belongs to.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public ProductSupplier ProductSupplier
		{
			get
			{
				if (_productSupplier == null && !_productSupplierID.IsNull)
					_productSupplier = EntityDomain.GetProductSupplier(_productSupplierID);
				return _productSupplier;
			}
			set
			{
				if (_productSupplier == value)
					return;
				// Outside a clone, assigning the supplier whose ID is already stored while nothing
				// is cached just returns and raises no event. On a clone the object is stored and
				// the event is raised.
				if (!IsClone && _productSupplier == null && value != null && _productSupplierID == value.ID && !value.ID.IsNull)
					return;

				_productSupplier = value;
				_productSupplierID = _productSupplier != null ? _productSupplier.ID : EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("ProductSupplier"));
			}
		}

		[EntityExclude]
		public EntityID ProductSupplierID
		{
			get
			{
				if (_productSupplier != null)
					_productSupplierID = _productSupplier.ID;
				return _productSupplierID;
			}
			set
			{
				if (_productSupplierID == value)
					return;
				_productSupplierID = value;
				// Clears the cached supplier so the getter reloads it for the new ID.
				_productSupplier = null;
				OnPropertyChanged(new PropertyChangedEventArgs("ProductSupplier"));
			}
		}
	}
}
