/*
 * Bank account entity that links to its owning agent through a cached Agent object and its ID. The
 * Agent getter loads the owner from the domain on demand, and both setters keep the two fields
 * consistent and raise PropertyChanged as "Agent".
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Банковский счёт контрагента.
	/// </summary>
	[EntityReplication(400)]
	[EntityCollection(typeof(BankAccountCollection))]
	public class BankAccount : EntitySecureBase
	{
		#region Constructors

		protected BankAccount()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="BankAccount"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public BankAccount(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion

		#region Private Fields

		private Agent _agent = null;
		private EntityID _agentID = EntityID.Null;

		#endregion

		#region Public Properties

		/// <summary>
		/// Владелец счёта
		/// </summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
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
				// When no agent is loaded and the new one has the same non-null ID as the stored
				// one, the call changes nothing and raises no event; the agent is then loaded on
				// the next read.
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
				// Takes the ID from the loaded agent, so an ID the agent gets after being assigned
				// is returned.
				if (_agent != null)
					_agentID = _agent.ID;
				return _agentID;
			}
			set
			{
				if (_agentID == value) return;
				_agentID = value;
				// Clearing the cached agent makes the next Agent read fetch the one for the new
				// ID.
				_agent = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
			}
		}

		#endregion
	}
}
