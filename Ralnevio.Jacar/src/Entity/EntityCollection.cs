using System;
using System.Collections;
using System.ComponentModel;
using Elvezo.ComponentModel;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Bindable list of entities. While tracking is on, adds, removes and replaces are recorded in
	/// Changes; a collection in Initialize state (being filled from its source) records nothing.
	/// With a relation set, every entity added gets its owner property pointed at the owner.
	/// </summary>
	[Serializable]
	public class EntityCollection : BindingCollection, IEntityCollection
	{
		private CollectionState _state;
		private readonly ChangeItemCollection _changes = new ChangeItemCollection();
		private bool _smartTracking;
		private Type _relationItemType;
		private string _relationProperty;
		private object _relationOwner;

		public EntityCollection()
		{
		}

		public EntityCollection(CollectionState state)
		{
			_state = state;
		}

		#region Tracking

		public bool IsInitialize
		{
			get { return (_state & CollectionState.Initialize) != 0; }
		}

		private void SetState(CollectionState state, bool on)
		{
			if (on) _state |= state;
			else _state &= ~state;
		}

		public bool TrackingAll
		{
			get { return (_state & CollectionState.TrackAll) == CollectionState.TrackAll; }
			set { SetState(CollectionState.TrackAll, value); }
		}

		public bool TrackingAdd
		{
			get { return (_state & CollectionState.TrackAdd) != 0; }
			set { SetState(CollectionState.TrackAdd, value); }
		}

		public bool TrackingRemove
		{
			get { return (_state & CollectionState.TrackRemove) != 0; }
			set { SetState(CollectionState.TrackRemove, value); }
		}

		public bool TrackingReplace
		{
			get { return (_state & CollectionState.TrackReplace) != 0; }
			set { SetState(CollectionState.TrackReplace, value); }
		}

		/// <summary>
		/// With smart tracking, removing an item whose add is still recorded drops that add
		/// instead of recording a remove.
		/// </summary>
		public bool SmartTracking
		{
			get { return _smartTracking; }
			set { _smartTracking = value; }
		}

		public ChangeItemCollection Changes
		{
			get { return _changes; }
		}

		private void Track(CollectionState tracking, ChangeType changeType, object item)
		{
			if (IsInitialize || (_state & tracking) == 0) return;
			if (changeType == ChangeType.ItemDeleted && _smartTracking)
			{
				foreach (ChangeItem change in _changes)
				{
					if (change.ChangeType == ChangeType.ItemAdded && change.Item == item)
					{
						_changes.Remove(change);
						return;
					}
				}
			}
			_changes.Add(new ChangeItem(changeType, (IEntity) item));
		}

		#endregion

		#region Relation

		/// <summary>
		/// Entities of itemType added from now on get ownerProperty set to owner.
		/// </summary>
		public void SetRelation(Type itemType, string ownerProperty, object owner)
		{
			_relationItemType = itemType;
			_relationProperty = ownerProperty;
			_relationOwner = owner;
		}

		private void ApplyRelation(object item)
		{
			if (_relationProperty == null || IsInitialize || !_relationItemType.IsInstanceOfType(item)) return;
			EntityDescriptor.GetDescriptor(item).SetPropertyValue(item, _relationProperty, _relationOwner);
		}

		#endregion

		#region Typed list

		public void Insert(int index, IEntity value)
		{
			List.Insert(index, value);
		}

		public void Remove(IEntity value)
		{
			List.Remove(value);
		}

		public bool Contains(IEntity value)
		{
			return List.Contains(value);
		}

		public int IndexOf(IEntity value)
		{
			return List.IndexOf(value);
		}

		public int Add(IEntity value)
		{
			return List.Add(value);
		}

		public IEntity this[int index]
		{
			get { return (IEntity) List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// The entity type of the typed collection's indexer, or IEntity for a plain collection.
		/// </summary>
		public virtual Type ElementType()
		{
			for (Type type = GetType(); ; type = type.BaseType)
			{
				System.Reflection.PropertyInfo indexer = type.GetProperty("Item",
					System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance |
					System.Reflection.BindingFlags.DeclaredOnly, null, null, new Type[] { typeof(int) }, null);
				if (indexer != null) return indexer.PropertyType;
			}
		}

		/// <summary>
		/// Reads every entity of the collection again from its source.
		/// </summary>
		public void Reload()
		{
			foreach (IEntity entity in this) entity.Reload();
		}

		/// <summary>
		/// Sorts the collection in place and raises one Reset.
		/// </summary>
		public static void Sort(EntityCollection collection, IComparer comparer)
		{
			((ArrayList) collection.InnerList).Sort(comparer);
			collection.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		#endregion

		#region List events

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			if (!(value is IEntity)) throw new ArgumentException(LS.TypeShouldBeEntity, "value");
		}

		protected override void OnInsertComplete(int index, object value)
		{
			ApplyRelation(value);
			base.OnInsertComplete(index, value);
			Track(CollectionState.TrackAdd, ChangeType.ItemAdded, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			Track(CollectionState.TrackRemove, ChangeType.ItemDeleted, value);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			ApplyRelation(newValue);
			base.OnSetComplete(index, oldValue, newValue);
			Track(CollectionState.TrackReplace, ChangeType.ItemChanged, newValue);
		}

		#endregion
	}
}
