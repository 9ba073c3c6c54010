/*
 * Agent group entity whose Parent link and member list are resolved lazily through the entity
 * domain. Parent and ParentID share two fields, the cached group and its ID, and both setters keep
 * them consistent and raise PropertyChanged under the name "Parent". AgentGroupMembers is built on
 * first read, either empty or from a domain query for members pointing at this group, and
 * AgentGroupMembersLoaded reports whether that has already happened.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Группа контрагентов; группы образуют дерево через Parent, состав группы — AgentGroupMembers.
	/// </summary>
	[EntityReplication(1)]
	[EntityCollection(typeof(AgentGroupCollection))]
	public class AgentGroup : EntityAuditedBase
	{
		#region Constructors

		protected AgentGroup()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="AgentGroup"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public AgentGroup(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion

		#region Private Fields

		/// <summary>
		/// May stay null while _parentID holds a value, until Parent is read and the group is
		/// fetched from the domain.
		/// </summary>
		private AgentGroup _parent = null;
		private EntityID _parentID = EntityID.Null;
		private EntityCollection _agentGroupMembers;

		#endregion

		#region Public Properties

		/// <summary>
		/// Родительская группа
		/// </summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionNull(true)]
		public AgentGroup Parent
		{
			get
			{
				if (_parent == null && !_parentID.IsNull)
					_parent = EntityDomain.GetAgentGroup(_parentID);
				return _parent;
			}
			set
			{
				// When the parent is not loaded yet and the new group carries the same non-null
				// ID, nothing changes and no event is raised; the cached object stays null until
				// the next read loads it.
				if (_parent == value || (_parent == null && value != null && _parentID == value.ID && !value.ID.IsNull))
					return;
				_parent = value;
				if (_parent != null)
					_parentID = _parent.ID;
				else
					_parentID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Parent"));
			}
		}

		[EntityExclude]
		public EntityID ParentID
		{
			get
			{
				// Takes the ID from the loaded parent, so an ID the parent gets after it was
				// assigned is still returned.
				if (_parent != null)
					_parentID = _parent.ID;
				return _parentID;
			}
			set
			{
				if (_parentID == value) return;
				_parentID = value;
				// Dropping the cached group makes the next Parent read load the group for the new
				// ID.
				_parent = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Parent"));
			}
		}

		#endregion

		#region Child Collections

		/// <summary>
		/// Члены группы (AgentGroupMember)
		/// </summary>
		[MapIgnore]
		[MapCollection]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		[ChildEntityCollection(typeof(AgentGroupMember), "AgentGroup")]
		public EntityCollection AgentGroupMembers
		{
			get
			{
				if (_agentGroupMembers == null)
				{
					// An unsaved or cloned group gets an empty collection and no query, and
					// because the field is then set it is not reloaded after the group is saved.
					if (ID.IsNull || IsClone)
						_agentGroupMembers = new EntityCollection();
					else
					{
						Condition condition = new Condition(Expression.Equal(Expression.Property("AgentGroup"), Expression.Constant(this)));
						_agentGroupMembers = (EntityCollection)EntityDomain.List(typeof(AgentGroupMember), "Condition", condition);
					}
					_agentGroupMembers.TrackingAll = true;
					_agentGroupMembers.SetRelation(typeof(AgentGroupMember), "AgentGroup", this);
				}
				return _agentGroupMembers;
			}
		}

		/// <summary>
		/// Needed by the "AgentGroupMembers" child collection the domain registers on AgentGroup.
		/// </summary>
		[MapIgnore]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public bool AgentGroupMembersLoaded
		{
			// Reading this does not trigger the load that AgentGroupMembers performs.
			get { return _agentGroupMembers != null; }
		}

		#endregion
	}
}
