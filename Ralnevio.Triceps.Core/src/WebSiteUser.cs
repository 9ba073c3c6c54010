/*
 * Web user account with a login, a password stored as bytes, a required site, an optional agent, a
 * comment and a deleted flag. Site and Agent each keep a lazily loaded entity beside its EntityID.
 * Setting either the reference or the ID syncs the other and raises PropertyChanged under the
 * reference's name. The other setters, apart from Password, raise a change only when the value
 * differs.
 */
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Пользователь WEB.
    /// </summary>
	[EntityReplication(5)]
    [EntityDefaultProperty("Login")]
    [EntityDispositionSoftDelete()]
    [EntityDescription("Административные")]
    [EntityCollection(typeof(WebSiteUserCollection))]
    public class WebSiteUser : EntityAuditedBase
    {

        public WebSiteUser(IEntityDomain entityDomain) : base(entityDomain) { }


        #region Login
        /// <summary>
        /// Starts as an empty string; its attributes mark it non-null, limited to 255 characters
        /// and indexed.
        /// </summary>
        private string _login = "";
        [EntityDispositionNull(false)]
        [EntityDispositionLength(255)]
        [EntityDispositionIndex()]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Stateful)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.VisibleAlways)]
        public string Login
        {
            get { return _login; }
            set
            {
                if (_login == value) return;
                _login = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Login"));
            }
        }
        #endregion
        
        #region Password
        /// <summary>
        /// Password is kept as raw bytes with a length limit of 1000.
        /// </summary>
        private byte[] _password;
        [EntityDispositionLength(1000)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
        public byte[] Password
        {
            get { return _password; }
            // Stores the array reference as is and raises no PropertyChanged, unlike the other
            // properties. Because the getter returns that same array, changing its contents
            // changes the stored password.
            set { _password = value; }
        }
        #endregion        
        #region Site
        private Site _site;
        private EntityID _siteID = EntityID.Null;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.VisibleAlways)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore]
        [EntityDispositionNull(false)]
        public Site Site
        {
            get
            {
                // Loads the site only when nothing is cached and the ID is set; a null ID leaves
                // Site null.
                if (_site == null && !_siteID.IsNull)
                    _site = (Site) EntityDomain.GetEntity(typeof (Site), _siteID);
                return _site;
            }
            set
            {
                if (_site == value)
                    return;
                // Outside clones, an entity whose non-null ID equals the stored ID is not taken
                // while nothing is loaded, so no event fires. Clones always take the value.
                if (!IsClone && ((_site == value)
                                 || (_site == null && value != null && _siteID == value.ID &&
                                     !value.ID.IsNull)))
                    return;
                _site = value;
                if (_site != null)
                    _siteID = _site.ID;
                else
                    _siteID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Site"));
            }
        }
        [EntityExclude]
        public EntityID SiteID
        {
            get
            {
                // Re-reads the ID from a loaded site so the stored ID tracks that entity.
                if (_site != null)
                    _siteID = _site.ID;
                return _siteID;
            }
            set
            {
                if (_siteID == value) return;
                _siteID = value;
                // Clearing the cache makes the next Site read load the entity for the new ID.
                _site = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Site"));
            }
        }

        #endregion
        
        #region Agent
        private Agent _agent;
        private EntityID _agentID = EntityID.Null;

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.VisibleAlways)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Stateful)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore]
		[EntityDispositionNull(true)]
        public Agent Agent
		{
			get
			{
                // Lazy load only when nothing is cached and the ID is set.
                if (_agent == null && !_agentID.IsNull)
                    _agent = (Agent) EntityDomain.GetEntity(typeof (Agent), _agentID);
				return _agent;
			}
			set
			{
                if (_agent == value)
					return;
			    // Same rule as for Site: an unloaded match by non-null ID is skipped unless this
			    // is a clone.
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
                // Keeps the stored ID in step with a loaded agent's current ID.
                if (_agent != null)
                    _agentID = _agent.ID;
                return _agentID;
            }
            set
            {
                if (_agentID == value) return;
                _agentID = value;
                // Clearing the cache makes the next Agent read load the entity for the new ID.
                _agent = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Agent"));
            }
        }
        #endregion

        #region Comment
		/// <summary>
		/// Starts as an empty string, limited to 4000 characters.
		/// </summary>
		private string _comment = "";
        [EntityDispositionLength(4000)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.VisibleAlways)]
        public string Comment
		{
			get { return _comment; }
            set
            {
                if (_comment == value) return;
                _comment = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Comment"));
            }
		}
        #endregion

        #region Deleted
        private bool _deleted = false;
        /// <summary>
        /// Deleted carries the skip-store attribute and a skip attribute tied to UserAgent; its
        /// setter raises "Deleted" only on a real change.
        /// </summary>
        [EntityDispositionSkipStore(true)]
        [EntityDispositionSkip(typeof(UserAgent))]
        public bool Deleted
        {
            get { return _deleted; }
            set
            {
                if (_deleted == value) return;
                _deleted = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Deleted"));
            }
        }
        #endregion
	}//WebSiteUser
}
