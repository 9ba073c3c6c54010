using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Product groups collection.
    /// </summary>
    public class ProductGroupCollection : TricepsEntityCollection
    {	
		
		
		
		/// <summary>
		/// Passes the collection state to the base collection.
		/// </summary>
		public ProductGroupCollection(CollectionState state) : base(state)
		{
		}
		
		

        public ProductGroupCollection() : base()
        {
        }
		
        /// <summary>
        /// Add an instance of ProductGroup to the collection.
        /// </summary> 
        public void Insert(int index, ProductGroup value) 
        {
            base.List.Insert(index, value);
        }
		
        /// <summary>
        /// Adds an instance of ProductGroup to the collection.
        /// </summary>	
        public int Add(ProductGroup value) 
        {
            return base.List.Add(value);
        }
		
        /// <summary>
        /// Remove an instance of ProductGroup from the collection.
        /// </summary>	
        public void Remove(ProductGroup value) 
        {
            base.List.Remove(value);
        }
		
        /// <summary>
        /// ProductGroup collection indexer.
        /// </summary>
        public ProductGroup this [int index]
        {
            get { return (ProductGroup) base.List[index]; }
            set { base.List[index] = value; }
        }

        /// <summary>
        /// The IndexOf method takes an ProductGroup and returns its
        /// index in an ProductGroupCollection or -1 if it is not in the
        /// collection.
        /// </summary>
        /// <param name="value">
        /// ProductGroup intance to find in the collection.
        /// </param>
        public int IndexOf(ProductGroup value)
        {
            return base.List.IndexOf(value);
        }

        /// <summary>
        /// The Contains method takes an ProductGroup and returns a Boolean
        /// indicating whether the value is in the ProductGroupCollection.
        /// </summary>
        /// <param name="value">
        /// ProductGroup instance to look for in the collection.
        /// </param>
        public bool Contains(ProductGroup value)
        {
            return base.List.Contains(value);
        }

        /// <summary>
        /// Runs for every insert and assignment through List, so entries that are not ProductGroup
        /// are refused with an ArgumentException after the base checks.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);

            if (!(value is ProductGroup))
                throw new ArgumentException("value should be ProductGroup for this collection", "value");
        }

    }
}
