/*
 * Holds the items of one LayoutBar and keeps each item's owner link in step with membership. The
 * typed Add, Insert, AddRange, indexer and Remove all go through List, whose completion hooks call
 * SetOwner with the bar when an item enters and with null when it leaves. Clearing releases every
 * item still in InnerList. A collection built with the parameterless constructor has no bar, so
 * items inserted into it get a null owner.
 */
using System;
using Elvezo.ComponentModel;

namespace Elvezo.Windows.Forms
{
    [Serializable]
    public class LayoutItemCollection : BindingCollection
    {

        private LayoutBar _owner;
        public LayoutItemCollection(){
        }

        public LayoutItemCollection(LayoutBar owner){
        _owner = owner;
        }

        public void Insert(int index, LayoutItem value) {
            List.Insert(index, value);
        }
      
        public int Add(LayoutItem value) {
            return List.Add(value);
        }

        /// <summary>
        /// A null array is ignored. Each element is added one by one, so each runs the insert hook,
        /// and an exception partway through leaves the earlier items added.
        /// </summary>
        public void AddRange(LayoutItem[] items) {
            if (items != null)
            {
                foreach (LayoutItem item in items)
                    List.Add(item);
            }
        }

        public void Remove(LayoutItem value) {
            List.Remove(value);
        }

        public LayoutItem this[int index] {
            get { return (LayoutItem) List[index]; }
            set { List[index] = value; }
        }

        public int IndexOf(LayoutItem value) {
            return List.IndexOf(value);
        }

        public bool Contains(LayoutItem value) {
            return List.Contains(value);
        }

            #region Collection events handling

        /// <summary>
        /// Fires after every Insert, Add and AddRange element, so each item points at
        /// this collection's bar.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            LayoutItem item = (LayoutItem)value;
            item.SetOwner(_owner);
            base.OnInsertComplete(index, value);
        }

        /// <summary>
        /// Fires after an indexer set: the replaced item loses the bar and the new item points at it.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ((LayoutItem)oldValue).SetOwner(null);
            ((LayoutItem)newValue).SetOwner(_owner);
            base.OnSetComplete(index, oldValue, newValue);
        }

        /// <summary>
        /// Clears the removed item's owner so it no longer refers to this bar.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            LayoutItem item = (LayoutItem)value;
            item.SetOwner(null);
            base.OnRemoveComplete(index, value);
        }

        protected override void OnClear()
        {
            foreach (LayoutItem item in InnerList)
                item.SetOwner(null);
            base.OnClear();
        }

        #endregion

    }

}
