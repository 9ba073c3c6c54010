/*
 * Base for dictionary values that belong to an agent. It keeps an Agent reference and its EntityID
 * side by side: setting either one updates the other, and the entity itself is loaded from
 * EntityDomain only when Agent is first read. Both setters raise PropertyChanged under the name
 * "Agent". ToString and ShortName use the agent when one resolves and fall back otherwise.
 */
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Словарь. Значение. Для агента
    /// </summary>
    [EntityJournal]
    [EntityReplication(1)]
    [EntityDefaultProperty("Name")]
    [EntityDispositionSoftDelete()]
    [EntityDescription("Словари")]
    public abstract class AbstractAgentDictionaryValue : AbstractDictionaryValue
    {
        protected AbstractAgentDictionaryValue(IEntityDomain entityDomain) : base(entityDomain) { }

        #region Agent
        /// <summary>
        /// Cached agent; when it is null, _agentID alone identifies the agent.
        /// </summary>
        private Agent _agent;
        private EntityID _agentID = EntityID.Null;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.VisibleAlways)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityDispositionNull(false)]
		public Agent Agent
		{
			get
			{
                // Lazy load: runs only while nothing is cached and the ID is set, so a null ID
                // leaves Agent null without a lookup.
                if (_agent == null && !_agentID.IsNull)
                    _agent = (Agent)EntityDomain.GetEntity(typeof(Agent), _agentID);
				return _agent;
			}
			set
			{
                if (_agent == value)
                    return;
			    // Outside clones, an entity whose non-null ID equals the stored ID is not taken
			    // while nothing is loaded, so no change event fires; a clone always takes the
			    // value and raises the event.
			    if (!IsClone && ((_agent == value)
                                 || (_agent == null && value != null && _agentID == value.ID &&
                                     !value.ID.IsNull)))
			        return;
				_agent = value;
                if (_agent != null)
                    _agentID = _agent.ID;
                else
                    _agentID = EntityID.Null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Agent"));
			}
		}
        [EntityExclude]
        public EntityID AgentID
        {
            get
            {
                // Re-reads the ID from a loaded agent so the stored ID follows that entity's
                // current ID.
                if (_agent != null)
                    _agentID = _agent.ID;
                return _agentID;
            }
            set
            {
                if (_agentID == value) return;
                _agentID = value;
                // Dropping the cache makes the next Agent read load the entity for the new ID.
                _agent = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Agent"));
            }
        }
        #endregion
        public override string ToString()
        {
            return Agent != null ? Agent.ToString() : base.ToString();
        }
        /// <summary>
        /// Краткое имя
        /// </summary>
        [EntityDispositionSkip()]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore]
        [System.ComponentModel.ReadOnly(true)]
        public string ShortName
        {
            get
            {
                // Returns an empty string, not null, when no agent resolves.
                return Agent != null ? Agent.ShortName : "";
            }
        }
	}
}
