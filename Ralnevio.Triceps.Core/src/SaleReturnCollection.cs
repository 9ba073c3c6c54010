/*
 * A typed list of SaleReturn entities built on EntityCollection, with each member forwarding to
 * the inner List and casting results back.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using ASU = Ralnevio.Triceps.Core.Entities;

namespace Ralnevio.Triceps.Core.Entities
{
	public class SaleReturnCollection : EntityCollection
	{
		public SaleReturnCollection(CollectionState state) :
			base( state )
		{
		}

		public SaleReturnCollection() :
			base()
		{
		}
	   
		public void Insert(int index, SaleReturn value)
		{
			this.List.Insert(index, value);
		}
	   
		public int Add(SaleReturn value)
		{
			return this.List.Add(value);
		}
	   
		public void Remove(SaleReturn value)
		{
			  this.List.Remove(value);
		}
		   
		public new SaleReturn this[int index]
		{
			get { return (SaleReturn) this.List[index]; }
			set { this.List[index] = value; }
		}
	   
		public int IndexOf(SaleReturn value)
		{
			return this.List.IndexOf(value);
		}
	   
		public bool Contains(SaleReturn value)
		{
			return this.List.Contains(value);
	     }
		/// <summary>
		/// After the base checks, inserting or assigning any value that is not a SaleReturn throws
		/// ArgumentException, which lets the indexer cast without testing.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			base.OnValidate(value);
			if (!(value is SaleReturn))
				throw new ArgumentException("value should be Return for this collection", "value");
		}
	}
}
