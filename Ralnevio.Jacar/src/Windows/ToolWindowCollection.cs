using System;

using Elvezo.Collections;

namespace Ralnevio.Jacar.Windows
{
	/// <summary>
	/// Provides the typed listcollection.
	/// </summary>
    public class ToolWindowCollection
        : NotifyCollection, IToolWindowCollection
    {
        #region NotifyColletion members

		/// <summary>
		/// Add new item to the collection.
		/// </summary>
		/// <param name="value">Item to add.</param>
        /// <returns>The index of the inserted element.</returns>
        public int Add(IToolWindow value)
		{
			// Going through List rather than InnerList runs OnValidate and the change
			// notifications.
			return List.Add(value);
		}
		
        /// <summary>
        /// Inserts the item before a index.
        /// </summary>
		/// <param name="index">The index where the item should be inserted.</param>
		/// <param name="value">Item to add.</param>
		public void Insert(int index, IToolWindow value)
		{
			List.Insert(index, value);
		}

		/// <summary>
		/// Remove the item from the collection.
		/// </summary>
		/// <param name="value">Item to remove.</param>
		public void Remove(IToolWindow value)
		{
			List.Remove(value);
		}

        /// <summary>
        /// Verify that the collection contains the item.
        /// </summary>
        /// <param name="value">Item to look for.</param>
        /// <returns>True if the item is in the collection.</returns>
        public bool Contains(IToolWindow value)
		{
			// Lookups use InnerList directly since they change nothing and need no validation or
			// notification.
			return InnerList.Contains(value);
		}
	
        /// <summary>
        /// Provide the position of a object in the collection.
        /// </summary>
        /// <param name="value">Item to look for.</param>
        /// <returns>The zero-based index of value in the collection.</returns>
        public int IndexOf(IToolWindow value)
		{
			return InnerList.IndexOf(value);
		}

        /// <summary>
        /// Accesa un elemento del tipo.
        /// </summary>
        public IToolWindow this[int index]
		{
            get { return (IToolWindow)List[index]; }
            // Setting through List validates the new value, so only IToolWindow items can be
            // stored.
            set { List[index] = value; }
        }

        #endregion

        /// <summary>
        /// Called when a new item is added to the collection.
        /// </summary>
        /// <param name="value">Item to add.</param>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);

            // Check type
            if(!(value is IToolWindow))
				throw new ArgumentException(LS.InvalidArgumentType);
        }
    }
}
