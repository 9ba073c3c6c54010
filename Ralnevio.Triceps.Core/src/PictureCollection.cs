/*
 * Typed wrapper over EntityCollection that holds Picture entities, forwarding each insert, add,
 * remove, indexer, IndexOf and Contains call to the inherited List. OnValidate adds a type check
 * on top of the base validation.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    #region using

    using System;
    using System.Collections.Generic;
    using Ralnevio.Jacar.Entity;
    using Ralnevio.Jacar.Expressions;
    using Ralnevio.Jacar.Data.Mapping;

    #endregion

    #region collection

    public class PictureCollection : EntityCollection
    {

        public PictureCollection(CollectionState state) : base(state)
        {
        }

        public PictureCollection()
        {
        }

        public void Insert(int index, Picture value)
        {
        	List.Insert(index, value);
        }

        public int Add(Picture value)
        {
            return List.Add(value);
        }

        public void Remove(Picture value)
        {
            List.Remove(value);
        }

        public Picture this[int index]
        {
            get
            {
                return (Picture)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(Picture value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(Picture value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Base validation runs first. Any value that is not a Picture then fails with an
        /// ArgumentException naming the value parameter. A null that passes the base check also
        /// fails here, since null is never a Picture.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is Picture)) throw new ArgumentException("value should be Picture for this collection", "value");
        }
         
    }

    #endregion
}
