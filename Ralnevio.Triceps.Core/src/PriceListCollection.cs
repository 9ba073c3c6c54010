/*
 * Typed collection of PriceList objects on the entity collection base. Every call is forwarded to
 * the inherited List, and the indexer casts items back to PriceList.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities {
    public class PriceListCollection : EntityCollection {
        public PriceListCollection(Ralnevio.Jacar.Entity.CollectionState state) : base(state) { }
        public PriceListCollection() { }
        public void Insert(int index, PriceList value) {
            List.Insert(index, value);
        }
        public int Add(PriceList value) {
            return List.Add(value);
        }
        public void Remove(PriceList value) {
            List.Remove(value);
        }

        public PriceList this[int index] {
            // Reading depends on OnValidate having admitted only PriceList objects, and the inner
            // List handles bad indexes.
            get { return (PriceList)(List[index]); }
            set { List[index] = value; }
        }

        public int IndexOf(PriceList value) {
            return (List.IndexOf(value));
        }

        public bool Contains(PriceList value) {
            return List.Contains(value);
        }

        protected override void OnValidate(object value) {
            base.OnValidate(value);
            // Runs after the base validation, and null fails the type test, so a null value is
            // rejected too.
            if (!(value is PriceList)) throw new ArgumentException("value should be PriceList for this collection", "value");
        }

    }
}
