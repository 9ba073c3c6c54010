/*
 * Typed wrapper over FormalItemCollection for InvoiceItem entries. Its members forward to the base
 * List and cast on read.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	public class InvoiceItemCollection : FormalItemCollection
	{
		public InvoiceItemCollection(CollectionState state) : base(state)
		{
		}

		public InvoiceItemCollection()
		{
		}

		public void Insert(int index, InvoiceItem value)
		{
			List.Insert(index, value);
		}

		public int Add(InvoiceItem value)
		{
			return List.Add(value);
		}

		public void Remove(InvoiceItem value)
		{
			List.Remove(value);
		}

		public InvoiceItem this[int index]
		{
			get { return (InvoiceItem)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(InvoiceItem value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(InvoiceItem value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// After the base check, anything that is not an InvoiceItem, null included, raises
			// ArgumentException. This is what lets the indexer cast items that passed it.
			if (!(value is InvoiceItem))
				throw new ArgumentException("value should be InvoiceItem for this collection", "value");
		}
	}
}
