/*
 * An IList contract that adds before-and-after events for clearing, inserting, removing and
 * replacing items, plus comparer-driven search and sort.
 */
using System;
using System.Collections;

namespace Elvezo.Collections {
    /// <summary>
    /// Supports instance notification events.
    /// </summary>
    public delegate void CollectionEventHandler(object sender, CollectionEventArgs e);

    public interface INotifyCollection : IList {
        #region Notification events
        event EventHandler Clearing;
        event EventHandler Cleared;
        event CollectionEventHandler Inserting;
        event CollectionEventHandler Inserted;
        event CollectionEventHandler Removing;
        event CollectionEventHandler Removed;
        event CollectionEventHandler Set;
        event CollectionEventHandler Setting;

        /// <summary>
        /// A binary search only gives meaningful results when the list is already ordered by the
        /// same comparer, as Sort with that comparer would leave it.
        /// </summary>
        int BinarySearch(object obj, IComparer comparer);
        #endregion
        void Sort(IComparer comparer);
    }
}
