/*
 * Strongly typed collection of ProductOrderItemDelta entities on top of EntityCollection; each
 * member forwards to the underlying List and the indexer casts on read.
 */
using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities {
	public class ProductOrderItemDeltaCollection : EntityCollection {

		#region Constructor
		
		/// <summary>
		/// Hands the CollectionState straight to the base; the parameterless form uses the base's
		/// own setup.
		/// </summary>
		public ProductOrderItemDeltaCollection(CollectionState state) : base(state) {}
		
		public ProductOrderItemDeltaCollection() : base() {}

		#endregion

		#region Collection implemenation
		
		public void Insert(int index, ProductOrderItemDelta value) {
			this.List.Insert(index, value);
		}

		public int Add(ProductOrderItemDelta value) {
			return this.List.Add(value);
		}

		public void Remove(ProductOrderItemDelta value) {
			this.List.Remove(value);
		}

		public ProductOrderItemDelta this[int index] {
		  get {
		    return (ProductOrderItemDelta)this.List[index];
		  }
		  set {
		    this.List[index] = value;
		  }
		}

		public int IndexOf(ProductOrderItemDelta value) {
			return this.List.IndexOf(value);
		}
		  
		public Boolean Contains(ProductOrderItemDelta value) {
		  return this.List.Contains(value);
		}

		#endregion

		#region Service Methods

		/// <summary>
		/// Runs the base checks first, then throws ArgumentException for any value that is not a
		/// ProductOrderItemDelta. This keeps the indexer's cast valid wherever the base calls this
		/// hook.
		/// </summary>
		protected override void OnValidate(object value) {
			base.OnValidate(value);
			if (!(value is ProductOrderItemDelta)) throw new ArgumentException("value should be ProductOrderItemDelta for this collection", "value");
		}

		#endregion
	}

}
