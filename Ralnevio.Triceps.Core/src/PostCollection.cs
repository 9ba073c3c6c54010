/*
 * A list that only accepts Post entities, built on EntityCollection: the typed Insert, Add,
 * Remove, indexer, IndexOf and Contains all forward to the base List. OnValidate runs the base
 * check first and then throws ArgumentException for any value that is not a Post.
 */
using System;
using System.Collections;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public class PostCollection : EntityCollection
    {
        public PostCollection(CollectionState state) : base(state) { }
        public PostCollection() : base() { }
        public void Insert(int index, Post value) { List.Insert(index, value); }
        public int Add(Post value) { return List.Add(value); }
        public void Remove(Post value) { List.Remove(value); }
        
        public Post this[int index] 
		{
            // The cast assumes the stored item is a Post, which OnValidate enforces for values
            // added through List.
            get { return ((Post)(List[index])); }
            set {  List[index] = value; }
        }
        public int IndexOf(Post value) { return List.IndexOf(value); }
        public bool Contains(Post value) { return List.Contains(value); }

        public void Sort()
        {
            // Sorting happens only when the inner list is an ArrayList, and otherwise the call
            // does nothing; the culture-aware Comparer uses the current thread's culture, so the
            // order can differ between cultures.
            if (InnerList is ArrayList)
			{
				((ArrayList)InnerList).Sort(new System.Collections.Comparer(System.Globalization.CultureInfo.CurrentCulture));
			}
        }
        
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is Post)) throw new ArgumentException("value should be Post for this collection", "value");
        }
    }
}    
