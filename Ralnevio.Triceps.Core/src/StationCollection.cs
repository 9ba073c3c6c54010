using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// This class represents a collection of Station objects
    /// </summary>
    public class StationCollection : EntityCollection
    {
        #region Constructors

        /// <summary>
        /// This constructor creates a collection from the specified state
        /// </summary>
        /// <param name="state">The state of collection</param>
        public StationCollection(CollectionState state)
            : base(state)
        { }

        /// <summary>
        /// This constructor creates an empty collection
        /// </summary>
        public StationCollection()
        { }


        #endregion

        /// <summary>
        /// This method inserts a Station object into the collection at index
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="value">The station object to insert</param>
        public void Insert(int index, Station value)
        {
            // Every insert passes through List, so OnValidate sees each item.
            List.Insert(index, value);
        }

        /// <summary>
        /// This method adds a Station object into the collection
        /// </summary>
        /// <param name="value">The station object to add</param>
        /// <returns>The index into collection at which the value has been added to</returns>
        public int Add(Station value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// This method removes a Station object from the collection
        /// </summary>
        /// <param name="value">The station object to remove</param>
        public void Remove(Station value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// This property accesses the collection item
        /// </summary>
        /// <param name="index">The index of item within the collection</param>
        public Station this[int index]
        {
            get { return (Station)List[index]; }
            // An assignment through the indexer is also checked by OnValidate.
            set { List[index] = value; }
        }

        /// <summary>
        /// This method returns the index of a Station object within the collection
        /// </summary>
        /// <param name="value">The station object to find its index</param>
        /// <returns>The index of a Station object within the collection</returns>
        public int IndexOf(Station value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// This method returns a value to indicate whether the Station object lays within the collection
        /// </summary>
        /// <param name="value">The station object for testing</param>
        /// <returns></returns>
        public bool Contains(Station value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// This method validates each value being added to the collection
        /// </summary>
        /// <param name="value">The value to validate</param>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // A value that is not a Station, null included, raises an ArgumentException; the base
            // check runs first.
            if (!(value is Station))
                throw new ArgumentException("value should be Station for this collection", "value");
        }

    }
}
