/*
 * Defines an entity recording a dependency between two tasks, a main task and a task it depends
 * on. Each side is kept as a cached Task plus its EntityID, loaded lazily through
 * EntityDomain.GetEntity. Setting the task also sets the ID, and setting the ID clears the cached
 * task so it is reloaded. The attributes mark the entity for soft deletion, name TaskMain as its
 * default property, and declare that neither task is nullable at the storage level.
 */
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;
using System.ComponentModel;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityCollection(typeof(TaskRelationCollection))]
    [EntityDefaultProperty("TaskMain")]
    [EntityReplication(46)]
    [EntityDispositionSoftDelete]
    [EntityNonParameter]
    public class TaskRelation : EntitySecureBase
    {
        #region Properties
        /// <summary>
        /// Cached main task. It stays null until it is read or assigned, and while it is null
        /// _taskMainID decides what gets loaded.
        /// </summary>
        private Task _taskMain;
        private EntityID _taskMainID = EntityID.Null;
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Bound | EntityPropertyVisibilityStyle.FormUpdate)]
        [EntityDispositionNull(false)]
        public Task TaskMain
        {
            get
            {
                // The entity is loaded only when nothing is cached and an ID exists, and the
                // result is cast to Task.
                if (_taskMain == null && !_taskMainID.IsNull)
                    _taskMain = (Task)EntityDomain.GetEntity(typeof(Task), _taskMainID);

                return _taskMain;
            }
            set
            {
                // An identical reference always returns early.
                if (_taskMain == value) return;
                // When not a clone, an unloaded task whose non-null ID matches also counts as
                // unchanged and raises no event. A clone skips this test, so it takes the object,
                // caches it, and raises TaskMain.
                if (!IsClone &&
                    (_taskMain == value || (_taskMain == null && value != null && _taskMainID == value.ID && !value.ID.IsNull)))
                    return;
                _taskMain = value;
                if (_taskMain != null)
                    _taskMainID = _taskMain.ID;
                else
                    _taskMainID = EntityID.Null;

                OnPropertyChanged(new PropertyChangedEventArgs("TaskMain"));
            }
        }

        [EntityExclude]
        public EntityID TaskMainID
        {
            get
            {
                // Copies the loaded task's ID back so the field matches the cached object.
                if (_taskMain != null)
                    _taskMainID = _taskMain.ID;

                return _taskMainID;
            }
            set
            {
                if (_taskMainID == value) return;
                _taskMainID = value;
                // Clearing the cached task makes TaskMain reload it for the new ID.
                _taskMain = null;
                OnPropertyChanged(new PropertyChangedEventArgs("TaskMain"));
            }
        }

        private Task _taskDepend;
        private EntityID _taskDependID = EntityID.Null;
        [MapIgnore]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Bound | EntityPropertyVisibilityStyle.FormUpdate)]
        [EntityDispositionNull(false)]
        public Task TaskDepend
        {
            get
            {
                // Lazy load of the dependent task by ID, the same as TaskMain.
                if (_taskDepend == null && !_taskDependID.IsNull)
                    _taskDepend = (Task)EntityDomain.GetEntity(typeof(Task), _taskDependID);

                return _taskDepend;
            }
            set
            {
                if (_taskDepend == value) return;
                // Uses the clone rule from TaskMain: only a non-clone treats an unloaded task with
                // a matching ID as unchanged.
                if (!IsClone &&
                    (_taskDepend == value || (_taskDepend == null && value != null && _taskDependID == value.ID && !value.ID.IsNull)))
                    return;
                _taskDepend = value;
                if (_taskDepend != null)
                    _taskDependID = _taskDepend.ID;
                else
                    _taskDependID = EntityID.Null;
                OnPropertyChanged(new PropertyChangedEventArgs("TaskDepend"));
            }
        }

        [EntityExclude]
        public EntityID TaskDependID
        {
            get
            {
                if (_taskDepend != null)
                    _taskDependID = _taskDepend.ID;

                return _taskDependID;
            }
            set
            {
                if (_taskDependID == value) return;
                _taskDependID = value;
                // Dropping the cached object forces TaskDepend to reload by the new ID.
                _taskDepend = null;
                OnPropertyChanged(new PropertyChangedEventArgs("TaskDepend"));
            }
        }
        #endregion

        #region Ctor
        /// <summary>
        /// Stores the domain through the base class, and both lazy getters load through it.
        /// </summary>
        public TaskRelation(IEntityDomain entityDomain) : base(entityDomain){}
        #endregion
    }
}
