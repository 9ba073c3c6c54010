/*
 * Typed list of ProductOrderSupplierChangeItem built on EntityCollection: every public member
 * forwards to the inherited List, and OnValidate runs the base check and then refuses any value of
 * another type.
 */
using System;
using Ralnevio.Jacar.Entity;


namespace Ralnevio.Triceps.Core.Entities
{

    public class ProductOrderSupplierChangeItemCollection : EntityCollection
	{
        public ProductOrderSupplierChangeItemCollection()
        {
        }

        /// <summary>
        /// Passes the CollectionState straight to the base constructor.
        /// </summary>
        public ProductOrderSupplierChangeItemCollection(CollectionState state) : base(state)
        {
        }

        public void Insert(int index, ProductOrderSupplierChangeItem value)
        {
            List.Insert(index, value);
        }

        public int Add(ProductOrderSupplierChangeItem value)
        {
            return List.Add(value);
        }

        public void Remove(ProductOrderSupplierChangeItem value)
        {
            List.Remove(value);
        }

        public ProductOrderSupplierChangeItem this[int index]
        {
            get
            {
                return (ProductOrderSupplierChangeItem) List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(ProductOrderSupplierChangeItem value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(ProductOrderSupplierChangeItem value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // A null value also fails this type test, so null items are refused here.
            if (!(value is ProductOrderSupplierChangeItem))
            {
                throw new ArgumentException("value should be ProductOrderSupplierChangeItem for this collection", "value");
            }
        }
    }
}
