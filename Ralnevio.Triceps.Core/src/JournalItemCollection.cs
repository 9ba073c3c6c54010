/*
 * A typed collection of JournalItem records over EntityCollection. Insert, Add, Remove, IndexOf,
 * Contains and the indexer forward to List, while the element type is checked in OnValidate after
 * the base checks.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Typed collection of <see cref="JournalItem"/> journal records.
	/// </summary>
	public class JournalItemCollection : EntityCollection
	{
		public JournalItemCollection(CollectionState state) : base(state) { }
		public JournalItemCollection() { }

		public void Insert(int index, JournalItem value)
		{
			List.Insert(index, value);
		}

		public int Add(JournalItem value)
		{
			// The return value is the position List.Add gives the record.
			return List.Add(value);
		}

		public void Remove(JournalItem value)
		{
			List.Remove(value);
		}

		public new JournalItem this[int index]
		{
			get { return (JournalItem)List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(JournalItem value)
		{
			return List.IndexOf(value);
		}

		public bool Contains(JournalItem value)
		{
			return List.Contains(value);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!(value is JournalItem))
				throw new ArgumentException("value should be JournalItem for this collection", "value");
		}
	}
}
