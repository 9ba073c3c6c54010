/*
 * Typed wrapper over EntityCollection for AssignmentMechanicUsage entities: each member forwards
 * to the base List, reads are cast to the entry type, and OnValidate rejects any value that is not
 * an AssignmentMechanicUsage.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="AssignmentMechanicUsage"/> mechanic shares of a service line.
	/// </summary>
	public class AssignmentMechanicUsageCollection : EntityCollection
	{
		public AssignmentMechanicUsageCollection(CollectionState state) : base(state)
		{
		}

		public AssignmentMechanicUsageCollection()
		{
		}

		public void Insert(int index, AssignmentMechanicUsage value)
		{
			List.Insert(index, value);
		}

		public int Add(AssignmentMechanicUsage value)
		{
			return List.Add(value);
		}

		public void Remove(AssignmentMechanicUsage value)
		{
			List.Remove(value);
		}

		public AssignmentMechanicUsage this[int index]
		{
			// Throws InvalidCastException if the entry here is a non-null object of another type.
			get { return (AssignmentMechanicUsage)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(AssignmentMechanicUsage value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(AssignmentMechanicUsage value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			// A null value fails this is-check as well, so it throws here unless the base check
			// rejects it first.
			if (!(value is AssignmentMechanicUsage))
				throw new ArgumentException("value should be AssignmentMechanicUsage for this collection", "value");
		}
	}
}
