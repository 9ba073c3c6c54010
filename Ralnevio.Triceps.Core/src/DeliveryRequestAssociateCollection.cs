/*
 * Typed pass-through over the inherited List for DeliveryRequestAssociate links, where each member
 * forwards one untyped call.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="DeliveryRequestAssociate"/> links.
	/// </summary>
	public class DeliveryRequestAssociateCollection : EntityCollection
	{
		public DeliveryRequestAssociateCollection(CollectionState state) : base(state) { }
		public DeliveryRequestAssociateCollection() { }

		public void Insert(int index, DeliveryRequestAssociate value)
		{
			List.Insert(index, value);
		}

		public int Add(DeliveryRequestAssociate value)
		{
			// Returns the index that List.Add reports for the new link.
			return List.Add(value);
		}

		public void Remove(DeliveryRequestAssociate value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Declared new and typed, so callers holding this collection get a
		/// DeliveryRequestAssociate back without a cast of their own.
		/// </summary>
		public new DeliveryRequestAssociate this[int index]
		{
			get { return (DeliveryRequestAssociate)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(DeliveryRequestAssociate value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(DeliveryRequestAssociate value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			// After the base checks, anything not a DeliveryRequestAssociate, null included since
			// is yields false for null, is refused with ArgumentException.
			base.OnValidate(value);

			if (!(value is DeliveryRequestAssociate))
				throw new ArgumentException("value should be DeliveryRequestAssociate for this collection", "value");
		}
	}
}
