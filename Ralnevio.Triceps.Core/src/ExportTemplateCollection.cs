using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Collection class for ExportTemplate objects.
	/// </summary>
	public class ExportTemplateCollection : EntityCollection
	{
		/// <summary>
		/// Orders templates by their Order value alone; equal orders keep no guaranteed relative
		/// position, as ArrayList.Sort is not stable.
		/// </summary>
		private class ExportTemplateComparer : System.Collections.IComparer 
		{
			#region IComparer Members

			public int Compare(object x, object y)
			{
				ExportTemplate exportTemplateX = (ExportTemplate)x;
				ExportTemplate exportTemplateY = (ExportTemplate)y;
				// Comparer.Default handles null on either side, a null Order sorting first.
				return System.Collections.Comparer.Default.Compare(exportTemplateX.Order, exportTemplateY.Order);
			}

			#endregion
		}

        /// <summary>    
		/// Initializes a new instance of the <c>ExportTemplateCollection</c> class.
        /// </summary>
        /// <param name="state">State</param>
        public ExportTemplateCollection(CollectionState state)
            : base(state)
        {
        }

		/// <summary>
        /// Initializes a new instance of the <c>ExportTemplateCollection</c> class.
		/// </summary>
        public ExportTemplateCollection()
        {
		}

		/// <summary>Insert a ExportTemplate object at the given index.</summary>
		public void Insert(int index, ExportTemplate value) { List.Insert(index, value); }
		/// <summary>Add a ExportTemplate object at the end of the collection.</summary>
		public int Add(ExportTemplate value) { return(List.Add(value)); }
		/// <summary>Remove a ExportTemplate object from the collection.</summary>
		public void Remove(ExportTemplate value) { List.Remove(value); }

		/// <summary>Indexer that can take or return a ExportTemplate object.</summary>
		public ExportTemplate this[int index]
		{
            get { return (ExportTemplate)(List[index]); }
			set { List[index] = value; }
		}

		/// <summary>
		/// Get the index of a ExportTemplate object in the collection.
		/// </summary>
		public int IndexOf(ExportTemplate value)
		{
			return (List.IndexOf(value));
		}

		/// <summary>
		/// Whether the collection contains a ExportTemplate object.
		/// </summary>
		public bool Contains(ExportTemplate value)
		{
			return(List.Contains(value));
		}

		/// <summary>
		/// Sorts the collection by the values of the Order property.
		/// </summary>
		public void Sort()
		{
			// Sorting happens only when the backing list is an ArrayList; with any other inner
			// list the call does nothing.
			if (InnerList is System.Collections.ArrayList) 
			{
				((System.Collections.ArrayList)InnerList).Sort(new ExportTemplateComparer());
			}
		}

		/// <summary>
		/// Validates a reference that is added to the collection.
		/// </summary>
		/// <param name="value">The object to validate.</param>
		protected override void OnValidate(object value) {
			base.OnValidate(value);
			// The base check runs first; null or any non-ExportTemplate value throws, which keeps
			// the casts in the indexer and comparer valid.
			if(!(value is ExportTemplate)) throw(new ArgumentException("value should be ExportTemplate for this collection", "value"));
		}
		}
}
