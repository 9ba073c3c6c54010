/*
 * Typed wrapper over EntityCollection for Assignment work orders: members forward to the base
 * List, reads are cast, and OnValidate rejects any value that is not an Assignment.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="Assignment"/> work orders.
	/// </summary>
	public class AssignmentCollection : EntityCollection
	{
		public AssignmentCollection(CollectionState state) : base(state)
		{
		}

		public AssignmentCollection()
		{
		}

		public void Insert(int index, Assignment value)
		{
			List.Insert(index, value);
		}

		public int Add(Assignment value)
		{
			return List.Add(value);
		}

		public void Remove(Assignment value)
		{
			List.Remove(value);
		}

		public Assignment this[int index]
		{
			// Throws InvalidCastException if the entry here is a non-null object of another type.
			get { return (Assignment)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(Assignment value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Assignment value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			// Null also fails this is-check, so it throws here unless the base check rejects it
			// first.
			if (!(value is Assignment))
				throw new ArgumentException("value should be Assignment for this collection", "value");
		}
	}
}
