/*
 * Represents one kit line that links to a parent Combine and, optionally, to a ProductBatch. It
 * adds a warehouse code and a two-decimal entry price to the quantity data inherited from
 * ProductItemQuantitied. Each link is held twice: as an EntityID and as a cached object that is
 * fetched from the EntityDomain on first read. Setting the ID drops the cached object, and setting
 * the object rewrites the ID. The component collection loads lazily, and Reload discards it so
 * that the next read queries the domain again.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using ASU = Ralnevio.Triceps.Core.Entities;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	///Entity Table:     Table for Kits from Universal Warehouse
	///Name:		     CombineItem
	///Description:      Table for Kits from Universal Warehouse
	///Schema:		     asu80
	///Version:	     3.0.3
	///Replication Leading:	 400
	///</summary>
	[EntityCollection(typeof(CombineItemCollection))]
	[DataContractAttribute()]
	[EntityDispositionSoftDelete()]
	[EntityReplication(400)]
	[EntityNonParameter()] // DO NOT CHANGE!
	[EntitySkipRefresh()]
	public class CombineItem : ProductItemQuantitied
	{
		#region CombineItem Constructor
		/// <summary>
		/// The cached objects start empty, and the IDs are also Null, so the getters return null
		/// until an ID or an object is assigned.
		/// </summary>
		public CombineItem(IEntityDomain entityDomain) :
			base(entityDomain)
		{			this._combine = null;
			this._combineItemComponents = null;
			this._productBatch = null;
		}
		#endregion
		#region other data members

		private EntityID _combineID = EntityID.Null;
		private Combine _combine = null;

		/// <summary>
		/// Built on the first read of CombineItemComponents and set back to null by Reload.
		/// </summary>
		private CombineItemComponentCollection _combineItemComponents = null;
		private EntityID _ProductBatchID = EntityID.Null; 
		private ProductBatch _productBatch = null;
		private string _WarehouseItemCode;
		private Double _priceIn = 0.0;
		#endregion
		#region CombineItem Properties
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.VisibleForServer | EntityPropertyVisibilityStyle.VisibleForServerService | EntityPropertyVisibilityStyle.VisibleForClient)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		[Ralnevio.Jacar.Entity.EntityDispositionNull(false)]
		[Ralnevio.Jacar.Entity.EntityPropertyReplication(ReplicationDirection.None)]
		public ASU.Combine Combine
		{
			// Asks the domain for the Combine only when nothing is cached and the ID is set; a
			// Null ID returns null without a lookup.
			get
			{
				if(this._combine == null && !this._combineID.IsNull)
					this._combine = (ASU.Combine) EntityDomain.GetEntity(
						typeof(ASU.Combine),
						this._combineID);
				return this._combine;
			}
			set
			{
				if(object.ReferenceEquals(this._combine, value))
					return;
				// Outside clones, assigning an entity whose non-null ID equals the stored ID while
				// no object is cached is ignored, so no change event fires. Clones skip this test
				// and always take the object.
				if (!this.IsClone && (object.ReferenceEquals (this._combine, value)
					|| ((this._combine == null) && (value != null) && (this._combineID == value.ID) && !value.ID.IsNull)))
					return;
				this._combine = value;

				if(this._combine != null)
					this._combineID = this._combine.ID;
				else
					this._combineID = EntityID.Null;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Combine"));
			}
		}
		[Ralnevio.Jacar.Entity.EntityExclude()]		
		public EntityID CombineID
		{	
			get
			{
				// The ID is refreshed from the cached object first, so a later change to that
				// Combine's ID shows up here.
				if(this._combine != null)
					this._combineID = this._combine.ID;

				return this._combineID;
			}
			set
			{
				if(this._combineID == value)
					return;

				// Dropping the cached object forces the Combine getter to load the entity for the
				// new ID on its next read.
				this._combineID = value;
				this._combine = null;

				this.OnPropertyChanged(new PropertyChangedEventArgs("Combine"));
			}
		}
		
		[EntityDispositionSkip()]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.None)]
		[Ralnevio.Jacar.Data.Mapping.MapCollection()]
		public CombineItemComponentCollection CombineItemComponents
		{
			get
			{
				if(this._combineItemComponents == null)
				{
					// A row with a Null ID, or a clone, starts with an empty collection; only a
					// persisted original asks the domain for its components.
					if( this.ID.IsNull ||
						this.IsClone)
					{
						this._combineItemComponents = new CombineItemComponentCollection();
					}
					else
					{
						this._combineItemComponents = this.EntityDomain.ListCombineItemComponents(this);
					}
					// Tracking and the relation are set on both branches, so items added later are
					// tracked and linked to this item through their CombineItem property.
					this._combineItemComponents.TrackingAll = true;
					this._combineItemComponents.SetRelation(typeof(Entities.CombineItemComponent), "CombineItem", this);
				}
				return this._combineItemComponents;
			}
		}
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.VisibleForServer | EntityPropertyVisibilityStyle.VisibleForServerService | EntityPropertyVisibilityStyle.VisibleForClient)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		[Ralnevio.Jacar.Entity.EntityDispositionNull(true)]
		public ASU.ProductBatch ProductBatch
		{
			get
			{
				if(this._productBatch == null && !this._ProductBatchID.IsNull)
					this._productBatch = (ASU.ProductBatch) EntityDomain.GetEntity(
						typeof(ASU.ProductBatch),
						this._ProductBatchID);
				return this._productBatch;
			}
			set
			{
				if(object.ReferenceEquals(this._productBatch, value))
					return;
				// Unlike the Combine setter, this short-cut also applies to clones: an object
				// whose non-null ID equals the held ID is ignored while none is cached.
				if((this._productBatch == null) && (value != null) &&
					(this._ProductBatchID == value.ID) && !value.ID.IsNull)
					return;
				this._productBatch = value;

				if(this._productBatch != null)
					this._ProductBatchID = this._productBatch.ID;
				else
					this._ProductBatchID = EntityID.Null;
				this.OnPropertyChanged(new PropertyChangedEventArgs("ProductBatch"));
			}
		}
		[Ralnevio.Jacar.Entity.EntityExclude()]
		public EntityID ProductBatchID
		{	
			get
			{
				if(this._productBatch != null)
					this._ProductBatchID = this._productBatch.ID;

				return this._ProductBatchID;
			}
			set
			{
				if(this._ProductBatchID == value)
					return;

				this._ProductBatchID = value;
				this._productBatch = null;

				this.OnPropertyChanged(new PropertyChangedEventArgs("ProductBatch"));
			}
		}
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.VisibleForServer | EntityPropertyVisibilityStyle.VisibleForServerService | EntityPropertyVisibilityStyle.VisibleForClient)]
		[EntityDispositionDefault("''")]
		public string WarehouseItemCode
		{
			get
			{
				return this._WarehouseItemCode;
			}
			set
			{
				if(this._WarehouseItemCode == value)
					return;

				this._WarehouseItemCode = value;
				this.OnPropertyChanged(new PropertyChangedEventArgs("WarehouseItemCode"));
			}
		}
		[EntityDispositionType("decimal(24,2)")]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Zero)]
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.VisibleForServer | EntityPropertyVisibilityStyle.VisibleForServerService | EntityPropertyVisibilityStyle.VisibleForClient)]
		public double PriceIn
		{
			get
			{
				return this._priceIn;
			}
			set
			{
				// Values are compared after rounding to two places. With 10.46 stored, assigning
				// 10.4551 rounds to 10.46 and changes nothing, while assigning 10.456 over 10.45
				// stores 10.46 and raises the event.
				if(this._priceIn == Math.Round(value, 2))
					return;

				this._priceIn = Math.Round(value, 2);
				this.OnPropertyChanged(new PropertyChangedEventArgs("PriceIn"));
			}
		}
		#endregion

		#region другие методы
		/// <summary>
		/// Reloads the base state, then drops the component collection so that its next read
		/// queries the domain; the event is raised only if a collection had been loaded.
		/// </summary>
		public override void Reload(bool onlyChilds)
		{           
			#region Code

			base.Reload(onlyChilds);

			if( this._combineItemComponents != null)
			{
				this._combineItemComponents = null;
				this.OnPropertyChanged(new PropertyChangedEventArgs("CombineItemComponents"));
			}

			#endregion
		}
		#endregion

        public void FillCopy(CombineItem asuCopy)
        {
            base.FillCopy(asuCopy);

            // After the base copy, the copy points at the same Combine, which is loaded by ID
            // first if needed; ProductBatch, WarehouseItemCode, PriceIn and the components are not
            // assigned here.
            asuCopy.Combine = this.Combine;
        }

        /// <summary>
        /// Creates a new copy of this object
        /// </summary>
        public CombineItem CreateCopy()
        {
            // The copy uses the same EntityDomain, so its lazy lookups resolve against the same
            // source.
            ASU.CombineItem asuCopy = new CombineItem(this.EntityDomain);
            this.FillCopy(asuCopy);
            return asuCopy;
        }
    }
}
