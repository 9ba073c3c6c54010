/*
 * Defines a workflow task entity and a typed collection for it. A single related entity, such as
 * the responsible user or the parent task, is kept as an ID plus an object that is loaded lazily
 * from that ID. The member, requester, dependency and child lists are queried through EntityDomain
 * on first access, or created empty when the task has no ID yet or is a clone. FullPath builds a
 * backslash-separated chain of shortened ancestor captions by recursing through ParentTask. The
 * remaining properties are plain values whose setters raise PropertyChanged only on a real change.
 */
namespace Ralnevio.Triceps.Core.Entities
{
	using System;
	using Ralnevio.Jacar.Entity;
	using Ralnevio.Jacar.Data;
	using System.Xml.Serialization;
	using System.ComponentModel;
	using Ralnevio.Jacar.Data.Mapping;
	using Ralnevio.Jacar.Expressions;

	[EntityReplication(0x2D)]
	[EntityDispositionSoftDelete]
	[EntityDescription("Административные")]
	[EntityCollection(typeof(TaskCollection))]
	[EntityDefaultProperty("Caption")]
	public class Task : EntityWorkflowBase
	{
		#region private fields

		/// <summary>
		/// _responsibleID and _responsible form a pair: the ID is the stored key, and the object is
		/// a cache that the Responsible getter loads from it on demand.
		/// </summary>
		private EntityID _responsibleID = EntityID.Null;
		private User _responsible;
		private string _caption = "";
		private string _description = "";
		/// <summary>
		/// Each collection field stays null until its property is first read, and the matching
		/// Loaded property exposes that state.
		/// </summary>
		private TaskMemberCollection _taskMembers;
		private TaskRequesterCollection _taskRequesters;
		private TaskRelationCollection _dependingTasks;
		private TaskRelationCollection _dependFromTasks;
		private EntityID _parentTaskID = EntityID.Null;
		private Task _parentTask;
		private TaskCollection _childTasks;
		private int _estimation;
		/// <summary>
		/// Dates start at 1 January 1900, the same value that the MapNullValue attributes on
		/// DateIn, DateOut and DateDeadLine name for these properties.
		/// </summary>
		private DateTime _dateIn = new DateTime(1900, 1, 1);
		private int _timeIn;
		private DateTime _dateOut = new DateTime(1900, 1, 1);
		private int _timeOut;
		private DateTime _dateDeadLine = new DateTime(1900, 1, 1);
		private int _timeDeadLine;
		private UrgencyType _urgencyType = UrgencyType.Normal;
		private ImportantType _importantType = ImportantType.Normal;
		/// <summary>
		/// Longest parent caption that FullPath keeps whole. A longer caption is cut to this length
		/// minus three and gets "..." appended, so each segment is at most this long.
		/// </summary>
		private int _maxCaptionToPathLength = 10;
		/// <summary>
		/// Stays null until FullPath is first read while a parent is present; once set, it is
		/// returned unchanged on later reads.
		/// </summary>
		private string _fullPath = null;

		#endregion

		public Task(IEntityDomain entityDomain)
			: base(entityDomain)
		{

		}

