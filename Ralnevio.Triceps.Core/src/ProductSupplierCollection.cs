/*
 * A typed collection of ProductSupplier entities on top of EntityCollection. Insert, Add, Remove,
 * IndexOf, Contains and the indexer delegate to the inherited List with ProductSupplier
 * parameters. OnValidate adds a type check after the base validation.
 */
namespace Ralnevio.Triceps.Core.Entities {
    #region Using Directives

    using Jacar.Entity;

    #endregion

    public class ProductSupplierCollection : EntityCollection {
        public ProductSupplierCollection(CollectionState state)
            : base(state) {
        }

        public ProductSupplierCollection() {
        }

        #region Public Members

        public void Insert(int index, ProductSupplier value) {
            List.Insert(index, value);
        }

        /// <summary>
        /// Returns the position that List.Add gives the new element.
        /// </summary>
        public int Add(ProductSupplier value) {
            return List.Add(value);
        }

        public void Remove(ProductSupplier value) {
            List.Remove(value);
        }

        public ProductSupplier this[int index] {
            get {
                // The cast throws InvalidCastException for an element that is not a
                // ProductSupplier.
                return (ProductSupplier)List[index];
            }
            set {
                List[index] = value;
            }
        }

        public int IndexOf(ProductSupplier value) {
            return List.IndexOf(value);
        }

        public bool Contains(ProductSupplier value) {
            return List.Contains(value);
        }

        #endregion Public Members

        #region EntityCollection Members

        /// <summary>
        /// Runs the base check first, then throws ArgumentException for any value that is not a
        /// ProductSupplier.
        /// </summary>
        protected override void OnValidate(object value) {
            base.OnValidate(value);
            if (!(value is ProductSupplier))
                throw new System.ArgumentException("value should be ProductOrderCodeNumbers for this collection", "value");
        }
        #endregion EntityCollection Members
    }
}
