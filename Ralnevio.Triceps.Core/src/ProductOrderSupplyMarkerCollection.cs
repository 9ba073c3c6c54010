/*
 * Gives a typed view of an entity collection holding ProductOrderSupplyMarker items, deriving
 * directly from EntityCollection rather than TricepsEntityCollection. Insert, Add, Remove, the
 * indexer, IndexOf and Contains each forward to the inner List.
 */
using System;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
    public class ProductOrderSupplyMarkerCollection : EntityCollection
    {		
        public ProductOrderSupplyMarkerCollection(CollectionState state) : base(state)
		{
		}

		public ProductOrderSupplyMarkerCollection()
		{
		}
		
		public void Insert(int index, ProductOrderSupplyMarker value) {
			this.List.Insert(index, value);
		}
		
		public int Add(ProductOrderSupplyMarker value) {
			return this.List.Add(value);
		}

		public void Remove(ProductOrderSupplyMarker value) {
			this.List.Remove(value);
		}

		public ProductOrderSupplyMarker this[int index] {
			get { return (ProductOrderSupplyMarker) this.List[index]; }
			set { this.List[index] = value; }
		}

		public int IndexOf(ProductOrderSupplyMarker value) {
			return this.List.IndexOf(value);
		}

		public bool Contains(ProductOrderSupplyMarker value) {
			return this.List.Contains(value);
		}

        /// <summary>
        /// The base check runs first; after it, any value that is not a ProductOrderSupplyMarker,
        /// null included, raises ArgumentException.
        /// </summary>
        protected override void OnValidate(Object value)
        {
            base.OnValidate(value);

            if (!(value is ProductOrderSupplyMarker))
                throw new ArgumentException("value should be ProductOrderSupplyMarker for this collection", "value");
        }
    }
}
