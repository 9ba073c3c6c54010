/*
 * An abstract base for workflow documents that holds a money total rounded to two decimals and two
 * optional agent references, Target and To. Each reference is kept twice, as a cached Agent and as
 * its EntityID. The Agent is loaded through EntityDomain.GetAgent the first time the property is
 * read while only the ID is known. Setting an ID drops the cached object, setting an object
 * rewrites the ID, and both raise PropertyChanged under the object property's name.
 * AutocompleteAgent and GetAdditionalInfo are hooks for derived documents; the base only checks
 * the prefix and passes the text through.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Base of the formal documents (invoice, waybill, incoming waybill, expense bill): a workflow
    /// document between two agents, Target and To, with a money total.
    /// </summary>
    [DataContract()]
    public abstract class EntityFormalBase : EntityWorkflowBase
    {
        #region Constructors

        protected EntityFormalBase() { }
        protected EntityFormalBase(IEntityDomain entityDomain) : base(entityDomain) { }

        #endregion
        #region Fields

        /// <summary>
        /// Holds the total after the TotalMoney setter has rounded it to two decimals.
        /// </summary>
        private double _totalMoney;
        private Agent _target;
        /// <summary>
        /// Starts as EntityID.Null, so Target reads null without asking the domain until an ID or
        /// an agent is assigned.
        /// </summary>
        private EntityID _targetID = EntityID.Null;
        private Agent _to;
        private EntityID _toID = EntityID.Null;

        #endregion
        #region Properties

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        [EntityDispositionType("decimal(24,2)")]
        public virtual double TotalMoney
        {
            get { return _totalMoney; }
            set
            {
                // The check compares against the rounded value, so a write that differs only past
                // the second decimal is ignored. With 12.35 stored, setting 12.351 rounds to 12.35
                // and raises no event, while setting 12.36 stores 12.36 and notifies.
                if (_totalMoney == Math.Round(value, 2)) return;
                _totalMoney = Math.Round(value, 2);
                OnPropertyChanged(new PropertyChangedEventArgs("TotalMoney"));
            }
        }

        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        [EntityDispositionNull(true)]
        public Agent Target
        {
            get
            {
                // Lazy load: when only the ID is known, the agent is fetched once and cached; a
                // null ID returns null without a lookup.
                if (_target == null && !_targetID.IsNull) _target = EntityDomain.GetAgent(_targetID);
                return _target;
            }
            set
            {
                // The change is skipped when the same instance is assigned. It is also skipped
                // when nothing is cached yet and the new agent carries the non-null ID already
                // stored, so attaching the loaded object for a known ID raises no event.
                if (
                            _target == value
                        || (
                                _target == null
                                && value != null
                                && _targetID == value.ID
                                && !value.ID.IsNull
                           )
                   ) return;
                _target = value;
                if (_target != null) _targetID = _target.ID;
                else _targetID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Target"));
            }
        }

        [EntityExclude]
        public EntityID TargetID
        {
            get
            {
                // Refreshes the stored ID from the cached agent before returning it, so the ID
                // follows the agent's current ID.
                if (_target != null) _targetID = _target.ID;
                return _targetID;
            }
            set
            {
                if (_targetID == value) return;
                _targetID = value;
                // Drops the cached agent so the next Target read loads the agent for the new ID;
                // the event is raised as "Target", not "TargetID".
                _target = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Target"));
            }
        }

        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        [EntityDispositionNull(true)]
        public Agent To
        {
            get
            {
                // Same lazy load as Target, keyed by _toID and also going through
                // EntityDomain.GetAgent.
                if (_to == null && !_toID.IsNull) _to = EntityDomain.GetAgent(_toID);
                return _to;
            }
            set
            {
                if (
                            _to == value
                        || (
                                _to == null
                                && value != null
                                && _toID == value.ID
                                && !value.ID.IsNull
                           )
                   ) return;
                _to = value;
                if (_to != null) _toID = _to.ID;
                else _toID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("To"));
            }
        }

        [EntityExclude]
        public EntityID ToID
        {
            get
            {
                if (_to != null) _toID = _to.ID;
                return _toID;
            }
            set
            {
                if (_toID == value) return;
                _toID = value;
                _to = null;
                // Listeners see "To" whether the object or the ID was changed.
                OnPropertyChanged(new PropertyChangedEventArgs("To"));
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Fills the document from the agent named by <paramref name="agentPrefix"/> ("Target" or
        /// "To"); derived documents copy what they keep of that agent (e.g. its contract). The
        /// base keeps no agent details of its own, so it only checks the prefix.
        /// </summary>
        public virtual void AutocompleteAgent(string agentPrefix, bool allowChangeName, bool allowChangeLegalInfo, bool allowChangeAddress)
        {
            // The comparison is case-sensitive and a null prefix also fails it, so an override
            // that calls the base first gets this check before it copies anything.
            if (agentPrefix != "Target" && agentPrefix != "To")
                throw new ArgumentException("agentPrefix should be \"Target\" or \"To\"", "agentPrefix");
        }

        /// <summary>
        /// Returns the additional information shown for <paramref name="agent"/>; derived documents
        /// append to <paramref name="additionalInfo"/> (e.g. the agent's phones).
        /// </summary>
        protected virtual string GetAdditionalInfo(Agent agent, string additionalInfo)
        {
            // Returns the given text unchanged, null included.
            return additionalInfo;
        }

        #endregion
    }
}
