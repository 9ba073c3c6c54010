/*
 * Holds an integer LastNumber per site and document-type string, as a replicated entity whose
 * default display property is Site. The site is stored as both a lazily loaded object and its
 * EntityID, kept in step by the paired Site and SiteID properties. Every setter raises
 * OnPropertyChanged only on a real change, and a SiteID change is reported as "Site".
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{	/// <summary>
	/// Summary description for SiteNumber
	/// </summary>
    [EntityReplication(5), EntityCollection(typeof(SiteNumberCollection))]
	[EntityDefaultProperty("Site")]
	[EntityAttribute(false)]
	public class SiteNumber:TricepsEntityBase
	{
        private Ralnevio.Triceps.Core.Entities.Site _site;
        /// <summary>
        /// Starts as EntityID.Null, so Site returns null until an ID or object is assigned, even
        /// though EntityDispositionNull(false) declares the site as required.
        /// </summary>
        private EntityID _siteID = EntityID.Null;
		private int _lastNumber;
		private string _documentType;

		public SiteNumber(IEntityDomain entityDomain)
			:base(entityDomain)
		{
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.SearchList | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.All), MapIgnore]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.AllowDisplay | EntityPropertyDefaultStyle.CategoryMaster)]
		[EntityDispositionNull(false)]
        public Ralnevio.Triceps.Core.Entities.Site Site
		{
			get
			{
				// Fetches through EntityDomain only on the first read after the ID changes, and
				// reuses the cached object after that.
				if( _site == null && !_siteID.IsNull) _site = EntityDomain.GetSite(_siteID);
				return _site;
			}
			set
			{
				// An uncached object whose non-null ID equals _siteID is treated as unchanged and
				// is not stored.
				if( _site != value && !(_site == null && value != null && _siteID == value.ID && !value.ID.IsNull) )
				{
					_site = value;
					if( _site != null) _siteID = _site.ID;
					else _siteID = EntityID.Null;
					OnPropertyChanged("Site");
				}
			}
		}

		[EntityExclude]
		public EntityID SiteID
        {
			get
			{
				if( _site != null ) _siteID = _site.ID;
				return _siteID;
			}
			set
			{
				if( _siteID != value )
				{
					_siteID = value;
					// Without this reset, the SiteID getter would copy the stale cached site's ID
					// back over the new value.
					_site = null;
					OnPropertyChanged("Site");
				}
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.SearchList | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.AllowDisplay | EntityPropertyDefaultStyle.CategoryMaster)]
		public string DocumentType
        {
			get
			{
				// Null until it is set, since the field has no initializer.
				return _documentType;
			}
			set
			{
				if( _documentType != value )
				{
					_documentType = value;
					OnPropertyChanged("DocumentType");
				}
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.SearchList | EntityPropertyVisibilityStyle.Filter | EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.AllowDisplay | EntityPropertyDefaultStyle.CategoryMaster)]
		public int LastNumber
        {
			get
			{
				// Starts at 0, and the setter accepts any int, including negative values, without
				// checks.
				return _lastNumber;
			}
			set
			{
				if( _lastNumber != value )
				{
					_lastNumber = value;
					OnPropertyChanged("LastNumber");
				}
			}
		}
    }
}
