/*
 * Defines a soft-deleted, secured entity that links one user to one task. Both links keep a cached
 * object and its ID. The object is fetched from the entity domain by type and ID on first read,
 * setting the object updates the ID, and setting the ID drops the cached object and raises a
 * change under the object property's name. The backing fields are declared at the end of the
 * class.
 */
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityDispositionSoftDelete]
    [EntityReplication(46)]
    [EntityNonParameter]
    [EntityCollection(typeof(TaskMemberCollection)), EntityDefaultProperty("Member")]
    public class TaskMember : EntitySecureBase
    {
        public TaskMember(IEntityDomain entityDomain)
            : base(entityDomain)
        { }

        #region Member
        [MapIgnore()]
        [EntityDispositionNull(false)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
        public User Member
        {
            get
            {
                // Returns null without a lookup when no ID is set. The result of GetEntity is cast
                // to User.
                if (_member == null && !_memberID.IsNull)
                    _member = (User)this.EntityDomain.GetEntity(typeof(User), _memberID);
                return _member;
            }
            set
            {
                if (_member == value) return;
                // For a non-clone, a different instance carrying the same stored non-null ID is
                // ignored, so filling in a reference known only by ID raises no change. A clone
                // takes the new instance anyway.
                if (!IsClone && (_member == value || _member == null && value != null && _memberID == value.ID && !value.ID.IsNull)) return;
                _member = value;

                if (_member != null)
                    _memberID = _member.ID;
                else
                    _memberID = EntityID.Null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Member"));
            }
        }//> Member
        [EntityExclude]
        public EntityID MemberID
        {
            get
            {
                // The ID is re-read from the cached user on each access, so it follows that user's
                // current ID.
                if (_member != null)
                    _memberID = _member.ID;
                return _memberID;
            }
            set
            {
                if (_memberID == value) return;
                _memberID = value;
                // Clearing _member makes the next Member read load the user for the new ID, and
                // the event is raised as Member.
                _member = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Member"));
            }
        }//> MemberID
        #endregion

        #region Task
        [MapIgnore()]
        [EntityDispositionNull(false)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Defaults)]
        public Task Task
        {
            get
            {
                if (_task == null && !_taskID.IsNull)
                    _task = (Task)this.EntityDomain.GetEntity(typeof(Task), _taskID);
                return _task;
            }
            set
            {
                if (_task == value) return;
                // Task follows the same clone-aware rule as Member.
                if (!IsClone && (_task == value || _task == null && value != null && _taskID == value.ID && !value.ID.IsNull)) return;
                _task = value;

                if (_task != null)
                    _taskID = _task.ID;
                else
                    _taskID = EntityID.Null;

                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Task"));
            }
        }//> Task
        [EntityExclude]
        public EntityID TaskID
        {
            get
            {
                if (_task != null)
                    _taskID = _task.ID;
                return _taskID;
            }
            set
            {
                if (_taskID == value) return;
                _taskID = value;
                _task = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Task"));
            }
        }//> TaskID
        #endregion

        #region Backing Fields
        private User _member;
        private EntityID _memberID = EntityID.Null;
        private Task _task;
        private EntityID _taskID = EntityID.Null;
        #endregion
    }//> TaskMember
}
