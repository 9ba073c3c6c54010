/*
 * Keeps ProductOrderWorkflowItem entities in the underlying entity collection list and forwards
 * insert, add, remove, search and indexed access to it with that element type, rejecting other
 * values during validation.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    using Ralnevio.Jacar.Entity;
    using Ralnevio.Jacar.Expressions;
    using System;
    
    
    public class ProductOrderWorkflowItemCollection : EntityCollection
    {
        
        public ProductOrderWorkflowItemCollection(CollectionState state) : 
                base(state)
        {
        }
        
        public ProductOrderWorkflowItemCollection()
        {
        }
        
        public void Insert(int index, ProductOrderWorkflowItem value)
        {
            base.List.Insert(index, value);
        }
        
        public int Add(ProductOrderWorkflowItem value)
        {
            return base.List.Add(value);
        }
        
        public void Remove(ProductOrderWorkflowItem value)
        {
            base.List.Remove(value);
        }
        
        /// <summary>
        /// The getter casts the stored object back to ProductOrderWorkflowItem, and the setter
        /// writes the value straight into the base list at that position.
        /// </summary>
        public ProductOrderWorkflowItem this[int index]
        {
            get
            {
                return ((ProductOrderWorkflowItem)(base.List[index]));
            }
            set
            {
                base.List[index] = value;
            }
        }
        
        public int IndexOf(ProductOrderWorkflowItem value)
        {
            return base.List.IndexOf(value);
        }
        
        public bool Contains(ProductOrderWorkflowItem value)
        {
            return base.List.Contains(value);
        }
        
        /// <summary>
        /// Base validation runs first; after it, any value that is not a ProductOrderWorkflowItem,
        /// null included because the is test fails for null, raises ArgumentException.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is ProductOrderWorkflowItem))
            {
                throw new System.ArgumentException("value should be ProductOrderWorkflowItem for this collection", "value");
            }
        }
    }
}
