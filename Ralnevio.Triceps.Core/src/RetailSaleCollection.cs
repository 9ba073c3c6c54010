/*
 * Provides a collection of RetailSale entities over the base EntityCollection's List, with typed
 * wrappers for insert, add, remove, indexing and lookup. OnValidate turns away values of any other
 * type.
 */
using System;

using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Triceps.Core;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
  #region Entity Collection

  public class RetailSaleCollection : Ralnevio.Jacar.Entity.EntityCollection
  {
    #region Constructors

    public RetailSaleCollection() : base() { }
    public RetailSaleCollection(CollectionState state) : base(state) { }

    #endregion

    #region Methods

    public void Insert(int index, RetailSale value)
    {
      base.List.Insert(index, value);
    }

    public int Add(RetailSale value)
    {
      // Returns the position reported by the underlying list for the added value.
      return base.List.Add(value);
    }

    public void Remove(RetailSale value)
    {
      base.List.Remove(value);
    }

    #endregion

        #region Indexer

        public RetailSale this[int index]
    {
      // The cast relies on the list holding only RetailSale values, which is the rule OnValidate
      // enforces.
      get { return (RetailSale)base.List[index]; }
      set { base.List[index] = value; }
    }

    #endregion

    #region CollectionBase overrides

    public int IndexOf(RetailSale value)
    {
      return base.List.IndexOf(value);
    }

    public bool Contains(RetailSale value)
    {
      return base.List.Contains(value);
    }

    /// <summary>
    /// The base check runs first. Then anything that is not a RetailSale throws ArgumentException,
    /// and null fails the is test as well.
    /// </summary>
    protected override void OnValidate(object value)
    {
      base.OnValidate(value);

      if (!(value is RetailSale))
        throw new ArgumentException("value should be RetailSale for this collection", "value");
    }
    #endregion
  }
  #endregion
  }
