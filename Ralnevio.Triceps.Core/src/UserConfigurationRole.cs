/*
 * Links one user to one configuration role. Each side is kept as a cached object plus its
 * EntityID, so a record can be filled from IDs alone and resolved through the entity domain only
 * when first read. The setters keep each pair consistent: setting an object overwrites its ID, and
 * setting an ID drops the cached object so the next read reloads it. Both ID setters raise the
 * change notification under the object property's name, so listeners watching "User" or
 * "ConfigurationRole" also see ID-only changes.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Assignment of a configuration role to a user.
	/// </summary>
	[EntityReplication(2)]
	[EntityCollection(typeof(UserConfigurationRoleCollection))]
	[EntityDescription("Административные")]
	[EntityNonParameter]
	public class UserConfigurationRole : TricepsEntityBase
	{
		private User _user;
		private EntityID _userID = EntityID.Null;
		private ConfigurationRole _configurationRole;
		private EntityID _configurationRoleID = EntityID.Null;

		protected UserConfigurationRole()
		{
		}

		public UserConfigurationRole(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// User the role is given to.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public User User
		{
			get
			{
				// Asks the domain only when nothing is cached and an ID is known; with a null ID
				// the getter returns null without a domain call.
				if (_user == null && !_userID.IsNull)
					_user = EntityDomain.GetUser(_userID);
				return _user;
			}
			set
			{
				if (_user == value)
					return;
				// When nothing is cached and the given user's ID already equals the stored ID, the
				// object is not cached here and no change is raised, so filling in the loaded user
				// does not mark the record as changed. A clone always takes the assignment.
				if (!IsClone && _user == null && value != null && _userID == value.ID && !value.ID.IsNull)
					return;

				_user = value;
				// Assigning null also clears the ID, so the getter will not reload the previous
				// user.
				_userID = _user != null ? _user.ID : EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("User"));
			}
		}

		[EntityExclude]
		public EntityID UserID
		{
			get
			{
				// Refreshes the stored ID from the cached object, so a later change to that
				// object's ID is picked up here.
				if (_user != null)
					_userID = _user.ID;
				return _userID;
			}
			set
			{
				if (_userID == value)
					return;
				_userID = value;
				// Drops the cached user so the next read of User loads the one matching the new
				// ID.
				_user = null;
				OnPropertyChanged(new PropertyChangedEventArgs("User"));
			}
		}

		/// <summary>
		/// Role given to the user.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public ConfigurationRole ConfigurationRole
		{
			get
			{
				if (_configurationRole == null && !_configurationRoleID.IsNull)
					_configurationRole = EntityDomain.GetConfigurationRole(_configurationRoleID);
				return _configurationRole;
			}
			set
			{
				if (_configurationRole == value)
					return;
				if (!IsClone && _configurationRole == null && value != null && _configurationRoleID == value.ID && !value.ID.IsNull)
					return;

				_configurationRole = value;
				_configurationRoleID = _configurationRole != null ? _configurationRole.ID : EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("ConfigurationRole"));
			}
		}

		[EntityExclude]
		public EntityID ConfigurationRoleID
		{
			get
			{
				// Same refresh as UserID: the cached role's current ID wins over the stored one.
				if (_configurationRole != null)
					_configurationRoleID = _configurationRole.ID;
				return _configurationRoleID;
			}
			set
			{
				if (_configurationRoleID == value)
					return;
				_configurationRoleID = value;
				// Clearing the cache keeps the object and the new ID from disagreeing.
				_configurationRole = null;
				OnPropertyChanged(new PropertyChangedEventArgs("ConfigurationRole"));
			}
		}
	}
}
