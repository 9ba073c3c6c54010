/*
 * Holds RetailSaleReturnItem entities in the underlying entity collection list and exposes typed
 * insert, add, remove, search and indexer members that pass straight through to that list, while
 * validation refuses other element types.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    using Ralnevio.Jacar.Entity;
    using Ralnevio.Jacar.Expressions;
    using System;
    
    
    public class RetailSaleReturnItemCollection : EntityCollection
    {
        
        public RetailSaleReturnItemCollection(CollectionState state) : 
                base(state)
        {
        }
        
        public RetailSaleReturnItemCollection()
        {
        }
        
        public void Insert(int index, RetailSaleReturnItem value)
        {
            base.List.Insert(index, value);
        }
        
        public int Add(RetailSaleReturnItem value)
        {
            return base.List.Add(value);
        }
        
        public void Remove(RetailSaleReturnItem value)
        {
            base.List.Remove(value);
        }
        
        public RetailSaleReturnItem this[int index]
        {
            get
            {
                return ((RetailSaleReturnItem)(base.List[index]));
            }
            set
            {
                base.List[index] = value;
            }
        }
        
        public int IndexOf(RetailSaleReturnItem value)
        {
            return base.List.IndexOf(value);
        }
        
        public bool Contains(RetailSaleReturnItem value)
        {
            return base.List.Contains(value);
        }
        
        /// <summary>
        /// Base validation runs before the type check, so both must pass; a value that is not a
        /// RetailSaleReturnItem, including null, throws ArgumentException.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is RetailSaleReturnItem))
            {
                throw new System.ArgumentException("value should be RetailSaleReturnItem for this collection", "value");
            }
        }
    }
}
