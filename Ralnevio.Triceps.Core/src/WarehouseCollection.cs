/*
 * Strongly typed list of Warehouse entities on the framework EntityCollection. The typed members
 * forward to the base List. OnValidate throws ArgumentException for anything that is not a
 * Warehouse.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="Warehouse"/>.
	/// </summary>
	public class WarehouseCollection : EntityCollection
	{
		public WarehouseCollection(CollectionState state) : base(state) { }
		public WarehouseCollection() { }

		public void Insert(int index, Warehouse value)
		{
			List.Insert(index, value);
		}

		public int Add(Warehouse value)
		{
			return List.Add(value);
		}

		public void Remove(Warehouse value)
		{
			List.Remove(value);
		}

		public Warehouse this[int index]
		{
			get
			{
				return (Warehouse) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(Warehouse value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Warehouse value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);

			// Runs after the base check, so its exceptions take precedence over this type check.
			if (!(value is Warehouse))
				throw new ArgumentException("value should be Warehouse for this collection", "value");
		}
	}
}
