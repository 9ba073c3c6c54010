using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;


namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Collection of: ConversationStepMap
	/// </summary>
	public class ConversationStepMapCollection : TricepsEntityCollection
	{
		public ConversationStepMapCollection(CollectionState state) : base(state)
		{
			// Set in both constructors so every instance tracks changes the same way, whichever
			// constructor built it.
			SmartTracking = true;
		}
		
		public ConversationStepMapCollection() : base()
		{
			SmartTracking = true;
		}

        // Strongly typed methods

		public void Insert(int index, ConversationStepMap value)
		{
			base.List.Insert(index, value);
		}

	
		public int Add(ConversationStepMap value)
		{
			return base.List.Add(value);
		}

		public void Remove(ConversationStepMap value)
		{
			base.List.Remove(value);
		}

		public ConversationStepMap this[int index]  
		{
			get { return ((ConversationStepMap)(base.List[index])); }
			set { base.List[index] = value; }
		}

		public int IndexOf(ConversationStepMap value)
		{
			return base.List.IndexOf(value);
		}

		public bool Contains(ConversationStepMap value)
		{
			return base.List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// The base check runs first. Anything not a ConversationStepMap is then rejected, null
			// included, since a null reference is never of that type.
			if (!(value is ConversationStepMap))
				throw new ArgumentException("value should be ConversationStepMap for this collection", "value");
		}
	}

	/// <summary>
	/// Collection of: EnterpriseAgent
	/// </summary>
	public class EnterpriseAgentCollection : EntityCollection
	{
		public EnterpriseAgentCollection(CollectionState state) : base(state)
		{
		}
		
		public EnterpriseAgentCollection() : base()
		{
		}

        // Strongly typed methods

		public void Insert(int index, EnterpriseAgent value)
		{
			base.List.Insert(index, value);
		}

	
		public int Add(EnterpriseAgent value)
		{
			return base.List.Add(value);
		}

		public void Remove(EnterpriseAgent value)
		{
			base.List.Remove(value);
		}

		public EnterpriseAgent this[int index]  
		{
			get { return ((EnterpriseAgent)(base.List[index])); }
			set { base.List[index] = value; }
		}

		public int IndexOf(EnterpriseAgent value)
		{
			return base.List.IndexOf(value);
		}

		public bool Contains(EnterpriseAgent value)
		{
			return base.List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			if (!(value is EnterpriseAgent))
				throw new ArgumentException("value should be EnterpriseAgent for this collection", "value");
		}
	}

	[EntityCollection(typeof(EnterpriseAgentCollection))]
	[EntityNonParameter]
	[EntityDefaultProperty("Agent")]
	public class EnterpriseAgent : EntitySecureBase
	{
		
		// Properties

		/// <summary>
		/// The Enterprise entity that this EnterpriseAgent belongs to such that
		/// all associated Enterprise information will be extracted from with this
		/// individual EnterpriseAgent entity.
		/// </summary>
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[MapIgnore]
		public Enterprise Enterprise
		{
			get 
			{
				// Loads the Enterprise from the domain on first read, and only when an identifier
				// is held. With a null identifier the getter returns null without a lookup.
				if (_enterprise == null &&
					!(_enterpriseID.IsNull))
					_enterprise = EntityDomain.GetEnterprise(_enterpriseID);
				return _enterprise;
			}
			set
			{
				if (_enterprise == value)
					return;
				// If nothing is loaded yet and the new entity's non-null ID matches the identifier
				// already held, the assignment counts as no change. No event is raised, and the
				// entity is loaded on the next read.
				if (_enterprise == null && value != null &&
					_enterpriseID  == value.ID &&
					!(value.ID.IsNull))
						return;
				_enterprise = value;
				// Clearing the entity also clears the identifier, so the getter will not load it
				// again.
				if (_enterprise != null)
					_enterpriseID = _enterprise.ID;
				else
					_enterpriseID = EntityID.Null;
				// Raised only after the entity and its identifier agree.
				OnPropertyChanged(new PropertyChangedEventArgs("Enterprise"));
			}
		}

		/// <summary>
		/// The identifier of the Enterprise entity associated with this
		/// EnterpriseAgent instance.  It is conceptually a property of
		/// associating entity, but functionally it is used like a property of 
		/// the associated entity.  In other words, this EnterpriseAgent
		/// instance doesn't use a property named EnterpriseAgentID to
		/// hold the identifier of one of its entities; rather, per the
		/// foreign key named EnterpriseAgentEnterpriseForeignKey, the
		/// EnterpriseAgent's property named EnterpriseID holds the value for a
		/// EnterpriseAgent instance.
		/// </summary>
		[EntityExclude]
		public EntityID EnterpriseID
		{
			get
			{
				// The loaded entity's ID takes precedence over the stored one, so an ID given to
				// the entity after it was assigned still shows here.
				if (_enterprise != null)
					_enterpriseID = _enterprise.ID;
				return _enterpriseID;
			}
			set
			{
				if (_enterpriseID == value) 
					return;
				_enterpriseID = value;
				// Drops the loaded entity so the next read of Enterprise loads the one matching
				// the new identifier. The event names Enterprise, not EnterpriseID, so listeners
				// watch one property for both.
				_enterprise = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Enterprise"));
			}
		}

		/// <summary>
		/// The Agent entity that this EnterpriseAgent belongs to such that
		/// all associated Agent information will be extracted from with this
		/// individual EnterpriseAgent entity.
		/// </summary>
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Outside)]
		[MapIgnore]
		public Agent Agent
		{
			get 
			{
				// Same on-demand load as Enterprise, through GetAgent.
				if (_agent == null &&
					!(_agentID.IsNull))
					_agent = EntityDomain.GetAgent(_agentID);
				return _agent;
			}
			set
			{
				if (_agent == value)
					return;
				// Same rule as for Enterprise: a matching non-null ID with nothing loaded raises
				// no event.
				if (_agent == null && value != null &&
					_agentID  == value.ID &&
					!(value.ID.IsNull))
						return;
				_agent = value;
				if (_agent != null)
					_agentID = _agent.ID;
				else
					_agentID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
			}
		}

		/// <summary>
		/// The identifier of the Agent entity associated with this
		/// EnterpriseAgent instance.  It is conceptually a property of
		/// associating entity, but functionally it is used like a property of 
		/// the associated entity.  In other words, this EnterpriseAgent
		/// instance doesn't use a property named EnterpriseAgentID to
		/// hold the identifier of one of its entities; rather, per the
		/// foreign key named EnterpriseAgentAgentForeignKey, the
		/// EnterpriseAgent's property named AgentID holds the value for a
		/// EnterpriseAgent instance.
		/// </summary>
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
				if (_agentID == value) 
					return;
				_agentID = value;
				// As with EnterpriseID, the cached Agent is dropped and the change is announced
				// under Agent.
				_agent = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
			}
		}

		// private members

        private Enterprise _enterprise;
        private Agent _agent;
        /// <summary>
        /// Both identifiers start as EntityID.Null, so a new link looks nothing up until one side
        /// is set.
        /// </summary>
        private EntityID _enterpriseID = EntityID.Null;
        private EntityID _agentID = EntityID.Null;
        
		// construction
		
		/// <summary>
		/// Entity constructor needed for the Entity infrastructure to create
		/// instances of this class.
		/// </summary>
        protected EnterpriseAgent () : base()
		{	
		}

		/// <summary>
		/// General constructor for developer use.
		/// </summary>
		/// <param name="entityDomain">the IEntityDomain for which this entity will be a part</param>
		public EnterpriseAgent (IEntityDomain entityDomain) : base(entityDomain)
		{
		}
	}
}
