/*
 * Typed list of SupplyReturnItem entities on the general EntityCollection. The typed Insert, Add,
 * Remove, indexer, IndexOf and Contains each forward to the inner List. The validation override
 * refuses other types, keeping the indexer's cast back to SupplyReturnItem valid.
 */
using Ralnevio.Jacar.Entity;
using System;

namespace Ralnevio.Triceps.Core.Entities
{
    
    public class SupplyReturnItemCollection : EntityCollection
    {
        /// <summary>
        /// Passes the collection state through to the base constructor.
        /// </summary>
        public SupplyReturnItemCollection(CollectionState state) : base(state)
        {
        }
        
        public SupplyReturnItemCollection()
        {
        }
        
        public void Insert(int index, SupplyReturnItem value)
        {
            List.Insert(index, value);
        }

        public int Add(SupplyReturnItem value)
        {
            return (List.Add(value));
        }

        public void Remove(SupplyReturnItem value)
        {
            List.Remove(value);
        }
        
        public SupplyReturnItem this[int index]
        {
            get
            {
                // The cast relies on OnValidate having admitted only SupplyReturnItem values.
                return ((SupplyReturnItem)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(SupplyReturnItem value)
        {
            return (List.IndexOf(value));
        }

        public bool Contains(SupplyReturnItem value)
        {
            return (List.Contains(value));
        }
        
        /// <summary>
        /// Base checks come first. Any value that is not a SupplyReturnItem, null among them,
        /// raises ArgumentException.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is SupplyReturnItem))
            {
                throw new ArgumentException("value should be SupplyReturnItem for this collection", "value");
            }
        }
    }
}
