/*
 * Turns each protected change hook of TypedCollectionBase into a public event, so outside code can
 * watch changes or stop them. Handlers of the -ing events run before the inner list changes, so
 * throwing there cancels the change. A throw from Inserted or Set undoes the change, while one
 * from Removed or Cleared does not.
 */
using System;
using System.Collections;

namespace Elvezo.Collections {
    /// <summary>
    /// A strongly types collection with event notifications.
    /// </summary>
    [Serializable]
    public class NotifyCollection : TypedCollectionBase, INotifyCollection {
        public NotifyCollection() { }


        /// <summary>
        /// Works only when the inner list is an ArrayList, which the parameterless constructor
        /// provides; a missing item yields the bitwise complement of its insertion point.
        /// </summary>
        public int BinarySearch(object obj, IComparer comparer) {
            ArrayList a = InnerList as ArrayList;
            if (a != null) return a.BinarySearch(obj, comparer);
            throw new NotImplementedException("InnerList doesn't support binary searching");
        }

        public void Sort(IComparer comparer) {
            var l = InnerList as ArrayList;
            if (l != null) l.Sort(comparer);
            else throw new NotImplementedException("InnerList doesn't support sorting");
        }

        public event EventHandler Clearing;

        protected override void OnClear() {
            base.OnClear();

            // Raised inside the base Clear's lock on the inner list and before the items are
            // removed, so handlers can still read them.
            if (Clearing != null) Clearing(this, EventArgs.Empty);
        }

        public event EventHandler Cleared;

        protected override void OnClearComplete() {
            if (Cleared != null) Cleared(this, EventArgs.Empty);
        }

        public event CollectionEventHandler Inserting;

        protected override void OnInsert(int index, object value) {
            if (Inserting != null) Inserting(this, new CollectionEventArgs(index, value));
        }

        public event CollectionEventHandler Inserted;

        protected override void OnInsertComplete(int index, object value) {
            if (Inserted != null) Inserted(this, new CollectionEventArgs(index, value));
        }

        public event CollectionEventHandler Removing;

        protected override void OnRemove(int index, object value) {
            if (Removing != null) Removing(this, new CollectionEventArgs(index, value));
        }

        public event CollectionEventHandler Removed;

        protected override void OnRemoveComplete(int index, object value) {
            if (Removed != null) Removed(this, new CollectionEventArgs(index, value));
        }

        public event CollectionEventHandler Setting;

        protected override void OnSet(int index, object oldValue, object newValue) {
            // Setting hands handlers the incoming value, while Set below hands them the value that
            // was replaced.
            if (Setting != null) Setting(this, new CollectionEventArgs(index, newValue));
        }

        public event CollectionEventHandler Set;

        protected override void OnSetComplete(int index, object oldValue, object newValue) {
            // The new value is already stored when this runs; an exception from a handler makes
            // the base class put the old value back.
            if (Set != null) Set(this, new CollectionEventArgs(index, oldValue));
        }
    }
}
