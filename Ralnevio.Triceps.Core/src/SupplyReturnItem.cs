/*
 * Represents one product line of a supply return. It links a SupplyItem and a parent SupplyReturn,
 * and adds an integer tax to the quantity and price data of ProductItemQuantitiedPriced. Both
 * links follow one pattern: a stored EntityID plus a cached object that is fetched lazily through
 * EntityDomain.GetSupplyItem or GetSupplyReturn. Setting an ID drops the cached object, setting an
 * object rewrites the ID, and the ID getters refresh from the cached object first.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using ASU = Ralnevio.Triceps.Core.Entities;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	///Entity Table:     Table for Products of Supply in Universal Warehouse
	///Name:		     SupplyReturnItem
	///Description:      Table for Products of Supply in Universal Warehouse
	///Schema:		     asu80
	///Version:	     3.0.3
	///Replication Leading:	 401
	///</summary>
	[EntityCollection(typeof(ASU.SupplyReturnItemCollection))]
	[EntityDefaultProperty("Product")]
	[EntityReplication(401)]
	[EntityNonParameter()] // DO NOT CHANGE!
	[EntitySkipRefresh()]
	public class SupplyReturnItem : ProductItemQuantitiedPriced, IFQuantitiedProductItem, IQuantitiedProductItem, IProductItem
	{
		#region SupplyReturnItem Constructor
		public SupplyReturnItem(IEntityDomain entityDomain) :
			base(entityDomain)
		{			this._supplyItem = null;
			this._supplyReturn = null;
		}
		#endregion
		#region other data members

		/// <summary>
		/// A plain integer tax with no mapping attributes; the setter raises Tax only when the
		/// value really changes.
		/// </summary>
		int _tax = 0;
		private EntityID _supplyItemID = EntityID.Null;
		private SupplyItem _supplyItem = null;

		private EntityID _supplyReturnID = EntityID.Null;
		private SupplyReturn _supplyReturn = null;
		#endregion
		#region SupplyReturnItem Properties
		public int Tax
		{
			get
			{
				return _tax;
			}
			set
			{
				if( _tax == value )
					return;

				_tax = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Tax"));
			}
		}
		[Ralnevio.Jacar.Entity.EntityExclude()]
		public EntityID SupplyItemID
		{	
			// Takes the ID from the cached SupplyItem when one is held, so on read the ID matches
			// the object.
			get
			{
				if(this._supplyItem != null)
					this._supplyItemID = this._supplyItem.ID;

				return this._supplyItemID;
			}
			set
			{
				if(this._supplyItemID == value)
					return;

				this._supplyItemID = value;
				// Clearing the cache makes the SupplyItem getter fetch the item for the new ID.
				this._supplyItem = null;

				this.OnPropertyChanged(new PropertyChangedEventArgs("SupplyItem"));
			}
		}
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.VisibleForServer | EntityPropertyVisibilityStyle.VisibleForServerService | EntityPropertyVisibilityStyle.VisibleForClient)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		public SupplyItem SupplyItem
		{
			get
			{
				// Loads through GetSupplyItem only when no object is cached and the ID is
				// non-null; otherwise it returns the cached object or null.
				if(this._supplyItem == null && !this._supplyItemID.IsNull)
					this._supplyItem = (ASU.SupplyItem) EntityDomain.GetSupplyItem(this._supplyItemID);
				return this._supplyItem;
			}
			set
			{
				if (object.ReferenceEquals(this._supplyItem, value))
					return;
				// Outside clones, an object whose non-null ID matches the held ID is ignored while
				// nothing is cached, so no change event fires.
				if (!this.IsClone && ((this._supplyItem == null) && (value != null) &&
					(this._supplyItemID == value.ID) && !value.ID.IsNull))
					return;
				this._supplyItem = value;

				if(this._supplyItem != null)
					this._supplyItemID = this._supplyItem.ID;
				else
					this._supplyItemID = EntityID.Null;
				this.OnPropertyChanged(new PropertyChangedEventArgs("SupplyItem"));
			}
		}
		[Ralnevio.Jacar.Entity.EntityExclude()]
		public EntityID SupplyReturnID
		{	
			get
			{
				if(this._supplyReturn != null)
					this._supplyReturnID = this._supplyReturn.ID;

				return this._supplyReturnID;
			}
			set
			{
				if(this._supplyReturnID == value)
					return;

				this._supplyReturnID = value;
				this._supplyReturn = null;

				// The change is announced under the name Sale, the same name the SupplyReturn
				// setter uses.
				this.OnPropertyChanged(new PropertyChangedEventArgs("Sale"));
			}
		}
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.VisibleForServer | EntityPropertyVisibilityStyle.VisibleForServerService | EntityPropertyVisibilityStyle.VisibleForClient)]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		[Ralnevio.Jacar.Entity.EntityDispositionNull(false)]
		[Ralnevio.Jacar.Entity.EntityPropertyReplication(ReplicationDirection.None)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Default)]
		public SupplyReturn SupplyReturn
		{
			get
			{
				// Fetched through GetSupplyReturn on the first read after an ID is set.
				if(this._supplyReturn == null && !this._supplyReturnID.IsNull)
					this._supplyReturn = (ASU.SupplyReturn) EntityDomain.GetSupplyReturn(this._supplyReturnID);
				return this._supplyReturn;
			}
			set
			{
				if( object.ReferenceEquals(this._supplyReturn, value))
					return;
				// Same short-cut as SupplyItem: a matching non-null ID with an empty cache is
				// ignored unless this is a clone.
				if (!this.IsClone && ((this._supplyReturn == null) && (value != null) &&
					(this._supplyReturnID == value.ID) && !value.ID.IsNull))
					return;
				this._supplyReturn = value;

				// A null value resets the ID to EntityID.Null.
				if(this._supplyReturn != null)
					this._supplyReturnID = this._supplyReturn.ID;
				else
					this._supplyReturnID = EntityID.Null;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Sale"));
			}
		}
		#endregion


	}
}
