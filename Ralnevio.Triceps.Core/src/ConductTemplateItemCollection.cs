/*
 * Typed list of ConductTemplateItem entities built on EntityCollection. Each public member
 * forwards to the inherited List with the element type fixed to ConductTemplateItem. OnValidate
 * adds a type test after the base check, so a value of any other type raises ArgumentException.
 */
using System;
using Elvezo.Collections;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;
using Ralnevio.Triceps.Core;

namespace Ralnevio.Triceps.Core.Entities
{
    public class ConductTemplateItemCollection : EntityCollection
    {
        public ConductTemplateItemCollection(CollectionState state) : base(state)
        {
        }

        public ConductTemplateItemCollection() : base()
        {
        }

        public void Insert(int index, ConductTemplateItem value)
        {
            List.Insert(index, value);
        }

        public int Add(ConductTemplateItem value)
        {
            return List.Add(value);
        }

        public void Remove(ConductTemplateItem value)
        {
            List.Remove(value);
        }

        public ConductTemplateItem this[int index]
        {
            // The stored object is cast back to ConductTemplateItem, so an element of another type
            // would raise InvalidCastException here.
            get { return (ConductTemplateItem) List[index]; }
            set { List[index] = value; }
        }

        public int IndexOf(ConductTemplateItem value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(ConductTemplateItem value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            // The base check runs first, so its own rules still apply before the type test.
            base.OnValidate(value);
            if (!(value is ConductTemplateItem))
                throw new ArgumentException("value should be ConductTemplateItem for this collection", "value");
        }
    }
}
