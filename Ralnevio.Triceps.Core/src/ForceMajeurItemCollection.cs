/*
 * Wraps the inherited untyped List with ForceMajeurItem-typed insert, add, remove, indexer, index
 * lookup and membership methods, and refuses any other value type in OnValidate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralnevio.Triceps.Core.Entities
{
    public class ForceMajeurItemCollection : Ralnevio.Jacar.Entity.EntityCollection
    {
        public void Insert(int index, ForceMajeurItem value)
        {
            this.List.Insert(index, value);
        }

        public int Add(ForceMajeurItem value)
        {
            // Returns the position the list reports for the newly added element.
            return this.List.Add(value);
        }

        public void Remove(ForceMajeurItem value)
        {
            this.List.Remove(value);
        }

        public ForceMajeurItem this[int index]
        {
            get
            {
                // The cast assumes the stored element is a ForceMajeurItem, which the type check
                // in OnValidate requires of validated values.
                return (ForceMajeurItem)this.List[index];
            }
            set
            {
                this.List[index] = value;
            }
        }

        public int IndexOf(ForceMajeurItem value)
        {
            return this.List.IndexOf(value);
        }

        public bool Contains(ForceMajeurItem value)
        {
            return this.List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // The base check runs first, and a null value fails this is test, so null is refused
            // as well.
            if (!(value is ForceMajeurItem))
                throw new System.ArgumentException("value should be ForceMajeurItem for this collection", "value");
        }
    }
}
