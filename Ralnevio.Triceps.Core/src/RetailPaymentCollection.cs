/*
 * Stores RetailPayment entities in the underlying entity collection list, giving callers typed
 * methods for adding, inserting, removing, finding and indexing payments, and refuses other values
 * when items are validated.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    using Ralnevio.Jacar.Entity;
    using Ralnevio.Jacar.Expressions;
    using System;
    
    
    public class RetailPaymentCollection : EntityCollection
    {
        
        public RetailPaymentCollection(CollectionState state) : 
                base(state)
        {
        }
        
        public RetailPaymentCollection()
        {
        }
        
        public void Insert(int index, RetailPayment value)
        {
            base.List.Insert(index, value);
        }
        
        public int Add(RetailPayment value)
        {
            return base.List.Add(value);
        }
        
        /// <summary>
        /// Forwards the removal to the base list, which decides how a payment that is not present
        /// is handled.
        /// </summary>
        public void Remove(RetailPayment value)
        {
            base.List.Remove(value);
        }
        
        public RetailPayment this[int index]
        {
            get
            {
                return ((RetailPayment)(base.List[index]));
            }
            set
            {
                base.List[index] = value;
            }
        }
        
        public int IndexOf(RetailPayment value)
        {
            return base.List.IndexOf(value);
        }
        
        public bool Contains(RetailPayment value)
        {
            return base.List.Contains(value);
        }
        
        /// <summary>
        /// After the base checks pass, any value that is not a RetailPayment, null included, raises
        /// ArgumentException naming the value parameter.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is RetailPayment))
            {
                throw new System.ArgumentException("value should be RetailPayment for this collection", "value");
            }
        }
    }
}
