/*
 * Entity holding a number string together with a document type and the site it belongs to. Site is
 * kept as a lazily loaded reference beside its SiteID: setting either one syncs the other and
 * raises PropertyChanged under the name "Site". DocumentType and Number are plain strings that
 * raise a change only when the value differs.
 */
using Ralnevio.Jacar.Entity;


namespace Ralnevio.Triceps.Core.Entities
{
    [Entity(false)]
    [EntityReplication(1000)]
    [EntityCollection(typeof(FreeSiteNumberCollection))]
    [EntityDefaultProperty("Number")]
    public class FreeNumber : TricepsEntityBase
	{

        public FreeNumber(IEntityDomain entityDomain) : base(entityDomain) { }


        #region Site
        /// <summary>
        /// Cached site; while it is null, _siteID alone identifies the site.
        /// </summary>
        private Site _site;
        private EntityID _siteID = EntityID.Null;

        [EntityPropertyDefault(EntityPropertyDefaultStyle.Stateful)]
        [EntityDispositionNull(false)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.VisibleAlways)]
        [Ralnevio.Jacar.Data.Mapping.MapIgnore]
        public Site Site
        {
            get
            {
                // Loads through EntityDomain.GetSite rather than GetEntity, and only once the ID
                // is set.
                if (_site == null && !_siteID.IsNull)
                    _site = (Site)EntityDomain.GetSite(_siteID);
                return _site;
            }
            set
            {
                // Skips a value that is already cached, or one whose non-null ID equals the stored
                // ID while nothing is loaded, so no event fires. Unlike the pattern that checks
                // IsClone, this setter has no clone exception.
                if ((_site == value)
                    || (_site == null && value != null && _siteID == value.ID && !value.ID.IsNull))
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
                // Re-reads the ID from a loaded site so the stored ID follows that entity's
                // current ID.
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
        #region DocumentType
        private string _documentType;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.VisibleAlways)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Stateful)]
        public string DocumentType
        {
            get
            {
                return _documentType;
            }
            set
            {
                // String equality compares values. A null and an empty string count as different,
                // so going from the initial null to "" still raises a change.
                if (_documentType == value) return;
                _documentType = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DocumentType"));
            }
        }
        #endregion
        
        #region Number
        private string _number;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.VisibleAlways)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Stateful)]
        public string Number
        {
            get
            {
                return _number;
            }
            set
            {
                // Number starts as null; only a differing value raises the "Number" change.
                if (_number == value) return;
                _number = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Number"));
            }
        }
        #endregion
        
        
	}
}
