/*
 * A typed collection of ProductOrderSupplierStatus entities built on EntityCollection. Each typed
 * member forwards to the inherited List and adds only the parameter type or a cast. OnValidate
 * runs the base check and then rejects any value that is not a ProductOrderSupplierStatus.
 */
namespace Ralnevio.Triceps.Core.Entities {
    #region Using Directives

    using Jacar.Entity;

    #endregion

    public class ProductOrderSupplierStatusCollection : EntityCollection {
        public ProductOrderSupplierStatusCollection(CollectionState state)
            : base(state) {
        }

        public ProductOrderSupplierStatusCollection() {
        }

        #region Public Members

        public void Insert(int index, ProductOrderSupplierStatus value) {
            List.Insert(index, value);
        }

        /// <summary>
        /// Returns whatever index List.Add reports for the new element.
        /// </summary>
        public int Add(ProductOrderSupplierStatus value) {
            return List.Add(value);
        }

        public void Remove(ProductOrderSupplierStatus value) {
            List.Remove(value);
        }

        public ProductOrderSupplierStatus this[int index] {
            get {
                // The cast throws InvalidCastException if the stored element is some other type.
                return (ProductOrderSupplierStatus)List[index];
            }
            set {
                List[index] = value;
            }
        }

        public int IndexOf(ProductOrderSupplierStatus value) {
            return List.IndexOf(value);
        }

        public bool Contains(ProductOrderSupplierStatus value) {
            return List.Contains(value);
        }

        #endregion Public Members

        #region EntityCollection Members

        /// <summary>
        /// The base validation runs before the type check, so its own rules apply first.
        /// </summary>
        protected override void OnValidate(object value) {
            base.OnValidate(value);
            if (!(value is ProductOrderSupplierStatus))
                throw new System.ArgumentException("value should be ProductOrderSupplierStatus for this collection", "value");
        }
        #endregion EntityCollection Members
    }
}
