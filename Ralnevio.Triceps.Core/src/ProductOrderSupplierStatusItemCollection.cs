/*
 * A typed list of ProductOrderSupplierStatusItem entities built on TricepsEntityCollection rather
 * than the plain EntityCollection. Both constructors turn SmartTracking on, so every instance has
 * it enabled whichever constructor is used. Add, Insert, Remove, IndexOf, Contains and the indexer
 * forward to base.List, and the element type is enforced only in OnValidate.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

using Ralnevio.Jacar;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

using Ralnevio.Triceps.Core;
using Ralnevio.Triceps.Core.Entities;

using Elvezo.Collections;

namespace Ralnevio.Triceps.Core.Entities
{
  #region Entity Collection

  /// <summary>
  /// Typed list of supplier status items for product orders; SmartTracking is enabled by both
  /// constructors.
  /// </summary>
  public class ProductOrderSupplierStatusItemCollection : TricepsEntityCollection
  {
    #region Constructors

    /// <summary>
    /// SmartTracking is assigned in the constructor body, after base() has finished, so the base
    /// constructor itself still runs with whatever SmartTracking value it has by default.
    /// </summary>
    public ProductOrderSupplierStatusItemCollection() : base() { SmartTracking = true; }
    public ProductOrderSupplierStatusItemCollection(CollectionState state) : base(state) { SmartTracking = true; } 

    #endregion

    #region Methods

    public void Insert(int index, ProductOrderSupplierStatusItem value) { base.List.Insert(index, value); }
    public int Add(ProductOrderSupplierStatusItem value) { return base.List.Add(value); }
    public void Remove(ProductOrderSupplierStatusItem value) { base.List.Remove(value); }

    #endregion

        #region Indexer

        public ProductOrderSupplierStatusItem this[int index]
    {
      get { return (ProductOrderSupplierStatusItem)base.List[index]; }
      set { base.List[index] = value; }
    }

    #endregion

    #region EntityCollectionBase overrides
    public int IndexOf(ProductOrderSupplierStatusItem value)
		{
			return base.List.IndexOf (value);
		}

		public bool Contains(ProductOrderSupplierStatusItem value)
		{
			return base.List.Contains (value);
		}
		protected override void OnValidate(object value)
		{
			// Base validation runs first, so its checks apply before the type check.
			base.OnValidate (value);
  
      // Rejects any object that is not a ProductOrderSupplierStatusItem, including inserts made
      // through the untyped list.
      if(!(value is ProductOrderSupplierStatusItem))
        throw new ArgumentException("value should be ProductOrderSupplierStatusItem for this collection", "value");
		}
    #endregion
  }
  #endregion
    }
