/*
 * Audited entity that places a link in a ViewFolder and can point it at a target folder and a
 * target report, all three nullable. Each is kept as a lazily loaded ViewFolder or ViewReport plus
 * its EntityID, and all three pairs follow one pattern. The ID setter drops the cached object, the
 * getter reloads it through EntityDomain.GetEntity, and the object setter rewrites the ID and
 * raises PropertyChanged under the object's name. UserCollection, in the same file, is a typed
 * list of User entities that rejects other types.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;


namespace Ralnevio.Triceps.Core.Entities {
	[EntityDescription("Административные")]
	[EntityCollection(typeof(ViewLinkCollection))]
	[EntityReplication(1002)]
	[EntityNonParameter()]
	[EntityDispositionSoftDelete()]
	public class ViewLink : EntityAuditedBase {
		
		public ViewLink(IEntityDomain entityDomain) : base(entityDomain) { }
		
		#region properties

		
		/// <summary>
		/// Folder that holds this link; it may stay null.
		/// </summary>
		private ViewFolder _viewFolder = null;
		private EntityID _viewFolderID = EntityID.Null;
		
		[EntityDispositionNull(true)]
		[MapIgnore()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		public ViewFolder ViewFolder {
			get {
				if (_viewFolder==null && !_viewFolderID.IsNull)
					_viewFolder = (ViewFolder)EntityDomain.GetEntity(typeof(ViewFolder), _viewFolderID);
				return _viewFolder;
			}
			set {
				if (_viewFolder==value) return;
				// Outside a clone, a folder whose non-null ID equals the stored ID while nothing
				// is cached is taken as unchanged and is not announced.
				if (!IsClone && (_viewFolder==value || (_viewFolder==null && value!=null && _viewFolderID==value.ID && !value.ID.IsNull))) return;
				_viewFolder = value;
				if (_viewFolder!=null)
					_viewFolderID = _viewFolder.ID;
				else
					_viewFolderID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("ViewFolder"));
			}
		}
		[EntityExclude()]
		public EntityID ViewFolderID {
			get {
				// Keeps the stored ID in step with the cached folder.
				if (_viewFolder!=null) _viewFolderID = _viewFolder.ID;
				return _viewFolderID;
			}
			set {
				if (_viewFolderID == value) return;
				_viewFolderID = value;
				// Dropping the cached folder makes the next ViewFolder read load by the new ID;
				// the event is named "ViewFolder", not "ViewFolderID".
				_viewFolder = null;
				OnPropertyChanged(new PropertyChangedEventArgs("ViewFolder"));
			}
		}
		
		/// <summary>
		/// TargetFolder and TargetReport are independent; setting one leaves the other untouched.
		/// </summary>
		private ViewFolder _targetFolder = null;
		private EntityID _targetFolderID = EntityID.Null;
		
		[EntityDispositionNull(true)]
		[MapIgnore()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		public ViewFolder TargetFolder {
			get {
				if (_targetFolder==null && !_targetFolderID.IsNull)
					_targetFolder = (ViewFolder)EntityDomain.GetEntity(typeof(ViewFolder), _targetFolderID);
				return _targetFolder;
			}
			set {
				if (_targetFolder==value) return;
				// Same equal-ID rule as ViewFolder.
				if (!IsClone && (_targetFolder==value || (_targetFolder==null && value!=null && _targetFolderID==value.ID && !value.ID.IsNull))) return;
				_targetFolder = value;
				if (_targetFolder!=null)
					_targetFolderID = _targetFolder.ID;
				else
					_targetFolderID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("TargetFolder"));
			}
		}
		[EntityExclude()]
		public EntityID TargetFolderID {
			get {
				if (_targetFolder!=null) _targetFolderID = _targetFolder.ID;
				return _targetFolderID;
			}
			set {
				if (_targetFolderID == value) return;
				_targetFolderID = value;
				// As with ViewFolderID, this clears the cached target, so the next read loads by
				// the new ID.
				_targetFolder = null;
				OnPropertyChanged(new PropertyChangedEventArgs("TargetFolder"));
			}
		}
		
		private ViewReport _targetReport = null;
		private EntityID _targetReportID = EntityID.Null;
		
		[EntityDispositionNull(true)]
		[MapIgnore()]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.IsChild|EntityPropertyVisibilityStyle.AllowNull|EntityPropertyVisibilityStyle.ItemRequired)]
		public ViewReport TargetReport {
			get {
				if (_targetReport==null && !_targetReportID.IsNull)
					_targetReport = (ViewReport)EntityDomain.GetEntity(typeof(ViewReport), _targetReportID);
				return _targetReport;
			}
			set {
				if (_targetReport==value) return;
				if (!IsClone && (_targetReport==value || (_targetReport==null && value!=null && _targetReportID==value.ID && !value.ID.IsNull))) return;
				_targetReport = value;
				if (_targetReport!=null)
					_targetReportID = _targetReport.ID;
				else
					_targetReportID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("TargetReport"));
			}
		}
		[EntityExclude()]
		public EntityID TargetReportID {
			get {
				if (_targetReport!=null) _targetReportID = _targetReport.ID;
				return _targetReportID;
			}
			set {
				if (_targetReportID == value) return;
				_targetReportID = value;
				_targetReport = null;
				OnPropertyChanged(new PropertyChangedEventArgs("TargetReport"));
			}
		}
		
		/// <summary>
		/// Deleted is only a field with change notification; setting it does not clear the folder
		/// or the target links.
		/// </summary>
		private bool _deleted = false;
		
		[EntityDispositionSkipStore(true)]
		[EntityDispositionSkip(typeof(ViewLink))]
		public bool Deleted {
			get {
				return _deleted;
			}
			set {
				if (_deleted == value) return;
				_deleted = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Deleted"));
			}
		}
		#endregion properties
	}
	
	/// <summary>
	/// Typed list of User entities; each typed member forwards to the inner List and casts on read.
	/// </summary>
	public class UserCollection : EntityCollection {
		public UserCollection(CollectionState state) : base(state) { }
		public UserCollection() {}
		public void Insert(int index, User value) {
			this.List.Insert(index, value);
		}
		public int Add(User value) {
			return this.List.Add(value);
		}
		public void Remove(User value) {
			this.List.Remove(value);
		}
		public User this[int index] {
			get {
				return (User)this.List[index];
			}
			set {
				this.List[index] = value;
			}
		}
		public int IndexOf(User value) {
			return this.List.IndexOf(value);
		}
		public bool Contains(User value) {
			return this.List.Contains(value);
		}
		/// <summary>
		/// After the base check, any value that is not a User, null included, throws
		/// ArgumentException.
		/// </summary>
		protected override void OnValidate(object value) {
			base.OnValidate(value);
    		if(!(value is User)) throw new System.ArgumentException("value should be User for this collection", "value"); 
		}
	}
}
