/*
 * Parameter entity bound to a configuration role, which it holds as a lazily loaded object plus
 * its ID. The getter fetches the role from the domain only when needed, and both setters keep the
 * two fields in step and raise PropertyChanged as "ConfigurationRole".
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Parameter of a configuration role.
	/// </summary>
	[EntityReplication(2)]
	[EntityCollection(typeof(ConfigurationParameterCollection))]
	[EntityDescription("Административные")]
	[EntityNonParameter]
	public class ConfigurationParameter : EntityAuditedBase
	{
		private ConfigurationRole _configurationRole;
		private EntityID _configurationRoleID = EntityID.Null;

		protected ConfigurationParameter()
		{
		}

		public ConfigurationParameter(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Role the parameter belongs to.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public ConfigurationRole ConfigurationRole
		{
			get
			{
				// Once loaded, the role is cached, and later reads make no domain call until
				// ConfigurationRoleID changes.
				if (_configurationRole == null && !_configurationRoleID.IsNull)
					_configurationRole = EntityDomain.GetConfigurationRole(_configurationRoleID);
				return _configurationRole;
			}
			set
			{
				if (_configurationRole == value)
					return;
				// Outside a clone, assigning a role whose non-null ID matches the stored ID while
				// none is loaded is a no-op; on a clone the role is always stored and the event
				// raised.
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
				// Takes the ID from the loaded role, so an ID the role gets after being assigned
				// is returned.
				if (_configurationRole != null)
					_configurationRoleID = _configurationRole.ID;
				return _configurationRoleID;
			}
			set
			{
				if (_configurationRoleID == value)
					return;
				_configurationRoleID = value;
				// Clearing the cached role makes the next read load the one for the new ID.
				_configurationRole = null;
				OnPropertyChanged(new PropertyChangedEventArgs("ConfigurationRole"));
			}
		}
	}
}
