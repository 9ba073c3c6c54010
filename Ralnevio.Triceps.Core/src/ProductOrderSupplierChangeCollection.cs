/*
 * Typed list of ProductOrderSupplierChange entities over EntityCollection. Each typed method only
 * forwards to the inherited List with the element type fixed. OnValidate first lets the base
 * validation run and then throws ArgumentException for any value that is not a
 * ProductOrderSupplierChange, null included.
 */
using System;
using Elvezo.Collections;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core;

namespace Ralnevio.Triceps.Core.Entities
{
    public class ProductOrderSupplierChangeCollection : EntityCollection
    {
        public ProductOrderSupplierChangeCollection(CollectionState state) : base(state)
        {
        }

        public ProductOrderSupplierChangeCollection() : base()
        {
        }

        public void Insert(int index, ProductOrderSupplierChange value)
        {
            List.Insert(index, value);
        }

        public int Add(ProductOrderSupplierChange value)
        {
            // Returns the position List.Add reports for the new element.
            return List.Add(value);
        }

        public void Remove(ProductOrderSupplierChange value)
        {
            List.Remove(value);
        }

        public ProductOrderSupplierChange this[int index]
        {
            // The cast throws InvalidCastException if the slot holds some other type.
            get { return (ProductOrderSupplierChange) List[index]; }
            set { List[index] = value; }
        }

        public int IndexOf(ProductOrderSupplierChange value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(ProductOrderSupplierChange value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is ProductOrderSupplierChange))
                throw new ArgumentException("value should be ProductOrderSupplierChange for this collection", "value");
        }
    }
}
