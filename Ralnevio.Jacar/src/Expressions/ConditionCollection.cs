using System;
using Elvezo.ComponentModel;

namespace Ralnevio.Jacar.Expressions
{
    /// <summary>
    /// Collection of conditions.
    /// </summary>
    [Serializable]
    public class ConditionCollection : BindingCollection
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ConditionCollection"/>.
        /// </summary>
        public ConditionCollection()
        { }

        /// <summary>
        /// Inserts a condition at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the condition should be inserted.</param>
        /// <param name="value">The condition to insert.</param>
        public void Insert(int index, Condition value)
        {
            // Goes through the base collection, so OnValidate rejects anything that is not a
            // Condition.
            List.Insert(index, value);
        }

        /// <summary>
        /// Adds an array of conditions at the end of this collection.
        /// </summary>
        /// <param name="values">The array of conditions to add.</param>
        public void AddRange(Condition[] values)
        {
            // A null array throws; a null element fails validation.
            foreach (Condition value in values)
                List.Add(value);
        }

        /// <summary>
        /// Adds a range of conditions at the end of this collection.
        /// </summary>
        /// <param name="values">The <see cref="ConditionCollection"/> to add.</param>
        public void AddRange(ConditionCollection values)
        {
            // Enumerates values while adding to this list, so passing this collection itself
            // fails.
            foreach (Condition value in values)
                List.Add(value);
        }

        /// <summary>
        /// Adds a condition at the end of this collection.
        /// </summary>
        /// <param name="value">The <see cref="Condition"/> to add.</param>
        public int Add(Condition value)
        {
            // Returns the index of the added condition.
            return List.Add(value);
        }

        /// <summary>
        /// Removes first occurrence of the specified <see cref="Condition"/> from this collection.
        /// </summary>
        /// <param name="value">The <see cref="Condition"/> to remove.</param>
        public void Remove(Condition value)
        {
            // Only the first equal occurrence is removed; a missing value is ignored.
            List.Remove(value);
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get or set.</param>
        /// <value>The element at the specified index.</value>
        /// <remarks>Provides strongly typed access to the collection's internal item list.</remarks>
        public Condition this[int index]
        {
            // The cast cannot fail for stored items, since OnValidate only lets Conditions in.
            get
            {
                return (Condition)List[index];
            }
            set
            {
                // Set also passes through OnValidate.
                List[index] = value;
            }
        }

        /// <summary>
        /// Provides strongly typed indexed access to collection elements.
        /// </summary>
        /// <param name="value">The element to locate (can be <see langword="null"/> if collection allows nullable keys).</param>
        /// <returns>The index of <paramref name="value"/> parameter or -1 if the element not found.</returns>
        /// <remarks>Provides strongly typed access to the collection's internal item list.</remarks>
        public int IndexOf(Condition value)
        {
            // Returns -1 if not found.
            return List.IndexOf(value);
        }

        /// <summary>
        /// Determines whether the collection contains <paramref name="value"/> parameter.
        /// </summary>
        /// <param name="value">The <see cref="Condition"/> to locate.</param>
        /// <returns><see langword="true"/> if the collection contains the specified element; otherwise, <see langword="false"/>.</returns>
        public bool Contains(Condition value)
        {
            // Uses the list's equality comparison.
            return List.Contains(value);
        }

        /// <summary>
        /// Performs additional custom processes before/after validating a value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        protected override void OnValidate(object value)
        {
            // Base checks run first, then the type check; null fails the type check.
            base.OnValidate(value);
            if (!(value is Condition)) throw new ArgumentException(LS.InvalidArgument, "value");
        }
    }
}
