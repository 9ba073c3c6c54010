using System;
using System.ComponentModel;
using System.Reflection;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Base of every entity: its identity, version and replication columns, its state, and the
	/// edit cycle. An entity is edited through a copy (GetEditableCopy); CommitChange copies the
	/// copy's values back into the original, and Store stores an entity through its domain.
	/// </summary>
	[Serializable]
	public abstract class EntityBase : IEntity, ISupportInitialize
	{
		[NonSerialized] private IEntityDomain _entityDomain;
		[NonSerialized] private EntityBase _original;
		private EntityID _id = EntityID.Null;
		private Guid _uuid = Guid.NewGuid();
		private long _version;
		private Guid _replVersion;
		private bool _replModified;
		private EntityState _entityState = EntityState.None;

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected EntityBase()
		{
		}

		protected EntityBase(IEntityDomain entityDomain)
		{
			_entityDomain = entityDomain;
		}

		#region Stored columns

		/// <summary>
		/// Once an entity has a key, it keeps it; only clearing it (on delete) is allowed.
		/// </summary>
		[EntityDispositionSkip, EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public EntityID ID
		{
			get { return _id; }
			set
			{
				if (_id == value) return;
				if (!_id.IsNull && !value.IsNull) throw new InvalidOperationException(LS.IdentifierCannotBeChanged);
				_id = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ID"));
			}
		}

		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public Guid Uuid
		{
			get { return _uuid; }
			set
			{
				if (_uuid == value) return;
				_uuid = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Uuid"));
			}
		}

		/// <summary>
		/// The row version when the entity was read; CommitChange compares it with the original's.
		/// </summary>
		[EntityDispositionSkip, EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public long Version
		{
			get { return _version; }
			set { _version = value; }
		}

		/// <summary>
		/// The database's row version stamp, which the triggers copy into Version.
		/// </summary>
		[EntityDispositionSkip, EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public long DBVersion { get; set; }

		/// <summary>
		/// The package version the row was last replicated with; written by replication only.
		/// </summary>
		[EntityDispositionSkipStore(true), EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public Guid ReplVersion
		{
			get { return _replVersion; }
			set { _replVersion = value; }
		}

		/// <summary>
		/// Set by the triggers when the row changed since it was last replicated.
		/// </summary>
		[EntityDispositionSkipStore(true), EntityPropertyVisibility(EntityPropertyVisibilityStyle.Hidden)]
		public bool ReplModified
		{
			get { return _replModified; }
			set { _replModified = value; }
		}

		#endregion

		#region State

		[EntityExclude, MapIgnore, EntityDispositionSkip, Browsable(false)]
		public EntityState EntityState
		{
			get { return _entityState; }
			set { _entityState = value; }
		}

		private bool GetState(EntityState state)
		{
			return (_entityState & state) != 0;
		}

		private void SetState(EntityState state, bool on)
		{
			if (on) _entityState |= state;
			else _entityState &= ~state;
		}

		[EntityExclude, MapIgnore, EntityDispositionSkip, Browsable(false)]
		public bool IsReadonly
		{
			get { return GetState(EntityState.Readonly); }
			set { SetState(EntityState.Readonly, value); }
		}

		[EntityExclude, MapIgnore, EntityDispositionSkip, Browsable(false)]
		public bool IsModified
		{
			get { return GetState(EntityState.Modified); }
			set { SetState(EntityState.Modified, value); }
		}

		[EntityExclude, MapIgnore, EntityDispositionSkip, Browsable(false)]
		public bool IsInitializing
		{
			get { return GetState(EntityState.Initializing); }
		}

		[EntityExclude, MapIgnore, EntityDispositionSkip, Browsable(false)]
		public bool IsDeleted
		{
			get { return GetState(EntityState.Deleted); }
			set { SetState(EntityState.Deleted, value); }
		}

		[EntityExclude, MapIgnore, EntityDispositionSkip, Browsable(false)]
		public bool IsEdit
		{
			get { return GetState(EntityState.Edit); }
			set { SetState(EntityState.Edit, value); }
		}

		[EntityExclude, MapIgnore, EntityDispositionSkip, Browsable(false)]
		public bool IsClone
		{
			get { return GetState(EntityState.Clone); }
		}

		/// <summary>
		/// The entity this one is an editable copy of; null for an entity that is no copy.
		/// </summary>
		[EntityExclude, MapIgnore, EntityDispositionSkip, Browsable(false)]
		public EntityBase Original
		{
			get { return _original; }
		}

		/// <summary>
		/// A deleted entity or a copy is not stored itself: a copy is committed into its original.
		/// </summary>
		[EntityExclude, MapIgnore, EntityDispositionSkip, Browsable(false)]
		public bool CanSave
		{
			get { return (_entityState & EntityState.CannotSave) == 0; }
		}

		[EntityExclude, MapIgnore, EntityDispositionSkip, Browsable(false)]
		public IEntityDomain EntityDomain
		{
			get { return _entityDomain; }
		}

		#endregion

		#region Property change

		/// <summary>
		/// A change made while the entity is being filled from its source does not mark it
		/// modified.
		/// </summary>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (!IsInitializing) IsModified = true;
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, e);
		}

		protected void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Raises a change of every property, for bound views of entities that read this one.
		/// </summary>
		public void NotifyDepentantEntityes()
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(string.Empty));
		}

		void ISupportInitialize.BeginInit()
		{
			SetState(EntityState.Initializing, true);
		}

		void ISupportInitialize.EndInit()
		{
			EndInit();
		}

		/// <summary>
		/// Called when the entity has been filled from its source: it is then unmodified.
		/// </summary>
		protected virtual void EndInit()
		{
			SetState(EntityState.Initializing | EntityState.Modified, false);
		}

		#endregion

		#region Edit cycle

		/// <summary>
		/// A shallow copy in edit state: collections and referenced entities are shared with the
		/// original.
		/// </summary>
		public virtual EntityBase GetEditableCopy()
		{
			EntityBase copy = (EntityBase) MemberwiseClone();
			copy.PropertyChanged = null;
			copy._original = this;
			copy._entityState = (_entityState & ~EntityState.Modified) | EntityState.Clone | EntityState.Edit;
			return copy;
		}

		IEntity IEntity.GetEditableCopy()
		{
			return GetEditableCopy();
		}

		public virtual void CommitChange()
		{
			CommitChange(false);
		}

		/// <summary>
		/// A copy writes its values into its original, which then commits them in turn; Store
		/// persists them. The copy fails when the original was deleted or, unless
		/// ignoreVersionConflict, stored again since the copy was made. An entity that is no copy
		/// already holds its changes.
		/// </summary>
		public void CommitChange(bool ignoreVersionConflict)
		{
			if (!IsClone) return;
			if (_original.IsDeleted) throw new InvalidOperationException(LS.EntityDeletedConflict);
			if (!ignoreVersionConflict && _original.Version != _version)
				throw new InvalidOperationException(LS.VersionConflict);

			CopyFields(this, _original);
			_original.IsModified = true;
			_original.CommitChange();
			SetState(EntityState.Modified, false);
		}

		/// <summary>
		/// Copies the entity's own fields, leaving the state, the original and the handlers.
		/// </summary>
		private static void CopyFields(EntityBase source, EntityBase target)
		{
			for (Type type = source.GetType(); type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
					BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (type == typeof(EntityBase) && field.Name != "_id" && field.Name != "_uuid" &&
						field.Name != "_version" && field.Name != "_replVersion" && field.Name != "_replModified")
						continue;
					if (typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
					field.SetValue(target, field.GetValue(source));
				}
			}
			target.NotifyDepentantEntityes();
		}

		/// <summary>
		/// Stores the entity through its domain; it is then unmodified.
		/// </summary>
		public virtual void Store()
		{
			_entityDomain.Store(this);
			SetState(EntityState.Modified, false);
		}

		public void Reload()
		{
			Reload(false);
		}

		/// <summary>
		/// Reads the entity again from its source; derived entities reload their child
		/// collections, and with onlyChilds only those.
		/// </summary>
		public virtual void Reload(bool onlyChilds)
		{
			if (!onlyChilds) _entityDomain.Reload(this);
		}

		public virtual void Delete()
		{
			_entityDomain.Delete(this);
		}

		#endregion
	}
}
