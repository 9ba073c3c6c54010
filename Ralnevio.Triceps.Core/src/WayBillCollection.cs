/*
 * Wraps the underlying entity collection list for WayBill entities, offering typed add, insert,
 * remove, lookup and index members and rejecting values of any other type on validation.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    using Ralnevio.Jacar.Entity;
    using Ralnevio.Jacar.Expressions;
    using System;
    
    
    public class WayBillCollection : EntityCollection
    {
        
        public WayBillCollection(CollectionState state) : 
                base(state)
        {
        }
        
        public WayBillCollection()
        {
        }
        
        public void Insert(int index, WayBill value)
        {
            base.List.Insert(index, value);
        }
        
        /// <summary>
        /// Returns the index at which the base list stored the new waybill.
        /// </summary>
        public int Add(WayBill value)
        {
            return base.List.Add(value);
        }
        
        public void Remove(WayBill value)
        {
            base.List.Remove(value);
        }
        
        public WayBill this[int index]
        {
            get
            {
                return ((WayBill)(base.List[index]));
            }
            set
            {
                base.List[index] = value;
            }
        }
        
        public int IndexOf(WayBill value)
        {
            return base.List.IndexOf(value);
        }
        
        public bool Contains(WayBill value)
        {
            return base.List.Contains(value);
        }
        
        /// <summary>
        /// Calls the base validation first and then throws ArgumentException for any value that is
        /// not a WayBill, which includes null.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is WayBill))
            {
                throw new System.ArgumentException("value should be WayBill for this collection", "value");
            }
        }
    }
}
