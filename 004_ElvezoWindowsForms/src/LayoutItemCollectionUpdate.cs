using System.Runtime.CompilerServices;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// BeginUpdate/EndUpdate brackets for a batch of changes to a bar's items (a panel frame swaps
	/// one panel's toolbar items for another's inside them). The bar still re-lays out on each
	/// change; the brackets nest and <see cref="IsUpdating"/> tells whether a batch is open.
	/// </summary>
	public static class LayoutItemCollectionUpdate
	{
		private sealed class Counter
		{
			public int Depth;
		}

		private static readonly ConditionalWeakTable<LayoutItemCollection, Counter> _counters = new ConditionalWeakTable<LayoutItemCollection, Counter>();

		public static void BeginUpdate(this LayoutItemCollection items)
		{
			if (items == null)
				return;
			_counters.GetOrCreateValue(items).Depth++;
		}

		public static void EndUpdate(this LayoutItemCollection items)
		{
			Counter counter;
			if (items != null && _counters.TryGetValue(items, out counter) && counter.Depth > 0)
				counter.Depth--;
		}

		public static bool IsUpdating(this LayoutItemCollection items)
		{
			Counter counter;
			return items != null && _counters.TryGetValue(items, out counter) && counter.Depth > 0;
		}
	}
}
