using System;
using System.Collections;

using Elvezo.Collections;

namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Rows of a tree grid row. A collection with a parent row owns its rows: adding a row sets its
    /// Parent, and while the parent is in a grid the grid is told of every added, removed or moved
    /// row. A collection without a parent (the grid's SelectedRows) is a plain list of rows that
    /// live elsewhere.
    /// </summary>
    public class TreeGridRowCollection : NotifyCollection
    {
        private readonly TreeGridBase _grid;
        private readonly TreeGridRow _parent;

        // Set while a row leaves this collection to be added under another parent of the same grid,
        // so the grid keeps the row and its cells.
        private bool _removingForMove;

        // Rows taken out by Clear, held from OnClear until OnClearComplete.
        private TreeGridRow[] _clearedRows;

        public TreeGridRowCollection(TreeGridBase grid, TreeGridRow parent)
        {
            _grid = grid;
            _parent = parent;
        }

        /// <summary>
        /// Row that owns these rows; null for a plain list.
        /// </summary>
        public TreeGridRow Parent
        {
            get { return _parent; }
        }

        private TreeGridBase TreeGrid
        {
            get { return _parent != null ? _parent.TreeGrid : _grid; }
        }

        public TreeGridRow this[int index]
        {
            get { return (TreeGridRow)List[index]; }
        }

        /// <summary>
        /// Adds the row at the end. A row that belongs to another parent is taken from there first;
        /// within the same grid it keeps its cells and the grid sees a move.
        /// </summary>
        public int Add(TreeGridRow row)
        {
            if (row == null) throw new ArgumentNullException("row");

            return List.Add(row);
        }

        public void Remove(TreeGridRow row)
        {
            if (row == null) throw new ArgumentNullException("row");

            List.Remove(row);
        }

        public bool Contains(TreeGridRow row)
        {
            if (row == null) return false;
            // A row owned by this collection points back to its parent, so no search is needed.
            if (_parent != null) return row.Parent == _parent;
            return InnerList.Contains(row);
        }

        public int IndexOf(TreeGridRow row)
        {
            if (row == null) return -1;
            if (_parent == null) return InnerList.IndexOf(row);
            if (row.Parent != _parent) return -1;

            // Painting asks for the index of every drawn row, so the last known index is tried
            // before searching the list.
            int index = row.IndexHint;
            if (index < 0 || index >= InnerList.Count || InnerList[index] != row)
            {
                index = InnerList.IndexOf(row);
                row.IndexHint = index;
            }
            return index;
        }

        /// <summary>
        /// Takes the row out without the grid losing it; the caller adds it under another parent of
        /// the same grid.
        /// </summary>
        internal void RemoveForMove(TreeGridRow row)
        {
            _removingForMove = true;
            try
            {
                List.Remove(row);
            }
            finally
            {
                _removingForMove = false;
            }
        }

        protected override void OnValidate(object value)
        {
            if (!(value is TreeGridRow))
                throw new ArgumentException((value == null ? "null" : value.GetType().Name) + " is invalid type of object for TreeGridRowCollection");
            base.OnValidate(value);
        }

        protected override void OnInsert(int index, object value)
        {
            if (_parent != null) PrepareAdd((TreeGridRow)value);
            base.OnInsert(index, value);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            if (_parent != null) CompleteAdd((TreeGridRow)value, index);
            base.OnInsertComplete(index, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            if (_parent != null) CompleteRemove((TreeGridRow)value);
            base.OnRemoveComplete(index, value);
        }

        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (_parent != null && oldValue != newValue) PrepareAdd((TreeGridRow)newValue);
            base.OnSet(index, oldValue, newValue);
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            if (_parent != null && oldValue != newValue)
            {
                CompleteRemove((TreeGridRow)oldValue);
                CompleteAdd((TreeGridRow)newValue, index);
            }
            base.OnSetComplete(index, oldValue, newValue);
        }

        protected override void OnClear()
        {
            _clearedRows = new TreeGridRow[InnerList.Count];
            InnerList.CopyTo(_clearedRows, 0);
            base.OnClear();
        }

        protected override void OnClearComplete()
        {
            TreeGridRow[] rows = _clearedRows;
            _clearedRows = null;

            if (_parent != null && rows != null && rows.Length > 0)
            {
                TreeGridBase grid = TreeGrid;
                if (grid != null) grid.BeginUpdate();
                try
                {
                    foreach (TreeGridRow row in rows)
                        CompleteRemove(row);
                }
                finally
                {
                    if (grid != null) grid.EndUpdate();
                }
            }

            base.OnClearComplete();
        }

        /// <summary>
        /// Checks the row can go under this parent and takes it from its current parent.
        /// </summary>
        private void PrepareAdd(TreeGridRow row)
        {
            if (row.IsRoot)
                throw new ArgumentException("The root row of a grid cannot be added to a collection", "value");
            if (row.Parent == _parent)
                throw new ArgumentException("The row is already in this collection", "value");
            for (TreeGridRow ancestor = _parent; ancestor != null; ancestor = ancestor.Parent)
            {
                if (ancestor == row)
                    throw new ArgumentException("A row cannot be added below itself", "value");
            }

            TreeGridRow oldParent = row.Parent;
            if (oldParent != null)
            {
                TreeGridBase grid = TreeGrid;
                if (grid != null && row.TreeGrid == grid)
                    oldParent.Rows.RemoveForMove(row);
                else
                    oldParent.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Links the added row to this parent and tells the grid: a row still attached to this grid
        /// was moved here, any other row is new to the grid and gets its cells.
        /// </summary>
        private void CompleteAdd(TreeGridRow row, int index)
        {
            TreeGridBase grid = TreeGrid;
            bool moved = grid != null && row.TreeGrid == grid;

            row.SetParent(_parent);
            row.IndexHint = index;
            _parent.ChildRowsChanged(1 + row.VisibleChildren);

            if (moved)
                grid.RowMoved(row);
            else if (grid != null)
                row.Attach(grid);
        }

        /// <summary>
        /// Unlinks the removed row and, unless it is being moved, takes it and its subrows out of
        /// the grid.
        /// </summary>
        private void CompleteRemove(TreeGridRow row)
        {
            _parent.ChildRowsChanged(-(1 + row.VisibleChildren));
            row.SetParent(null);
            row.IndexHint = -1;

            if (!_removingForMove && row.TreeGrid != null)
                row.Detach();
        }
    }
}
