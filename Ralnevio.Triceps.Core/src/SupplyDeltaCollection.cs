/*
 * Typed list of SupplyDelta entities built on EntityCollection: each typed member forwards to the
 * inner List and casts on read, and OnValidate keeps any other type out.
 */
using System;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;


namespace Ralnevio.Triceps.Core.Entities {
	public class SupplyDeltaCollection : EntityCollection {
		public SupplyDeltaCollection(CollectionState state) : base(state) { }
		public SupplyDeltaCollection() {}
		public void Insert(int index, SupplyDelta value) {
			this.List.Insert(index, value);
		}
		public int Add(SupplyDelta value) {
			return this.List.Add(value);
		}
		public void Remove(SupplyDelta value) {
			this.List.Remove(value);
		}
		public SupplyDelta this[int index] {
			get {
				return (SupplyDelta)this.List[index];
			}
			set {
				this.List[index] = value;
			}
		}
		public int IndexOf(SupplyDelta value) {
			return this.List.IndexOf(value);
		}
		public bool Contains(SupplyDelta value) {
			return this.List.Contains(value);
		}
		/// <summary>
		/// The base check runs first; any value that is not a SupplyDelta, null included, then
		/// fails with ArgumentException.
		/// </summary>
		protected override void OnValidate(object value) {
			base.OnValidate(value);
			if(!(value is SupplyDelta)) throw new System.ArgumentException("value should be SupplyDelta for this collection", "value"); 
		}
	}
}
