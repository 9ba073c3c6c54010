/*
 * An IList wrapper that routes each change through overridable hooks: OnValidate first, then an
 * OnXxx call before the inner list changes and an OnXxxComplete call after. Derived classes expose
 * typed members through List, which points back at this object so the hooks run; InnerList reaches
 * the stored list directly. An exception from OnInsertComplete or OnSetComplete undoes the change
 * and is rethrown, while one after a remove or clear leaves the change in place.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Elvezo.Collections
{
	/// <summary>
	/// ArrayList wrapper adding typing and notification.
	/// </summary>
	/// <remarks>
	/// Serializable since its inception. Made DataContract only to support classes
	/// that explicitly are DataContract.
	/// </remarks>
	[Serializable]
	[DataContract]
	public abstract class TypedCollectionBase : IList
	{
		//---------------------------------------------------------------------
		// Fields
		//---------------------------------------------------------------------
		private IList	_list;

		//---------------------------------------------------------------------
		// Constructors
		//---------------------------------------------------------------------
		protected TypedCollectionBase()	{ _list = new ArrayList(); }
		/// <summary>
		/// The given list is stored as is and shared with the caller, so direct changes to it skip
		/// every hook.
		/// </summary>
		protected TypedCollectionBase(IList baseList) { _list = baseList; }

		//=====================================================================
		// Expose inherited properties for use by derived collections
		//=====================================================================
		protected IList	InnerList
		{
			get { return _list; }
		}

		/// <summary> Type-specific add. Made public in derived classes.
		protected IList	List
		{
			// Returns this object typed as IList, so calls made through it go through the
			// validating, hook-raising explicit members below.
			get { return this; }
		}

		public virtual int	Count
		{
			get {return _list.Count; }
		}

		#region Explicit Interface Implementation
		//---------------------------------------------------------------------
		// Interface - ICollection
		//---------------------------------------------------------------------
		bool	IList.IsReadOnly 
		{
			get { return InnerList.IsReadOnly; }
		}

		bool	IList.IsFixedSize
		{
			get { return InnerList.IsFixedSize; }
		}

		bool	ICollection.IsSynchronized
		{
			get { return InnerList.IsSynchronized; }
		}

		object	ICollection.SyncRoot
		{
			get { return InnerList.SyncRoot; }
		}

		//---------------------------------------------------------------------
		// Interface - IList
		//---------------------------------------------------------------------
		object	IList.this[int index]
		{
			get
			{
				if (index < 0 || index >= InnerList.Count)
					throw new ArgumentOutOfRangeException("index", index, "Index is out of range");
				return InnerList[index];
			}
			set 
			{ 
				if (index < 0 || index >= InnerList.Count)
					throw new ArgumentOutOfRangeException("index", index, "Index is out of range");
			
				//	Validate new value
				OnValidate(value);
				object	oldValue = InnerList[index];

				//	Set value
				OnSet(index, oldValue, value);
				InnerList[index] = value;

				// An exception from OnSetComplete restores the old value before it is rethrown;
				// one from OnSet leaves the list untouched because the write has not happened yet.
				try
				{
					OnSetComplete(index, oldValue, value);
				}
				catch (Exception)
				{
					InnerList[index] = oldValue;
					throw;
				}
			}
		}

		public virtual void Clear()
		{
			// OnClear and the clear run under the inner list's lock, and OnClearComplete runs
			// after the lock is released.
			lock (InnerList) 
			{
				OnClear();
				InnerList.Clear();
			}

			OnClearComplete();
		}

		public virtual void			RemoveAt(int index)
		{
			if (index < 0 || index >= InnerList.Count)
				throw new ArgumentOutOfRangeException("index", index, "Index is out of range");

			//	Check object being removed. Could throw an exception
			object	temp = InnerList[index];
			// The stored item is validated rather than an argument, so an item the hook now
			// rejects cannot be removed by position.
			OnValidate(temp);

			//	Remove object
			OnRemove(index, temp);
			InnerList.RemoveAt(index);
			// Nothing is undone if this throws; the item is already gone.
			OnRemoveComplete(index, temp);
		}

		void ICollection.CopyTo(Array array, int index)
		{
			InnerList.CopyTo(array, index);
		}

		bool	IList.Contains(object value)
		{
			return InnerList.Contains(value);
		}

		int		IList.Add(object value)
		{
			//	Validate object being added. Could throw an exception
			OnValidate(value);
			
			//	Add object 
			lock (InnerList) 
			{
				// The insertion index is predicted as the current Count, which is where
				// ArrayList.Add appends.
				OnInsert(InnerList.Count, value);
				int index = InnerList.Add(value);

				try
				{
					OnInsertComplete(index, value);
					return index;
				}
				catch (Exception)
				{
					// Removes the appended item so a failing completion hook leaves the list as it
					// was.
					InnerList.RemoveAt(index);
					throw;
				}
			}
		}
		
		/// <summary>
		/// Validation runs before the search, so a null argument raises ArgumentNullException
		/// rather than the not-found ArgumentException; only the first match that IndexOf finds is
		/// removed.
		/// </summary>
		void	IList.Remove(object value)
		{
			//	Validate. Could throw an exception
			OnValidate(value);

			//	Look for it
			int	index = InnerList.IndexOf(value);

			//	If we couldn't find it, throw a serious exception
			if (index < 0) throw new ArgumentException("Value not found in the list", "value");

			//	Remove object now that we know where it is.
			OnRemove(index, value);
			InnerList.RemoveAt(index);
			OnRemoveComplete(index, value);
		}

		int		IList.IndexOf(object value)
		{
			return InnerList.IndexOf(value);
		}

		void	IList.Insert(int index, object value)
		{
			// The index may equal Count, which appends; anything beyond that raises
			// ArgumentOutOfRangeException.
			if (index < 0 || index > InnerList.Count)
				throw new ArgumentOutOfRangeException("index", index, "Index is out of range");

			OnValidate(value);

			//	Insert value into the list
			OnInsert(index, value);
			InnerList.Insert(index, value);

			try
			{
				OnInsertComplete(index, value);
			}
			catch (Exception)
			{
				InnerList.RemoveAt(index);
				throw;
			}
		}

		#endregion

		#region Public Interface Implementation 

		public virtual IEnumerator GetEnumerator()
		{
			// Hands out the inner list's own enumerator; with the default ArrayList, changing the
			// collection during a foreach makes the next MoveNext throw.
			return InnerList.GetEnumerator();
		}
		#endregion

		#region	OnXxx	Methods
		
		protected virtual void OnSet(int index, object oldValue, object newValue)      {}
		protected virtual void OnInsert(int index, object value)                      {}
		protected virtual void OnClear()                                                {}
		protected virtual void OnRemove(int index, object value)                        {}
		protected virtual void OnValidate(object value)
		{
			// The default check rejects null, so nothing added or set through the IList members
			// can be null.
			if (value == null) throw new ArgumentNullException("value");			
		}
		
		protected virtual void OnSetComplete(int index, object oldValue, object newValue)  {}
		protected virtual void OnInsertComplete(int index, object value)                   {}
		protected virtual void OnClearComplete()                                        {}
		protected virtual void OnRemoveComplete(int index, object value)                   {}
		
		#endregion  
		//=====================================================================
		// Overridden for debugging only
		//=====================================================================
		#region DEBUG - Overridden String
		public override string ToString()
		{
			// Names the element type from the first item only: for example, three strings in a
			// NotifyCollection give "NotifyCollection<String>, Count = 3".
			return InnerList.Count == 0 ? GetType().Name + ", Empty" :
				String.Format("{0}<{1}>, Count = {2}", GetType().Name,
					InnerList[0].GetType().Name, InnerList.Count);
		}
		#endregion
	}
}
