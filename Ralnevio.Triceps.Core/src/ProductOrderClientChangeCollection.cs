/*
 * A typed list of ProductOrderClientChange entries over EntityCollection's inner List. The typed
 * members only cast and forward to List.
 */
using System;
using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
	public class ProductOrderClientChangeCollection : EntityCollection
	{
		public ProductOrderClientChangeCollection(CollectionState state) : base(state) { }
		public ProductOrderClientChangeCollection() : base() { }

		public void Insert(int index, ProductOrderClientChange value) { List.Insert(index, value); }
		public int Add(ProductOrderClientChange value) { return List.Add(value); }
		public void Remove(ProductOrderClientChange value) { List.Remove(value); }
		public ProductOrderClientChange this[int index]
		{
			get { return (ProductOrderClientChange)List[index]; }
			set { List[index] = value; }
		}
		public int IndexOf(ProductOrderClientChange value) { return List.IndexOf(value); }
		
		public bool Contains(ProductOrderClientChange value) { return List.Contains(value); }

		/// <summary>
		/// The base check runs first. Any value that is not a ProductOrderClientChange, including
		/// null, is then rejected with ArgumentException.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			if (!(value is ProductOrderClientChange)) throw new ArgumentException("value should be ProductOrderClientChange for this collection", "value");
		}
	}
}
