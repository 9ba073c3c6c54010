/*
 * Wraps EntityCollection as a typed collection of TransportItem entries. Each typed member
 * forwards to the underlying List, and OnValidate throws an ArgumentException for any value that
 * is not a TransportItem.
 */
using System;
using Elvezo.ComponentModel;
using Elvezo.Collections;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{

    public class TransportItemCollection : EntityCollection
    {
        public TransportItemCollection(CollectionState state)
            : base(state)
        { }

        public TransportItemCollection()
        { }

        public void Insert(int index, TransportItem value)
        {
            List.Insert(index, value);
        }

        public int Add(TransportItem value)
        {
            return List.Add(value);
        }

        public void Remove(TransportItem value)
        {
            List.Remove(value);
        }

        public TransportItem this[int index]
        {
            get { return (TransportItem)List[index]; }

            set { List[index] = value; }
        }

        public int IndexOf(TransportItem value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(TransportItem value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            // Base validation runs first and the type check follows; a null value also fails the
            // type check and throws.
            base.OnValidate(value);
            if (!(value is TransportItem))
                throw new ArgumentException("value should be TransportItem for this collection", "value");
        }
    }//> class TransportItemCollection
}
