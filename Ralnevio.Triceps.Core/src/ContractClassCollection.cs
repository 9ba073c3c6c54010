/*
 * A typed collection of ContractClass entities. Each accessor forwards to the base
 * EntityCollection's inner List and casts or passes ContractClass values. OnValidate rejects any
 * value of another type.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    [EntityDescription("Под заказ")]
    [EntityReplication(1)]
    [EntityCollection(typeof(ContractTypeCollection))]
    [EntityDefaultProperty("Name")]
    public class ContractClassCollection : EntityCollection
    {

        public void Insert(int index, ContractClass value)
        {
            List.Insert(index, value);
        }

        public int Add(ContractClass value)
        {
            // Returns the position at which List.Add placed the value.
            return List.Add(value);
        }

        public void Remove(ContractClass value)
        {
            List.Remove(value);
        }

        public ContractClass this[int index]
        {
            get { return (ContractClass)List[index]; }
            set { List[index] = value; }
        }

        public int IndexOf(ContractClass value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(ContractClass value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// The base checks run first. Then any value that is not a ContractClass throws
        /// ArgumentException, and so does null, because the is test is false for null.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is ContractClass))
                throw new ArgumentException("value should be ContractClass for this collection", "value");
        }
    }
}
