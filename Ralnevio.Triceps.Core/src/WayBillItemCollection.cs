/*
 * Provides a collection of WayBillItem entities derived from FormalItemCollection, with typed
 * insert, add, remove, indexing and lookup wrappers over the base List. OnValidate turns away
 * values of any other type.
 */
using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
  #region Entity Collection

  public class WayBillItemCollection : FormalItemCollection
  {
    #region Constructors

    public WayBillItemCollection() : base() { }
    public WayBillItemCollection(CollectionState state) : base(state) { }

    #endregion

    #region Methods

    public void Insert(int index, WayBillItem value) { base.List.Insert(index, value); }
    public int Add(WayBillItem value) { return base.List.Add(value); }
    public void Remove(WayBillItem value) { base.List.Remove(value); }

    #endregion

        #region Indexer

        /// <summary>
        /// Hides the base indexer with new. Code that holds the collection as a
        /// FormalItemCollection reaches the base indexer instead of this typed one.
        /// </summary>
        public new WayBillItem this[int index]
    {
      get { return (WayBillItem)base.List[index]; }
      set { base.List[index] = value; }
    }

    #endregion

    #region EntityCollectionBase overrides
    public int IndexOf(WayBillItem value)
		{
			return base.List.IndexOf (value);
		}

		public bool Contains(WayBillItem value)
		{
			return base.List.Contains (value);
		}
		/// <summary>
		/// The base check runs first. Then anything that is not a WayBillItem throws
		/// ArgumentException, and null fails the is test as well.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate (value);
  
      if(!(value is WayBillItem))
        throw new ArgumentException("value should be WayBillItem for this collection", "value");
		}
    #endregion
  }

  #endregion
}
