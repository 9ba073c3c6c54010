using System;
using Elvezo.Collections;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// Represents a collection of changed items.
	/// </summary>
	public class ChangeItemCollection : TypedCollectionBase
	{
		/// <summary>
		/// Inserts an item.
		/// </summary>
		/// <param name="index">The index of the entity object.</param>
		/// <param name="value">The object to insert into the collection.</param>
		public void Insert(int index, ChangeItem value)
		{
			// OnValidate rejects anything that is not a ChangeItem, including null.
			List.Insert(index, value);
		}

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="value">The object to add to the collection.</param>
		public int Add(ChangeItem value)
		{
			// This returns the index at which the item was stored.
			return List.Add(value);
		}

		/// <summary>
		/// Removes an object from the collection.
		/// </summary>
		/// <param name="value">The object to remove.</param>
		public void Remove(ChangeItem value)
		{
			// This relies on the list's equality lookup. Removing an item that is absent does
			// nothing.
			List.Remove(value);
		}
		/// <summary>
		/// Gets or sets the Entity object at the specified index in the collection.
		/// </summary>
		/// <param name="index">The Entity object to find in the collection.</param>
		public ChangeItem this[int index]
		{
			get
			{
				return ((ChangeItem)List[index]);
			}
			set
			{
				// The setter goes through OnValidate as well, so it cannot store a null or a
				// non-ChangeItem value.
				List[index] = value;
			}
		}
		/// <summary>
		/// Returns the index of a given object in the container.
		/// </summary>
		/// <param name="value">The object to locate in the collection.</param>
		public int IndexOf(ChangeItem value)
		{
			// This returns -1 when the item is absent.
			return List.IndexOf(value);
		}
		/// <summary>
		/// Determines whether a given object is present in the collection.
		/// </summary>
		/// <param name="value">The object to look for.</param>
		public bool Contains(ChangeItem value)
		{
			return List.Contains(value);
		}
		/// <summary>
		/// Contains the logic performed before the inserting of any object in the collection.
		/// </summary>
		/// <param name="value">The object to look for.</param>
		/// <remarks>Type check is also performed.</remarks>
		protected override void OnValidate(object value)
		{
			// The base check runs first, then the ChangeItem type check. Null fails the type check
			// and throws ArgumentException.
			base.OnValidate (value);
			if (!(value is ChangeItem))
				throw new ArgumentException(LS.InvalidArgument, "value");
		}
	}
}
