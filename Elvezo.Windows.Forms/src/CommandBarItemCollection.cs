/*
 * Keeps a CommandBarMenu's item list and the drop-down of its strip item in step. The
 * CollectionBase hooks first validate each value, then insert, remove or replace the matching
 * ToolStripItem in the owner's DropDownItems at the same index. Every change made through List,
 * including one through the IList indexer, passes these hooks, so the two lists only drift apart
 * when DropDownItems is changed directly.
 */
using System;
using System.Collections;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// The items of a <see cref="CommandBarMenu"/>; every change is mirrored in the drop-down of the
	/// menu's strip item.
	/// </summary>
	public class CommandBarItemCollection : CollectionBase
	{
		private readonly CommandBarMenu _owner;

		/// <summary>
		/// The owner is required because every hook writes to its DropDownItems.
		/// </summary>
		public CommandBarItemCollection(CommandBarMenu owner)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");
			_owner = owner;
		}

		public int Add(CommandBarItem item)
		{
			return List.Add(item);
		}

		public void AddRange(CommandBarItem[] items)
		{
			foreach (CommandBarItem item in items)
				Add(item);
		}

		public void Insert(int index, CommandBarItem item)
		{
			List.Insert(index, item);
		}

		public void Remove(CommandBarItem item)
		{
			List.Remove(item);
		}

		public bool Contains(CommandBarItem item)
		{
			return List.Contains(item);
		}

		public int IndexOf(CommandBarItem item)
		{
			return List.IndexOf(item);
		}

		public CommandBarItem this[int index]
		{
			get { return (CommandBarItem)List[index]; }
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// Runs before any change, so a value of the wrong type never reaches the drop-down.
			if (!(value is CommandBarItem))
				throw new ArgumentException("CommandBarItem expected", "value");
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			_owner.DropDownItems.Insert(index, ((CommandBarItem)value).ToolStripItem);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			// Removes by item, not by index, so the strip item is found even if the drop-down
			// order differs.
			_owner.DropDownItems.Remove(((CommandBarItem)value).ToolStripItem);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			// Replacing index 2 removes the old strip item, then inserts the new one at 2.
			_owner.DropDownItems.Remove(((CommandBarItem)oldValue).ToolStripItem);
			_owner.DropDownItems.Insert(index, ((CommandBarItem)newValue).ToolStripItem);
		}

		/// <summary>
		/// Items disposed before the clear have already left the drop-down; the rest leave it here.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			_owner.DropDownItems.Clear();
		}
	}
}
