using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Items of a Bill; always empty (see EntityDomainTriceps.ListBillItems).
	/// </summary>
	public class BillItemCollection : FormalItemCollection
	{
		public BillItemCollection(CollectionState state)
			: base(state)
		{
		}

		public BillItemCollection()
		{
		}
	}
}
