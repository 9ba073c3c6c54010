/*
 * Typed list of SaleItem entities built on EntityCollection: each typed member forwards to the
 * inner List and casts on read, and OnValidate keeps any other type out.
 */
using System;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;


namespace Ralnevio.Triceps.Core.Entities {
	public class SaleItemCollection : EntityCollection {
		public SaleItemCollection(CollectionState state) : base(state) { }
		public SaleItemCollection() {}
		public void Insert(int index, SaleItem value) {
			this.List.Insert(index, value);
		}
		public int Add(SaleItem value) {
			return this.List.Add(value);
		}
		public void Remove(SaleItem value) {
			this.List.Remove(value);
		}
		public SaleItem this[int index] {
			get {
				return (SaleItem)this.List[index];
			}
			set {
				this.List[index] = value;
			}
		}
		public int IndexOf(SaleItem value) {
			return this.List.IndexOf(value);
		}
		public bool Contains(SaleItem value) {
			return this.List.Contains(value);
		}
		/// <summary>
		/// The base check runs first; any value that is not a SaleItem, null included, then fails
		/// with ArgumentException.
		/// </summary>
		protected override void OnValidate(object value) {
			base.OnValidate(value);
			if(!(value is SaleItem)) throw new System.ArgumentException("value should be SaleItem for this collection", "value"); 
		}
	}
}
