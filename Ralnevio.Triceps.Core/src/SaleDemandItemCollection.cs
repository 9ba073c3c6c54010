/*
 * Typed list of SaleDemandItem entities built on the general EntityCollection. Each typed member
 * passes through to the inner List. The validation override rejects other types, so the indexer
 * can cast every stored element back to SaleDemandItem.
 */
using Ralnevio.Jacar.Entity;
using System;

namespace Ralnevio.Triceps.Core.Entities
{
    
    public class SaleDemandItemCollection : EntityCollection
    {
        /// <summary>
        /// Gives the collection state to the base; the other constructor keeps the base defaults.
        /// </summary>
        public SaleDemandItemCollection(CollectionState state) : base(state)
        {
        }
        
        public SaleDemandItemCollection()
        {
        }
        
        public void Insert(int index, SaleDemandItem value)
        {
            List.Insert(index, value);
        }

        public int Add(SaleDemandItem value)
        {
            // Returns the index that List.Add assigns to the new item.
            return (List.Add(value));
        }

        public void Remove(SaleDemandItem value)
        {
            List.Remove(value);
        }
        
        public SaleDemandItem this[int index]
        {
            get
            {
                return ((SaleDemandItem)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(SaleDemandItem value)
        {
            return (List.IndexOf(value));
        }

        public bool Contains(SaleDemandItem value)
        {
            return (List.Contains(value));
        }
        
        /// <summary>
        /// Base validation runs first. Then a value that is not a SaleDemandItem, including null,
        /// throws ArgumentException.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is SaleDemandItem))
            {
                throw new ArgumentException("value should be SaleDemandItem for this collection", "value");
            }
        }
    }
}
