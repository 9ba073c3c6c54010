/*
 * Typed wrapper over EntityCollection for Agent entities: each member forwards to the base List
 * and casts on read, and OnValidate rejects any value that is not an Agent.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="Agent"/>.
	/// </summary>
	public class AgentCollection : EntityCollection
	{
		public AgentCollection(CollectionState state) : base(state) { }
		public AgentCollection() { }

		public void Insert(int index, Agent value)
		{
			List.Insert(index, value);
		}

		public int Add(Agent value)
		{
			return List.Add(value);
		}

		public void Remove(Agent value)
		{
			List.Remove(value);
		}

		public Agent this[int index]
		{
			get
			{
				// The cast throws InvalidCastException if the entry at this index is a non-null
				// object of another type.
				return (Agent) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(Agent value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Agent value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);

			// A null value also fails this is-check, so it throws here unless the base check has
			// already rejected it.
			if (!(value is Agent))
				throw new ArgumentException("value should be Agent for this collection", "value");
		}
	}
}
