/*
 * Typed wrapper over EntityCollection for AllowedOperation entities: each member forwards to the
 * base List, reads are cast, and OnValidate rejects any value that is not an AllowedOperation.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="AllowedOperation"/> operations allowed to users.
	/// </summary>
	public class AllowedOperationCollection : EntityCollection
	{
		public AllowedOperationCollection(CollectionState state) : base(state)
		{
		}

		public AllowedOperationCollection()
		{
		}

		public void Insert(int index, AllowedOperation value)
		{
			List.Insert(index, value);
		}

		public int Add(AllowedOperation value)
		{
			return List.Add(value);
		}

		public void Remove(AllowedOperation value)
		{
			List.Remove(value);
		}

		public AllowedOperation this[int index]
		{
			// Throws InvalidCastException if the entry here is a non-null object of another type.
			get { return (AllowedOperation)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(AllowedOperation value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(AllowedOperation value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			// Null also fails this is-check, so it throws here unless the base check rejects it
			// first.
			if (!(value is AllowedOperation))
				throw new ArgumentException("value should be AllowedOperation for this collection", "value");
		}
	}
}
