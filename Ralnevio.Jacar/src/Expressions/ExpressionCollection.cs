using System;
using Elvezo.Collections;
namespace Ralnevio.Jacar.Expressions
{
    /// <summary>
    /// Represents a typed collection of the <see cref="Expression"/>.
    /// </summary>
    [Serializable]
    public class ExpressionCollection 
        : TypedCollectionBase
    {
        /// <summary>
        /// Inserts an element into the <see cref="ExpressionCollection"/> at the specified index. 
        /// </summary>
        /// <param name="index">The zero-based index at which <i>value</i> should be inserted.</param> 
        /// <param name="value"> The <see cref="Expression"/> to insert. The value can be null.</param>
        public void Insert(int index, Expression value) 
        {
            // Index must be between 0 and Count. OnValidate below decides which values are
            // accepted.
            List.Insert(index, value);
        }
        /// <summary>
        /// Adds a <see cref="Expression"/> to the end of the <see cref="ExpressionCollection"/>. 
        /// </summary>
        /// <param name="value">The <see cref="Expression"/> to be added to the end of the <see cref="ExpressionCollection"/>. </param>
        /// <returns>The <see cref="ExpressionCollection"/> index at which the <i>value</i> has been added.</returns>
        public int Add(Expression value) 
        {
            return List.Add(value);
        }
        /// <summary>
        /// Removes the first occurrence of a specific <see cref="Expression"/> from the <see cref="ExpressionCollection"/>. 
        /// </summary>
        /// <param name="value">The <see cref="Expression"/> to remove from the <see cref="ExpressionCollection"/>. The value can be null.</param>
        public void Remove(Expression value) 
        {
            List.Remove(value);
        }
        /// <summary>
        /// Gets or sets the element at the specified index. 
        /// </summary>
        public Expression this[int index] 
        {
            get
            {
                // Throws for an index outside 0 to Count - 1.
                return (Expression)(this.List[index]);
            }
            set
            {
                this.List[index] = value;
            }
        }
        /// <summary>
        /// Returns the index of a <see cref="Expression"/> in the <see cref="ExpressionCollection"/> . 
        /// </summary>
        /// <param name="value">The <see cref="Expression"/>  to locate in the <see cref="ExpressionCollection"/>. The value can be null.</param>
        /// <returns>The index of <i>value</i> if found in the <see cref="ExpressionCollection"/>; otherwise, -1.</returns>
        public int IndexOf(Expression value)
        {
            return List.IndexOf(value);
        }
        /// <summary>
        /// Determines whether a <see cref="Expression"/> is in the <see cref="ExpressionCollection"/>. 
        /// </summary>
        /// <param name="value">The <see cref="Expression"/> to locate in the <see cref="ExpressionCollection"/>. The value can be null.</param>
        /// <returns>true if <i>value</i> is found in the <see cref="ExpressionCollection"/>; otherwise, false</returns>
        public bool Contains(Expression value)
        {
            return List.Contains(value);
        }   
        /// <summary>
        /// Performs additional custom processes before inserting a validating the specified object.
        /// </summary>
        /// <param name="value">The validated object.</param>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // The is-check is false for null, so null is rejected here along with any object that
            // is not an Expression.
            if (! (value is Expression))
                throw new ArgumentException("value should be Expression for this collection", "value");
        }
        /// <summary>
        /// Creates one new <see cref="ExpressionCollection"/> by concatening current one with a given collection.
        /// </summary>
        /// <param name="collection">The collection to concatenate.</param>
        public void AddRange(ExpressionCollection collection)
        {
            // Each item is appended in order to this collection; no new collection is created. The
            // same Expression references are added, not copies. A null collection fails in the
            // foreach.
            foreach (Expression exp in collection)
                Add(exp);
        }
    }
}
