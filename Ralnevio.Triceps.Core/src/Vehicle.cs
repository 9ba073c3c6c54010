/*
 * Extends VehicleBase with a type, a status, a deleted flag, and three links: an agent, a product
 * and a product batch. Each link is kept as an ID plus an object loaded lazily through the entity
 * domain: GetAgent for the agent, GetProduct for the product, and GetEntity for the batch. Setting
 * an ID drops the cached object, and a cached object's ID overrides the stored ID on read.
 * DataMember marks what data contract serialization carries, and for the agent only AgentID is
 * marked. FillCopy copies the base fields and some of this class's values onto another Vehicle.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityDispositionSoftDelete]
	[DataContract]
	[EntityCollection(typeof(VehicleCollection))]
	[EntityDefaultProperty("FullName")]
	[EntityNonParameter]
	[EntityReplication(2)]
	public class Vehicle : VehicleBase
	{
		private EntityID					_agentID		= EntityID.Null;
		private VehicleAgentType	_type;
		private VehicleStatus			_status;
		private Agent							_agent;
		/// <summary>
		/// The product fields are protected, so derived types can read or set them directly without
		/// raising change events.
		/// </summary>
		protected Product					_product;
		private bool							_deleted;
		protected EntityID				_productID	= EntityID.Null;
		private ProductBatch			_productBatch;
		private EntityID				_ProductBatchID	= EntityID.Null;

		protected Vehicle()
		{
		}

		public Vehicle(IEntityDomain entityDomain): base(entityDomain) {}

		[DataMember]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Filter)]
		public VehicleAgentType Type
		{
			get
			{
				return this._type;
			}
			set
			{
        if (this._type == value)
          return;
        this._type = value;
        this.OnPropertyChanged(new PropertyChangedEventArgs("Type"));
			}
		}

		[DataMember]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Filter)]
		public VehicleStatus Status
		{
			get
			{
				return this._status;
			}
			set
			{
        if (this._status == value)
          return;
        this._status = value;
        this.OnPropertyChanged(new PropertyChangedEventArgs("Status"));
			}
		}

		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Filter)]
		public Agent Agent
		{
			get
			{
        // The agent is loaded once when an ID is set and nothing is cached.
        if (this._agent == null && !this._agentID.IsNull)
          this._agent = EntityDomain.GetAgent(this._agentID);
        return this._agent;
			}
			set
			{
        if (this._agent == value)
          return;
        // Outside a clone, assigning an object while nothing is cached returns without caching it
        // or raising an event, provided the object's non-null ID matches the stored ID.
        if (!IsClone && (this._agent == null && value != null && this._agentID == value.ID && !value.ID.IsNull))
          return;
        this._agent = value;
        if (this._agent != null)
          this._agentID = this._agent.ID;
        else
          this._agentID = EntityID.Null;
        this.OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
			}
		}

		[EntityExclude]
		[DataMember]
		public EntityID AgentID
		{
			get
			{
        // A cached agent's ID overwrites the stored field before it is returned.
        if (this._agent != null)
          this._agentID = this._agent.ID;
        return this._agentID;
			}
			set
			{
        if (this._agentID == value)
          return;
        this._agentID = value;
        // The cached agent is dropped so the next Agent read loads the new ID. The event is raised
        // as "Agent".
        this._agent = null;
        this.OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
			}
		}

		[EntityDispositionSkip(typeof (Vehicle))]
		[EntityDispositionSkipStore(true)]
		public bool Deleted
		{
			get
			{
				return this._deleted;
			}
			set
			{
        if (this._deleted == value)
          return;
        this._deleted = value;
        this.OnPropertyChanged(new PropertyChangedEventArgs("Deleted"));
			}
		}

		[EntityExclude]
		[EntityDispositionNull(true)]
		public EntityID ProductID
		{
			get
			{
        // A cached product's ID takes precedence over the stored field.
        if (this._product != null)
          this._productID = this._product.ID;
        return this._productID;
			}
			set
			{
        if (this._productID == value)
          return;
        this._productID = value;
        // The event is raised under "Product", so listeners see one name for both forms.
        this._product = null;
        this.OnPropertyChanged(new PropertyChangedEventArgs("Product"));
			}
		}

		[DataMember]
		[MapIgnore]
		[EntityDispositionNull(true)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.List)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Filter)]
		public Product Product
		{
			get
			{
        if (this._product == null && !this._productID.IsNull)
          this._product = EntityDomain.GetProduct(this._productID);
        return this._product;
			}
			set
			{
        // Unlike Agent, this skip applies whether or not the vehicle is a clone. An object holding
        // the stored non-null ID with nothing cached is not cached and raises no event.
        if (this._product == value || (this._product == null && value != null && this._productID == value.ID && !value.ID.IsNull))
          return;
        this._product = value;
        if (this._product != null)
          this._productID = this._product.ID;
        else
          this._productID = EntityID.Null;
        this.OnPropertyChanged(new PropertyChangedEventArgs("Product"));
			}
		}

		[MapIgnore]
		[EntityDispositionNull(true)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Edit | EntityPropertyVisibilityStyle.Filter)]
		public ProductBatch ProductBatch
		{
			get
			{
				// The batch is fetched by type and ID through GetEntity and cast to ProductBatch.
				if (_productBatch == null && !_ProductBatchID.IsNull)
					_productBatch = (ProductBatch)EntityDomain.GetEntity(typeof(ProductBatch), _ProductBatchID);
				return _productBatch;
			}
			set
			{
				// An equal object, or one whose non-null ID matches while nothing is cached,
				// returns without caching it or raising an event.
				if (_productBatch == value || (_productBatch == null && value != null && _ProductBatchID == value.ID && !value.ID.IsNull)) return;

				_productBatch = value;
				if (_productBatch != null)
					_ProductBatchID = _productBatch.ID;
				else
					_ProductBatchID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("ProductBatch"));
			}
		}

		[EntityExclude]
		public EntityID ProductBatchID
		{
			get
			{
				// A cached batch's ID overwrites the stored batch ID before it is returned.
				if (_productBatch != null)
					_ProductBatchID = _productBatch.ID;
				return _ProductBatchID;
			}
			set
			{
				if (_ProductBatchID == value) return;

				_ProductBatchID = value;
				// Clearing the cache makes the next ProductBatch read load by the new ID. The
				// event is raised as "ProductBatch".
				_productBatch = null;
				OnPropertyChanged(new PropertyChangedEventArgs("ProductBatch"));
			}
		}

		/// <summary>
		/// The base fields are copied first. Then Type, Status, Deleted and Product are assigned
		/// through the copy's public setters, so each value that differs raises a change event on
		/// the copy. Agent and ProductBatch keep whatever the copy already holds.
		/// </summary>
		public void FillCopy(Vehicle vehicleCopy)
		{
			// The cast selects the VehicleBase overload instead of calling this method again.
			base.FillCopy((VehicleBase) vehicleCopy);
			vehicleCopy.Type = this.Type;
			vehicleCopy.Status = this.Status;
			vehicleCopy.Deleted = this.Deleted;
			// Reading Product may load it through the entity domain. If the copy already holds
			// that product's ID with nothing cached, the setter leaves it uncached and raises no
			// event.
			vehicleCopy.Product = this.Product;
		}
	}
}
