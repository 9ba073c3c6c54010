/*
 * Records one conversation as a workflow entity: when it happened, what was said, its kind and
 * reason, and three references. These are the agent it concerns, the agent actually spoken with
 * and the responsible user. Each reference is held as an object plus an EntityID. The object
 * getter loads it from EntityDomain on first read and caches it, and the ID setter discards the
 * cache so the next read reloads. Setters raise PropertyChanged only when the value differs, and
 * each ID setter raises under its object property's name.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Conversation with an agent (a phone call, a meeting, a message...) recorded as a workflow
    /// document: who was spoken with, why, by whom and what was said.
    /// </summary>
    [EntityReplication(54)]
    [EntityCollection(typeof(ConversationCollection))]
    public class Conversation : EntityWorkflowBase
    {
        #region Constructors

        protected Conversation() { }

        public Conversation(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

        #endregion
        #region Fields

        /// <summary>
        /// Set to local DateTime.Now when the object is built, so a new conversation is dated at
        /// its creation until something assigns another date.
        /// </summary>
        private DateTime _conversationDate = DateTime.Now;
        /// <summary>
        /// Empty rather than null by default, although the setter accepts null.
        /// </summary>
        private string _content = "";
        /// <summary>
        /// Agent pair: the object is only a cache filled from _agentID, and _agentID is what
        /// changes when AgentID is set.
        /// </summary>
        private Agent _agent;
        private EntityID _agentID = EntityID.Null;
        /// <summary>
        /// Spoke has its own pair, so it can name the same agent as Agent or a different one.
        /// </summary>
        private Agent _spoke;
        private EntityID _spokeID = EntityID.Null;
        /// <summary>
        /// New conversations default to a phone call made for an information request.
        /// </summary>
        private ConversationType _type = ConversationType.Phone;
        private ReasonType _reason = ReasonType.InfoRequest;
        /// <summary>
        /// Responsible user pair, loaded through GetUser rather than GetAgent.
        /// </summary>
        private User _responsible;
        private EntityID _responsibleID = EntityID.Null;
        private string _externalLink = "";

        #endregion
        #region Properties

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.CurrentDateTime)]
        public DateTime ConversationDate
        {
            get { return _conversationDate; }
            set
            {
                // DateTime equality compares ticks, so reassigning the same instant raises
                // nothing.
                if (_conversationDate == value) return;
                _conversationDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ConversationDate"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        [EntityDispositionLength(4000)]
        public string Content
        {
            get { return _content; }
            set
            {
                if (_content == value) return;
                _content = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Content"));
            }
        }

        /// <summary>
        /// The client the conversation is about.
        /// </summary>
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        [EntityDispositionNull(true)]
        public Agent Agent
        {
            get
            {
                // Loads only when nothing is cached and the ID is not Null. With a Null ID the
                // getter returns null and makes no call.
                if (_agent == null && !_agentID.IsNull) _agent = EntityDomain.GetAgent(_agentID);
                return _agent;
            }
            set
            {
                // Skips both the same reference and the case where only the ID is held and the new
                // agent carries it. With _agentID 9 and an agent of ID 9, nothing is stored and no
                // event fires, and the next read loads agent 9 from EntityDomain.
                if (_agent == value || (_agent == null && value != null && _agentID == value.ID && !value.ID.IsNull)) return;
                _agent = value;
                if (_agent != null) _agentID = _agent.ID;
                else _agentID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
            }
        }

        [EntityExclude]
        public EntityID AgentID
        {
            get
            {
                // A loaded agent's ID overrides the stored ID, so the ID follows the object.
                if (_agent != null) _agentID = _agent.ID;
                return _agentID;
            }
            set
            {
                if (_agentID == value) return;
                _agentID = value;
                // Dropping the cache makes the next Agent read load the new ID.
                _agent = null;
                // Raised as Agent, not AgentID, so one name covers both paths.
                OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
            }
        }

        /// <summary>
        /// The person actually spoken with; may differ from Agent (e.g. a contact of a company).
        /// </summary>
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        [EntityDispositionNull(true)]
        public Agent Spoke
        {
            get
            {
                // Same lazy load as Agent but from _spokeID, so the two references never share a
                // cache.
                if (_spoke == null && !_spokeID.IsNull) _spoke = EntityDomain.GetAgent(_spokeID);
                return _spoke;
            }
            set
            {
                // Same skip rule as Agent: the same reference, or an ID-only state whose ID
                // matches the new agent, returns without an event.
                if (_spoke == value || (_spoke == null && value != null && _spokeID == value.ID && !value.ID.IsNull)) return;
                _spoke = value;
                if (_spoke != null) _spokeID = _spoke.ID;
                else _spokeID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Spoke"));
            }
        }

        [EntityExclude]
        public EntityID SpokeID
        {
            get
            {
                // A loaded Spoke object's ID overrides the stored one.
                if (_spoke != null) _spokeID = _spoke.ID;
                return _spokeID;
            }
            set
            {
                if (_spokeID == value) return;
                _spokeID = value;
                // Clearing the cache forces a reload of the person spoken with, using the new ID.
                _spoke = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Spoke"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        public ConversationType Type
        {
            get { return _type; }
            set
            {
                if (_type == value) return;
                _type = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Type"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        public ReasonType Reason
        {
            get { return _reason; }
            set
            {
                if (_reason == value) return;
                _reason = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Reason"));
            }
        }

        /// <summary>
        /// The user who held the conversation.
        /// </summary>
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        [EntityDispositionNull(true)]
        public User Responsible
        {
            get
            {
                // Users come from GetUser. A Null ID returns null without a lookup.
                if (_responsible == null && !_responsibleID.IsNull) _responsible = EntityDomain.GetUser(_responsibleID);
                return _responsible;
            }
            set
            {
                // Skips when the user is held by ID only and the new user has that ID. Assigning
                // null clears both the object and the ID.
                if (_responsible == value || (_responsible == null && value != null && _responsibleID == value.ID && !value.ID.IsNull)) return;
                _responsible = value;
                if (_responsible != null) _responsibleID = _responsible.ID;
                else _responsibleID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Responsible"));
            }
        }

        [EntityExclude]
        public EntityID ResponsibleID
        {
            get
            {
                if (_responsible != null) _responsibleID = _responsible.ID;
                return _responsibleID;
            }
            set
            {
                if (_responsibleID == value) return;
                _responsibleID = value;
                // The next Responsible read loads the user for the new ID.
                _responsible = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Responsible"));
            }
        }

        /// <summary>
        /// Link to an outside record of the conversation, e.g. the call recording's file name.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        [EntityDispositionLength(1000)]
        public string ExternalLink
        {
            get { return _externalLink; }
            set
            {
                if (_externalLink == value) return;
                _externalLink = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ExternalLink"));
            }
        }

        #endregion
    }
}