		[EntityPropertyDefault(EntityPropertyDefaultStyle.Identifier)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[MapIgnore]
		[EntityDispositionNull(true)]
		public User Responsible
		{
			get
			{
				// Loads the user through EntityDomain only when no object is cached and an ID is
				// set; with a null ID the getter returns null.
				if (_responsible == null && !_responsibleID.IsNull)
					_responsible = (User)EntityDomain.GetEntity(typeof(User), _responsibleID);

				return _responsible;			
			}
			set
			{
				if (_responsible == value)
					return;

				// For a non-clone, assigning a user whose ID equals the stored ID while the object
				// is still unloaded counts as no change, so no event fires. A clone skips this
				// check.
				if (!IsClone && 
					(_responsible == value || (_responsible == null && value != null && _responsibleID == value.ID && !value.ID.IsNull)))
					return;

				_responsible = value;
				
				if (_responsible != null)
					_responsibleID = _responsible.ID;
				else
					_responsibleID = EntityID.Null;

				OnPropertyChanged(new PropertyChangedEventArgs("Responsible"));
			}	
		}
		
		[EntityExclude]		
		public EntityID ResponsibleID
		{
			get
			{
				// Refreshes the stored ID from the cached user first, so the ID follows the object
				// if that object's ID has changed since it was assigned.
				if (_responsible != null)
					_responsibleID = _responsible.ID;

				return _responsibleID;
			}
			set
			{
				if (_responsibleID == value)
					return;

				_responsibleID = value;
				// Dropping the cached object makes the next Responsible read load the user for the
				// new ID. The event carries the name "Responsible", not "ResponsibleID".
				_responsible = null;
				
				OnPropertyChanged(new PropertyChangedEventArgs("Responsible"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Summary)]
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityDispositionSkip]
		[MapCollection]
		public TaskMemberCollection TaskMembers
		{
			get
			{
				if (_taskMembers == null)
				{
					// A task without an ID, or a clone, has no stored members to query, so it
					// starts with an empty collection. Otherwise the members whose Task equals
					// this task are listed.
					if (base.ID.IsNull || base.IsClone)
						_taskMembers = new TaskMemberCollection();
					else
					{
						Condition condition = new Condition(
						Ralnevio.Jacar.Expressions.Expression.Equal(
							Ralnevio.Jacar.Expressions.Expression.Property("Task"),
							Ralnevio.Jacar.Expressions.Expression.Constant(this))
						);

						_taskMembers = (TaskMemberCollection)EntityDomain.List(typeof(TaskMember), "Condition", condition);
					}

                    // Runs for the empty collection and the queried one alike, so either kind gets
                    // change tracking and has its relation to this task set the same way.
                    _taskMembers.TrackingAll = true;
					_taskMembers.SetRelation(typeof(TaskMember), "Task", this);
				}

				return _taskMembers;
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Summary)]
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityDispositionSkip]
		public bool TaskMembersLoaded
		{
			get
			{
				// Reports whether the TaskMembers getter has already run, without triggering the
				// query itself.
				return _taskMembers != null;
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Summary)]
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityDispositionSkip]
		[MapCollection]
		public TaskRequesterCollection TaskRequesters
		{
			get
			{
				if (_taskRequesters == null)
				{
					// Same lazy pattern as TaskMembers: empty for a task with no ID or for a
					// clone, otherwise the requesters whose Task is this task.
					if (base.ID.IsNull || base.IsClone)
						_taskRequesters = new TaskRequesterCollection();
					else
					{
						Condition condition = new Condition(
						Ralnevio.Jacar.Expressions.Expression.Equal(
							Ralnevio.Jacar.Expressions.Expression.Property("Task"),
							Ralnevio.Jacar.Expressions.Expression.Constant(this))
						);

						_taskRequesters = (TaskRequesterCollection)EntityDomain.List(typeof(TaskRequester), "Condition", condition);
					}

                    _taskRequesters.TrackingAll = true;
					_taskRequesters.SetRelation(typeof(TaskRequester), "Task", this);
				}

				return _taskRequesters;
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Summary)]
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityDispositionSkip]
		public bool TaskRequestersLoaded
		{
			get
			{
				return _taskRequesters != null;
			}
		}


		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Description)]
		[EntityDispositionIndex]
		public string Caption
		{
			get
			{
				return _caption;
			}
			set
			{
				if (_caption == value)
					return;

				_caption = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Caption"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[EntityDispositionLength(2000)]
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				if (_description == value)
					return;

				_description = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Description"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Summary)]
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityDispositionSkip]
		[MapCollection]
		public TaskRelationCollection DependingTasks
		{
			get
			{
				if (_dependingTasks == null)
				{
					// Lists relations where this task is TaskMain, the opposite side from
					// DependingFromTasks, which matches on TaskDepend.
					if (base.ID.IsNull || base.IsClone)
						_dependingTasks = new TaskRelationCollection();
					else
					{
						Condition condition = new Condition(
						Ralnevio.Jacar.Expressions.Expression.Equal(
							Ralnevio.Jacar.Expressions.Expression.Property("TaskMain"),
							Ralnevio.Jacar.Expressions.Expression.Constant(this))
						);

						_dependingTasks = (TaskRelationCollection)EntityDomain.List(typeof(TaskRelation), "Condition", condition);
					}

                    _dependingTasks.TrackingAll = true;
					// The relation type here is TaskRelation, as in DependingFromTasks for the
					// same kind of collection.
					_dependingTasks.SetRelation(typeof(TaskRelation), "TaskMain", this);
				}

				return _dependingTasks;
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Summary)]
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityDispositionSkip]
		public bool DependingTasksLoaded
		{
			get
			{
				return _dependingTasks != null;
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Summary)]
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityDispositionSkip]
		[MapCollection]
		public TaskRelationCollection DependingFromTasks
		{
			get
			{
				if (_dependFromTasks == null)
				{
					// Lists relations where this task is TaskDepend; a new or cloned task gets an
					// empty collection instead of a query.
					if (base.ID.IsNull || base.IsClone)
						_dependFromTasks = new TaskRelationCollection();
					else
					{
						Condition condition = new Condition(
						Ralnevio.Jacar.Expressions.Expression.Equal(
							Ralnevio.Jacar.Expressions.Expression.Property("TaskDepend"),
							Ralnevio.Jacar.Expressions.Expression.Constant(this))
						);

						_dependFromTasks = (TaskRelationCollection)EntityDomain.List(typeof(TaskRelation), "Condition", condition);
					}

                    _dependFromTasks.TrackingAll = true;
					_dependFromTasks.SetRelation(typeof(TaskRelation), "TaskDepend", this);
				}

				return _dependFromTasks;
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Summary)]
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityDispositionSkip]
		public bool DependingFromTasksLoaded
		{
			get
			{
				return _dependFromTasks != null;
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Identifier)]
		[EntityDispositionNull(true)]
		[MapIgnore]
		public Task ParentTask
		{
			get
			{
				// Loads the parent through EntityDomain on first read when only the ID is known. A
				// null ID yields null, which marks a top-level task.
				if (_parentTask == null && !_parentTaskID.IsNull)
					_parentTask = (Task)EntityDomain.GetEntity(typeof(Task), _parentTaskID);

				return _parentTask;
			}
			set
			{
				if (_parentTask == value)
					return;

				// As in Responsible, a non-clone ignores an assignment of an unloaded parent whose
				// ID matches the stored one, so no change event fires.
				if (!IsClone && 
					(_parentTask == value || (_parentTask == null && value != null && _parentTaskID == value.ID && !value.ID.IsNull)))
					return;
				
				_parentTask = value;

				if (_parentTask != null)
					_parentTaskID = _parentTask.ID;
				else
				{
					_parentTask = null;
					_parentTaskID = EntityID.Null;
				}

				OnPropertyChanged(new PropertyChangedEventArgs("ParentTask"));
			}
		}

		[EntityExclude]		
		public EntityID ParentTaskID
		{
			get
			{
				// Syncs the ID from the loaded parent before returning it, as ResponsibleID does.
				if (_parentTask != null)
					_parentTaskID = _parentTask.ID;

				return _parentTaskID;
			}
			set
			{
				if (_parentTaskID == value)
					return;

				_parentTaskID = value;
				// Clears the cached parent so that ParentTask reloads for the new ID; the event is
				// raised under the name "ParentTask".
				_parentTask = null;
				
				OnPropertyChanged(new PropertyChangedEventArgs("ParentTask"));
			}
		}

        [EntityPropertyReplication(ReplicationDirection.None)]
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Summary)]
		[EntityDispositionSkip]
		public string FullPath
		{
			get
			{
				// A task with no parent keeps a null path. Example with a limit of 10: the parent
				// caption "Implementation" (14 characters) becomes "Impleme...", while a caption
				// of 10 characters stays whole.
				if (_fullPath == null && ParentTask != null)
				{
					// Количество символов для находления в пути.
					if (ParentTask.Caption.Length > this._maxCaptionToPathLength)
					{ 
						_fullPath = ParentTask.Caption.Substring(0, this._maxCaptionToPathLength - 3) + "...";
					}
					else
					{
						_fullPath = ParentTask.Caption;
					}
					
					// When the parent has its own parent, the parent's FullPath is prefixed
					// recursively. For C under B ("Backend") under root A ("Alpha"), C's path is
					// "Alpha\Backend"; the task's own caption is never part of its path.
					if (ParentTask.ParentTask != null)
					{
						_fullPath = ParentTask.FullPath + @"\" + _fullPath;
					} 
				}

				return _fullPath;
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Summary)]
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		[EntityDispositionSkip]
		[MapCollection]
		public TaskCollection ChildTasks
		{
			get
			{
				if (_childTasks == null)
				{
					// Child tasks are those whose ParentTask equals this task; a task without an
					// ID, or a clone, gets an empty collection.
					if (base.ID.IsNull || base.IsClone)
						_childTasks = new TaskCollection();
					else
					{
						Condition condition = new Condition(
						Ralnevio.Jacar.Expressions.Expression.Equal(
							Ralnevio.Jacar.Expressions.Expression.Property("ParentTask"),
							Ralnevio.Jacar.Expressions.Expression.Constant(this))
						);

						_childTasks = (TaskCollection)EntityDomain.List(typeof(Task), "Condition", condition);
					}

                    _childTasks.TrackingAll = true;
					_childTasks.SetRelation(typeof(Task), "ParentTask", this);
				}

				return _childTasks;
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		public int Estimation
		{
			get
			{
				return _estimation;
			}
			set
			{
				if (_estimation == value)
					return;

				_estimation = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Estimation"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[Category("Период")]
		public DateTime DateIn
		{
			get
			{
				return _dateIn;
			}
			set
			{
				if (_dateIn == value)
					return;

				_dateIn = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateIn"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		public int TimeIn
		{
			get
			{
				return _timeIn;
			}
			set
			{
				if (_timeIn == value)
					return;

				_timeIn = value;
				OnPropertyChanged(new PropertyChangedEventArgs("TimeIn"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[Category("Период")]
		public DateTime DateOut
		{
			get
			{
				return _dateOut;
			}
			set
			{
				if (_dateOut == value)
					return;

				_dateOut = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateOut"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		public int TimeOut
		{
			get
			{
				return _timeOut;
			}
			set
			{
				if (_timeOut == value)
					return;

				_timeOut = value;
				OnPropertyChanged(new PropertyChangedEventArgs("TimeOut"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[MapNullValue("01/01/1900", typeof(DateTime))]		
		[Category("Период")]
		public DateTime DateDeadLine
		{
			get
			{
				return _dateDeadLine;
			}
			set
			{
				if (_dateDeadLine == value)
					return;

				_dateDeadLine = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateDeadLine"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		public int TimeDeadLine
		{
			get
			{
				return _timeDeadLine;
			}
			set
			{
				if (_timeDeadLine == value)
					return;

				_timeDeadLine = value;
				OnPropertyChanged(new PropertyChangedEventArgs("TimeDeadLine"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Identifier)]
		[MapNullValue(UrgencyType.Normal)]
		public UrgencyType UrgencyType
		{
			get
			{
				return _urgencyType;
			}
			set
			{
				if (_urgencyType == value)
					return;

				_urgencyType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("UrgencyType"));
			}
		}
		
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Identifier)]
		[MapNullValue(ImportantType.Normal)]
		public ImportantType ImportantType
		{
			get
			{
				return _importantType;
			}
			set
			{
				if (_importantType == value)
					return;

				_importantType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ImportantType"));
			}
		}
	}

	/// <summary>
	/// Strongly typed list of Task entities. The typed members pass straight through to the
	/// underlying List, and OnValidate rejects values of any other type.
	/// </summary>
	public class TaskCollection : EntityCollection
	{
		public TaskCollection(CollectionState state)
			: base(state)
		{

		}

		public TaskCollection()
			: base()
		{

		}
		
		public void Insert(int index, Task value)
		{
			List.Insert(index, value);
		}
		
		public int Add(Task value)
		{
			return (List.Add(value));
		}

		public void Remove(Task value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Hides the untyped base indexer and casts each item to Task on read.
		/// </summary>
		public new Task this[int index]
		{
			get
			{
				return (Task)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(Task value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Task value)
		{
			return List.Contains(value);
		}
		
		protected override void OnValidate(object value)
		{
			// Runs the base checks first, then throws ArgumentException for a value that is not a
			// Task. A null value is rejected too, unless the base check throws first.
			base.OnValidate(value);
			if (!(value is Task))
				throw new ArgumentException("value should be Task for this collection", "value");
		}
	}
}
