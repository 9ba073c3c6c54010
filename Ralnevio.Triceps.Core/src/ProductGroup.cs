using System.Xml.Serialization;
using System.ComponentModel;
using System.Text;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	#region ProductGroup

	/// <summary>
	/// ProductGroup entity.
	/// </summary>
	[EntityDefaultProperty("Name"),EntityReplication(6),EntityCollection(typeof(ProductGroupCollection))]
	public class ProductGroup : EntityAuditedBase
	{
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public ProductGroup (IEntityDomain entityDomain) : base (entityDomain) {}
		#endregion

		#region Properties
		#region Name
		/// <summary>
		/// Starts empty rather than null, so FullPath never inserts a null name.
		/// </summary>
		private string _name="";
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Grid),EntityPropertyDefault(EntityPropertyDefaultStyle.Mandatory),EntityDispositionIndex]
		public string Name
		{
			set
			{
				if(_name==value) return;
				_name=value;
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
			}
			get
			{
				return _name;
			}
		}
		#endregion


		#region Comment

		private string _comment="";

		[EntityDispositionLength(4000),EntityPropertyVisibility(EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Grid)]
		public string Comment
		{
			set
			{
				if(_comment==value) return;
				_comment=value;
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Comment"));
			}
			get
			{
				return _comment;
			}
		}
		#endregion

		#region Parent
		private ProductGroup _parent;
		private EntityID _parentID=EntityID.Null;

		/// <summary>
		/// Gets or sets the Parent value.
		/// </summary>
		/// <value>
		/// Value: New value or null if the property is read-only.
		/// Return: The actual Parent value. Null if parent is not set.
		/// </value>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Grid),MapIgnore]
		public ProductGroup Parent
		{
			set
			{
				if(ReferenceEquals(_parent,value)) return;
				if(_parent==null&&value!=null)
				{
					// A parent known only by ID that equals the incoming group's non-null ID
					// counts as unchanged and raises no event.
					if(_parentID==value.ID && !value.ID.IsNull) return;
				}
				_parent=value;
				if(_parent!=null) _parentID=_parent.ID;
				else _parentID=EntityID.Null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Parent"));
			}
			get
			{
				// Fetches the parent on demand; the cast assumes the domain returns a
				// ProductGroup.
				if(_parent==null&&(!_parentID.IsNull)) _parent=(ProductGroup)this.EntityDomain.GetProductGroup(_parentID);
				return _parent;
			}
		}
		#endregion

		#region ParentID
		/// <summary>
		/// Gets or sets the ParentID value.
		/// </summary>
		/// <value>
		/// Value: New value or null if the property is read-only. 
		/// Return: The actual ParentID value or null if it cannot be retrieved.
		/// </value>
		[EntityExclude]
		public EntityID ParentID
		{
			set
			{
				if(_parentID==value) return;
				_parentID=value;
				// Drops the cached parent so the next read resolves the new ID.
				_parent=null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Parent"));
			}
			get
			{
				if(_parent!=null) _parentID=_parent.ID;
				return _parentID;
			}
		}
		#endregion

		#region Children
		private ProductGroupCollection _children;
		[EntityPropertyReplication(ReplicationDirection.None),EntityPropertyVisibility(EntityPropertyVisibilityStyle.None),EntityDispositionSkip,MapIgnore]
		public ProductGroupCollection Children
		{
			get
			{
				// A new group has no stored children yet, so it gets an empty collection instead
				// of a domain query.
				if(_children==null)
				{
					//Si la ID es null, inicializamos la colección téoricamente.
					if(ID.IsNull) _children=new ProductGroupCollection();
					//En caso contrario la recuperamos de base de datos.
					else _children=EntityDomain.ListChildProductGroups(this);
					// Tracks every change and ties the child groups' Parent to this group, so
					// items added here point back to it.
					_children.TrackingAll=true;
					_children.SetRelation(typeof(ProductGroup),"Parent",this);
				}
				return _children;
			}
		}

		public override void ReloadChildCollections()
		{
			base.ReloadChildCollections ();
			if(_children!=null)
			{
				// Clearing first makes Children build a fresh collection, which is then reloaded.
				_children=null;
				Children.Reload();
			}
		}

		public override void Reload(bool onlyChilds)
		{
			base.Reload(onlyChilds);
			// Drops the cached children so the next read rebuilds them, and tells bindings to read
			// again.
			if(_children!=null)
			{
				_children=null;
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Children"));
			}
		}
		#endregion

		#region FullPath
		
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Edit|EntityPropertyVisibilityStyle.Grid),EntityPropertyReplication(ReplicationDirection.None),EntityDispositionSkip,MapIgnore]
		public string FullPath
		{
			// Walks up through the parents and places each name in front: a group "Bolts" under
			// "Hardware" gives "Hardware - Bolts". A cycle among the parents would never end the
			// loop.
			get
			{
				StringBuilder _fullPath=new StringBuilder();
				ProductGroup p=this;
				while(p!=null)
				{
					// The separator goes before every name except this group's own, so no trailing
					// " - " is left.
					if(!ReferenceEquals(p,this)) _fullPath.Insert(0," - ");
					_fullPath.Insert(0, p.Name);
					p=p.Parent;
				}
				return _fullPath.ToString();
			}

		}
		#endregion

		#endregion
	}
	#endregion

}
