/*
 * Holds a request that links a document to a source site and a target site, with a processed flag,
 * a result text and a deleted flag. FromSite, ToSite and Document are each kept as a cached object
 * plus an EntityID. ID getters copy the cached object's ID, object getters load by ID through
 * EntityDomain only while the cache is empty and the ID is not null, and ID setters drop the
 * cache. Sites load as Site by ID alone, while Document also needs DocumentType, which its setter
 * fills from the assigned object's class. Each setter returns early on an equal value and
 * otherwise raises PropertyChanged.
 */
using System.ComponentModel;
using System.Xml.Schema;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Entity representation of a document request.
    /// </summary>
	[EntityNonParameter]
	[EntityCollection(typeof(DocumentRequestCollection))]
    [EntityDispositionSoftDelete]
	[EntityReplication(1001)]
	[EntityJournal(false)]
    public class DocumentRequest : EntityAuditedBase
    {
        /// <summary>
        /// Cached source site; when it is null and _fromSiteID is not null, FromSite loads it on
        /// the first read.
        /// </summary>
        Site _fromSite;
        EntityID _fromSiteID = EntityID.Null;

        Site _toSite;
        EntityID _toSiteID = EntityID.Null;

        string _documentType;

        /// <summary>
        /// Document can be any entity type, so _documentType carries the class name that is passed
        /// with _documentID when loading it.
        /// </summary>
        TricepsEntityBase _document = null;
        EntityID _documentID = EntityID.Null;

        bool _processed;
        string _result;

        bool _deleted;

        public DocumentRequest(IEntityDomain entityDomain)
            : base(entityDomain)
		{
		}

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Collection | EntityPropertyVisibilityStyle.Detail | EntityPropertyVisibilityStyle.Filter)]
        [MapIgnore]
        [EntityDispositionNull(false)]
        public Site FromSite
        {
            get
            {
                if (_fromSite == null && !_fromSiteID.IsNull)
                {
                    // The result is cast to Site and cached, so later reads do not call the domain
                    // again until FromSiteID changes.
                    _fromSite = (Site)EntityDomain.GetEntity(typeof(Site), _fromSiteID);
                }
                return _fromSite;
            }
            set
            {
                if (_fromSite == value)
                {
                    return;
                }
                // When not a clone, assigning a site whose non-null ID already equals _fromSiteID
                // while nothing is cached is ignored, with no caching and no event, so the next
                // read loads the site through EntityDomain. Example: _fromSiteID 3 and value.ID 3
                // return here.
                if (!IsClone && (_fromSite == value || _fromSite == null && value != null && _fromSiteID == value.ID && !value.ID.IsNull))
                {
                    return;
                }
                _fromSite = value;
                if (_fromSite != null)
                {
                    _fromSiteID = _fromSite.ID;
                }
                else
                {
                    _fromSiteID = EntityID.Null;
                }
                OnPropertyChanged(new PropertyChangedEventArgs("FromSite"));
            }
        }
        [EntityExclude]
        public EntityID FromSiteID
        {
            get
            {
                if (_fromSite != null)
                {
                    _fromSiteID = _fromSite.ID;
                }
                return _fromSiteID;
            }
            set
            {
                if (_fromSiteID == value)
                {
                    return;
                }
                _fromSiteID = value;
                _fromSite = null;
                // Raises FromSite rather than FromSiteID, so listeners see one event name
                // whichever side of the link changes.
                OnPropertyChanged(new PropertyChangedEventArgs("FromSite"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Collection | EntityPropertyVisibilityStyle.Detail | EntityPropertyVisibilityStyle.Filter)]
        [MapIgnore]
        [EntityDispositionNull(false)]
        public Site ToSite
        {
            get
            {
                if (_toSite == null && !_toSiteID.IsNull)
                {
                    _toSite = (Site)EntityDomain.GetEntity(typeof(Site), _toSiteID);
                }
                return _toSite;
            }
            set
            {
                if (_toSite == value)
                {
                    return;
                }
                // Same rule as FromSite: unless this is a clone, a matching non-null ID with no
                // cached site is ignored.
                if (!IsClone && (_toSite == value || _toSite == null && value != null && _toSiteID == value.ID && !value.ID.IsNull))
                {
                    return;
                }
                _toSite = value;
                if (_toSite != null)
                {
                    _toSiteID = _toSite.ID;
                }
                else
                {
                    _toSiteID = EntityID.Null;
                }
                OnPropertyChanged(new PropertyChangedEventArgs("ToSite"));
            }
        }
        [EntityExclude]
        public EntityID ToSiteID
        {
            get
            {
                if (_toSite != null)
                {
                    _toSiteID = _toSite.ID;
                }
                return _toSiteID;
            }
            set
            {
                if (_toSiteID == value)
                {
                    return;
                }
                _toSiteID = value;
                // Clearing the cached site forces ToSite to reload by the new ID.
                _toSite = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ToSite"));
            }
        }

        [EntityExclude]
        [EntityPropertyReplication(ReplicationDirection.None)]
        public EntityID DocumentID
        {
            get
            {
                if (_document != null)
                {
                    _documentID = _document.ID;
                }
                return _documentID;
            }
            set
            {
                if (_documentID == value)
                {
                    return;
                }
                _documentID = value;
                // DocumentType is not touched here, so the next Document read resolves the new ID
                // with the type name already stored.
                _document = null;
                OnPropertyChanged(new PropertyChangedEventArgs("Document"));
            }
        }
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Filter)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Collection | EntityPropertyVisibilityStyle.Detail | EntityPropertyVisibilityStyle.Filter)]
        [MapIgnore]
        public TricepsEntityBase Document
        {
            get
            {
                if (_document == null && !_documentID.IsNull)
                {
                    // The type name and the ID are passed together; the ID alone is not enough to
                    // identify the document.
                    _document = EntityDomain.GetReference(_documentType, _documentID);
                }
                return _document;
            }
            set
            {
                if (_document == value)
                {
                    return;
                }
                _document = value;
                if (_document != null)
                {
                    _documentID = _document.ID;
                }
                else
                {
                    _documentID = EntityID.Null;
                }
                // Entities implementing IHiddenEntity store their base class name instead of their
                // own, so that base name is what GetReference receives on a later reload; other
                // entities store their own class name.
                if (_document == null) _documentType = null; else _documentType = _document is IHiddenEntity ? _document.GetType().BaseType.Name : _document.GetType().Name;
                OnPropertyChanged(new PropertyChangedEventArgs("Document"));
            }
        }

        [EntityDispositionLength(100)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Filter)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Collection | EntityPropertyVisibilityStyle.Detail | EntityPropertyVisibilityStyle.Filter)]
        public string DocumentType
        {
            get
            {
                return _documentType;
            }
            set
            {
                if (_documentType == value)
                {
                    return;
                }
                // Changing the type alone leaves any cached Document in place; it only takes
                // effect on the next load after a DocumentID change clears the cache.
                _documentType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DocumentType"));
            }
        }

		[EntityDispositionDefault("0")]
		[EntityDispositionIndex]
        [EntityDispositionType("tinyint")]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Filter)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Collection | EntityPropertyVisibilityStyle.Detail | EntityPropertyVisibilityStyle.Filter)]
		public bool Processed
		{
			get
			{
				return _processed;
			}
			set
			{
                if (_processed == value)
                {
                    return;
                }
				_processed = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Processed"));
			}
		}

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Collection | EntityPropertyVisibilityStyle.Detail | EntityPropertyVisibilityStyle.Filter)]
        public string Result
        {
            get
            {
                return _result;
            }
            set
            {
                if (_result == value)
                {
                    return;
                }
                _result = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Result"));
            }
        }

        [EntityDispositionSkip(typeof(DocumentRequest))]
        [EntityDispositionSkipStore(true)]
		public bool Deleted
		{
			get
			{
				return _deleted;
			}
			set
			{
                if (_deleted == value)
                {
                    return;
                }
				// Nothing in this class reads the flag; setting it only stores the value and
				// raises a Deleted change event.
				_deleted = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Deleted"));
			}
		}
    }
}
