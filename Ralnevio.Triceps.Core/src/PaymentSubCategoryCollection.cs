/*
 * Typed collection of PaymentSubCategory objects built on TricepsEntityCollection rather than the
 * plain entity collection. Each member hands the call to the inherited List, and the indexer casts
 * back to PaymentSubCategory.
 */
using Ralnevio.Jacar.Entity;
using System;

namespace Ralnevio.Triceps.Core.Entities {
    public class PaymentSubCategoryCollection : TricepsEntityCollection {
        public PaymentSubCategoryCollection() { }
        public PaymentSubCategoryCollection(Ralnevio.Jacar.Entity.CollectionState state) : base(state) { }
        public void Insert(int index, PaymentSubCategory value) {
            List.Insert(index, value);
        }
        public int Add(PaymentSubCategory value) {
            return List.Add(value);
        }
        public void Remove(PaymentSubCategory value) {
            List.Remove(value);
        }

        public PaymentSubCategory this[int index] {
            get { return (PaymentSubCategory)(List[index]); }
            set { List[index] = value; }
        }

        /// <summary>
        /// Following IList, IndexOf yields -1 for an item that is not present, and Contains then
        /// yields false.
        /// </summary>
        public int IndexOf(PaymentSubCategory value) {
            return (List.IndexOf(value));
        }

        public bool Contains(PaymentSubCategory value) {
            return List.Contains(value);
        }

        protected override void OnValidate(object value) {
            base.OnValidate(value);
            // The base validation runs first, and null fails the type test, so null is rejected
            // here as well as any object of another type.
            if (!(value is PaymentSubCategory)) throw new ArgumentException("value should be PaymentSubCategory for this collection", "value");
        }

    }
}
