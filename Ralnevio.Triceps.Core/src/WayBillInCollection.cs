/*
 * Keeps a collection of WayBillIn entities only: its typed members forward to the inherited List,
 * and OnValidate rejects any value of another type.
 */
using System;
using System.Security;

using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public class WayBillInCollection : EntityCollection
    {
        public WayBillInCollection(CollectionState state)
            :
            base(state)
        {
        }

        public WayBillInCollection()
        {
        }

        public void Insert(int index, WayBillIn value)
        {
            List.Insert(index, value);
        }

        public int Add(WayBillIn value)
        {
            return List.Add(value);
        }

        public void Remove(WayBillIn value)
        {
            List.Remove(value);
        }

        public WayBillIn this[int index]
        {
            // The cast relies on the type check in OnValidate.
            get { return (WayBillIn)List[index]; }
            set { List[index] = value; }
        }

        public int IndexOf(WayBillIn value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(WayBillIn value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // The base check runs first; null fails the is test too, so null values raise
            // ArgumentException.
            if (!(value is WayBillIn)) throw new ArgumentException("value should be WayBillIn for this collection", "value");
        }
    }
}
