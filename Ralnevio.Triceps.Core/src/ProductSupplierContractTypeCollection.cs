/*
 * A typed collection of ProductSupplierContractType links. Insert, Add, Remove, IndexOf, Contains
 * and the indexer forward to List, and OnValidate runs the base checks before rejecting any other
 * type with an ArgumentException.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="ProductSupplierContractType"/> links between a supplier and a contract type.
	/// </summary>
	public class ProductSupplierContractTypeCollection : EntityCollection
	{
		public ProductSupplierContractTypeCollection(CollectionState state) : base(state)
		{
		}

		public ProductSupplierContractTypeCollection()
		{
		}

		public void Insert(int index, ProductSupplierContractType value)
		{
			List.Insert(index, value);
		}

		public int Add(ProductSupplierContractType value)
		{
			// Returns the index that List.Add reports.
			return List.Add(value);
		}

		public void Remove(ProductSupplierContractType value)
		{
			List.Remove(value);
		}

		public ProductSupplierContractType this[int index]
		{
			get { return (ProductSupplierContractType)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(ProductSupplierContractType value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(ProductSupplierContractType value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			// Runs before the type test, so base rules apply to every value first.
			base.OnValidate(value);

			if (!(value is ProductSupplierContractType))
				throw new ArgumentException("value should be ProductSupplierContractType for this collection", "value");
		}
	}
}
