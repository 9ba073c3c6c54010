/*
 * Typed list of FreeNumber items built on EntityCollection: every public member forwards straight
 * to the inherited List, and the indexer casts each item back to FreeNumber on read. OnValidate
 * runs the base check first and then refuses any value that is not a FreeNumber.
 */
using System;
using Ralnevio.Jacar.Entity;


namespace Ralnevio.Triceps.Core.Entities
{

    public class FreeSiteNumberCollection : EntityCollection
    {
        public FreeSiteNumberCollection()
        {
        }

        public void Insert(int index, FreeNumber value)
        {
            List.Insert(index, value);
        }

        public int Add(FreeNumber value)
        {
            return List.Add(value);
        }

        public void Remove(FreeNumber value)
        {
            List.Remove(value);
        }

        public FreeNumber this[int index]
        {
            get
            {
                return (FreeNumber) List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(FreeNumber value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(FreeNumber value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // A null value also fails this type test, so null items are refused here whatever the
            // base check allows.
            if (!(value is FreeNumber))
            {
                throw new ArgumentException("value should be FreeNumber for this collection", "value");
            }
        }
    }
}
