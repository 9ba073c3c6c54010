/*
 * Entity that joins a requesting Agent to a Task, marked for soft delete and replication through
 * its attributes. Each side is held as a cached object plus an EntityID. The object getter loads
 * through EntityDomain.GetEntity when only the ID is set, the ID setter drops the cached object,
 * and the object setter rewrites the ID. Either setter of a pair raises PropertyChanged under the
 * object's name, "Requester" or "Task".
 */
using System.ComponentModel;
using System.Security.Principal;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;


namespace Ralnevio.Triceps.Core.Entities {
	[EntityDefaultProperty("Requester")]
	[EntityCollection(typeof(TaskRequesterCollection))]
	[EntityReplication(46)]
	[EntityNonParameter()]
	[EntityDispositionSoftDelete()]
	public class TaskRequester : EntitySecureBase {
		
		public TaskRequester(IEntityDomain entityDomain) : base(entityDomain) { }
		
		#region properties

		
		private Agent _requester = null;
		private EntityID _requesterID = EntityID.Null;
		
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		[EntityDispositionNull(false)]
		[MapIgnore()]
		public Agent Requester {
			get {
				if (_requester==null && !_requesterID.IsNull)
					_requester = (Agent)EntityDomain.GetEntity(typeof(Agent), _requesterID);
				return _requester;
			}
			set {
				if (_requester==value) return;
				// Outside a clone, assigning an Agent whose non-null ID already equals the stored
				// ID, with nothing cached, is a no-op. On a clone the object is cached and the
				// change is raised.
				if (!IsClone && (_requester==value || (_requester==null && value!=null && _requesterID==value.ID && !value.ID.IsNull))) return;
				_requester = value;
				if (_requester!=null)
					_requesterID = _requester.ID;
				else
					_requesterID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Requester"));
			}
		}
		[EntityExclude()]
		public EntityID RequesterID {
			get {
				// Reads the ID from the cached Agent when there is one, so the stored ID is
				// refreshed on every read.
				if (_requester!=null) _requesterID = _requester.ID;
				return _requesterID;
			}
			set {
				if (_requesterID == value) return;
				_requesterID = value;
				// Dropping the cached Agent makes the next Requester read load it by this ID.
				_requester = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Requester"));
			}
		}
		
		private Task _task = null;
		private EntityID _taskID = EntityID.Null;
		
		[EntityDispositionNull(false)]
		[MapIgnore()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		public Task Task {
			get {
				if (_task==null && !_taskID.IsNull)
					_task = (Task)EntityDomain.GetEntity(typeof(Task), _taskID);
				return _task;
			}
			set {
				if (_task==value) return;
				// Same equal-ID rule as Requester: outside a clone, a Task matching the stored ID
				// is ignored.
				if (!IsClone && (_task==value || (_task==null && value!=null && _taskID==value.ID && !value.ID.IsNull))) return;
				_task = value;
				if (_task!=null)
					_taskID = _task.ID;
				else
					_taskID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Task"));
			}
		}
		[EntityExclude()]
		public EntityID TaskID {
			get {
				if (_task!=null) _taskID = _task.ID;
				return _taskID;
			}
			set {
				if (_taskID == value) return;
				_taskID = value;
				_task = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Task"));
			}
		}
		#endregion properties
	}
}
