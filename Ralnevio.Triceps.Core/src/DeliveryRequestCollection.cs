/*
 * Typed pass-through over the inherited List for DeliveryRequest documents, with one forwarded
 * call per member.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="DeliveryRequest"/> documents.
	/// </summary>
	public class DeliveryRequestCollection : EntityCollection
	{
		public DeliveryRequestCollection(CollectionState state) : base(state) { }
		public DeliveryRequestCollection() { }

		public void Insert(int index, DeliveryRequest value)
		{
			List.Insert(index, value);
		}

		public int Add(DeliveryRequest value)
		{
			// Returns the index that List.Add reports.
			return List.Add(value);
		}

		public void Remove(DeliveryRequest value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Declared new and typed, so callers get a DeliveryRequest back directly. The cast throws
		/// if the slot holds another type.
		/// </summary>
		public new DeliveryRequest this[int index]
		{
			get { return (DeliveryRequest)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(DeliveryRequest value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(DeliveryRequest value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			// After the base checks, anything not a DeliveryRequest, null included, is refused
			// with ArgumentException.
			base.OnValidate(value);

			if (!(value is DeliveryRequest))
				throw new ArgumentException("value should be DeliveryRequest for this collection", "value");
		}
	}
}
