/*
 * Typed list of AbstractOperationCondition built over EntityCollection's untyped List. Each typed
 * method passes straight through to List, and OnValidate rejects values of any other type.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Коллекция AbstractOperationConditionCollection.
	/// </summary>
    public class AbstractOperationConditionCollection : EntityCollection
	{
        public AbstractOperationConditionCollection(CollectionState state) : base(state) { }
        public AbstractOperationConditionCollection() { }

        public void Insert(int index, AbstractOperationCondition value)
        {
            List.Insert(index, value);
        }

        public int Add(AbstractOperationCondition value)
        {
            // Returns the position that List.Add reports for the new item.
            return List.Add(value);
        }

        public void Remove(AbstractOperationCondition value)
        {
            List.Remove(value);
        }

        public AbstractOperationCondition this[int index]
        {
            get
            {
                // The cast throws InvalidCastException if another type reached the list by a path
                // that skips validation.
                return (AbstractOperationCondition)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(AbstractOperationCondition value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(AbstractOperationCondition value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // The base check runs first. The `is` test is false for null, so null values are
            // rejected here with an ArgumentException, just like items of a foreign type.
            if (!(value is AbstractOperationCondition))
                throw new System.ArgumentException("value should be AbstractOperationCondition for this collection", "value");
        }
    }
}
