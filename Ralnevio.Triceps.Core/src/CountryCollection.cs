/*
 * Holds Country entities in a typed list: each member forwards to the inherited List, and the
 * indexer casts stored items back to Country, so other types are kept out by the validation hook
 * at the end.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public class CountryCollection : EntityCollection
    {
        public CountryCollection(CollectionState state) : base(state) { }

        public CountryCollection() { }

        public void Insert(int index, Country value)
        {
            List.Insert(index, value);
        }

        public int Add(Country value)
        {
            return List.Add(value);
        }

        public void Remove(Country value)
        {
            List.Remove(value);
        }

        public Country this[int index]
        {
            get { return ((Country)(List[index])); }
            set { List[index] = value; }
        }

        public int IndexOf(Country value)
        {
            return (List.IndexOf(value));
        }

        public bool Contains(Country value)
        {
            return (List.Contains(value));
        }

        protected override void OnValidate(Object value)
        {
            base.OnValidate(value);
            // Base validation runs first; any value that is not a Country, including null (the is
            // test fails for it), is rejected with an ArgumentException naming the value
            // parameter.
            if (!(value is Country))
                throw new ArgumentException("value should be Country for this collection",
                                            "value");
        }
    }
}
