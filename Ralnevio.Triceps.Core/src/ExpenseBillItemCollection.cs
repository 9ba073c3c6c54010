/*
 * Wraps the inherited List with ExpenseBillItem-typed insert, add, remove, indexer, IndexOf and
 * Contains members, each passing the call straight through. OnValidate first runs the base check
 * and then throws ArgumentException for any value that is not an ExpenseBillItem.
 */
using System;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class ExpenseBillItemCollection : FormalItemCollection
	{
		public ExpenseBillItemCollection(CollectionState state)
			: base(state)
		{
		}

		public ExpenseBillItemCollection()
		{
		}
		
		public void Insert(int index, ExpenseBillItem value)
		{
			List.Insert(index, value);
		}

		public int Add(ExpenseBillItem value)
		{
			return List.Add(value);
		}
		
		public void Remove(ExpenseBillItem value)
		{
			List.Remove(value);
		}

		public ExpenseBillItem this[int index]
		{
			get { return (ExpenseBillItem)List[index]; }
			set { List[index] = value; }
		}
		
		public int IndexOf(ExpenseBillItem value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(ExpenseBillItem value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// A null value is not an ExpenseBillItem either, so null is rejected here unless the
			// base check has already thrown.
			if (! (value is ExpenseBillItem)) 
				throw new ArgumentException("value should be ExpenseBillItem for this collection", "value");
		}
	}
}
