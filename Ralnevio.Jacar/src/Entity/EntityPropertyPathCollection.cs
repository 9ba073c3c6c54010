using System;
using Elvezo.ComponentModel;

namespace Ralnevio.Jacar.Entity
{
    /// <summary>
    /// Represents a collection of property paths on an entity.
    /// </summary>
    [System.Serializable]
    public class EntityPropertyPathCollection : BindingCollection
    {
        /// <summary>
        /// Field Constructor.
        /// </summary>
        public EntityPropertyPathCollection()
            : base()
        {
        }

        /// <summary>
        /// Adds the specified property path at specified index to the collection of property paths within the current instance of this class.
        /// </summary>
        /// <param name="index">The index position to insert a property path.</param>
        /// <param name="value">The property path to be inserted to the collection of property paths within the current instance of this class.</param>
        public void Insert(int index, EntityPropertyPath value)
        {
            // The index must lie between zero and the current count.
            this.List.Insert(index, value);
        }

        /// <summary>
        /// Adds the specified property path to the collection of property paths within the current instance of this class.
        /// </summary>
        /// <param name="value">The property path to be added to the collection of property paths within the current instance of this class.</param>		
        public int Add(EntityPropertyPath value)
        {
            // Returns the zero-based position at which the path was added.
            return this.List.Add(value);
        }

        /// <summary>
        /// Removes the specified property path from the collection of property paths within the current instance of this class. 
        /// </summary>
        public void Remove(EntityPropertyPath value)
        {
            // Removing a path that is not present leaves the collection unchanged.
            this.List.Remove(value);
        }

        /// <summary>
        /// Gets the property path at the specified index position within the collection of property paths within the current instance of this class.
        /// </summary>
        public new EntityPropertyPath this[int index]
        {
            get
            {
                // The cast relies on the OnValidate check that rejects anything that is not an
                // EntityPropertyPath.
                return (EntityPropertyPath)this.List[index];
            }
            set
            {
                // The typed setter hides the base indexer, so callers through this type can only
                // assign EntityPropertyPath values.
                this.List[index] = value;
            }
        }

        /// <summary>
        /// Returns the index position of the specified property path within the collection of property paths in the current instance of this class.
        /// </summary>
        public int IndexOf(EntityPropertyPath value)
        {
            // Returns -1 when the path is not in the collection.
            return this.List.IndexOf(value);
        }

        /// <summary>
        /// Indicates whether the specified property path is within the collection of property paths within the current instance of this class.
        /// </summary>
        public bool Contains(EntityPropertyPath value)
        {
            return this.List.Contains(value);
        }

        /// <summary>
        /// Perform additional custom processes when validating the specified value.
        /// </summary>
        /// <param name="value">The object to validate.</param>
        protected override void OnValidate(Object value)
        {
            base.OnValidate(value);

            // Null also fails this check, so the collection holds only EntityPropertyPath
            // instances and the typed indexer's cast cannot fail on stored items.
            if (!(value is EntityPropertyPath))
                throw new ArgumentException(LS.InvalidArgument, "value");
        }
    }
}
