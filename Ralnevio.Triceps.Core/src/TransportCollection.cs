using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Collection of any number of Transport objects.
	/// </summary>
	public class TransportCollection : EntityCollection
	{
		/// <summary>
		/// Initializes a new empty instance of the TransportCollection with given collection state.
		/// </summary>
		public TransportCollection(CollectionState state) : base(state)
		{
		}

		/// <summary>
		/// Initializes a new empty instance of the TransportCollection.
		/// </summary>
		public TransportCollection()
		{
		}
		
		/// <summary>
		/// Inserts an element into the list at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The Transport to insert. The value can be null.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">index is less than zero. -or- index is greater than Count.</exception>
		public void Insert(int index, Transport value)
		{
			// Goes through OnValidate, so only Transport instances are accepted and null is
			// rejected.
			this.List.Insert(index, value);
		}
		
		/// <summary>
		/// Adds an item to the CollectionBase.
		/// </summary>
		/// <param name="value">The Transport to add. The value can be null.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		public int Add(Transport value)
		{
			return this.List.Add(value);
		}
		
		/// <summary>
		/// Removes the first occurrence of a specific object from the CollectionBase.
		/// </summary>
		/// <param name="value">The Transport to remove from the CollectionBase. The value can be null.</param>
		public void Remove(Transport value)
		{
			this.List.Remove(value);
		}
		
		/// <summary>
		/// Gets or sets the element at the index. This property is the indexer for a typical collection.
		/// </summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		public Transport this[int index]
		{
			get
			{
				// Items reach the list only through OnValidate, so the cast holds for them.
				return (Transport)this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}
		
		/// <summary>
		/// Returns the index of a specified item in the collection.
		/// </summary>
		/// <param name="value">The Transport to locate in the CollectionBase.</param>
		/// <returns></returns>
		public int IndexOf(Transport value)
		{
			return this.List.IndexOf(value);
		}
		
		/// <summary>
		/// Determines whether a Transport exists in the CollectionBase.
		/// </summary>
		/// <param name="value">The Transport value to locate in the CollectionBase.</param>
		/// <returns></returns>
		public bool Contains(Transport value)
		{
			return this.List.Contains(value);
		}

        /// <summary>
        /// Performs additional operation after successfull validation.
        /// </summary>
        /// <param name="value">Value being validated.</param>
        protected override void OnValidate(object value)
        {
            // Base validation runs first, then anything that is not a Transport, null included,
            // throws ArgumentException.
            base.OnValidate(value);
            if (!(value is Transport))
                throw new ArgumentException("value should be Transport for this collection", "value");
        }
	}
}
