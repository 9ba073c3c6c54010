/*
 * Strongly typed list of WarehouseProductSequence movements on TricepsEntityCollection. The typed
 * members forward to the base List. OnValidate throws ArgumentException for any value of another
 * type.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="WarehouseProductSequence"/>.
	/// </summary>
	public class WarehouseProductSequenceCollection : TricepsEntityCollection
	{
		public WarehouseProductSequenceCollection(CollectionState state) : base(state) { }
		public WarehouseProductSequenceCollection() { }

		public void Insert(int index, WarehouseProductSequence value)
		{
			List.Insert(index, value);
		}

		public int Add(WarehouseProductSequence value)
		{
			// Returns the position the base list gave the added movement.
			return List.Add(value);
		}

		public void Remove(WarehouseProductSequence value)
		{
			List.Remove(value);
		}

		public WarehouseProductSequence this[int index]
		{
			get
			{
				// Reads cast the stored object back to WarehouseProductSequence.
				return (WarehouseProductSequence) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(WarehouseProductSequence value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(WarehouseProductSequence value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);

			// Because of this check, the indexer's cast only ever sees WarehouseProductSequence
			// values when items were added through List.
			if (!(value is WarehouseProductSequence))
				throw new ArgumentException("value should be WarehouseProductSequence for this collection", "value");
		}
	}
}
