/*
 * Typed wrapper over EntityCollection for AgentGroup entities: members forward to the base List
 * with a cast on read, and OnValidate rejects any value that is not an AgentGroup.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="AgentGroup"/>.
	/// </summary>
	public class AgentGroupCollection : EntityCollection
	{
		public AgentGroupCollection(CollectionState state) : base(state) { }
		public AgentGroupCollection() { }

		public void Insert(int index, AgentGroup value)
		{
			List.Insert(index, value);
		}

		public int Add(AgentGroup value)
		{
			return List.Add(value);
		}

		public void Remove(AgentGroup value)
		{
			List.Remove(value);
		}

		public AgentGroup this[int index]
		{
			get
			{
				// The cast throws InvalidCastException if the entry at this index is a non-null
				// object of another type.
				return (AgentGroup) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(AgentGroup value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(AgentGroup value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);

			// Null fails the is-check too, so it throws here unless the base check rejects it
			// first.
			if (!(value is AgentGroup))
				throw new ArgumentException("value should be AgentGroup for this collection", "value");
		}
	}
}
