using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Base of the workflow documents: a numbered, audited record of a site that is in a named
    /// state and moves between states through operations run by the database.
    /// </summary>
    [DataContract()]
    public abstract class EntityWorkflowBase : EntityAuditedBase, IEntityWorkflow, ISiteEntity
    {
        #region Constructors

        protected EntityWorkflowBase() { }
        protected EntityWorkflowBase(IEntityDomain entityDomain) : base(entityDomain) { }

        #endregion
        #region Fields

        private string _number;
        private string _state;
        private Site _site;
        private EntityID _siteID = EntityID.Null;
        private EntityRelationCollection _relations;

        #endregion
        #region Properties

        /// <summary>
        /// Document number; its prefix names the document type (see EntityDomainTriceps.GetEntityByNumber).
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        [EntityDispositionLength(50)]
        public string Number
        {
            get { return _number; }
            set
            {
                if (_number == value) return;
                _number = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Number"));
            }
        }

        /// <summary>
        /// Name of the workflow state, e.g. "draft" or "executed".
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        [EntityDispositionLength(32)]
        public string State
        {
            get { return _state; }
            set
            {
                if (_state == value) return;
                _state = value;
                OnPropertyChanged(new PropertyChangedEventArgs("State"));
            }
        }

        /// <summary>
        /// Name of the workflow the document follows: its entity type name, the base type's name
        /// for a hidden entity (the key of TricepsWorkflow+&lt;Type&gt; and of the state
        /// translations).
        /// </summary>
        [MapIgnore, EntityExclude, EntityDispositionSkip, Browsable(false)]
        public string Signature
        {
            get { return this is IHiddenEntity ? GetType().BaseType.Name : GetType().Name; }
        }

        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List)]
        [EntityDispositionNull(true)]
        public Site Site
        {
            get
            {
                if (_site == null && !_siteID.IsNull) _site = EntityDomain.GetSite(_siteID);
                return _site;
            }
            set
            {
                if (
                            _site == value
                        || (
                                _site == null
                                && value != null
                                && _siteID == value.ID
                                && !value.ID.IsNull
                           )
                   ) return;
                _site = value;
                if (_site != null) _siteID = _site.ID;
                else _siteID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("Site"));
            }
        }

        [EntityExclude]
        public EntityID SiteID
        {
            get
            {
                if (_site != null) _siteID = _site.ID;
                return _siteID;
            }
            set
            {
                if (_siteID == value) return;
                _siteID = value;
                _site = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Site"));
            }
        }

        /// <summary>
        /// Active relations with this document at either end; loaded once, dropped on Reload.
        /// </summary>
        [MapIgnore, EntityExclude, EntityDispositionSkip]
        public EntityRelationCollection Relations
        {
            get
            {
                if (_relations == null)
                {
                    if (ID.IsNull)
                        _relations = new EntityRelationCollection();
                    else
                        _relations = EntityDomain.ListRelatedEntities(this);
                }
                return _relations;
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Runs the workflow operation in the database (sp_&lt;Type&gt;_&lt;operation&gt;) and loads
        /// the result back into this document.
        /// </summary>
        public void Execute(string operation)
        {
            EntityDomain.Execute(this, operation);
        }

        /// <summary>
        /// Signs the document through the domain's "SignDocument" query (registered for Payment
        /// and Obligation).
        /// </summary>
        public TricepsEntityBase Sign(User user)
        {
            if (IsClone)
                throw new InvalidOperationException("Clone cannot be signed");
            return (TricepsEntityBase)EntityDomain.Load(GetType(), "SignDocument", this, user);
        }

        public TricepsEntityBase MoveToSite(Site site)
        {
            if (IsClone)
                throw new InvalidOperationException("Clone cannot be moved");
            return (TricepsEntityBase)EntityDomain.Load(GetType(), "MoveDocument", this, site);
        }

        public override void Reload(bool onlyChilds)
        {
            base.Reload(onlyChilds);
            if (_relations != null)
            {
                _relations = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Relations"));
            }
        }

        #endregion
    }
}
