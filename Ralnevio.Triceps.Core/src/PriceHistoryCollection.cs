/*
 * Typed collection of PriceHistory objects on the entity collection base. Each method calls the
 * inherited List directly and the indexer casts back, so type safety rests on OnValidate.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities {
    public class PriceHistoryCollection : EntityCollection {
        public PriceHistoryCollection(Ralnevio.Jacar.Entity.CollectionState state) : base(state) { }
        public PriceHistoryCollection() { }
        public void Insert(int index, PriceHistory value) {
            List.Insert(index, value);
        }
        public int Add(PriceHistory value) {
            return List.Add(value);
        }
        public void Remove(PriceHistory value) {
            List.Remove(value);
        }

        public PriceHistory this[int index] {
            // The cast assumes OnValidate kept the list to PriceHistory; an out-of-range index is
            // handled by the inner List.
            get { return (PriceHistory)(List[index]); }
            set { List[index] = value; }
        }

        public int IndexOf(PriceHistory value) {
            return (List.IndexOf(value));
        }

        public bool Contains(PriceHistory value) {
            return List.Contains(value);
        }

        protected override void OnValidate(object value) {
            base.OnValidate(value);
            // Runs after the base check; a null or a value of another type throws
            // ArgumentException naming "value".
            if (!(value is PriceHistory)) throw new ArgumentException("value should be PriceHistory for this collection", "value");
        }

    }
}
