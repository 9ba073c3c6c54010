/*
 * Typed collection of PaymentType entities built on TricepsEntityCollection, with typed insert,
 * add, remove, indexer and lookup members over the base List.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	#region PaymentTypeCollection

	public class PaymentTypeCollection : TricepsEntityCollection
	{
		public PaymentTypeCollection() {}
		public PaymentTypeCollection(CollectionState state) : base(state) {}

		public void Insert(int index, PaymentType value)
		{
			List.Insert(index, value);
		}
		public int Add(PaymentType value)
		{
			return List.Add(value);
		}
		public void Remove(PaymentType value)
		{
			List.Remove(value);
		}
		public PaymentType this[int index]
		{
			get { return (PaymentType)List[index]; }
			set { List[index] = value; }
		}
		public int IndexOf(PaymentType value)
		{
			return List.IndexOf(value);
		}
		public bool Contains(PaymentType value)
		{
			return List.Contains(value);
		}
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// Any value that is not a PaymentType, null included, is rejected with
			// ArgumentException after the base validation runs.
			if (!(value is PaymentType))
				throw new ArgumentException("value should be PaymentType for this collection", "value");
		}
	}

	#endregion PaymentTypeCollection
}
