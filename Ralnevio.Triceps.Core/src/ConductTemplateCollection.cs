/*
 * Keeps ConductTemplate entities in the underlying entity collection list and exposes typed
 * insert, add, remove, lookup and index access over it, so callers work with ConductTemplate
 * values instead of plain objects.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    using Ralnevio.Jacar.Entity;
    using Ralnevio.Jacar.Expressions;
    using System;
    
    
    public class ConductTemplateCollection : EntityCollection
    {
        
        public ConductTemplateCollection(CollectionState state) : 
                base(state)
        {
        }
        
        public ConductTemplateCollection()
        {
        }
        
        public void Insert(int index, ConductTemplate value)
        {
            base.List.Insert(index, value);
        }
        
        /// <summary>
        /// Returns the position that the base list reports for the newly added template.
        /// </summary>
        public int Add(ConductTemplate value)
        {
            return base.List.Add(value);
        }
        
        public void Remove(ConductTemplate value)
        {
            base.List.Remove(value);
        }
        
        public ConductTemplate this[int index]
        {
            get
            {
                return ((ConductTemplate)(base.List[index]));
            }
            set
            {
                base.List[index] = value;
            }
        }
        
        public int IndexOf(ConductTemplate value)
        {
            return base.List.IndexOf(value);
        }
        
        public bool Contains(ConductTemplate value)
        {
            return base.List.Contains(value);
        }
        
        /// <summary>
        /// Runs the base checks first, then throws ArgumentException for any value that is not a
        /// ConductTemplate; a null value also fails the is test and is rejected here.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is ConductTemplate))
            {
                throw new System.ArgumentException("value should be ConductTemplate for this collection", "value");
            }
        }
    }
}
