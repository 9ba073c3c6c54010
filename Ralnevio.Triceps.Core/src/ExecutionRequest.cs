/*
 * Describes an execution request entity with a target site, a reference to another entity of any
 * type, and a text result. The site and the reference are each kept twice, as an ID and as a
 * cached object. The ID setters drop the cached object, the object getters load it from
 * EntityDomain on the first read when an ID is set, and the ID getters copy the ID back from a
 * loaded object. A changed value raises PropertyChanged, and assigning an equal value returns
 * early without raising it.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;


namespace Ralnevio.Triceps.Core.Entities
{
    [EntityNonParameter()]
    [EntityCollection(typeof(ExecutionRequestCollection))]
    [EntityReplication(2000)]
    public class ExecutionRequest : EntityWorkflowBase
    {
        private string _comment;
        private EntityID _referenceID = EntityID.Null;
        private TricepsEntityBase _reference = null;
        private string _referenceType = null;
        private EntityID _targetSiteID = EntityID.Null;
        private Site _targetSite = null;
        private string _executionResult = null;

        public ExecutionRequest(IEntityDomain entityDomain)
            : base(entityDomain)
        { }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Data)]
        [MapIgnore]
        public Site TargetSite
        {
            get
            {
                // The site is looked up only once, and a null ID leaves the result null without
                // any lookup.
                if (_targetSite == null && !_targetSiteID.IsNull)
                    _targetSite = EntityDomain.GetSite(_targetSiteID);
                return _targetSite;
            }
            set
            {
                // Because && binds before ||, this returns when the same object is assigned again.
                // It also returns when no site is loaded yet and the new site has the stored,
                // non-null ID, so assigning the matching object to an ID-only request raises no
                // event.
                if (_targetSite == value || _targetSite == null && value != null && _targetSiteID == value.ID && value.ID != EntityID.Null)
                    return;
                _targetSite = value;
                if (_targetSite != null)
                    _targetSiteID = _targetSite.ID;
                else
                    _targetSiteID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("TargetSite"));
            }
        }

        [EntityExclude]
        public EntityID TargetSiteID
        {
            get
            {
                // A loaded site takes precedence over the stored ID, so the returned ID matches
                // any site that is already loaded.
                if (_targetSite != null)
                    _targetSiteID = _targetSite.ID;
                return _targetSiteID;
            }
            set
            {
                if (_targetSiteID == value)
                    return;
                _targetSiteID = value;
                // Clearing the cache makes the next TargetSite read load the site for the new ID,
                // and the event is raised under the name TargetSite.
                _targetSite = null;
                OnPropertyChanged(new PropertyChangedEventArgs("TargetSite"));
            }
        }


        [EntityPropertyReplication(ReplicationDirection.Export)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Data)]
        public string ReferenceType
        {
            get { return _referenceType; }
            set
            {
                if (_referenceType == value)
                    return;
                _referenceType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ReferenceType"));
            }
        }

        [EntityExclude]
        [EntityPropertyReplication(ReplicationDirection.Export)]
        public EntityID ReferenceID
        {
            get
            {
                if (_reference != null)
                    _referenceID = _reference.ID;
                return _referenceID;
            }
            set
            {
                if (_referenceID == value)
                    return;
                // The stored ReferenceType is left as it was, so a later Reference read looks up
                // the new ID under the type that was set before.
                _referenceID = value;
                _reference = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Data), EntityPropertyDefault(EntityPropertyDefaultStyle.Default)]
        [MapIgnore]
        public TricepsEntityBase Reference
        {
            get
            {
                // The lookup uses ReferenceType together with the id. Its result is cast to
                // TricepsEntityBase, the same type the setter accepts.
                if (_reference == null && !_referenceID.IsNull)
                    _reference = (TricepsEntityBase)EntityDomain.GetReference(_referenceType, _referenceID);
                return _reference;
            }
            set
            {
                if (_reference == value)
                    return;
                _reference = value;
                if (_reference != null)
                    _referenceID = _reference.ID;
                else
                    _referenceID = EntityID.Null;
                // The type name comes from the runtime class, so an object of a derived class
                // stores that class's name rather than TricepsEntityBase. Clearing the reference
                // clears the type as well.
                if (_reference != null)
                    _referenceType = _reference.GetType().Name;
                else
                    _referenceType = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Reference"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Data)]
        public string ExecutionResult
        {
            get { return _executionResult; }
            set
            {
                if (_executionResult == value)
                    return;
                _executionResult = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ExecutionResult"));
            }
        }
    }
}
