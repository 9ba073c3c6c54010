/*
 * A typed list of RetailSaleItem built on EntityCollection. Each typed member forwards to the base
 * List, either with a cast or with a typed parameter, and OnValidate rejects any value that is not
 * a RetailSaleItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public class RetailSaleItemCollection : EntityCollection
    {
        public RetailSaleItemCollection(CollectionState state) : base(state)
        {
        }

        public RetailSaleItemCollection()
        {
        }
        public void Insert(int index, RetailSaleItem value)
        {
            List.Insert(index, value);
        }

        public int Add(RetailSaleItem value)
        {
            return List.Add(value);
        }

        public void Remove(RetailSaleItem value)
        {
            List.Remove(value);
        }

        public RetailSaleItem this[int index]
        {
            get { return (RetailSaleItem)List[index]; }
            set { List[index] = value; }
        }

        public int IndexOf(RetailSaleItem value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(RetailSaleItem value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Runs the base check first; a null value also fails the is test and throws
        /// ArgumentException.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is RetailSaleItem))
                throw new ArgumentException("value should be RetailSaleItem for this collection", "value");
        }
    }
}
