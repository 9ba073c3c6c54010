/*
 * Typed pass-through over the inherited List for DeliveryItem lines, with one forwarded call per
 * member.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="DeliveryItem"/> entities.
	/// </summary>
	public class DeliveryItemCollection : EntityCollection
	{
		public DeliveryItemCollection(CollectionState state) : base(state) { }
		public DeliveryItemCollection() { }

		public void Insert(int index, DeliveryItem value)
		{
			List.Insert(index, value);
		}

		public int Add(DeliveryItem value)
		{
			// Returns the index that List.Add reports.
			return List.Add(value);
		}

		public void Remove(DeliveryItem value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Declared new and typed, so callers holding a DeliveryItemCollection get a DeliveryItem
		/// back without a cast of their own.
		/// </summary>
		public new DeliveryItem this[int index]
		{
			get { return (DeliveryItem)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(DeliveryItem value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(DeliveryItem value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			// After the base checks, anything not a DeliveryItem, null included, is refused with
			// ArgumentException.
			base.OnValidate(value);

			if (!(value is DeliveryItem))
				throw new ArgumentException("value should be DeliveryItem for this collection", "value");
		}
	}
}
