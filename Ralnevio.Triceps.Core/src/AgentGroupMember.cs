/*
 * Member of an agent group that keeps its group link in two fields, the cached AgentGroup and its
 * ID. The object getter loads the group from the domain on demand, and both setters keep the two
 * fields in step and raise PropertyChanged as "AgentGroup".
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Член группы контрагентов (AgentGroup).
	/// </summary>
	[EntityReplication(2)]
	public class AgentGroupMember : EntitySecureBase
	{
		#region Constructors

		protected AgentGroupMember()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="AgentGroupMember"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public AgentGroupMember(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion

		#region Private Fields

		private AgentGroup _agentGroup = null;
		private EntityID _agentGroupID = EntityID.Null;

		#endregion

		#region Public Properties

		/// <summary>
		/// Группа
		/// </summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionNull(false)]
		public AgentGroup AgentGroup
		{
			get
			{
				if (_agentGroup == null && !_agentGroupID.IsNull)
					_agentGroup = EntityDomain.GetAgentGroup(_agentGroupID);
				return _agentGroup;
			}
			set
			{
				// Assigning a group whose non-null ID already matches the stored ID, while no
				// group is loaded, is a no-op and raises no event.
				if (_agentGroup == value || (_agentGroup == null && value != null && _agentGroupID == value.ID && !value.ID.IsNull))
					return;
				_agentGroup = value;
				if (_agentGroup != null)
					_agentGroupID = _agentGroup.ID;
				else
					_agentGroupID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("AgentGroup"));
			}
		}

		[EntityExclude]
		public EntityID AgentGroupID
		{
			get
			{
				// Takes the ID from the loaded group, so a group that received its ID later is
				// still reported correctly.
				if (_agentGroup != null)
					_agentGroupID = _agentGroup.ID;
				return _agentGroupID;
			}
			set
			{
				if (_agentGroupID == value) return;
				_agentGroupID = value;
				// Clears the cached group so the next AgentGroup read fetches the one for the new
				// ID.
				_agentGroup = null;
				OnPropertyChanged(new PropertyChangedEventArgs("AgentGroup"));
			}
		}

		#endregion
	}
}
