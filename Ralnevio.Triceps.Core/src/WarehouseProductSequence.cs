/*
 * A quantity movement, whose quantity fields come from QuantitySequenceBase. It adds an optional
 * product batch and an optional link to the kit movement that this movement became part of. Both
 * references are fetched through the domain's generic GetEntity by type and ID and then cast, and
 * both may be null. Because KitWps points to the same type, movements can form a chain, but each
 * read loads only the direct parent. Setting an ID drops the cached object, and setting an object
 * overwrites the ID.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Движение партии товара по складу: приход (ReferenceIn) и расход (ReferenceOut); пока
	/// ReferenceOut не задан, количество числится на складе.
	/// </summary>
	[EntityReplication(302)]
	[EntityCollection(typeof(WarehouseProductSequenceCollection))]
	public class WarehouseProductSequence : QuantitySequenceBase
	{
		#region Constructors

		/// <summary>
		/// Creates new instance of type <see cref="WarehouseProductSequence"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public WarehouseProductSequence(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion

		#region Private Fields

		private ProductBatch _productBatch = null;
		private EntityID _productBatchID = EntityID.Null;
		/// <summary>
		/// Same type as the enclosing class; holds the parent kit movement once it has been loaded.
		/// </summary>
		private WarehouseProductSequence _kitWps = null;
		private EntityID _kitWpsID = EntityID.Null;

		#endregion

		#region Public Properties

		/// <summary>
		/// Партия товара
		/// </summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionNull(true)]
		public ProductBatch ProductBatch
		{
			get
			{
				if (_productBatch == null && !_productBatchID.IsNull)
					_productBatch = (ProductBatch)EntityDomain.GetEntity(typeof(ProductBatch), _productBatchID);
				return _productBatch;
			}
			set
			{
				// No change is raised when the same batch is given, or when nothing is cached and
				// the value's ID matches the stored one.
				if (_productBatch == value || (_productBatch == null && value != null && _productBatchID == value.ID && !value.ID.IsNull))
					return;
				_productBatch = value;
				if (_productBatch != null)
					_productBatchID = _productBatch.ID;
				else
					_productBatchID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("ProductBatch"));
			}
		}

		[EntityExclude]
		public EntityID ProductBatchID
		{
			get
			{
				if (_productBatch != null)
					_productBatchID = _productBatch.ID;
				return _productBatchID;
			}
			set
			{
				if (_productBatchID == value) return;
				_productBatchID = value;
				// Clears the cached batch so the next read resolves the new ID.
				_productBatch = null;
				OnPropertyChanged(new PropertyChangedEventArgs("ProductBatch"));
			}
		}

		/// <summary>
		/// Движение комплекта, в состав которого вошло это движение.
		/// </summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionNull(true)]
		public WarehouseProductSequence KitWps
		{
			get
			{
				if (_kitWps == null && !_kitWpsID.IsNull)
					_kitWps = (WarehouseProductSequence)EntityDomain.GetEntity(typeof(WarehouseProductSequence), _kitWpsID);
				return _kitWps;
			}
			set
			{
				// Same early return as ProductBatch. A movement assigned as its own kit is not
				// rejected here.
				if (_kitWps == value || (_kitWps == null && value != null && _kitWpsID == value.ID && !value.ID.IsNull))
					return;
				_kitWps = value;
				if (_kitWps != null)
					_kitWpsID = _kitWps.ID;
				else
					_kitWpsID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("KitWps"));
			}
		}

		[EntityExclude]
		public EntityID KitWpsID
		{
			get
			{
				if (_kitWps != null)
					_kitWpsID = _kitWps.ID;
				return _kitWpsID;
			}
			set
			{
				if (_kitWpsID == value) return;
				_kitWpsID = value;
				// The event carries "KitWps", the object property's name, even though only the ID
				// changed.
				_kitWps = null;
				OnPropertyChanged(new PropertyChangedEventArgs("KitWps"));
			}
		}

		#endregion
	}
}
