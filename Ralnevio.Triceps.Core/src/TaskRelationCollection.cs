/*
 * Typed list of TaskRelation entities on the general EntityCollection. Every typed member is a
 * direct pass-through to the inner List. The validation override blocks other types, so the
 * indexer's cast to TaskRelation can rely on the contents.
 */
using Ralnevio.Jacar.Entity;
using System;

namespace Ralnevio.Triceps.Core.Entities
{
    
    public class TaskRelationCollection : EntityCollection
    {
        /// <summary>
        /// Hands the collection state to the base; the parameterless constructor uses the base
        /// defaults.
        /// </summary>
        public TaskRelationCollection(CollectionState state) : base(state)
        {
        }
        
        public TaskRelationCollection()
        {
        }
        
        public void Insert(int index, TaskRelation value)
        {
            List.Insert(index, value);
        }

        public int Add(TaskRelation value)
        {
            // Returns the position List.Add gives the new relation.
            return (List.Add(value));
        }

        public void Remove(TaskRelation value)
        {
            List.Remove(value);
        }
        
        public TaskRelation this[int index]
        {
            get
            {
                return ((TaskRelation)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(TaskRelation value)
        {
            return (List.IndexOf(value));
        }

        public bool Contains(TaskRelation value)
        {
            return (List.Contains(value));
        }
        
        /// <summary>
        /// Base validation first. Then anything that is not a TaskRelation, null too, throws
        /// ArgumentException.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is TaskRelation))
            {
                throw new ArgumentException("value should be TaskRelation for this collection", "value");
            }
        }
    }
}
