/*
 * A typed collection of PaymentCategory entities built on TricepsEntityCollection. Insert, Add,
 * Remove, IndexOf, Contains and the indexer all pass straight to the inherited List, and the
 * indexer casts on read. The OnValidate override rejects values of any other type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralnevio.Jacar.Entity;
namespace Ralnevio.Triceps.Core.Entities {
	public class PaymentCategoryCollection : TricepsEntityCollection {
		public PaymentCategoryCollection() : base() {
		}
		public PaymentCategoryCollection(CollectionState state) : base(state) {
		}
		public void Insert(int index, PaymentCategory value) { List.Insert(index, value); }
		public int Add(PaymentCategory value) { return List.Add(value); }
		public void Remove(PaymentCategory value) { List.Remove(value); }
		public PaymentCategory this[int index] { get { return (PaymentCategory)List[index]; } set { List[index] = value; } }
		public int IndexOf(PaymentCategory value) { return List.IndexOf(value); }
		public bool Contains(PaymentCategory value) { return List.Contains(value); }
		/// <summary>
		/// The base checks run first. After them, any value that is not a PaymentCategory throws
		/// ArgumentException, and that includes null, because `null is PaymentCategory` is false.
		/// </summary>
		protected override void OnValidate(object value) {
			base.OnValidate(value);
			if (!(value is PaymentCategory)) throw new ArgumentException("value should be PaymentCategory for this collection", "value");
		}
	}
}
