/*
 * A typed collection of ProductSupplierAgent records. The typed Insert, Add, Remove, IndexOf,
 * Contains and indexer forward to List, and OnValidate, after the base checks, throws
 * ArgumentException for any other object.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="ProductSupplierAgent"/> records of a product supplier.
	/// </summary>
	public class ProductSupplierAgentCollection : EntityCollection
	{
		public ProductSupplierAgentCollection(CollectionState state) : base(state)
		{
		}

		public ProductSupplierAgentCollection()
		{
		}

		public void Insert(int index, ProductSupplierAgent value)
		{
			List.Insert(index, value);
		}

		public int Add(ProductSupplierAgent value)
		{
			// Returns the index that List.Add assigns to the record.
			return List.Add(value);
		}

		public void Remove(ProductSupplierAgent value)
		{
			List.Remove(value);
		}

		public ProductSupplierAgent this[int index]
		{
			get { return (ProductSupplierAgent)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(ProductSupplierAgent value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(ProductSupplierAgent value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is ProductSupplierAgent))
				throw new ArgumentException("value should be ProductSupplierAgent for this collection", "value");
		}
	}
}
