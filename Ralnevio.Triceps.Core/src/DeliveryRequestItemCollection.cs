/*
 * Typed wrapper over the base collection's inner List that admits only DeliveryRequestItem
 * entities, with each typed member forwarding to List. The indexer hides the base one to return
 * the item type. OnValidate runs the base check first, then throws ArgumentException for any other
 * type. Because the type test fails for null, a null value is rejected too unless the base throws
 * first.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="DeliveryRequestItem"/> entities.
	/// </summary>
	public class DeliveryRequestItemCollection : EntityCollection
	{
		public DeliveryRequestItemCollection(CollectionState state) : base(state) { }
		public DeliveryRequestItemCollection() { }

		public void Insert(int index, DeliveryRequestItem value)
		{
			List.Insert(index, value);
		}

		public int Add(DeliveryRequestItem value)
		{
			return List.Add(value);
		}

		public void Remove(DeliveryRequestItem value)
		{
			List.Remove(value);
		}

		public new DeliveryRequestItem this[int index]
		{
			get { return (DeliveryRequestItem)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(DeliveryRequestItem value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(DeliveryRequestItem value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is DeliveryRequestItem))
				throw new ArgumentException("value should be DeliveryRequestItem for this collection", "value");
		}
	}
}
