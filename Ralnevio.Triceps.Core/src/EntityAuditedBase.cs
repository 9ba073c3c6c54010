/*
 * Adds audit data to entities: who created and last modified them and when, plus lazily loaded
 * pictures and database-side locking. Each user reference is held twice, as a cached User object
 * and as its EntityID. The ID is the durable value; the object is fetched through
 * EntityDomain.GetUser on first read and dropped whenever the ID is set directly. Pictures load on
 * first access and are refreshed by ReloadChildCollections, except on clones. Lock, Unlock and
 * GetLocker all require a saved entity and go through EntityDomain.Load with a named query.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    [DataContract(), EntityJournal, EntityDispositionSoftDelete()]
    public abstract class EntityAuditedBase : EntitySecureBase
    {
        /// <summary>
        /// Cached user objects; null here means either no user or not yet fetched, and the matching
        /// ID field decides which.
        /// </summary>
        private User _createdBy, _modifiedBy;
        private PictureCollection _pictures;

        /// <summary>
        /// EntityID.Null marks no user; these IDs are what the getters rely on when the cached
        /// objects are null.
        /// </summary>
        private EntityID _createdByID = EntityID.Null,
                             _modifiedByID = EntityID.Null;
        /// <summary>
        /// A new instance stamps its creation time locally at construction. The modification date
        /// starts at 1 January 1900, the same date the MapNullValue attribute on ModifiedDate
        /// names.
        /// </summary>
        private DateTime
            _createdDate = DateTime.Now,
            _modifiedDate = new DateTime(1900, 1, 1);

        #region Constructors & Destructor

        protected EntityAuditedBase() { }
        protected EntityAuditedBase(IEntityDomain entityDomain) : base(entityDomain) { }

        #endregion
        #region Properties

        [MapIgnore,
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Details | EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List),
        EntityDispositionAuto("dbo.fn_User_currentID()", true),
        EntityDispositionNull(false)]
        public User CreatedBy
        {
            get
            {
                // The fetch happens only when nothing is cached and an ID exists, so an entity
                // with a null ID returns null without any domain call.
                if (_createdBy == null && !_createdByID.IsNull) _createdBy = EntityDomain.GetUser(_createdByID);
                return _createdBy;
            }
            set
            {
                // Skips the work when the same object is assigned, or when nothing is cached and
                // the stored ID already equals the new user's non-null ID. For example, with
                // _createdByID 7, no cached object and a user with ID 7, the setter returns here
                // without raising an event. The object stays uncached, so the getter fetches it
                // later.
                if (
                            _createdBy == value
                        || (
                                _createdBy == null
                                && value != null
                                && _createdByID == value.ID
                                && !value.ID.IsNull
                           )
                   ) return;
                _createdBy = value;
                // Assigning null clears the ID as well, so the getter will not fetch the previous
                // user again.
                if (_createdBy != null) _createdByID = _createdBy.ID;
                else _createdByID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("CreatedBy"));
            }
        }

        [EntityExclude]
        public EntityID CreatedByID
        {
            get
            {
                // The ID is refreshed from the cached object first, so the ID reported is the one
                // the object currently carries.
                if (_createdBy != null) _createdByID = _createdBy.ID;
                return _createdByID;
            }
            set
            {
                if (_createdByID == value) return;
                _createdByID = value;
                // Dropping the cached object makes the next CreatedBy read fetch the user for the
                // new ID. The event names CreatedBy because both properties expose the same value.
                _createdBy = null;
                OnPropertyChanged(new PropertyChangedEventArgs("CreatedBy"));
            }
        }

        /// <summary>
        /// Follows CreatedBy's rules exactly. The only attribute difference is the second argument
        /// of EntityDispositionAuto, which is true for the creator and false here.
        /// </summary>
        [MapIgnore,
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Details | EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List),
        EntityDispositionAuto("dbo.fn_User_currentID()", false),
        EntityDispositionNull(false)]
        public User ModifiedBy
        {
            get
            {
                if (_modifiedBy == null && !_modifiedByID.IsNull) _modifiedBy = EntityDomain.GetUser(_modifiedByID);
                return _modifiedBy;
            }
            set
            {
                if (
                            _modifiedBy == value
                        || (
                                _modifiedBy == null
                                && value != null
                                && _modifiedByID == value.ID
                                && !value.ID.IsNull
                           )
                   ) return;
                _modifiedBy = value;
                if (_modifiedBy != null) _modifiedByID = _modifiedBy.ID;
                else _modifiedByID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("ModifiedBy"));
            }
        }

        [EntityExclude]
        public EntityID ModifiedByID
        {
            get
            {
                if (_modifiedBy != null) _modifiedByID = _modifiedBy.ID;
                return _modifiedByID;
            }
            set
            {
                if (_modifiedByID == value) return;
                _modifiedByID = value;
                // Clearing the cache forces a fetch for the new ID on the next ModifiedBy read, as
                // in CreatedByID.
                _modifiedBy = null;
                OnPropertyChanged(new PropertyChangedEventArgs("ModifiedBy"));
            }
        }

        [MapNullValue("01/01/1900", typeof(DateTime)),
        EntityPropertyVisibility(EntityPropertyVisibilityStyle.Details | EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List),
        EntityDispositionAuto("getdate()", true)]
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                if (_createdDate == value) return;
                _createdDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CreatedDate"));
            }
        }

        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Details | EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.List),
        EntityDispositionAuto("getdate()", false),
        MapNullValue("01/01/1900", typeof(DateTime))]
        public DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set
            {
                if (_modifiedDate == value) return;
                _modifiedDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ModifiedDate"));
            }
        }

        [MapIgnore, EntityExclude]
        public PictureCollection Pictures
        {
            get
            {
                // Loaded once per instance on first read; later changes are seen only after
                // ReloadPictures or ReloadChildCollections.
                if (_pictures == null)
                {
                    _pictures = EntityDomain.ListPictures(this);
                }
                return _pictures;
            }
        }

        public void ReloadPictures()
        {
            // Replaces the cached collection unconditionally, even if it was never loaded.
            _pictures = EntityDomain.ListPictures(this);
        }

        #endregion

        public override void ReloadChildCollections()
        {
            base.ReloadChildCollections();
            // Clones keep whatever pictures they already hold instead of querying again.
            if (!IsClone)
            {
                ReloadPictures();
            }
        }

        public void Lock()
        {
            // Locking is keyed by the stored ID, so an unsaved entity is rejected before any
            // domain call.
            if (this.ID.IsNull) throw new InvalidOperationException(LS.CannotLockOrUnlockNewEntity);
            try
            {
                // The final true selects locking; Unlock passes false to the same LockEntity
                // query.
                this.EntityDomain.Load(this.GetType(), "LockEntity", this, true);
            }
            catch (Exception ex)
            {
                // The domain layer may wrap the stored procedure error, so the inner exception is
                // checked when one is present.
                Exception innerException = ex.InnerException;
                if (innerException == null) innerException = ex;
                // Only the three known lock failure messages become an EntityLockException. Any
                // other error is rethrown unchanged, with its original stack.
                if (
                        innerException.Message != "sp_LockEntity|UnknownEntity"
                        && innerException.Message != "sp_LockEntity|SiteIsDifferent"
                        && innerException.Message != "sp_LockEntity|AlreadyLocked"
                   ) throw;
                throw new EntityLockException(innerException.Message, innerException);
            }
        }

        public void Unlock()
        {
            if (this.ID.IsNull) throw new InvalidOperationException(LS.CannotLockOrUnlockNewEntity);
            this.EntityDomain.Load(this.GetType(), "LockEntity", this, false);
        }

        public User GetLocker()
        {
            if (this.ID.IsNull) throw new InvalidOperationException(LS.CannotLockOrUnlockNewEntity);
            // Returns the lock holder as loaded by the GetLocker query; the cast assumes the
            // domain returns a User.
            return (User)this.EntityDomain.Load(typeof(User), "GetLocker", this);
        }

        public void FillCopy(EntityAuditedBase entityAuditedBaseCopy)
        {
            // Delegates to EntitySecureBase.FillCopy, which copies only the security group; audit
            // users, dates and pictures are not copied by this call.
            base.FillCopy(entityAuditedBaseCopy);
        }
    }
}
