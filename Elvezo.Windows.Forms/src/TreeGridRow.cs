using System;
using System.ComponentModel;
using System.Drawing;

namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// A row of a tree grid: one cell per grid column, subrows in Rows, and an optional data object.
    /// A row gets its cells when it is added to a grid (directly or with its parent), so cells are
    /// read and written after the row is added. Every grid also has a hidden root row, at level 0,
    /// whose subrows are the grid's top-level rows.
    /// </summary>
    public class TreeGridRow
    {
        private readonly bool _isRoot;
        private TreeGridBase _grid;
        private TreeGridRow _parent;
        private readonly TreeGridRowCollection _rows;
        private TreeGridCell[] _cells;

        private bool _expanded;
        // Rows shown below this row while it is expanded: each subrow plus the rows shown below it.
        private int _childRows;
        private int _indexHint = -1;

        private object _dataValue;

        private Font _font;
        private Color _foreColor = Color.Transparent;
        private Color _backColor = Color.Transparent;
        private ExpantionType _expantionType = ExpantionType.Auto;

        /// <summary>
        /// Creates a row to add to a grid's Rows or to another row's Rows.
        /// </summary>
        public TreeGridRow()
        {
            _rows = new TreeGridRowCollection(null, this);
        }

        /// <summary>
        /// Creates the root row of the grid. It is never shown and cannot be added to a collection.
        /// </summary>
        public TreeGridRow(TreeGridBase grid)
        {
            if (grid == null) throw new ArgumentNullException("grid");

            _isRoot = true;
            _grid = grid;
            _rows = new TreeGridRowCollection(grid, this);
        }

        #region Tree

        [Browsable(false)]
        public TreeGridRowCollection Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// Row this row is in; the root row for top-level rows, null for the root row and for a row
        /// not added anywhere.
        /// </summary>
        [Browsable(false)]
        public TreeGridRow Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Grid the row is in, or null.
        /// </summary>
        [Browsable(false)]
        public TreeGridBase TreeGrid
        {
            get { return _grid; }
        }

        /// <summary>
        /// Number of parents: 0 for the root row, 1 for top-level rows.
        /// </summary>
        [Browsable(false)]
        public int Level
        {
            get
            {
                int level = 0;
                for (TreeGridRow row = _parent; row != null; row = row._parent)
                    level++;
                return level;
            }
        }

        /// <summary>
        /// Index of the row in its parent's Rows, or -1.
        /// </summary>
        [Browsable(false)]
        public int Position
        {
            get { return _parent != null ? _parent.Rows.IndexOf(this) : -1; }
        }

        /// <summary>
        /// Whether the subrows are shown. Each change is reported to the grid, which raises
        /// RowExpanded or RowCollapsed; a row without subrows can be expanded too, so a handler can
        /// fill them on demand.
        /// </summary>
        [DefaultValue(false)]
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                if (_expanded == value) return;

                int oldVisible = VisibleChildren;
                _expanded = value;
                if (_parent != null)
                    _parent.ChildRowsChanged(VisibleChildren - oldVisible);

                // The root row is expanded while the grid is being constructed; it is not shown, so
                // there is nothing to report.
                if (_grid != null && !_isRoot)
                    _grid.PerformRowExpanded(this, value);
            }
        }

        /// <summary>
        /// Number of rows shown below this row: 0 while collapsed, otherwise every subrow plus the
        /// rows shown below each of them.
        /// </summary>
        [Browsable(false)]
        public int VisibleChildren
        {
            get { return _expanded ? _childRows : 0; }
        }

        /// <summary>
        /// Expands this row and all rows below it.
        /// </summary>
        public void ExpandAll()
        {
            Expanded = true;
            // Indexed, because expanding may let a RowExpanded handler add rows.
            for (int i = 0; i < _rows.Count; i++)
                _rows[i].ExpandAll();
        }

        /// <summary>
        /// Collapses all rows below this row, and this row unless it is the root row.
        /// </summary>
        public void CollapseAll()
        {
            for (int i = 0; i < _rows.Count; i++)
                _rows[i].CollapseAll();
            if (!_isRoot)
                Expanded = false;
        }

        #endregion

        #region Cells

        /// <summary>
        /// Cell of the column, or null while the row is not in a grid or the column is not one of
        /// the grid's.
        /// </summary>
        public TreeGridCell this[TreeGridColumn column]
        {
            get
            {
                if (_cells == null || column == null) return null;
                foreach (TreeGridCell cell in _cells)
                {
                    if (cell.Column == column) return cell;
                }
                return null;
            }
        }

        /// <summary>
        /// The cells in the order of the grid's columns; null while the row is not in a grid. The
        /// array is the row's own, not a copy.
        /// </summary>
        public TreeGridCell[] GetColumnData()
        {
            return _cells;
        }

        /// <summary>
        /// Replaces the cells, one per grid column in column order. The grid calls this with empty
        /// cells when the row is added.
        /// </summary>
        public void SetColumnData(TreeGridCell[] cells)
        {
            if (cells == null) throw new ArgumentNullException("cells");

            if (_cells != null)
            {
                foreach (TreeGridCell cell in _cells)
                    cell.SetRow(null);
            }
            _cells = cells;
            foreach (TreeGridCell cell in _cells)
                cell.SetRow(this);

            Update(null);
        }

        /// <summary>
        /// Inserts an empty cell for a new grid column at the column's index, in this row and all rows
        /// below it.
        /// </summary>
        public void InsertColumnDataRecursive(TreeGridColumn column, int index)
        {
            if (column == null) throw new ArgumentNullException("column");

            if (_cells != null)
            {
                if (index < 0 || index > _cells.Length) index = _cells.Length;

                TreeGridCell[] cells = new TreeGridCell[_cells.Length + 1];
                Array.Copy(_cells, 0, cells, 0, index);
                Array.Copy(_cells, index, cells, index + 1, _cells.Length - index);
                cells[index] = new TreeGridCell(column);
                cells[index].SetRow(this);
                _cells = cells;
            }

            for (int i = 0; i < _rows.Count; i++)
                _rows[i].InsertColumnDataRecursive(column, index);
        }

        /// <summary>
        /// Removes the cell of a column leaving the grid, in this row and all rows below it.
        /// </summary>
        public void RemoveColumnDataRecursive(TreeGridColumn column)
        {
            if (column == null) throw new ArgumentNullException("column");

            if (_cells != null)
            {
                int index = Array.FindIndex(_cells, cell => cell.Column == column);
                if (index >= 0)
                {
                    _cells[index].SetRow(null);
                    TreeGridCell[] cells = new TreeGridCell[_cells.Length - 1];
                    Array.Copy(_cells, 0, cells, 0, index);
                    Array.Copy(_cells, index + 1, cells, index, cells.Length - index);
                    _cells = cells;
                }
            }

            for (int i = 0; i < _rows.Count; i++)
                _rows[i].RemoveColumnDataRecursive(column);
        }

        /// <summary>
        /// Tells the grid that the row, or its cell of the column, has changed; the grid repaints.
        /// A null column stands for the whole row.
        /// </summary>
        public void Update(TreeGridColumn column)
        {
            if (_grid != null && !_isRoot)
                _grid.RowChanged(this, column);
        }

        #endregion

        #region Data

        /// <summary>
        /// Data object shown by the row. Setting it fills the cells again (Populate); SetDataValue
        /// only stores it.
        /// </summary>
        [Browsable(false)]
        public object DataValue
        {
            get { return _dataValue; }
            set
            {
                _dataValue = value;
                Populate();
            }
        }

        /// <summary>
        /// Stores the data object without touching the cells, for a row that is not in a grid yet.
        /// </summary>
        public void SetDataValue(object value)
        {
            _dataValue = value;
        }

        /// <summary>
        /// Fills the cells of bound columns from the data object. A column is bound through its
        /// TextProperty, or, without one, through its ColumnName while DataBound is set; its
        /// DetailsProperty fills the details. A property the object lacks gives the grid's
        /// DataNoPropertyText, a null value (or no data object) its DataNullText. Does nothing while
        /// the row is not in a grid or the grid has no bound columns.
        /// </summary>
        public void Populate()
        {
            if (_grid == null || _cells == null || !_grid.HasDataBoundColumns) return;

            PropertyDescriptorCollection properties = _dataValue != null ? TypeDescriptor.GetProperties(_dataValue) : null;
            foreach (TreeGridCell cell in _cells)
            {
                TreeGridColumn column = cell.Column;
                object value;

                string textProperty = column.TextProperty;
                if (String.IsNullOrEmpty(textProperty) && column.DataBound)
                    textProperty = column.ColumnName;
                if (!String.IsNullOrEmpty(textProperty))
                {
                    cell.Text = GetPropertyText(properties, textProperty, out value);
                    cell.DataValue = value;
                }

                if (!String.IsNullOrEmpty(column.DetailsProperty))
                    cell.Details = GetPropertyText(properties, column.DetailsProperty, out value);
            }
        }

        private string GetPropertyText(PropertyDescriptorCollection properties, string name, out object value)
        {
            value = null;
            if (_dataValue == null) return _grid.DataNullText;

            PropertyDescriptor property = properties[name];
            if (property == null) return _grid.DataNoPropertyText;

            value = property.GetValue(_dataValue);
            if (value == null || value == DBNull.Value) return _grid.DataNullText;

            // The property's converter formats in the current culture and honours TypeConverter
            // attributes.
            return property.Converter.ConvertToString(value);
        }

        #endregion

        #region Appearance

        /// <summary>
        /// Font of the row's cells that have no font of their own; null uses the grid's font.
        /// </summary>
        [DefaultValue(null)]
        public Font Font
        {
            get { return _font; }
            set { _font = value; Update(null); }
        }

        /// <summary>
        /// Text colour of the row's cells that have none of their own; Transparent uses the grid's.
        /// </summary>
        [DefaultValue(typeof(Color), "Transparent")]
        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; Update(null); }
        }

        /// <summary>
        /// Back colour of the unselected row; Transparent uses the grid's (alternating) colours.
        /// </summary>
        [DefaultValue(typeof(Color), "Transparent")]
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; Update(null); }
        }

        [DefaultValue(ExpantionType.Auto)]
        public ExpantionType ExpantionType
        {
            get { return _expantionType; }
            set { _expantionType = value; Update(null); }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the row is clicked with the left button.
        /// </summary>
        public event EventHandler Click;

        /// <summary>
        /// Raised when the row is clicked with the right button.
        /// </summary>
        public event EventHandler RightClick;

        /// <summary>
        /// Raised when the row is activated: clicked, double-clicked or Enter pressed.
        /// </summary>
        public event EventHandler Activated;

        public void PerformClick(EventArgs e)
        {
            OnClick(e);
        }

        public void PerformRightClick(EventArgs e)
        {
            OnRightClick(e);
        }

        public void PerformActivate(EventArgs e)
        {
            OnActivated(e);
        }

        protected virtual void OnClick(EventArgs e)
        {
            EventHandler handler = Click;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnRightClick(EventArgs e)
        {
            EventHandler handler = RightClick;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnActivated(EventArgs e)
        {
            EventHandler handler = Activated;
            if (handler != null) handler(this, e);
        }

        #endregion

        #region Links kept by TreeGridRowCollection

        internal bool IsRoot
        {
            get { return _isRoot; }
        }

        /// <summary>
        /// Last known index in the parent's Rows; checked before use.
        /// </summary>
        internal int IndexHint
        {
            get { return _indexHint; }
            set { _indexHint = value; }
        }

        internal void SetParent(TreeGridRow parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Adjusts the count of rows shown below this row by delta, and passes the change up as long
        /// as the rows are expanded and so shown.
        /// </summary>
        internal void ChildRowsChanged(int delta)
        {
            for (TreeGridRow row = this; row != null && delta != 0; row = row._parent)
            {
                row._childRows += delta;
                if (!row._expanded) break;
            }
        }

        /// <summary>
        /// Puts this row and all rows below it into the grid; the grid gives each one its cells.
        /// </summary>
        internal void Attach(TreeGridBase grid)
        {
            grid.BeginUpdate();
            try
            {
                // Every row knows its grid before the first RowAdded, so handlers see the whole
                // subtree in place.
                SetGridRecursive(grid);
                AddToGridRecursive(grid);
            }
            finally
            {
                grid.EndUpdate();
            }
        }

        /// <summary>
        /// Takes this row and all rows below it out of their grid, which drops them from the
        /// selection and the active row.
        /// </summary>
        internal void Detach()
        {
            TreeGridBase grid = _grid;
            if (grid == null) return;

            grid.BeginUpdate();
            try
            {
                SetGridRecursive(null);
                RemoveFromGridRecursive(grid);
            }
            finally
            {
                grid.EndUpdate();
            }
        }

        private void SetGridRecursive(TreeGridBase grid)
        {
            _grid = grid;
            for (int i = 0; i < _rows.Count; i++)
                _rows[i].SetGridRecursive(grid);
        }

        private void AddToGridRecursive(TreeGridBase grid)
        {
            grid.RowAdded(this);
            for (int i = 0; i < _rows.Count; i++)
                _rows[i].AddToGridRecursive(grid);
        }

        private void RemoveFromGridRecursive(TreeGridBase grid)
        {
            for (int i = 0; i < _rows.Count; i++)
                _rows[i].RemoveFromGridRecursive(grid);
            grid.RowRemoved(this);
        }

        #endregion
    }
}
