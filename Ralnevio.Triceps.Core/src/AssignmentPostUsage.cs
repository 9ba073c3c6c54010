/*
 * Records one use of a Post by an Assignment over a period given by in and out dates and integer
 * in and out times. Each reference is held twice, as a cached object and as an EntityID. The
 * object getter loads lazily from the ID through EntityDomain.GetEntity, setting the object copies
 * its ID, and setting the ID drops the cached object. Every setter returns early on an unchanged
 * value, so PropertyChanged fires only on a real change.
 */
using System;
using Ralnevio.Jacar.Data;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntitySkipRefresh]
	[EntityCollection(typeof(AssignmentPostUsageCollection))]
	[EntityDescription("СТО")]
	[EntityNonParameter]
	public class AssignmentPostUsage: EntitySecureBase
	{
		#region " Construction "
		public AssignmentPostUsage(IEntityDomain entityDomain): base (entityDomain){}
		#endregion
		
		/// <summary>
		/// Cached referenced object. It stays null until it is assigned or first loaded from
		/// _assignmentID, which starts as EntityID.Null.
		/// </summary>
		private Assignment _assignment;
		private EntityID _assignmentID = EntityID.Null;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Grid|EntityPropertyVisibilityStyle.Detail)]
		[EntityDispositionNull(false)]
		[MapIgnore]
		[EntityPropertyReplication(ReplicationDirection.None)]
		public Assignment Assignment
		{
			get
			{
				// Loads at most once per ID: after AssignmentID is set, the first read fetches the
				// entity and later reads reuse it until the ID changes again.
				if (_assignment == null && !_assignmentID.IsNull)
					_assignment = (Assignment)EntityDomain.GetEntity(typeof(Assignment), _assignmentID);
				return _assignment;
			}
			set
			{
				if (_assignment == value) return;
				// Outside a clone, assigning an object whose ID matches the stored ID while
				// nothing is cached is ignored, so no event fires; a clone always takes the new
				// object.
				if (!IsClone && (_assignment == value ||
					(_assignment == null && value != null && _assignmentID == value.ID && !value.ID.IsNull)))
					return;
				_assignment = value;
				if (_assignment != null) _assignmentID = _assignment.ID;
				else _assignmentID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Assignment"));
			}
		}
		[EntityExclude]
		public EntityID AssignmentID
		{
			get
			{
				// Re-reads the ID from the cached object, so the returned ID follows that object
				// even if its ID changed after assignment.
				if (_assignment != null) _assignmentID = _assignment.ID;
				return _assignmentID;
			}
			set
			{
				if (_assignmentID == value) return;
				_assignmentID = value;
				_assignment = null;
				// The event is named for the object property, not the ID, so listeners of
				// Assignment see the change.
				OnPropertyChanged(new PropertyChangedEventArgs("Assignment"));
			}
		}
		private Post _post;
		private EntityID _postID = EntityID.Null;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Grid|EntityPropertyVisibilityStyle.Detail)]
		[EntityDispositionNull(false)]
		[MapIgnore]
		public Post Post
		{
			get
			{
				if (_post == null && !_postID.IsNull)
					_post = (Post)EntityDomain.GetEntity(typeof(Post), _postID);
				return _post;
			}
			set
			{
				if (_post == value) return;
				// Same rule as for Assignment: outside a clone, an object carrying the already
				// stored PostID is ignored when nothing is cached.
				if (!IsClone && (_post == value ||
					(_post == null && value != null && _postID == value.ID && !value.ID.IsNull)))
					return;
				_post = value;
				if (_post != null) _postID = _post.ID;
				else _postID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Post"));
			}
		}
		[EntityExclude]
		public EntityID PostID
		{
			get
			{
				if (_post != null) _postID = _post.ID;
				return _postID;
			}
			set
			{
				if (_postID == value) return;
				_postID = value;
				// Dropping the cached Post makes the next Post read load the entity for the new
				// ID.
				_post = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Post"));
			}
		}

		/// <summary>
		/// The default of 1 January 1900 is the same date the mapping attribute names as its null
		/// value; DateOut follows the same rule.
		/// </summary>
		private DateTime _dateIn = new DateTime(1900,1,1);
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[Category("Период")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Grid|EntityPropertyVisibilityStyle.Detail)]
		public DateTime DateIn
		{
			get{ return _dateIn; }
			set
			{
				if (_dateIn == value) return;
				_dateIn = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateIn"));
			}
		}

		private int _timeIn;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Grid|EntityPropertyVisibilityStyle.Detail)]
		public int TimeIn
		{
			get{ return _timeIn; }
			set
			{
				if (_timeIn == value) return;
				_timeIn = value;
				OnPropertyChanged(new PropertyChangedEventArgs("TimeIn"));
			}
		}

		private DateTime _dateOut = new DateTime(1900,1,1);
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[Category("Период")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Grid|EntityPropertyVisibilityStyle.Detail)]
		public DateTime DateOut
		{
			get{ return _dateOut; }
			set
			{
				if (_dateOut == value) return;
				_dateOut = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DateOut"));
			}
		}

		private int _timeOut;
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.List|EntityPropertyVisibilityStyle.Grid|EntityPropertyVisibilityStyle.Detail)]
		public int TimeOut
		{
			get{ return _timeOut; }
			set
			{
				if (_timeOut == value) return;
				_timeOut = value;
				OnPropertyChanged(new PropertyChangedEventArgs("TimeOut"));
			}
		}
	}
}
