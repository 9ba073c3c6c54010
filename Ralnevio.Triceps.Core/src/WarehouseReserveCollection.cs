/*
 * Strongly typed list of WarehouseReserve entities on the framework EntityCollection. The typed
 * members forward to the base List. OnValidate throws ArgumentException for anything that is not a
 * WarehouseReserve.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="WarehouseReserve"/>.
	/// </summary>
	public class WarehouseReserveCollection : EntityCollection
	{
		public WarehouseReserveCollection(CollectionState state) : base(state) { }
		public WarehouseReserveCollection() { }

		public void Insert(int index, WarehouseReserve value)
		{
			List.Insert(index, value);
		}

		public int Add(WarehouseReserve value)
		{
			return List.Add(value);
		}

		public void Remove(WarehouseReserve value)
		{
			List.Remove(value);
		}

		public WarehouseReserve this[int index]
		{
			get
			{
				// The cast relies on OnValidate having admitted only WarehouseReserve values.
				return (WarehouseReserve) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int IndexOf(WarehouseReserve value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(WarehouseReserve value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);

			// The type check follows the base validation, so base errors surface first.
			if (!(value is WarehouseReserve))
				throw new ArgumentException("value should be WarehouseReserve for this collection", "value");
		}
	}
}
