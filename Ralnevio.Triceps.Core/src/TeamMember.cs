/*
 * An entity for a member of a Team, holding the team as a cached object plus its EntityID. The
 * object is loaded through EntityDomain.GetTeam on first read when only the ID is known, and both
 * setters keep the pair consistent and notify as "Team".
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Member of a work shift (<see cref="Team"/>); listed in Team.TeamMembers.
	/// </summary>
	[EntityReplication(58)]
	[EntityCollection(typeof(TeamMemberCollection))]
	[EntityNonParameter]
	public class TeamMember : EntitySecureBase
	{
		private Team _team = null;
		private EntityID _teamID = EntityID.Null;

		protected TeamMember()
		{
		}

		public TeamMember(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Shift the member belongs to.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Team Team
		{
			get
			{
				if (_team == null && !_teamID.IsNull)
					_team = EntityDomain.GetTeam(_teamID);
				return _team;
			}
			set
			{
				// There is no clone exception here: assigning the team whose non-null ID is
				// already stored, with nothing cached, is always a no-op.
				if (_team == value || (_team == null && value != null && _teamID == value.ID && !value.ID.IsNull))
					return;
				_team = value;
				if (_team != null)
					_teamID = _team.ID;
				else
					_teamID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Team"));
			}
		}

		[EntityExclude]
		public EntityID TeamID
		{
			get
			{
				if (_team != null)
					_teamID = _team.ID;
				return _teamID;
			}
			set
			{
				if (_teamID == value)
					return;
				_teamID = value;
				// Clears the cached team so the next Team read loads the one for the new ID.
				_team = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Team"));
			}
		}
	}
}
