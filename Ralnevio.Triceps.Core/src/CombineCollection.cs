/*
 * Provides a strongly typed collection of Combine entities over the inherited List. Each member
 * forwards directly to List with a Combine-typed signature. OnValidate adds a type check on top of
 * the base validation, so the collection rejects values that are not Combine. The DataContract and
 * KnownType attributes let a data contract serializer handle the contained Combine items.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using System.Runtime.Serialization;

namespace Ralnevio.Triceps.Core.Entities
{
	#region CombineCollection
	/// <summary>
	/// Represents a collection of Combine entities.
	/// </summary>
	[DataContract]
	[KnownType(typeof(Combine))]
	public class CombineCollection : EntityCollection
	{
		public CombineCollection(CollectionState state) : base(state) {}
		public CombineCollection() {}
		public void Insert(int index, Combine value)
		{
			// Inserting at a position shifts the later items up by one. An index outside the
			// list's range throws.
			List.Insert(index, value);
		}

		public int Add(Combine value)
		{
			return List.Add(value);
		}

		public void Remove(Combine value)
		{
			List.Remove(value);
		}

		public Combine this[int index]
		{
			get { return (Combine) List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(Combine value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Combine value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Base validation runs first. Null also fails the `is Combine` test, so it is rejected
		/// with ArgumentException unless the base check has already thrown.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			if (!(value is Combine))
				throw new ArgumentException("value should be Combine for this collection", "value");
		}
	}
	#endregion

}
