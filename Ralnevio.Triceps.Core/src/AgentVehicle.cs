/*
 * Links one agent to one vehicle for a validity period. Each link is held both as an ID and as an
 * object that is loaded from the entity domain on first read and then cached. Setting the object
 * copies its ID into the ID field. Setting the ID drops the cached object, so the next read loads
 * it again. Both forms raise one shared change name per link. The two dates use 1 Jan 1900 as an
 * unset value, and IsCurrent reads an unset ValidTo as having no end.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityDispositionSoftDelete]
	[EntityNonParameter]
	[EntityCollection(typeof(AgentVehicleCollection))]
	[EntityDefaultProperty("Vehicle")]
	[EntityReplication(3)]
	public class AgentVehicle : EntitySecureBase
	{
		/// <summary>
		/// EntityID.Null means no link. While it is null, the object getter does not look anything
		/// up.
		/// </summary>
		private EntityID _agentID   = EntityID.Null;
		private EntityID _vehicleID = EntityID.Null;
		/// <summary>
		/// The default of 1 Jan 1900 is the same value named in MapNullValue on ValidFrom and
		/// ValidTo.
		/// </summary>
		private DateTime _validFrom = new DateTime(1900, 1, 1);
		private DateTime _validTo = new DateTime(1900, 1, 1);
		/// <summary>
		/// The cached objects are null until first loaded or assigned. Setting an ID resets the
		/// matching one to null.
		/// </summary>
		private Agent		 _agent;
		private Vehicle  _vehicle;

		public AgentVehicle(IEntityDomain entityDomain): base(entityDomain) {}

    [EntityDispositionNull(false)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Filter)]
		public Agent Agent
		{
			get
			{
        // A cached object or a null ID returns straight away. Otherwise the agent is fetched once
        // by ID and kept for later reads.
        if (this._agent != null || _agentID.IsNull)
          return _agent;
        this._agent = (Agent)EntityDomain.GetEntity(typeof(Agent), this._agentID);
        return this._agent;
			}
			set
			{
        if (this._agent == value)
          return;
        // When this is not a clone, assigning an object while nothing is cached returns without
        // caching it or raising an event, provided the object's non-null ID equals the stored ID.
        // The getter then loads its own instance. On a clone the assignment goes through.
        if (!IsClone && (this._agent == value || this._agent == null && value != null && this._agentID == value.ID && !value.ID.IsNull))
          return;
        this._agent = value;
        // This keeps the ID in step with the object. Assigning null clears the ID to
        // EntityID.Null.
        if (this._agent != null)
          this._agentID = this._agent.ID;
        else
          this._agentID = EntityID.Null;
        this.OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
			}
		}

    [EntityExclude]
		public EntityID AgentID
		{
			get
			{
        // A cached object's ID overwrites the stored field, so the object wins if the two ever
        // differ.
        if (this._agent != null)
          this._agentID = this._agent.ID;
        return this._agentID;
			}
			set
			{
        if (this._agentID == value)
          return;
        this._agentID = value;
        // The cached agent is dropped so the next Agent read fetches the one matching the new ID.
        // The event is raised as "Agent", not "AgentID".
        this._agent = null;
        this.OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
			}
		}

    [EntityDispositionNull(false)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Filter)]
		public Vehicle Vehicle
		{
			get
			{
        // This is the same lazy load as Agent: fetch once by ID when nothing is cached and the ID
        // is set.
        if (this._vehicle == null && !_vehicleID.IsNull)
          this._vehicle = (Vehicle)EntityDomain.GetEntity(typeof(Vehicle), this._vehicleID);
        return this._vehicle;
			}
			set
			{
        if (this._vehicle == value)
          return;
        // This follows the same rule as the Agent setter. Outside a clone, an object carrying the
        // already stored ID is not cached and raises no event.
        if (!IsClone && (this._vehicle == value || (this._vehicle == null && value != null && this._vehicleID == value.ID && !value.ID.IsNull)))
          return;
        this._vehicle = value;
        if (this._vehicle != null)
          this._vehicleID = this._vehicle.ID;
        else
          this._vehicleID = EntityID.Null;
        this.OnPropertyChanged(new PropertyChangedEventArgs("Vehicle"));
			}
		}

		[EntityExclude]
		public EntityID VehicleID
		{
			get
			{
        // A cached vehicle's ID takes precedence over the stored field.
        if (this._vehicle != null)
          this._vehicleID = this._vehicle.ID;
        return this._vehicleID;
			}
			set
			{
        if (this._vehicleID == value)
          return;
        this._vehicleID = value;
        // Clearing the cache forces a reload under the new ID on the next Vehicle read.
        this._vehicle = null;
        this.OnPropertyChanged(new PropertyChangedEventArgs("Vehicle"));
			}
		}

		[MapIgnore]
    [EntityPropertyReplication(ReplicationDirection.None)]
    [EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		public bool IsCurrent
		{
			get
			{
        // A link is current once ValidFrom has passed and ValidTo has not, with a year-1900
        // ValidTo counting as open-ended. For example, a new link with both dates at 1 Jan 1900
        // passes both tests, so it is current.
        return ValidFrom <= DateTime.Now && (ValidTo >= DateTime.Now || ValidTo.Year == 1900);
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Filter)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime ValidFrom
		{
			get
			{
				return this._validFrom;
			}
			set
			{
        // Assigning an equal value raises no change event. The same applies to ValidTo.
        if (this._validFrom == value)
          return;
        this._validFrom = value;
        this.OnPropertyChanged(new PropertyChangedEventArgs("ValidFrom"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Filter)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime ValidTo
		{
			get
			{
				return this._validTo;
			}
			set
			{
        if (this._validTo == value)
          return;
        this._validTo = value;
        this.OnPropertyChanged(new PropertyChangedEventArgs("ValidTo"));
			}
		}
	}
}
