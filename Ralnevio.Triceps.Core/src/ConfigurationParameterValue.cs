/*
 * Holds a per-site value record that points at two other entities, a configuration parameter and a
 * site, each kept both as a loaded object and as an EntityID. The object getters load from
 * EntityDomain on first read and cache the result. The ID setters drop the cached object, so the
 * next read loads afresh. Both halves of a pair raise the same change notification, named after
 * the object property.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Value of a configuration parameter at one site.
	/// </summary>
	[EntityReplication(3)]
	[EntityCollection(typeof(ConfigurationParameterValueCollection))]
	[EntityDescription("Административные")]
	[EntityNonParameter]
	public class ConfigurationParameterValue : EntityAuditedBase
	{
		/// <summary>
		/// Cached parameter. It is null either when none is set or when only the ID is known and
		/// nothing has read the property yet.
		/// </summary>
		private ConfigurationParameter _configurationParameter;
		private EntityID _configurationParameterID = EntityID.Null;
		private Site _site;
		private EntityID _siteID = EntityID.Null;

		protected ConfigurationParameterValue()
		{
		}

		public ConfigurationParameterValue(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Parameter the value is given for.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public ConfigurationParameter ConfigurationParameter
		{
			get
			{
				// Loads at most once per ID, since the result is cached. A Null ID returns null
				// without a lookup.
				if (_configurationParameter == null && !_configurationParameterID.IsNull)
					_configurationParameter = EntityDomain.GetConfigurationParameter(_configurationParameterID);
				return _configurationParameter;
			}
			set
			{
				if (_configurationParameter == value)
					return;
				// When only the ID is held and the incoming object carries that same ID, nothing
				// is stored or raised. For example, with ID 7 set, assigning parameter 7 leaves
				// the object unloaded, and the next read loads it from EntityDomain. On a clone
				// this skip is off, so the given instance is stored and the change is raised.
				if (!IsClone && _configurationParameter == null && value != null && _configurationParameterID == value.ID && !value.ID.IsNull)
					return;

				_configurationParameter = value;
				_configurationParameterID = _configurationParameter != null ? _configurationParameter.ID : EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("ConfigurationParameter"));
			}
		}

		[EntityExclude]
		public EntityID ConfigurationParameterID
		{
			get
			{
				// A loaded object's ID overrides the stored one, so the ID follows the object.
				if (_configurationParameter != null)
					_configurationParameterID = _configurationParameter.ID;
				return _configurationParameterID;
			}
			set
			{
				if (_configurationParameterID == value)
					return;
				_configurationParameterID = value;
				// Dropping the cached object makes the next read load the entity for the new ID.
				_configurationParameter = null;
				OnPropertyChanged(new PropertyChangedEventArgs("ConfigurationParameter"));
			}
		}

		/// <summary>
		/// Site the value applies to.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Site Site
		{
			get
			{
				if (_site == null && !_siteID.IsNull)
					_site = EntityDomain.GetSite(_siteID);
				return _site;
			}
			set
			{
				if (_site == value)
					return;
				// Same skip rule as for the parameter: never on a clone, and only when the site is
				// held by ID alone and the new site carries that ID.
				if (!IsClone && _site == null && value != null && _siteID == value.ID && !value.ID.IsNull)
					return;

				_site = value;
				_siteID = _site != null ? _site.ID : EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Site"));
			}
		}

		[EntityExclude]
		public EntityID SiteID
		{
			get
			{
				if (_site != null)
					_siteID = _site.ID;
				return _siteID;
			}
			set
			{
				if (_siteID == value)
					return;
				_siteID = value;
				_site = null;
				// Raised as Site rather than SiteID, so listeners watch one name for both paths.
				OnPropertyChanged(new PropertyChangedEventArgs("Site"));
			}
		}
	}
}
