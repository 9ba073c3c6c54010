/*
 * Typed list of SecurityGroupDefaultEntity over EntityCollection's untyped List. The typed members
 * pass straight through to List, and OnValidate throws for any value of another type.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public class SecurityGroupDefaultEntityCollection : EntityCollection
    {
        public SecurityGroupDefaultEntityCollection(CollectionState state) : base(state) { }
        public SecurityGroupDefaultEntityCollection() { }
            
        public void Insert(int index, SecurityGroupDefaultEntity value)
        {
            List.Insert(index, value);
        }

        public int Add(SecurityGroupDefaultEntity value)
        {
            // Returns the index that List.Add reports.
            return List.Add(value);
        }

        public void Remove(SecurityGroupDefaultEntity value)
        {
            List.Remove(value);
        }

        public SecurityGroupDefaultEntity this[int index]
        {
            get
            {
                // The cast throws if an item of another type got into the list without validation.
                return (SecurityGroupDefaultEntity)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(SecurityGroupDefaultEntity value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(SecurityGroupDefaultEntity value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // The `is` test is false for null, so null is rejected along with foreign types once
            // the base check passes.
            if (!(value is SecurityGroupDefaultEntity))
                throw new System.ArgumentException("value should be SecurityGroupDefaultEntity for this collection", "value");
        }
    }
}
