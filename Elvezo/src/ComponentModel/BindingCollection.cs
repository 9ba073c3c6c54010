/*
 * An IBindingList over a plain IList that can show the items in a sorted view without reordering
 * storage. _sortedIndices maps view positions to inner positions: MapIndex converts view to inner,
 * MapReverse converts inner to view, and DoSort rebuilds the table after each change while a sort
 * is applied. Change notifications funnel through OnListChanged, which stays silent while
 * BeginUpdate calls outnumber EndUpdate calls. Items implementing IBindingObject are subscribed
 * while they are in the list, so their property changes re-sort the view and surface as
 * ItemChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Elvezo.ComponentModel
{
	[Serializable]
	public class BindingCollection : IBindingList, IDeserializationCallback {
		/// <summary>
		/// The stored list; a list given to the constructor is kept as is, so direct changes to it
		/// bypass hooks and sorting.
		/// </summary>
		IList   _list;

		// Sorting fields
		[NonSerialized] PropertyDescriptor	_sortProperty;
		/// <summary>
		/// Entry k holds the inner index shown at view position k, and the field is null when
		/// unsorted; for items C, A, B sorted ascending by name it is [1, 2, 0].
		/// </summary>
		[NonSerialized] ArrayList 			_sortedIndices;
		/// <summary>
		/// Not serialized, so like _sortProperty it is lost on deserialization, leaving the
		/// collection unsorted.
		/// </summary>
		[NonSerialized] ListSortDirection 	_sortDirection = ListSortDirection.Ascending;

		#region Constructors
		protected BindingCollection() { 
			_list = new ArrayList();
			InitializeInnerList();
		}

		protected BindingCollection(IList baseList) { 
			_list = baseList;
			InitializeInnerList();
		}

		/// <summary>
		/// Subscribes ItemPropertyChanged to each IBindingObject already in the list, and relays
		/// the inner list's own ListChanged events when that list is an IBindingList.
		/// </summary>
		private void InitializeInnerList() {
			foreach (object o in InnerList) {
				IBindingObject x = o as IBindingObject;
				if (x != null) x.PropertyChanged += new PropertyChangedEventHandler(ItemPropertyChanged);
			}

			IBindingList ibl = InnerList as IBindingList;
			if (ibl != null) ibl.ListChanged += new ListChangedEventHandler(InnerListChanged);
		}
		#endregion

		#region ListChanged Event/Method
		public event ListChangedEventHandler ListChanged; 

		/// <summary>
		/// Nesting depth of BeginUpdate calls; zero lets events through.
		/// </summary>
		[NonSerialized] int _updateCount;

		/// <summary>
		/// Raised only outside BeginUpdate/EndUpdate brackets.
		/// </summary>
		protected virtual void OnListChanged(ListChangedEventArgs e) { 
			if (_updateCount == 0 && ListChanged != null) ListChanged(this, e);
		}

		/// <summary>
		/// Holds back list change events until the matching EndUpdate, which raises one Reset.
		/// </summary>
		public void BeginUpdate() {
			_updateCount++;
		}

		public void EndUpdate() {
			// An EndUpdate with no open BeginUpdate is ignored. With two nested BeginUpdate calls,
			// the first EndUpdate drops the count to 1 and raises nothing, and the second drops it
			// to 0 and raises the Reset.
			if (_updateCount > 0 && --_updateCount == 0)
				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}
		#endregion

		#region Protected Properties
		protected IList InnerList { 
			get { return _list; }
		}

		/// <summary> Type-specific add. Made public in derived classes.
		protected IList List { 
			get { return this; }
		}

		public virtual int Count {
			get { return _list.Count; }
		}
		#endregion

		#region Explicit ICollection Implementation
		bool IList.IsReadOnly {
			get { return InnerList.IsReadOnly; }
		}

		bool IList.IsFixedSize {
			get { return InnerList.IsFixedSize; }
		}

		bool ICollection.IsSynchronized {
			get { return InnerList.IsSynchronized; }
		}

		object ICollection.SyncRoot {
			get { return InnerList.SyncRoot; }
		}
		#endregion

		#region Explicit IList Implementation
		object IList.this[int index] {
			get {
				if (index < 0 || index >= InnerList.Count)
					throw new ArgumentOutOfRangeException("index", index, "Index is out of range");
				return InnerList[MapIndex(index)];
			}
			set { 
				if (index < 0 || index >= InnerList.Count)
					throw new ArgumentOutOfRangeException("index", index, "Index is out of range");
			
				//	Validate new value
				OnValidate(value);
				// From here on, index is the inner position, and that is what the hooks and the
				// ItemChanged event receive.
				index = MapIndex(index);
				object oldValue = InnerList[index];

				//	Set value
				OnSet(index, oldValue, value);
				InnerList[index] = value;

				try {
					// Re-sorting before OnSetComplete lets completion handlers see the new order;
					// if either step throws, the old value is written back and the exception is
					// rethrown.
					if (IsSorted) DoSort();
					OnSetComplete(index, oldValue, value);
				}
				catch (Exception) {
					InnerList[index] = oldValue;
					throw;
				}
			}
		}

		/// <summary>
		/// Returns the index unchanged when unsorted; with table [1, 2, 0], view position 0 maps to
		/// inner position 1.
		/// </summary>
		private int MapIndex(int index) 	{
			if (_sortedIndices != null) index = (int) _sortedIndices[index];
			return index;
		}
		/// <summary>
		/// When sorted, DoSort raises a Reset for the emptied table and OnClearComplete raises a
		/// second one.
		/// </summary>
		public virtual void Clear() {
			OnClear();
			InnerList.Clear();
			if (IsSorted) DoSort();
			OnClearComplete();
		}

		public virtual void RemoveAt(int index) {
			if (index < 0 || index >= InnerList.Count)
				throw new ArgumentOutOfRangeException("index", index, "Index is out of range");

			//	Check object being removed. Could throw an exception
			object temp = InnerList[MapIndex(index)];
			OnValidate(temp);
			index = MapIndex(index);

			//	Remove object
			OnRemove(index, temp);
			InnerList.RemoveAt(index);
			// The table has to be rebuilt right after the removal because the old one still holds
			// the position that no longer exists.
			if (IsSorted) DoSort();
			OnRemoveComplete(index, temp);
		}

		void ICollection.CopyTo(Array array, int index) {
			InnerList.CopyTo(array, index);
		}

		bool IList.Contains(object value) {
			return InnerList.Contains(value);
		}

		int IList.Add(object value) {
			//	Validate object being added. Could throw an exception
			OnValidate(value);

			//	Add object 
			OnInsert(InnerList.Count, value);
			int index = InnerList.Add(value);

			try {
				OnInsertComplete(index, value);
				if (IsSorted) {
					DoSort();
					// Returns the item's view position after re-sorting rather than its inner
					// index, although the ItemAdded event raised just before carried the inner
					// index.
					return MapReverse(index);
				}
				return index;
			}
			catch (Exception) {
				InnerList.RemoveAt(index);
				throw;
			}
		}

		/// <summary>
		/// Scans the table linearly for inner index i and returns the view position where it is
		/// found, so the cost grows with Count; -1 and unsorted indexes pass through. With table
		/// [1, 2, 0], inner index 0 is found at view position 2.
		/// </summary>
		private int MapReverse(int i)	{
			if (_sortedIndices == null || i < 0) return i;
			int ii = 0;
			foreach (int n in _sortedIndices) {
				if (n == i) break;
				ii += 1;
			}
			return ii;
		}

		void IList.Remove(object value) {
			//	Validate. Could throw an exception
			OnValidate(value);

			//	Look for it
			int index = InnerList.IndexOf(value);

			//	If we couldn't find it, throw a serious exception
			if (index < 0) throw new ArgumentException("Value not found in the list", "value");

			//	Remove object now that we know where it is.
			OnRemove(index, value);
			InnerList.RemoveAt(index);
			if (IsSorted) DoSort();
			OnRemoveComplete(index, value);
		}

		int IList.IndexOf(object value) {
			return MapReverse(InnerList.IndexOf(value));
		}

		void IList.Insert(int index, object value) {
			if (index < 0 || index > InnerList.Count)
				throw new ArgumentOutOfRangeException("index", index, "Index is out of range");

			OnValidate(value);
			// Inserting at Count appends, so that position is not mapped through the index table.
			if (index < InnerList.Count) index = MapIndex(index);

			//	Insert value into the list
			OnInsert(index, value);
			// The insertion point only fixes where the item sits in storage; when sorted, DoSort
			// then decides its view position.
			InnerList.Insert(index, value);

			try {
				OnInsertComplete(index, value);
				if (IsSorted) DoSort();
			}
			catch (Exception) {
				InnerList.RemoveAt(index);
				throw;
			}
		}

		public virtual IEnumerator GetEnumerator() {
			if (IsSorted)
				return new SortedEnumerator(InnerList, _sortedIndices);
			else
				return InnerList.GetEnumerator();
		}
		#endregion

		#region	Events
		protected virtual void OnSet(int index, object oldValue, object newValue) {}
		protected virtual void OnInsert(int index, object value) {}
		protected virtual void OnRemove(int index, object value) {}
		protected virtual void OnValidate(object value) {
			if (value == null) throw new ArgumentNullException("value");			
		}
		/// <summary>
		/// Detaches item handlers before InnerList.Clear, because the items can no longer be
		/// reached for unsubscription after it.
		/// </summary>
		protected virtual void OnClear() {
			foreach (object item in InnerList) {
				IBindingObject p = item as IBindingObject;
				if (p != null) p.PropertyChanged -= new PropertyChangedEventHandler(ItemPropertyChanged);
			}
		}
		
		protected virtual void OnClearComplete() {
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}
		
		protected virtual void OnInsertComplete(int index, object value) {
			IBindingObject nv2 = value as IBindingObject;
			if (nv2 != null) nv2.PropertyChanged += new PropertyChangedEventHandler(ItemPropertyChanged);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		
		protected virtual void OnRemoveComplete(int index, object value) {
			IBindingObject nv2 = value as IBindingObject;
			if (nv2 != null) nv2.PropertyChanged -= new PropertyChangedEventHandler(ItemPropertyChanged);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
		
		/// <summary>
		/// Moves the item subscription from the replaced value to the new one, then reports
		/// ItemChanged at the inner index.
		/// </summary>
		protected virtual void OnSetComplete(int oldIndex, object oldValue, object newValue) {
			IBindingObject nv2 = newValue as IBindingObject;
			if (nv2 != null) nv2.PropertyChanged += new PropertyChangedEventHandler(ItemPropertyChanged);
			nv2 = oldValue as IBindingObject;
			if (nv2 != null) nv2.PropertyChanged -= new PropertyChangedEventHandler(ItemPropertyChanged);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, oldIndex));
		}

		/// <summary>
		/// The list is re-sorted when sorted, and the index is mapped to the view order.
		/// </summary>
		private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// Re-sorting raises its own Reset first; ItemChanged then follows with the sender's
			// position in the new view order, found by equality through IndexOf.
			if (IsSorted) DoSort();
			int itemIndex = MapReverse(InnerList.IndexOf(sender));
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, itemIndex, itemIndex));
		}

		private void InnerListChanged(object sender, ListChangedEventArgs e) {
			// Inner-list events are forwarded unchanged, so their indexes are inner positions, and
			// BeginUpdate suppresses them like any other event.
			OnListChanged(e);
		}
		#endregion

		#region Desrialization Callback
		public virtual void OnDeserialization(object sender) {
			// Restores item and inner-list subscriptions after deserialization; the sort state and
			// update depth come back at their defaults.
			InitializeInnerList();
		}
		#endregion

		#region IBindingList Implementation

		#region IBindingList Capabilities
		/// <summary>
		/// Reports editing, adding and removing as unavailable to binding consumers, although the
		/// IList members still allow changes from code.
		/// </summary>
		public bool AllowEdit { 
			get { return false; }
		}
		
		public bool AllowNew {
			get { return false; }
		}
		
		public bool AllowRemove {
			get { return false; }
		}
		
		public bool SupportsChangeNotification {
			get { return true; }
		}
		
		public bool SupportsSearching {
			get { return false; }
		}
		
		public bool SupportsSorting {
			get { return true; }
		}
		
		public bool IsSorted {
			get { return _sortProperty != null; }
		}

		public ListSortDirection SortDirection { 
			get { return _sortDirection; }
		}

		public PropertyDescriptor SortProperty {
			get { return _sortProperty; }
		}
		#endregion
		#region IBindingList Methods
		public object AddNew() {
			throw new NotSupportedException(); 
		}
		
		public void AddIndex (PropertyDescriptor property) {
			throw new NotSupportedException(); 
		}
		
		/// <summary>
		/// Passing a null property turns sorting off through DoSort without raising any event.
		/// </summary>
		public void ApplySort (PropertyDescriptor property, ListSortDirection direction) {
			_sortProperty = property;
			_sortDirection = direction;
			DoSort();
		}

		private void DoSort () {
			if (! IsSorted) {
				_sortedIndices = null;
			}
			else {
				_sortedIndices = new ArrayList(Count);
				// Starts from the identity table 0..Count-1 and sorts those indices, so items
				// never move in storage; each rebuild then raises a Reset.
				for (int i = 0; i < Count; i++) _sortedIndices.Add(i);
				_sortedIndices.Sort(new PropertySorter(this, _sortProperty, _sortDirection)); 
				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			}
		}

		public int Find(PropertyDescriptor property, object key) {
			throw new NotSupportedException();
		}
		
		public void RemoveIndex(PropertyDescriptor property) {
			throw new NotSupportedException(); 
		}
		
		/// <summary>
		/// Drops the table without raising ListChanged, so bound views are not told that the order
		/// changed.
		/// </summary>
		public void RemoveSort() {
			_sortProperty = null;
			_sortedIndices = null;
		}
		#endregion
		#endregion

		#region Private Classes
		/// <summary>
		/// Walks view positions 0 to Count-1 over the table captured at creation and returns the
		/// inner item that each position maps to.
		/// </summary>
		private class SortedEnumerator : IEnumerator {
			private readonly ArrayList _indices;
			private readonly IList _list;
			int _index = -1;

			public SortedEnumerator(IList list, ArrayList indices) {
				_indices = indices;
				_list = list;
			}

			#region IEnumerator Implementation
			public bool MoveNext() {
				if (_index + 1 >= _list.Count) return false;
				_index += 1;
				return true;
			}

			public void Reset() {
				_index = -1;
			}

			public object Current {
				get { return _list[(int)_indices[_index]]; }
			}
			#endregion
		}
		
		/// <summary>
		/// An IComparer over boxed inner-list indices: each index is turned into its item, and the
		/// sort property's values are compared, with Descending negating the result.
		/// </summary>
		private class PropertySorter : IComparer {
			private readonly IList _bindingCollection;
			private readonly PropertyDescriptor _property;
			private readonly ListSortDirection _direction;

			public PropertySorter(BindingCollection bindingCollection, PropertyDescriptor property, ListSortDirection direction)
			{
				_bindingCollection = bindingCollection.InnerList;
				_property = property;
				_direction = direction;
			}
			
			public int Compare(object x, object y)
			{
				if (_direction == ListSortDirection.Ascending) 	return DoCompare(x, y);
				else											return -DoCompare(x, y);
			}

			private int DoCompare(object x, object y)
			{
				// Map first
				int indexX = (int) x;
				int indexY = (int) y;
				object valueX = _bindingCollection[indexX];
				object valueY = _bindingCollection[indexY];

				// Now get the values
				object X = _property.GetValue(valueX);
				object Y = _property.GetValue(valueY);
									
				// Equal?
				if (X == Y) return 0;

				// Over here, at least one of them is not null
				if (X == null) return -1;
				// The equality test above compares references, so equal boxed values fall through
				// to CompareTo; a null value sorts before any non-null one in ascending order.
				if (Y == null) return 1;
							
				IComparable comparableX = X as IComparable;
				if (comparableX != null) return comparableX.CompareTo(Y);

				// Over here, we still don't know that the objects can compare
				if (X.GetType() != Y.GetType()) {
					// When the types differ, X is converted through the property's TypeConverter
					// if the converter claims IComparable support; otherwise both values are
					// compared as strings.
					if (_property.Converter.CanConvertTo(typeof (IComparable))) {
						IComparable y2 = (IComparable) _property.Converter.ConvertTo(X, typeof(IComparable));
						return y2.CompareTo(Y);
					}
				}

				// Over here, the only way left is compare with strings
				return X.ToString().CompareTo(Y.ToString());
			}
		}
		#endregion
	}
}
