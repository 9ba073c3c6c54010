/*
 * Typed list of ProductOrderClientChangeItem entities on top of EntityCollection. Insert, Add,
 * Remove, IndexOf, Contains and the indexer pass straight through to the inherited List with the
 * item type fixed. OnValidate runs the base validation and then throws ArgumentException, naming
 * the "value" parameter, for anything that is not a ProductOrderClientChangeItem.
 */
using System;
using Elvezo.Collections;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core;

namespace Ralnevio.Triceps.Core.Entities
{
    public class ProductOrderClientChangeItemCollection : EntityCollection
    {
        public ProductOrderClientChangeItemCollection(CollectionState state) : base(state)
        {
        }

        public ProductOrderClientChangeItemCollection() : base()
        {
        }

        public void Insert(int index, ProductOrderClientChangeItem value)
        {
            List.Insert(index, value);
        }

        public int Add(ProductOrderClientChangeItem value)
        {
            return List.Add(value);
        }

        public void Remove(ProductOrderClientChangeItem value)
        {
            List.Remove(value);
        }

        public ProductOrderClientChangeItem this[int index]
        {
            // Reads cast the stored object, so a foreign element would raise InvalidCastException
            // instead of returning null.
            get { return (ProductOrderClientChangeItem) List[index]; }
            set { List[index] = value; }
        }

        public int IndexOf(ProductOrderClientChangeItem value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(ProductOrderClientChangeItem value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // A null value fails this type test too, so it is rejected with ArgumentException.
            if (!(value is ProductOrderClientChangeItem))
                throw new ArgumentException("value should be ProductOrderClientChangeItem for this collection",
                    "value");
        }
    }
}
