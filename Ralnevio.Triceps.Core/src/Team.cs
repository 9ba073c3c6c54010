/*
 * Team entity tied to a Station, with in and out date-times and a lazily built set of TeamMember
 * entities. The Station reference is kept as a cached object plus an EntityID and is loaded
 * through EntityDomain.GetEntity on first read. TeamMembers is created on first access, either
 * empty or by querying members whose Team is this entity. It is then configured for tracking and
 * bound to this team.
 */
using System;
using Ralnevio.Jacar.Data;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityDescription("СТО")]
	[EntityCollection(typeof(TeamCollection))]
	[EntityDispositionSoftDelete]
	[EntityReplication(57)]
	public class Team: EntityWorkflowBase
	{
		#region " Construction "
		public Team( IEntityDomain entityDomain ): base (entityDomain){}
		#endregion
		
		private Station _station;
		private EntityID _stationID = EntityID.Null;
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Grid|EntityPropertyVisibilityStyle.Detail)]
		[EntityDispositionNull(false)]
		[EntityPropertyReplication(ReplicationDirection.None)]
		public Station Station
		{
			get
			{
				if (_station == null && !_stationID.IsNull)
					_station = (Station)EntityDomain.GetEntity(typeof(Station), _stationID);
				return _station;
			}
			set
			{
				if (_station == value) return;
				// Outside a clone, an object whose ID already matches StationID while nothing is
				// cached is ignored without an event.
				if (!IsClone && (_station == value ||
					(_station == null && value != null && _stationID == value.ID && !value.ID.IsNull)))
					return;
				_station = value;
				if (_station != null) _stationID = _station.ID;
				else _stationID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Station"));
			}
		}
		[EntityExclude]
		public EntityID StationID
		{
			get
			{
				if (_station != null) _stationID = _station.ID;
				return _stationID;
			}
			set
			{
				if (_stationID == value) return;
				_stationID = value;
				// Dropping the cached Station makes the next Station read load the entity for the
				// new ID.
				_station = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Station"));
			}
		}
		/// <summary>
		/// Both date-times start at 1 January 1900, the value the mapping attribute names as null.
		/// </summary>
		private DateTime _dateTimeIn = new DateTime(1900,1,1);
		[Category("Период")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Grid|EntityPropertyVisibilityStyle.Detail)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Auto)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime DateTimeIn
		{
			get{ return _dateTimeIn; }
			set
			{
				if (_dateTimeIn == value) return;
				_dateTimeIn = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateTimeIn"));
			}
		}

		private DateTime _dateTimeOut = new DateTime(1900,1,1);
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Grid|EntityPropertyVisibilityStyle.Detail)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Auto)]
		[Category("Период")]
		public DateTime DateTimeOut
		{
			get{ return _dateTimeOut; }
			set
			{
				if (_dateTimeOut == value) return;
				_dateTimeOut = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateTimeOut"));
			}
		}

		private TeamMemberCollection _teamMembers;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[EntityDispositionSkip]
		[MapCollection]
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		public TeamMemberCollection TeamMembers
		{
			get
			{
				if(_teamMembers==null)
				{
					// A team with a null ID, or a clone, gets an empty collection and runs no
					// query.
					if (ID.IsNull || IsClone)
						_teamMembers = new TeamMemberCollection();
					else
					{
						// Query condition: TeamMember.Team equals this team.
						Condition condition = new Condition(Expression.Equal(Expression.Property("Team"),Expression.Constant(this)));
						_teamMembers = (TeamMemberCollection)EntityDomain.List(typeof(TeamMember),"Condition", condition);
					}
					_teamMembers.TrackingAll = true;
					// Tracking and the Team relation are set on both branches, so a fresh empty
					// collection is configured the same way as a loaded one.
					_teamMembers.SetRelation(typeof(TeamMember),"Team",this);
				}
				return _teamMembers;
			}
		}
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityDispositionSkip]
		public bool TeamMembersLoaded
		{
			get 
			{ 
				// Reports whether TeamMembers has been built, without triggering the load or the
				// query.
				return _teamMembers != null;
			}
		}
	}
}
