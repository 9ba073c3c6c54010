/*
 * Defines the ViewFolder entity: a named, described folder that can sit under an owner ViewFolder,
 * forming a tree through a lazily loaded parent reference. The parent is kept as a cached object
 * plus an EntityID, kept in step in both directions. A nested ViewFolderND subclass, registered as
 * the hidden type, stands in for a folder with a given ID and a fixed placeholder name.
 */
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityCollection(typeof(ViewFolderCollection)), EntityDefaultProperty("Name"), EntityReplication(1000), EntityNonParameter, EntityDescription("Административные"), EntityDispositionSoftDelete, EntityHiddenType(typeof(ViewFolderND))]
	public class ViewFolder: EntityAuditedBase
	{
        public ViewFolder(IEntityDomain entityDomain) : base(entityDomain) { }

        private ViewFolder _ownerFolder;
        private EntityID _ownerFolderID = EntityID.Null;
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.SingleQuery), EntityDispositionNull(true), MapIgnore]
        public ViewFolder OwnerFolder
        {
            get {
                // Loads the parent through the generic GetEntity with the ViewFolder type and
                // casts the result. Nothing is loaded while the ID is EntityID.Null, and a null
                // owner is allowed by the disposition attribute.
                if (this._ownerFolder == null && !this._ownerFolderID.IsNull) this._ownerFolder = (ViewFolder)EntityDomain.GetEntity(typeof(ViewFolder),this._ownerFolderID);
                return _ownerFolder;
            }
            set
            {
                if (_ownerFolder == value) return;
                // When IsClone is true the ID-match shortcut is bypassed, so assigning an unloaded
                // parent whose ID equals the stored one still caches it and raises OwnerFolder;
                // otherwise that case returns without change or event.
                if (!IsClone && (_ownerFolder == value || (_ownerFolder == null && value != null && this._ownerFolderID == value.ID && !value.ID.IsNull))) return;
                this._ownerFolder = value;
                if (this._ownerFolder != null) this._ownerFolderID = this._ownerFolder.ID; else this._ownerFolderID = EntityID.Null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OwnerFolder"));
            }
        }
        [EntityExclude]
        public EntityID OwnerFolderID
        {
            get { if (this._ownerFolder != null) this._ownerFolderID = this._ownerFolder.ID; return this._ownerFolderID; }
            set
            {
                if (this._ownerFolderID == value) return;
                this._ownerFolderID = value;
                // Clears the cache so the next OwnerFolder read fetches the folder for the new ID.
                this._ownerFolder = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OwnerFolder"));
            }
        }

		private string _name;
		[EntityPropertyDefault(EntityPropertyDefaultStyle.List),EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.SingleQuery)]
  		public string Name
		{
			get{ return this._name; }
			set{
				// Name, Description and Deleted raise PropertyChanged only on an actual change;
				// assigning an equal value returns early.
				if(this._name == value) return;
				this._name = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
			}
		}

		private string _description;
		[EntityPropertyDefault(EntityPropertyDefaultStyle.List),EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.SingleQuery)]
  		public string Description
		{
			get{ return this._description; }
			set{
				if(this._description == value) return;
				this._description = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Description"));
			}
		}

		private bool _deleted = false;
    [EntityDispositionSkip(typeof(ViewFolder)), EntityDispositionSkipStore(true)]
		public bool Deleted
		{
			get{ return this._deleted; }
			set{
				if(this._deleted == value) return;
				this._deleted = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Deleted"));
			}
		}
    #region hidden type ViewFolderND
    internal class ViewFolderND : ViewFolder, IHiddenEntity
    {
      /// <summary>
      /// Builds a hidden placeholder that carries the requested ID and a fixed display name,
      /// leaving owner and description unset.
      /// </summary>
      public ViewFolderND(IEntityDomain entityDomain, EntityID id)
        : base(entityDomain)
      {
        this.ID = id;
        this.Name = " << Значение не доступно >> ";
      }
    }
    #endregion
	}

}
