/*
 * Stores a link from a parent Service to a child Service, keeping each side both as a loaded
 * object and as its EntityID. The object getters load from EntityDomain by ID on first read. The
 * ID getters re-read the loaded object's ID, and the ID setters drop the cached object, so the two
 * forms cannot drift apart. Each real change raises PropertyChanged under the object property's
 * name, even when it comes through an ID setter. FillCopy and CreateCopy build a new entity in the
 * same domain that points at the same two services.
 */
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Комплект СТО
    /// </summary>
    [EntityNonParameter()]
    [EntityCollection(typeof(ServiceItemCollection))]
    [EntityDefaultProperty("ChildService")]
    [EntityDescription("СТО")]
    [EntitySkipRefresh()]
    public class ServiceItem : EntitySecureBase
    {
        private Service _parentService;
        private Service _childService;

        private EntityID _parentServiceID = EntityID.Null;
        private EntityID _childServiceID = EntityID.Null;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="entityDomain"></param>
        public ServiceItem(IEntityDomain entityDomain)
            : base(entityDomain)
        {
        }

        /// <summary>
        /// CТО
        /// </summary>
        [EntityDispositionNull(false)]
        [MapIgnore()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
        [EntityPropertyReplicationAttribute(ReplicationDirection.Master)]
        public Service ParentService
        {
            get
            {
                // The lookup runs only when no object is cached and the ID is not Null, and its
                // result is cached. With a Null ID the getter returns null and makes no call.
                if (_parentService == null && !_parentServiceID.IsNull)
                    _parentService = (Service)EntityDomain.GetEntity(typeof(Service), _parentServiceID);
                return _parentService;
            }
            set
            {
                // Returns when the same reference is assigned, with one exception. If the object
                // is not loaded but the ID is set, both fields compare as null, so assigning null
                // falls through and clears the ID.
                if (_parentService == value && (value != null || _parentServiceID.IsNull))
                    return;

                // Если это не клон и объекты или их ID совпадают - выходим
                if (!IsClone && (_parentService == value && value != null || _parentService == null && value != null && _parentServiceID == value.ID && !value.ID.IsNull))
                    return;

                // This is reached on a real change, or on a clone even when the IDs already match.
                // On a non-clone, giving an unloaded link a service with the same non-null ID was
                // skipped above, and that object loads on the next read.
                _parentService = value;

                if (_parentService != null)
                    _parentServiceID = _parentService.ID;
                else
                    _parentServiceID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("ParentService"));
            }
        }

        /// <summary>
        /// ID CТО
        /// </summary>
        [EntityExclude()]
        public EntityID ParentServiceID
        {
            get
            {
                // The result follows the loaded object's current ID, not the value stored when it
                // was assigned.
                if (_parentService != null)
                    _parentServiceID = _parentService.ID;
                return _parentServiceID;
            }
            set
            {
                if (_parentServiceID == value)
                    return;

                // Dropping the cached object makes the next ParentService read load the entity for
                // the new ID. Setting EntityID.Null here clears the link fully.
                _parentServiceID = value;
                _parentService = null;

                OnPropertyChanged(new PropertyChangedEventArgs("ParentService"));
            }
        }

        /// <summary>
        /// Дочернее СТО
        /// </summary>
        [EntityDispositionNull(false)]
        [MapIgnore()]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Visible | EntityPropertyVisibilityStyle.Searchable | EntityPropertyVisibilityStyle.Sortable)]
        [EntityPropertyReplicationAttribute(ReplicationDirection.Master)]
        public Service ChildService
        {
            get
            {
                if (_childService == null && !_childServiceID.IsNull)
                    _childService = (Service)EntityDomain.GetEntity(typeof(Service), _childServiceID);
                return _childService;
            }
            set
            {
                // Same rule as ParentService: only null assigned over an unloaded, non-Null ID
                // gets past this check.
                if (_childService == value && (value != null || _childServiceID.IsNull))
                    return;

                // Если это не клон и объекты или их ID совпадают - выходим
                if (!IsClone && (_childService == value && value != null || _childService == null && value != null && _childServiceID == value.ID && !value.ID.IsNull))
                    return;

                _childService = value;

                if (_childService != null)
                    _childServiceID = _childService.ID;
                else
                    _childServiceID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("ChildService"));
            }
        }

        /// <summary>
        /// ID дочернего СТО
        /// </summary>
        [EntityExclude()]
        public EntityID ChildServiceID
        {
            get
            {
                if (_childService != null)
                    _childServiceID = _childService.ID;
                return _childServiceID;
            }
            set
            {
                if (_childServiceID == value)
                    return;

                // The next ChildService read resolves this ID through EntityDomain.
                _childServiceID = value;
                _childService = null;

                OnPropertyChanged(new PropertyChangedEventArgs("ChildService"));
            }
        }

        /// <summary>
        /// Заполнить копию данными этого объекта
        /// </summary>
        /// <param name="serviceItemCopy"></param>
        public void FillCopy(ServiceItem serviceItemCopy)
        {
            base.FillCopy(serviceItemCopy);

            // The setters run on the copy, so it refers to the same Service instances. Reading
            // ParentService and ChildService here may first load them from the domain.
            serviceItemCopy.ParentService = ParentService;
            serviceItemCopy.ChildService = ChildService;
        }

        /// <summary>
        /// Создать копию комплекта СТО
        /// </summary>
        /// <returns></returns>
        public ServiceItem CreateCopy()
        {
            // The copy shares this entity's domain, so its lazy loads resolve against the same
            // source.
            ServiceItem serviceItemCopy = new ServiceItem(EntityDomain);

            FillCopy(serviceItemCopy);

            return serviceItemCopy;
        }
    }
}
