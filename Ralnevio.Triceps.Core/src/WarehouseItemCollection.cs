/*
 * Strongly typed list of WarehouseItem stock lines, as returned for a warehouse's Items. The typed
 * members forward to the base List. OnValidate throws ArgumentException for any value that is not
 * a WarehouseItem.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="WarehouseItem"/>.
	/// </summary>
	public class WarehouseItemCollection : EntityCollection
	{
		public WarehouseItemCollection(CollectionState state) : base(state) { }
		public WarehouseItemCollection() { }

		public void Insert(int index, WarehouseItem value)
		{
			List.Insert(index, value);
		}

		public int Add(WarehouseItem value)
		{
			return List.Add(value);
		}

		public void Remove(WarehouseItem value)
		{
			List.Remove(value);
		}

		public WarehouseItem this[int index]
		{
			get
			{
				// The cast only succeeds for WarehouseItem instances, which is what OnValidate
				// requires of every stored value.
				return (WarehouseItem) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(WarehouseItem value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(WarehouseItem value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);

			// The base check runs first, and then the type check rejects everything else.
			if (!(value is WarehouseItem))
				throw new ArgumentException("value should be WarehouseItem for this collection", "value");
		}
	}
}
