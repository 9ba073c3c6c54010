/*
 * Typed list of ProductOrderSupplierSequence entities over the Triceps entity collection base.
 * Insert, Add, Remove, the indexer, IndexOf and Contains each forward straight to the inner List.
 * The validation override refuses any other type, which keeps the indexer's cast valid.
 */
using Ralnevio.Jacar.Entity;
using System;

namespace Ralnevio.Triceps.Core.Entities
{
    
    public class ProductOrderSupplierSequenceCollection : TricepsEntityCollection
    {
        /// <summary>
        /// Forwards the collection state to the base; the parameterless overload relies on the base
        /// defaults.
        /// </summary>
        public ProductOrderSupplierSequenceCollection(CollectionState state) : base(state)
        {
        }
        
        public ProductOrderSupplierSequenceCollection()
        {
        }
        
        public void Insert(int index, ProductOrderSupplierSequence value)
        {
            List.Insert(index, value);
        }

        public int Add(ProductOrderSupplierSequence value)
        {
            return (List.Add(value));
        }

        public void Remove(ProductOrderSupplierSequence value)
        {
            List.Remove(value);
        }
        
        public ProductOrderSupplierSequence this[int index]
        {
            get
            {
                // The cast holds as long as every stored element passed OnValidate.
                return ((ProductOrderSupplierSequence)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(ProductOrderSupplierSequence value)
        {
            return (List.IndexOf(value));
        }

        public bool Contains(ProductOrderSupplierSequence value)
        {
            return (List.Contains(value));
        }
        
        /// <summary>
        /// Base checks run first. Then anything that is not a ProductOrderSupplierSequence, null
        /// included, throws ArgumentException.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is ProductOrderSupplierSequence))
            {
                throw new ArgumentException("value should be ProductOrderSupplierSequence for this collection", "value");
            }
        }
    }
}
