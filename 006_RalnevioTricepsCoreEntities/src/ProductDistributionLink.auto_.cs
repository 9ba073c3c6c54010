using Ralnevio.Jacar.Entity;
namespace Ralnevio.Triceps.Core.Entities {
    /// <summary>
    /// Typed collection that accepts only Product items; anything else throws ArgumentException.
    /// </summary>
    public class LegalProductCollection : EntityCollection {
        public LegalProductCollection(Ralnevio.Jacar.Entity.CollectionState state) : base(state) { }
        public LegalProductCollection() { }
        public void Insert(int index,Product value) { List.Insert(index, value); }
        public int Add(Product value) { return List.Add(value); }
        public void Remove(Product value) { List.Remove(value); }
        public Product this[int index] { get { return (Product)List[index]; } set { List[index] = value; } }
        public int IndexOf(Product value) { return List.IndexOf(value); }
        public bool Contains(Product value) { return List.Contains(value); }
        protected override void OnValidate(object value) {
            base.OnValidate(value);
            if (!(value is Product)) throw new System.ArgumentException("value should be Product for this collection", "value");
        }
    }
}
