/*
 * Typed collection of CombineItem entities over the EntityCollection base. Each member forwards to
 * the inner List and casts results back to CombineItem, and OnValidate guards the element type.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Documents;
using System.Runtime.Serialization;

namespace Ralnevio.Triceps.Core.Entities
{
    [
    DataContract
    ]
    [KnownType(typeof(CombineItem))]
    public class CombineItemCollection : EntityCollection
    {
        #region Constructors
        public CombineItemCollection(CollectionState state)
            : base(state)
        {
        }
        public CombineItemCollection()
        {
        }

        #endregion

        #region Methods
        public void Insert(int index, CombineItem value)
        {
            List.Insert(index, value);
        }
        public int Add(CombineItem value)
        {
            return List.Add(value);
        }
        public void Remove(CombineItem value)
        {
            List.Remove(value);
        }
        public CombineItem this[int index]
        {
            get
            {
                // The cast relies on OnValidate having kept every stored element a CombineItem.
                return (CombineItem)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        public int IndexOf(CombineItem value)
        {
            return List.IndexOf(value);
        }
        public bool Contains(CombineItem value)
        {
            return List.Contains(value);
        }
        protected override void OnValidate(object value)
        {
            // Base validation runs first. After that, any value that is not a CombineItem, null
            // included, is rejected with an ArgumentException.
            base.OnValidate(value);
            if (!(value is CombineItem))
                throw new ArgumentException("value should be CombineItem for this collection", "value");
        }

	    #endregion
    }
}
