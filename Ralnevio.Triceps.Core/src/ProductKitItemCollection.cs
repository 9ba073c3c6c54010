using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// This class represents a collection of ProductKitItem objects
    /// </summary>
    public class ProductKitItemCollection : EntityCollection
    {
        /// <summary>
        /// This constructor creates a collection from the specified state
        /// </summary>
        /// <param name="state">The state of collection</param>
        public ProductKitItemCollection(CollectionState state)
            : base(state)
        { }

        /// <summary>
        /// This constructor creates an empty collection
        /// </summary>
        public ProductKitItemCollection()
        { }

        /// <summary>
        /// This method inserts a ProductKitItem object into the collection at index
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="value">The product kit item object to insert</param>
        public void Insert(int index, ProductKitItem value)
        {
            // All members that add or replace items go through List, so OnValidate checks each
            // value before it is stored.
            List.Insert(index, value);
        }

        /// <summary>
        /// This method adds a ProductKitItem object into the collection
        /// </summary>
        /// <param name="value">The product kit item object to add</param>
        /// <returns>The index into collection at which the value has been added to</returns>
        public int Add(ProductKitItem value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// This method removes a ProductKitItem object from the collection
        /// </summary>
        /// <param name="value">The product kit item object to remove</param>
        public void Remove(ProductKitItem value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// This property accesses the collection item
        /// </summary>
        /// <param name="index">The index of item within the collection</param>
        public ProductKitItem this[int index]
        {
            get { return (ProductKitItem)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// This method returns the index of a ProductKitItem object within the collection
        /// </summary>
        /// <param name="value">The product kit item object to find its index</param>
        /// <returns>The index of a ProductKitItem object within the collection</returns>
        public int IndexOf(ProductKitItem value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// This method returns a value to indicate whether the ProductKitItem object lays within the collection
        /// </summary>
        /// <param name="value">The product kit item object for testing</param>
        /// <returns></returns>
        public bool Contains(ProductKitItem value)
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
            // Any value that is not a ProductKitItem, including null, is rejected with an
            // ArgumentException.
            if (!(value is ProductKitItem))
                throw new ArgumentException("value should be ProductKitItem for this collection", "value");
        }

    }
}
