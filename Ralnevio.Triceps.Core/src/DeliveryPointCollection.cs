using System;
using System.Collections;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="DeliveryPoint"/> entities; Sort orders them by their Order.
	/// </summary>
	public class DeliveryPointCollection : EntityCollection
	{
		/// <summary>
		/// Compares delivery points by Order; equal orders keep no guaranteed relative position.
		/// </summary>
		private class DeliveryPointComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return Comparer.Default.Compare(((DeliveryPoint)x).Order, ((DeliveryPoint)y).Order);
			}
		}

		public DeliveryPointCollection(CollectionState state) : base(state) { }
		public DeliveryPointCollection() { }

		public void Insert(int index, DeliveryPoint value)
		{
			List.Insert(index, value);
		}

		public int Add(DeliveryPoint value)
		{
			return List.Add(value);
		}

		public void Remove(DeliveryPoint value)
		{
			List.Remove(value);
		}

		public new DeliveryPoint this[int index]
		{
			get { return (DeliveryPoint)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(DeliveryPoint value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(DeliveryPoint value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Sorts the points in place by Order and returns this collection.
		/// </summary>
		public DeliveryPointCollection Sort()
		{
			EntityCollection.Sort(this, new DeliveryPointComparer());
			return this;
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is DeliveryPoint))
				throw new ArgumentException("value should be DeliveryPoint for this collection", "value");
		}
	}
}
