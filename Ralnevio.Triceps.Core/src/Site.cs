/*
 * An entity for a site of the distributed database, with a code, a name and two optional defaults:
 * a customer Agent and a SecurityGroup. The strings start empty and raise PropertyChanged only on
 * an actual change. Each reference is kept as a cached object plus its EntityID, and the object is
 * loaded from EntityDomain (GetAgent, GetSecurityGroup) the first time it is read while only the
 * ID is set. Setting an ID discards the cached object and setting an object rewrites the ID; both
 * notify under the object property's name.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Узел (офис) распределённой базы; текущий узел определяется базой данных
	/// (EntityDomainTriceps.CurrentSiteDB).
	/// </summary>
	[EntityReplication(-3)]
	[EntityCollection(typeof(SiteCollection))]
	[EntityDefaultProperty("Name")]
	public class Site : EntitySecureBase
	{
		#region Constructors

		protected Site()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="Site"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public Site(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion

		#region Private Fields

		/// <summary>
		/// Both strings start empty rather than null, so a new site reads "" for Code and Name
		/// until they are set.
		/// </summary>
		private string _code = "";
		private string _name = "";

		private Agent _defaultCustomer = null;
		private EntityID _defaultCustomerID = EntityID.Null;

		private SecurityGroup _defaultSecurityGroup = null;
		private EntityID _defaultSecurityGroupID = EntityID.Null;

		#endregion

		#region Public Properties

		/// <summary>
		/// Код узла; последние два символа входят в префикс штрихкодов узла.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(50)]
		public string Code
		{
			get { return _code; }
			set
			{
				// String equality here is ordinal, so a value that differs only in case still
				// counts as a change and raises the event.
				if (_code == value) return;
				_code = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Code"));
			}
		}

		/// <summary>
		/// Наименование
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault]
		[EntityDispositionLength(200)]
		public string Name
		{
			get { return _name; }
			set
			{
				if (_name == value) return;
				_name = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Name"));
			}
		}

		/// <summary>
		/// Клиент по умолчанию
		/// </summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionNull(true)]
		public Agent DefaultCustomer
		{
			get
			{
				// Lazy load: the agent is fetched once per ID and cached; a null ID yields null
				// with no lookup.
				if (_defaultCustomer == null && !_defaultCustomerID.IsNull)
					_defaultCustomer = EntityDomain.GetAgent(_defaultCustomerID);
				return _defaultCustomer;
			}
			set
			{
				// No event is raised when the same agent is assigned, or when nothing is cached
				// and the agent's non-null ID equals the stored one.
				if (_defaultCustomer == value || (_defaultCustomer == null && value != null && _defaultCustomerID == value.ID && !value.ID.IsNull))
					return;
				_defaultCustomer = value;
				if (_defaultCustomer != null)
					_defaultCustomerID = _defaultCustomer.ID;
				else
					_defaultCustomerID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("DefaultCustomer"));
			}
		}

		[EntityExclude]
		public EntityID DefaultCustomerID
		{
			get
			{
				if (_defaultCustomer != null)
					_defaultCustomerID = _defaultCustomer.ID;
				return _defaultCustomerID;
			}
			set
			{
				if (_defaultCustomerID == value) return;
				_defaultCustomerID = value;
				// Dropping the cached agent makes the next DefaultCustomer read load the agent for
				// the new ID.
				_defaultCustomer = null;
				OnPropertyChanged(new PropertyChangedEventArgs("DefaultCustomer"));
			}
		}

		/// <summary>
		/// Группа доступа по умолчанию для записей, создаваемых на узле.
		/// </summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionNull(true)]
		public SecurityGroup DefaultSecurityGroup
		{
			get
			{
				// Same lazy load as DefaultCustomer, through EntityDomain.GetSecurityGroup.
				if (_defaultSecurityGroup == null && !_defaultSecurityGroupID.IsNull)
					_defaultSecurityGroup = EntityDomain.GetSecurityGroup(_defaultSecurityGroupID);
				return _defaultSecurityGroup;
			}
			set
			{
				if (_defaultSecurityGroup == value || (_defaultSecurityGroup == null && value != null && _defaultSecurityGroupID == value.ID && !value.ID.IsNull))
					return;
				_defaultSecurityGroup = value;
				if (_defaultSecurityGroup != null)
					_defaultSecurityGroupID = _defaultSecurityGroup.ID;
				else
					_defaultSecurityGroupID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("DefaultSecurityGroup"));
			}
		}

		[EntityExclude]
		public EntityID DefaultSecurityGroupID
		{
			get
			{
				// Returns the cached group's ID when one is loaded, overwriting the stored ID with
				// it.
				if (_defaultSecurityGroup != null)
					_defaultSecurityGroupID = _defaultSecurityGroup.ID;
				return _defaultSecurityGroupID;
			}
			set
			{
				if (_defaultSecurityGroupID == value) return;
				_defaultSecurityGroupID = value;
				// The event is raised as "DefaultSecurityGroup", so one listener name covers both
				// the object and the ID.
				_defaultSecurityGroup = null;
				OnPropertyChanged(new PropertyChangedEventArgs("DefaultSecurityGroup"));
			}
		}

		#endregion
	}
}
