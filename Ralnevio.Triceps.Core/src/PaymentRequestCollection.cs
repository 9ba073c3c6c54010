/*
 * Typed list of PaymentRequest entities over the Triceps entity collection base. Each typed member
 * forwards straight to the inner List. The validation override turns away any other type, so the
 * indexer's cast back to PaymentRequest can rely on what was stored.
 */
using Ralnevio.Jacar.Entity;
using System;

namespace Ralnevio.Triceps.Core.Entities
{
    
    public class PaymentRequestCollection : TricepsEntityCollection
    {
        public PaymentRequestCollection()
        {
        }
        
        /// <summary>
        /// Hands the collection state to the base; the parameterless constructor leaves the base
        /// with its defaults.
        /// </summary>
        public PaymentRequestCollection(CollectionState state) : base(state)
        {
        }
        
        public void Insert(int index, PaymentRequest value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Returns the position that List.Add reports for the new element.
        /// </summary>
        public int Add(PaymentRequest value)
        {
            return (List.Add(value));
        }

        public void Remove(PaymentRequest value)
        {
            List.Remove(value);
        }
        
        public PaymentRequest this[int index]
        {
            get
            {
                return ((PaymentRequest)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(PaymentRequest value)
        {
            return (List.IndexOf(value));
        }

        public bool Contains(PaymentRequest value)
        {
            return (List.Contains(value));
        }
        
        /// <summary>
        /// Base validation runs first. A null value also fails the type test, so it throws
        /// ArgumentException here.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is PaymentRequest))
            {
                throw new ArgumentException("value should be PaymentRequest for this collection", "value");
            }
        }
    }
}
