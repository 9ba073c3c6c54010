/*
 * Typed collection of ProductOrderClientStatusItem objects on the entity collection base. Insert,
 * Add, Remove, the indexer, IndexOf and Contains all pass through to the inherited List. The
 * indexer casts on read, and OnValidate is what keeps other types out.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities {
    public class ProductOrderClientStatusItemCollection : EntityCollection {
        public ProductOrderClientStatusItemCollection(Ralnevio.Jacar.Entity.CollectionState state) : base(state) { }
        public ProductOrderClientStatusItemCollection() { }
        public void Insert(int index, ProductOrderClientStatusItem value) {
            List.Insert(index, value);
        }
        public int Add(ProductOrderClientStatusItem value) {
            return List.Add(value);
        }
        public void Remove(ProductOrderClientStatusItem value) {
            List.Remove(value);
        }

        public ProductOrderClientStatusItem this[int index] {
            // The cast on read holds only as long as OnValidate keeps every stored item a
            // ProductOrderClientStatusItem.
            get { return (ProductOrderClientStatusItem)(List[index]); }
            set { List[index] = value; }
        }

        public int IndexOf(ProductOrderClientStatusItem value) {
            return (List.IndexOf(value));
        }


        /// <summary>
        /// Compares through the inner List, so it returns false both for an absent item and for
        /// null.
        /// </summary>
        public bool Contains(ProductOrderClientStatusItem value) {
            return List.Contains(value);
        }

        protected override void OnValidate(object value) {
            base.OnValidate(value);
            // Called after the base check; any value that is not a ProductOrderClientStatusItem,
            // null included, throws ArgumentException.
            if (!(value is ProductOrderClientStatusItem)) throw new ArgumentException("value should be ProductOrderClientStatusItem for this collection", "value");
        }

    }
}
