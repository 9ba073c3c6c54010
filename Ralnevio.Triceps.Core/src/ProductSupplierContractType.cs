/*
 * An entity linking one ProductSupplier to one ContractType, with each reference kept as a cached
 * object plus its EntityID. Getters load the object lazily from EntityDomain (GetProductSupplier,
 * GetContractType) when only the ID is known. Object setters rewrite the ID and ID setters drop
 * the cached object. Every change is reported under the object property's name, so listeners see
 * "ContractType" even when ContractTypeID was the property set.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Link between a product supplier and a contract type it works under.
	/// </summary>
	[EntityReplication(7)]
	[EntityCollection(typeof(ProductSupplierContractTypeCollection))]
	[EntityDescription("Под заказ")]
	[EntityNonParameter]
	public class ProductSupplierContractType : TricepsEntityBase
	{
		private ProductSupplier _productSupplier;
		private EntityID _productSupplierID = EntityID.Null;
		private ContractType _contractType;
		/// <summary>
		/// EntityID.Null means no contract type; the getter then returns null without a lookup.
		/// </summary>
		private EntityID _contractTypeID = EntityID.Null;

		protected ProductSupplierContractType()
		{
		}

		public ProductSupplierContractType(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Supplier the link belongs to.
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
				// The shortcut for an already stored ID applies only when the entity is not a
				// clone.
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
				// Overwrites the stored ID with the cached supplier's ID whenever a supplier is
				// loaded.
				if (_productSupplier != null)
					_productSupplierID = _productSupplier.ID;
				return _productSupplierID;
			}
			set
			{
				if (_productSupplierID == value)
					return;
				_productSupplierID = value;
				_productSupplier = null;
				OnPropertyChanged(new PropertyChangedEventArgs("ProductSupplier"));
			}
		}

		/// <summary>
		/// Contract type the supplier works under.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public ContractType ContractType
		{
			get
			{
				if (_contractType == null && !_contractTypeID.IsNull)
					_contractType = EntityDomain.GetContractType(_contractTypeID);
				return _contractType;
			}
			set
			{
				if (_contractType == value)
					return;
				// Same rule as ProductSupplier: outside a clone, attaching the object for the ID
				// already stored is a no-op with no event, for example right after ContractTypeID
				// was set to that object's ID.
				if (!IsClone && _contractType == null && value != null && _contractTypeID == value.ID && !value.ID.IsNull)
					return;

				_contractType = value;
				_contractTypeID = _contractType != null ? _contractType.ID : EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("ContractType"));
			}
		}

		[EntityExclude]
		public EntityID ContractTypeID
		{
			get
			{
				// Syncs the stored ID from the cached object, so the ID reflects the object
				// whenever one is loaded.
				if (_contractType != null)
					_contractTypeID = _contractType.ID;
				return _contractTypeID;
			}
			set
			{
				if (_contractTypeID == value)
					return;
				_contractTypeID = value;
				// Forces the next ContractType read to fetch the type for the new ID.
				_contractType = null;
				OnPropertyChanged(new PropertyChangedEventArgs("ContractType"));
			}
		}
	}
}
