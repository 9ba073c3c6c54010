/*
 * Defines an indexable, enumerable list of cheque items with list-style editing and three
 * read-only sum totals.
 */
using System.Collections.Generic;

namespace Ralnevio.PluginInterfaces.KKM
{
	public interface IChequeItemsCollection : IEnumerable<IChequeItem>
	{
		double TotalInitialSum { get; }
		double TotalSum { get; }
		double TotalTricepsCustomSum { get; }

		IChequeItem this[int index] { get; set; }

		void Add(IChequeItem item);
		bool Contains(IChequeItem item);
		int IndexOf(IChequeItem item);
		void Insert(int index, IChequeItem item);
		bool Remove(IChequeItem item);

		void Clear();
	}
}
