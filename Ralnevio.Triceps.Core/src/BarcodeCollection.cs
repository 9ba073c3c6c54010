/*
 * Typed wrapper over EntityCollection for Barcode entities: each member forwards to the base List,
 * reads are cast, and OnValidate rejects any value that is not a Barcode.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="Barcode"/> codes.
	/// </summary>
	public class BarcodeCollection : EntityCollection
	{
		public BarcodeCollection(CollectionState state) : base(state)
		{
		}

		public BarcodeCollection()
		{
		}

		public void Insert(int index, Barcode value)
		{
			List.Insert(index, value);
		}

		public int Add(Barcode value)
		{
			return List.Add(value);
		}

		public void Remove(Barcode value)
		{
			List.Remove(value);
		}

		public Barcode this[int index]
		{
			// Throws InvalidCastException if the entry here is a non-null object of another type.
			get { return (Barcode)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(Barcode value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(Barcode value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			// Null fails this is-check too, so it throws here unless the base check rejects it
			// first.
			if (!(value is Barcode))
				throw new ArgumentException("value should be Barcode for this collection", "value");
		}
	}
}
