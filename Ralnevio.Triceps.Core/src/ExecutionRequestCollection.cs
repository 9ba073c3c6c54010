/*
 * Typed wrapper over EntityCollection for ExecutionRequest items. Each member forwards to the base
 * List and casts on read, and OnValidate turns away values of other types.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class ExecutionRequestCollection : EntityCollection
	{
		public ExecutionRequestCollection(CollectionState state) : base(state)
		{
		}

		public ExecutionRequestCollection()
		{
		}

		public void Insert(int index, ExecutionRequest value)
		{
			List.Insert(index, value);
		}

		public int Add(ExecutionRequest value)
		{
			return List.Add(value);
		}

		public void Remove(ExecutionRequest value)
		{
			List.Remove(value);
		}

		public ExecutionRequest this[int index]
		{
			get { return (ExecutionRequest)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(ExecutionRequest value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(ExecutionRequest value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// The base check runs first; then any non-ExecutionRequest value, including null, is
			// rejected with an ArgumentException.
			if (!(value is ExecutionRequest))
				throw new ArgumentException("value should be DocumentRequest for this collection", "value");
		}
	}
}
