/*
 * Enterprise entity that links to one Agent and carries a disabled flag. The agent is held both as
 * an object and as its EntityID. Reading Agent loads it through the entity domain when only the ID
 * is known, and reading AgentID refreshes the ID from a loaded agent. Writing either one raises
 * the Agent change event, and IsDisabled raises its own event only when the value actually
 * changes.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Предприятие (юридическое лицо учёта), от имени которого оформляются документы.
	/// </summary>
	[EntityReplication(1)]
	[EntityCollection(typeof(EnterpriseCollection))]
	[EntityDefaultProperty("Agent")]
	public class Enterprise : EntityAuditedBase
	{
		#region Constructors

		protected Enterprise()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="Enterprise"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public Enterprise(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion

		#region Private Fields

		private Agent _agent = null;
		private EntityID _agentID = EntityID.Null;
		private bool _isDisabled = false;

		#endregion

		#region Public Properties

		/// <summary>
		/// Контрагент предприятия
		/// </summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault]
		[EntityDispositionNull(false)]
		public Agent Agent
		{
			get
			{
				if (_agent == null && !_agentID.IsNull)
					_agent = EntityDomain.GetAgent(_agentID);
				return _agent;
			}
			set
			{
				// Skips the write for the same reference, or when no agent is loaded yet but the
				// incoming agent's non-null ID matches the stored one. A null value clears the ID
				// to EntityID.Null.
				if (_agent == value || (_agent == null && value != null && _agentID == value.ID && !value.ID.IsNull))
					return;
				_agent = value;
				if (_agent != null)
					_agentID = _agent.ID;
				else
					_agentID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
			}
		}

		[EntityExclude]
		public EntityID AgentID
		{
			get
			{
				if (_agent != null)
					_agentID = _agent.ID;
				return _agentID;
			}
			set
			{
				if (_agentID == value) return;
				_agentID = value;
				// Dropping the loaded agent makes the next Agent read fetch the agent for the new
				// ID.
				_agent = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
			}
		}

		/// <summary>
		/// Отключено; отключённые предприятия не попадают в ListEnterprises(false).
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		public bool IsDisabled
		{
			get { return _isDisabled; }
			set
			{
				if (_isDisabled == value) return;
				_isDisabled = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IsDisabled"));
			}
		}

		#endregion
	}
}
