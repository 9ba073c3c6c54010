/*
 * Strongly typed EntityCollection for RelationProtoType objects. It offers only a parameterless
 * constructor, not one that takes a CollectionState. Insert, Add, Remove, IndexOf, Contains and
 * the indexer all forward to the inherited List, which calls OnValidate for added, inserted and
 * index-set items. OnValidate runs base validation and then rejects anything that is not a
 * RelationProtoType. AddRange appends another collection one item at a time through Add, so every
 * element is validated in the same way as a single addition.
 */
using System;
using System.Collections;

using Elvezo.Collections;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary> 
	///Represents a strongly typed collection of <see cref="RelationProtoType"/> objects.
	///</summary>
	public class RelationProtoTypeCollection : EntityCollection
	{
		#region Contructor(s)
		#region + RelationProtoTypeCollection()
		/// <summary>
		/// Initializes a new instance of the <see cref="RelationProtoTypeCollection"/> class.
		/// </summary>
		public RelationProtoTypeCollection()
		{
		}
		#endregion
		#endregion

		#region Methods
		#region + void Insert(Int32 index, RelationProtoType value)
		/// <summary>
		/// Adds an instance of type <see cref="RelationProtoType"/> to the <see cref="RelationProtoTypeCollection"/>.
		/// </summary>
		/// <param name="value">The <see cref="RelationProtoType"/> to be added to the <see cref="RelationProtoTypeCollection"/>.</param>
		public void Insert(Int32 index, RelationProtoType value)
		{
			// The index range is enforced by List; the item is type-checked by OnValidate before
			// it lands.
			List.Insert(index, value);
		}
		#endregion

		#region + Int32 Add(RelationProtoType value)
		/// <summary>
		/// Adds an instance of type <see cref="RelationProtoType"/> to the <see cref="RelationProtoTypeCollection"/>.
		/// </summary>
		/// <param name="value">The <see cref="RelationProtoType"/> to be added to the <see cref="RelationProtoTypeCollection"/>.</param>
		public Int32 Add(RelationProtoType value)
		{
			// Returns the index List assigned to the appended item.
			return List.Add(value);
		}
		#endregion

		#region + void Remove(RelationProtoType value)
		/// <summary>
		/// Removes a specific instance of type <see cref="RelationProtoType"/> from the <see cref="RelationProtoTypeCollection"/>.
		/// </summary>
		/// <param name="value">The <see cref="RelationProtoType"/> to be removed from the <see cref="RelationProtoTypeCollection"/>.</param>
		public void Remove(RelationProtoType value)
		{
			// Matching and the handling of an absent item are List's.
			List.Remove(value);
		}
		#endregion
		#endregion

		#region Indexers
		#region + RelationProtoType this[Int32 index] {get; set;}
		/// <summary>
		/// Represents the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		/// <returns>The element at the specified index.</returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero.</para>
		/// <para>-or-</para>
		/// <para><paramref name="index"/> is equal to or greater than <see cref="EntityCollectionBase.Count"/>.</para>
		/// </exception>
		public RelationProtoType this[Int32 index]
		{
			// The cast is valid because OnValidate admits only RelationProtoType items into List.
			get { return (RelationProtoType)List[index]; }
			// Replacing an element by index is validated like an add.
			set { List[index] = value; }
		}
		#endregion
		#endregion

		#region Methods
		#region + Int32 IndexOf(RelationProtoType value)
		/// <summary>
		/// Returns the zero-based index of the specified <see cref="RelationProtoType"/> object.
		/// </summary>
		/// <param name="value">The <see cref="RelationProtoType"/> object to locate. The value can be null.</param>
		/// <returns>
		/// <para>The zero-based index of the <paramref name="value"/> parameter, if it exists in the collection;</para>
		/// <para>otherwise, -1.</para>
		/// </returns>
		public Int32 IndexOf(RelationProtoType value)
		{
			// Gives -1 for an item that is not present.
			return List.IndexOf(value);
		}
		#endregion

		#region + Boolean Contains(RelationProtoType value)
		/// <summary>
		/// Determines whether the current <see cref="RelationProtoTypeCollection"/> contains a specific <see cref="RelationProtoType"/> object.
		/// </summary>
		/// <param name="value">The <see cref="RelationProtoType"/> object to locate. The value can be null.</param>
		/// <returns><b>true</b> if the <see cref="RelationProtoTypeCollection"/> contains the value; otherwise, <b>false</b>.</returns>
		public bool Contains(RelationProtoType value)
		{
			// Equality is whatever List.Contains uses for the stored objects.
			return List.Contains(value);
		}
		#endregion

		#region - void OnValidate(Object value)
		/// <summary>
		/// Core implementation of IList.
		/// Invoked when any item is added, set via index or inserted.
		/// </summary>
		/// <param name="value">Value passed by the collection.</param>
		protected override void OnValidate(Object value)
		{
			// Base validation runs before the type test, so its rules apply first.
			base.OnValidate(value);
			// Null fails the "is" test and is therefore refused like a wrong type.
			if (value is RelationProtoType == false)
				throw new ArgumentException("value should be RelationProtoType for this collection", "value");
		}
		#endregion

		#region + void AddRange(RelationProtoTypeCollection collection)
		/// <summary>
		/// Adds the elements of a <see cref="RelationProtoTypeCollection"/> to the end of the current <see cref="RelationProtoTypeCollection"/>.
		/// </summary>
		/// <param name="collection">
		/// The <see cref="RelationProtoTypeCollection"/> whose elements should be added to the end of the current <see cref="RelationProtoTypeCollection"/>.
		/// <para>The collection itself cannot be null, but it can contain elements that are null.</para>
		/// </param>
		public void AddRange(RelationProtoTypeCollection collection)
		{
			// The source collection must be non-null, since foreach over null throws. Its elements
			// are appended in their enumeration order.
			foreach (RelationProtoType element in collection)
			{
				// Each element passes through OnValidate individually. If one is rejected, the
				// elements already added stay in this collection.
				Add(element);
			}
		}
		#endregion
		#endregion
	}
}
