/*
 * A typed collection of ProductOrderWorkflow entities over EntityCollection. Each typed member
 * forwards to the inner List, and the element type is enforced in OnValidate rather than in the
 * individual methods.
 */
using System;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
    #region ProductOrderWorkflow collection class

    /// <summary>
    /// Typed wrapper over EntityCollection restricted to ProductOrderWorkflow elements.
    /// </summary>
    public class ProductOrderWorkflowCollection : EntityCollection
    {
        #region constructors and init

        public ProductOrderWorkflowCollection(CollectionState state)
            : base(state)
        {
        }

        public ProductOrderWorkflowCollection()
            : base()
        {
        }

        #endregion

		/// <summary>
		/// Taking a ProductOrderWorkflow gives callers a compile-time type check that the untyped
		/// List lacks.
		/// </summary>
		public void Insert(int index, ProductOrderWorkflow value)
		{
			List.Insert(index, value);
		}

        public int Add(ProductOrderWorkflow value)
        {
            // Returns the position List.Add reports for the new element.
            return (List.Add(value));
        }

        /// <summary>
        /// Forwards to List.Remove with the same typed parameter as Add and Insert.
        /// </summary>
        public void Remove(ProductOrderWorkflow value)
        {
            List.Remove(value);
        }

        public ProductOrderWorkflow this[int index]
        {
            get
            {
                // Safe cast because OnValidate admits only ProductOrderWorkflow instances.
                return (ProductOrderWorkflow)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(ProductOrderWorkflow value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(ProductOrderWorkflow value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            // The base check runs before the type test, so a value that fails both is reported by
            // the base first.
            base.OnValidate(value);
            // Rejects any value that is not a ProductOrderWorkflow with ArgumentException,
            // covering Add, Insert and the indexer setter alike.
            if (!(value is ProductOrderWorkflow))
                throw new ArgumentException("value should be ProductOrderCodeNumbers for this collection", "value");
        }
    }

    #endregion

}
