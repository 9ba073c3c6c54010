/*
 * A typed wrapper over EntityCollection for ForceMajeur entities. The typed members only forward
 * to the inner List, and OnValidate rejects any other object with an ArgumentException after the
 * base validation has run.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="ForceMajeur"/> entities.
	/// </summary>
	public class ForceMajeurCollection : EntityCollection
	{
		public ForceMajeurCollection(CollectionState state) : base(state) { }
		public ForceMajeurCollection() { }

		public void Insert(int index, ForceMajeur value)
		{
			List.Insert(index, value);
		}

		public int Add(ForceMajeur value)
		{
			// Returns the index that List.Add reports for the new entity.
			return List.Add(value);
		}

		public void Remove(ForceMajeur value)
		{
			List.Remove(value);
		}

		public new ForceMajeur this[int index]
		{
			get { return (ForceMajeur)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(ForceMajeur value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(ForceMajeur value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is ForceMajeur))
				throw new ArgumentException("value should be ForceMajeur for this collection", "value");
		}
	}
}
