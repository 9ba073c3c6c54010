/*
 * Wraps the inherited untyped List in LegalProduct-typed insert, add, remove, indexer and search
 * members, and uses OnValidate to stop other types from being stored.
 */
using Ralnevio.Jacar.Entity;
namespace Ralnevio.Triceps.Core.Entities {
    /// <summary>
    /// Typed collection that accepts only LegalProduct items; anything else throws ArgumentException.
    /// </summary>
    public class LegalProductCollection : EntityCollection {
        public LegalProductCollection(Ralnevio.Jacar.Entity.CollectionState state) : base(state) { }
        public LegalProductCollection() { }
        public void Insert(int index,LegalProduct value) { List.Insert(index, value); }
        public int Add(LegalProduct value) { return List.Add(value); }
        public void Remove(LegalProduct value) { List.Remove(value); }
        /// <summary>
        /// The getter's cast depends on OnValidate keeping any non-LegalProduct item out of the
        /// underlying list.
        /// </summary>
        public LegalProduct this[int index] { get { return (LegalProduct)List[index]; } set { List[index] = value; } }
        public int IndexOf(LegalProduct value) { return List.IndexOf(value); }
        public bool Contains(LegalProduct value) { return List.Contains(value); }
        protected override void OnValidate(object value) {
            // The base validation runs first, so its checks apply before the LegalProduct type
            // test.
            base.OnValidate(value);
            if (!(value is LegalProduct)) throw new System.ArgumentException("value should be LegalProduct for this collection", "value");
        }
    }
}
