/*
 * Defines a soft-deleted, journaled service entity that carries a name, a free-text comment,
 * recommendations, default and obsolete flags, and two references: a service type and a
 * qualification. Each reference is kept twice, as a cached entity object and as an EntityID. The
 * object is fetched lazily from EntityDomain by ID, the ID getter re-reads the loaded object's ID,
 * and setting either side overwrites or resets the other. Apart from QualificationLevel, each
 * setter returns early on an unchanged value and otherwise raises PropertyChanged.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Documents;
using Ralnevio.Jacar.Data;
using System.ComponentModel;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    [
    EntityDescription("СТО"),
    EntityDictionary("Сервис"),
    EntityCollection(typeof(AbstractServiceCollection)),
    EntityReplication(65),
    EntityJournal,
    EntityDefaultProperty("Name"),
    EntityDispositionSoftDelete,
    EntityNonParameter
    ]
    public class AbstractService : EntityAuditedBase
    {
        #region Constructors

        public AbstractService(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }
        #endregion

        #region Properties

        [
        MapIgnore,
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Journal | EntityPropertyVisibilityStyle.Editor),
        EntityDispositionNull(true)
        ]
        public AbstractServiceType ServiceType
        {
            get
            {
                // Lazy load: the getter asks EntityDomain for the entity only when no object is
                // cached and an ID is set, so a null ID leaves the property null without a lookup.
                // The result is cached, so a new ID must go through ServiceTypeID, which clears
                // the cache.
                if (_serviceType == null && !_serviceTypeID.IsNull)
                    _serviceType = (AbstractServiceType)EntityDomain.GetEntity(typeof(AbstractServiceType), _serviceTypeID);
                return _serviceType;
            }
            set
            {
                if (_serviceType == value) return;
                // Outside clones, assigning an entity whose non-null ID equals the stored ID while
                // nothing is loaded yet counts as no change, so no PropertyChanged fires. A clone
                // skips this shortcut and stores the object.
                if (!this.IsClone && (_serviceType == value || _serviceType == null && value != null && _serviceTypeID == value.ID && !value.ID.IsNull)) return;
                _serviceType = value;
                // Keeps the ID in step with the object, and a null value sets the ID to
                // EntityID.Null.
                if (_serviceType != null) _serviceTypeID = _serviceType.ID;
                else _serviceTypeID = EntityID.Null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ServiceType"));
            }
        }
        [EntityExclude]
        public EntityID ServiceTypeID
        {
            get
            {
                // A loaded object wins over the stored ID, so an ID that the referenced entity
                // acquires or changes after assignment is picked up here.
                if (_serviceType != null) _serviceTypeID = _serviceType.ID;
                return _serviceTypeID;
            }
            set
            {
                if (_serviceTypeID == value) return;
                _serviceTypeID = value;
                // Dropping the cached object makes the next ServiceType read reload the entity for
                // the new ID. The notification uses the name ServiceType, not ServiceTypeID.
                _serviceType = null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ServiceType"));
            }
        }

        [
        EntityDispositionLength(255),
        EntityPropertyDefault(EntityPropertyDefaultStyle.Journal),
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Journal | EntityPropertyVisibilityStyle.Editor)
        ]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value) return;
                _name = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }

        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Journal | EntityPropertyVisibilityStyle.Editor),
        EntityDispositionLength(4000)
        ]
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment == value) return;
                _comment = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
            }
        }

        /// <summary>
        /// Stored as an indexed tinyint column with default 0, so a new row reads as false.
        /// </summary>
        [
        EntityDispositionDefault("0"),
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Journal | EntityPropertyVisibilityStyle.Editor),
        EntityDispositionType("tinyint"),
        EntityDispositionIndex()
        ]
        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                if (_isDefault == value) return;
                _isDefault = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("IsDefault"));
            }
        }

        [
        EntityDispositionDefault("0"),
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Journal | EntityPropertyVisibilityStyle.Editor),
        EntityDispositionIndex,
        EntityDispositionType("tinyint")
        ]
        public bool Obsolete
        {
            get { return _obsolete; }
            set
            {
                if (_obsolete == value) return;
                _obsolete = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Obsolete"));
            }
        }
        
        [
        MapIgnore,
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Journal | EntityPropertyVisibilityStyle.Editor),
        EntityDispositionNull(true)
        ]
        public Qualification Qualification
        {
            get
            {
                // Same lazy-load scheme as ServiceType: the entity is fetched by QualificationID
                // on first read and cached until QualificationID is reassigned.
                if (_qualification == null && !_qualificationID.IsNull)
                    _qualification = (Qualification)EntityDomain.GetEntity(typeof(Qualification), _qualificationID);
                return _qualification;
            }
            set
            {
                if (_qualification == value) return;
                // Same no-op rule as ServiceType for non-clones given an entity with a matching,
                // non-null ID.
                if (!this.IsClone && (_qualification == value || _qualification == null && value != null && _qualificationID == value.ID && !value.ID.IsNull)) return;
                _qualification = value;
                if (_qualification != null) _qualificationID = _qualification.ID;
                else _qualificationID = EntityID.Null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Qualification"));
            }
        }

        [EntityExclude]
        public EntityID QualificationID
        {
            get
            {
                if (_qualification != null) _qualificationID = _qualification.ID;
                return _qualificationID;
            }
            set
            {
                if (_qualificationID == value) return;
                _qualificationID = value;
                // Clears the cached Qualification and, as with ServiceTypeID, raises the change
                // under the entity property's name.
                _qualification = null;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Qualification"));
            }
        }

        [
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.None),
        Obsolete
        ]
        public byte QualificationLevel
        {
            // Always reads 0 and discards assignments, and the property is hidden from both
            // journal and editor.
            get { return (byte)0; }
            set { }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Journal | EntityPropertyVisibilityStyle.Editor)]
        public string Recomendations
        {
            get { return _recomendations; }
            set
            {
                if (_recomendations == value) return;
                _recomendations = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Recomendations"));
            }
        }
        #endregion

        #region Fields
        private AbstractServiceType _serviceType;
        private string _comment;
        private bool _isDefault;
        private bool _obsolete;
        private Qualification _qualification;
        private string _recomendations;
        /// <summary>
        /// Name starts as an empty string rather than null, unlike Comment and Recomendations.
        /// </summary>
        private string _name = "";

        /// <summary>
        /// Both IDs start as EntityID.Null, which the lazy getters treat as no reference.
        /// </summary>
        private EntityID _serviceTypeID = EntityID.Null;
        private EntityID _qualificationID = EntityID.Null;
        #endregion
    }
}
