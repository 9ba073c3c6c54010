/*
 * Provides a typed collection of FilterType entities over EntityCollection. The add, insert,
 * remove, index and lookup members forward to the inherited List and cast on read, while
 * OnValidate refuses anything that is not a FilterType.
 */
using System;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using System.Reflection.Emit;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Generated collection for : FilterType
	/// </summary>
	public class FilterTypeCollection : Ralnevio.Jacar.Entity.EntityCollection
	{
		#region Constructor

        public FilterTypeCollection(CollectionState state)
            : base(state)
        { }

        public FilterTypeCollection()
            : base()
		{ }

        #endregion

        #region Methods

        public void Insert(int index, FilterType value) { List.Insert(index, value); }
        public int Add(FilterType value) { return List.Add(value); }
        public void Remove(FilterType value) { List.Remove(value); }

		#endregion

		#region Properties

        public FilterType this[int index]
        {
            // Direct cast: an element of another type stored through the base list would throw
            // InvalidCastException here.
            get { return (FilterType)this.List[index]; }
            set { List[index] = value; }
        }

        #endregion

        #region Checking

        public int IndexOf(FilterType value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(FilterType value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Runs the base check first, then throws ArgumentException for any other type. Null also
        /// fails, because null is not a FilterType.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);

            if (!(value is FilterType))
                throw new ArgumentException("value should be FilterType for this collection", "value");
        }   

        #endregion
    
    }
}
