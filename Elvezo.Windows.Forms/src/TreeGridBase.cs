namespace Elvezo.Windows.Forms
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Elvezo.Collections;
    using System.Collections.Generic;

    public abstract class TreeGridBase : System.Windows.Forms.Control
    {
        private TreeGridRow _rootRow;
        private TreeGridRow _activeRow;
        private TreeGridRowCollection _selectedRows;
        private TreeGridColumnCollection _columns;
        private TreeGridColumn _sizingColumn = null;
        private int _sizingIndex = -1;
        private bool _selectMulti;
        private bool _selectSticky;
        private bool _acceptTab = false;
        private int _batchUpdateLevel;
        private bool _inRecalculate;
        private int _springCount = 0;
        private bool _autoTooltip = true;
        private bool _autoTableTooltip = true;
        private string _dataNoPropertyText = "(error)";
        private string _dataNullText = "";
        private int _rowHeight;
        private Hashtable _mapColumns = new Hashtable(10);
        private System.Drawing.Rectangle _listBounds;
        protected VScrollBar _verticalScroller;
        protected HScrollBar _horizontalScroller;
        protected bool _disposing = false;
        private TreeGridColumn _activeColumn = null;
        private bool _readonly = true;
        private int _sizingReference;
        private int[] _sizingWidth;
        protected volatile object RowsLocker = new object();
        private ToolTip _toolTip;
        private bool _mouseActivate;
        private bool _hasDataBoundsColumns;
        private TreeGridRow _delayScrollRow;
        private TreeGridRow _dragStartRow;
        private System.Drawing.Point _dragStartPoint;
        private bool _canCollapse = true;
        private bool _horizontalScrollerVisible = false;


        public TreeGridBase()
        {
            _rowHeight = 16;

            _selectedRows = new TreeGridRowCollection(null, null);
            _selectedRows.Inserted += new CollectionEventHandler(SelectedRowsInserted);
            _selectedRows.Removed += new CollectionEventHandler(SelectedRowsRemoved);
            _selectedRows.Cleared += new EventHandler(SelectedRowsCleared);

            _columns = new TreeGridColumnCollection(this);

            _verticalScroller = new VScrollBar();
            _verticalScroller.Parent = this;
            _verticalScroller.Hide();
            _verticalScroller.TabStop = false;
            _verticalScroller.ValueChanged += new EventHandler(OnScroll);

            _horizontalScroller = new HScrollBar();
            _horizontalScroller.Parent = this;
            _horizontalScroller.Hide();
            _horizontalScroller.TabStop = false;
            _horizontalScroller.ValueChanged += new EventHandler(OnScroll);

            _rootRow = new TreeGridRow(this);
            _rootRow.Expanded = true;

            _toolTip = new ToolTip();
            _toolTip.AutoPopDelay = 25000;
            _toolTip.InitialDelay = 1000;
            _toolTip.ReshowDelay = 500;
        }

        protected override Size DefaultSize
        {
            get { return new Size(200, 200); }
        }

        #region IDisposable
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _disposing = true;
                _verticalScroller.ValueChanged -= new EventHandler(OnScroll);
                _horizontalScroller.ValueChanged -= new EventHandler(OnScroll);
                _selectedRows.Inserted -= new CollectionEventHandler(SelectedRowsInserted);
                _selectedRows.Removed -= new CollectionEventHandler(SelectedRowsRemoved);
                _selectedRows.Cleared -= new EventHandler(SelectedRowsCleared);

                _verticalScroller.Dispose();
                _horizontalScroller.Dispose();

                _toolTip.SetToolTip(this, null);
                _toolTip.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion
        #region Properities
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeGridColumn ActiveColumn
        {
            get
            {
                return _activeColumn;
            }
            set
            {
                if (_activeColumn == value) return;
                TreeGridColumn _oldActive = _activeColumn;
                _activeColumn = value;
                if (_activeColumn != null)
                    ColumnChanged(_activeColumn);
                if (_oldActive != null)
                    ColumnChanged(_oldActive);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Readonly
        {
            get
            {
                return _readonly;
            }
            set
            {
                if (_readonly == value) return;
                _readonly = value;
                if (_readonly)
                {
                    ActiveColumn = null;
                }
                else
                {
                    if (ActiveColumn == null) SelectNextActiveColumn();
                }
                Invalidate();
            }
        }
        public bool SelectNextActiveColumn()
        {
         return SelectNextActiveColumn(false);
        }

        public bool SelectNextActiveColumn(bool allowEmptyRow)
        {
            if (ActiveRow == null && !allowEmptyRow) return false;
            TreeGridColumn first = null;
            TreeGridColumn res = null;
            bool next = false;
            foreach (TreeGridColumn column in Columns)
            {
                if (column.Readonly || (ActiveRow != null && ActiveRow[column].Readonly))
                {
                    continue;//никогда не переходим на закрытые ячейки
                }
                if (first == null) first = column;
                if (ActiveColumn == null || next)
                {
                    res = column;
                    break;
                }
                if (ActiveColumn == column)
                {
                    next = true;
                    continue;//let's test next column
                }
            }
            if (res != null)
            {
                ActiveColumn = res;
                return false;
            }
            else
            {
                ActiveColumn = first;
                return true;
            }
        }

        public bool SelectPrevActiveColumn()
        {
            if (ActiveRow == null) return false;
            TreeGridColumn first = null;
            TreeGridColumn res = null;
            bool next = false;
            for (int i = Columns.Count - 1; i >= 0; i--)
            {
                TreeGridColumn column = Columns[i];
                if (column.Readonly || ActiveRow[column].Readonly)
                {
                    continue;//никогда не переходим на закрытые ячейки
                }
                if (first == null) first = column;
                if (ActiveColumn == null || next)
                {
                    res = column;
                    break;
                }
                if (ActiveColumn == column)
                {
                    next = true;
                    continue;//let's test next column
                }
            }
            if (res != null)
            {
                ActiveColumn = res;
                return false;
            }
            else
            {
                ActiveColumn = first;
                return true;
            }

        }

        [Category("Behavior")]
        [DefaultValue(false)]
        public bool AcceptTab
        {
            get { return _acceptTab; }
            set { _acceptTab = value; }
        }

        [Category("Appearance")]
        [DefaultValue(true)]
        public bool AutoTooltip
        {
            get { return _autoTooltip; }
            set { _autoTooltip = value; }
        }

        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Показывать автоматически тултип для табличной части")]
        public bool AutoTableTooltip
        {
            get { return _autoTableTooltip; }
            set { _autoTableTooltip = value; }
        }

        [Category("Data"), DefaultValue("(error)")]
        public string DataNoPropertyText
        {
            get { return _dataNoPropertyText; }
            set { _dataNoPropertyText = value; }
        }

        [Category("Data"), DefaultValue("")]
        public string DataNullText
        {
            get { return _dataNullText; }
            set { _dataNullText = value; }
        }

        [Category("Appearance"), DefaultValue(16)]
        public int RowHeight
        {
            get { return _rowHeight; }
            set
            {
                _rowHeight = value;
                Recalculate();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeGridRowCollection Rows
        {
            get { return _rootRow.Rows; }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("Elvezo.Windows.Forms.Design.TreeGridColumnCollectionEditor,Elvezo.Windows.Forms.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public TreeGridColumnCollection Columns
        {
            get { return _columns; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeGridRowCollection SelectedRows
        {
            get { return _selectedRows; }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [RefreshProperties(RefreshProperties.All)]
        public bool SelectMulti
        {
            get { return _selectMulti; }
            set
            {
                if (_selectMulti == value) return;
                _selectMulti = value;
                if (!_selectMulti) _selectSticky = false;
            }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [RefreshProperties(RefreshProperties.All)]
        public bool SelectSticky
        {
            get { return _selectSticky; }
            set
            {
                if (_selectSticky == value) return;
                _selectSticky = value;
                if (_selectSticky) _selectMulti = true;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeGridRow ActiveRow
        {
            get { return _activeRow; }
            set
            {
                if (_activeRow == value) return;
                InternalSetActiveRow(value, false, true);
            }
        }

        private void InternalSetActiveRow(TreeGridRow row, bool invertSelection)
        {
            InternalSetActiveRow(row, invertSelection, false);
        }

        protected virtual void InternalSetActiveRow(TreeGridRow row, bool invertSelection, bool centerScroll)
        {
            if (row != null && row.TreeGrid != this && row.TreeGrid != null)
                throw new ArgumentOutOfRangeException("value", row, "ActiveRow should be member of this TreeGrid or null");

            if (row != null && row.TreeGrid != this)
            {
                row = null;
            }

            TreeGridRow oldRow = _activeRow;
            _activeRow = row;

            if (invertSelection)
                InvertSelection(row);
            else
                SetSelection(row);

            if (row != null)
                ScrollRowIntoView(row, centerScroll);
            else
                _delayScrollRow = null;

            if (oldRow != _activeRow)
                OnActiveRowChanged(EventArgs.Empty);

            if(!Readonly && ActiveColumn== null) SelectNextActiveColumn();
        }

        #endregion

        #region Events
        public event EventHandler SelectedRowsChanged;
        protected virtual void OnSelectedRowsChanged(EventArgs e)
        {
            if (SelectedRowsChanged != null && !_disposing)
                SelectedRowsChanged(this, e);
        }

        public event EventHandler ActiveRowChanged;
        protected virtual void OnActiveRowChanged(EventArgs e)
        {
            if (ActiveRowChanged != null)
                ActiveRowChanged(this, e);
        }

        public event TreeGridRowEventHandler RowExpanded;
        protected virtual void OnRowExpanded(TreeGridRowEventArgs e)
        {
            if (RowExpanded != null)
                RowExpanded(this, e);
        }

        public event TreeGridRowEventHandler RowCollapsed;
        protected virtual void OnRowCollapsed(TreeGridRowEventArgs e)
        {
            if (RowCollapsed != null)
                RowCollapsed(this, e);
        }

        public event EventHandler Activated;
        protected virtual void OnActivated(EventArgs e)
        {
            PerformActiveBase(e);
        }
        protected void PerformActiveBase(EventArgs e)
        {
            TreeGridRow activeRow = ActiveRow;
            if (activeRow != null)
            {
                ((TreeGridRow)activeRow).PerformActivate(e);
                if (Activated != null)
                    Activated(this, e);
            }
        }

        public event EventHandler ColumnLayoutChanged;
        protected virtual void OnColumnLayoutChanged(EventArgs e)
        {
            if (ColumnLayoutChanged != null)
                ColumnLayoutChanged(this, e);
        }

        public event TreeGridRowEventHandler RowClick;
        protected virtual void OnRowClick(TreeGridRowEventArgs e)
        {
            if (RowClick != null)
                RowClick(this, e);
            if (e.Column != null)
                e.Column.PerformClick(e);
            e.Row.PerformClick(e);
            e.Row.PerformActivate(e);
            this.SetStyle(ControlStyles.StandardDoubleClick, true);//на всякий случай, на одной из стадий выполнения разлетается этот параметр (((
        }

        public event TreeGridRowEventHandler RowRightClick;
        protected virtual void OnRowRightClick(TreeGridRowEventArgs e)
        {
            if (RowRightClick != null)
                RowRightClick(this, e);
            e.Row.PerformRightClick(e);
        }

        public event ItemDragEventHandler ItemDrag;
        protected virtual void OnItemDrag(ItemDragEventArgs e)
        {
            if (ItemDrag != null)
                ItemDrag(this, e);
        }

        public event TreeGridRowEventHandler HotTrack;
        protected virtual void OnHotTrack(TreeGridRowEventArgs e)
        {
            if (HotTrack != null)
                HotTrack(this, e);
        }

        public event TreeGridHeaderEventHandler HeaderClick;
        protected virtual void OnHeaderClick(TreeGridHeaderEventArgs e)
        {
            TreeGridHeaderEventHandler eh = HeaderClick;
            if (eh != null) eh(this, e);
        }

        public event TreeGridHeaderEventHandler HeaderDoubleClick;
        protected virtual void OnHeaderDoubleClick(TreeGridHeaderEventArgs e)
        {
            TreeGridHeaderEventHandler eh = HeaderDoubleClick;
            if (eh != null) eh(this, e);
        }

        public event TreeGridToolTipEventHandler ToolTipRequired;

        public event TreeGridHeaderToolTipEventHandler HeaderToolTipRequired;

        protected virtual void OnHeaderMouseUp(MouseEventArgs e)
        {
            OnHeaderClick(new TreeGridHeaderEventArgs(PointToColumn(e.X, e.Y), e.Button));
        }

        protected virtual void OnHeaderMouseDown(MouseEventArgs e)
        {
            this.SetStyle(ControlStyles.StandardDoubleClick, true);
            _sizingColumn = null;
            _sizingIndex = -1;
            for (int i = 0; i < _columns.Count; i++)
            {
                TreeGridColumn columnIter = _columns[i];

                int hPos = e.X;
                hPos += HScroll;
                if (hPos > columnIter.Position + columnIter.Width - 4 && hPos < columnIter.Position + 4 + columnIter.Width)
                {
                    if (columnIter.Sizable)
                    {
                        _sizingColumn = _columns[i];
                        _sizingIndex = i;
                        _sizingReference = e.X;
                        break;
                    }
                }
            }
            if (_sizingColumn != null)
            {
                _sizingWidth = new int[_columns.Count];
                for (int i = 0; i < _columns.Count; i++)
                    _sizingWidth[i] = _columns[i].Width;
                Invalidate();
            }
        }

        protected virtual void OnRowMouseUp(MouseEventArgs e)
        {
            TreeGridRow row = PointToRow(e.X, e.Y);
            TreeGridColumn column = PointToColumn(e.X, e.Y);
            if (row != null && row == ActiveRow)
            {
                if (e.Button == MouseButtons.Left)
                    OnRowClick(new TreeGridRowEventArgs(row, column));
                else if (e.Button == MouseButtons.Right)
                    OnRowRightClick(new TreeGridRowEventArgs(row, column));
            }
        }

        protected virtual void OnRowMouseDown(MouseEventArgs e)
        {
            try
            {
                this.SetStyle(ControlStyles.StandardDoubleClick, true);
                TreeGridRow row = PointToRow(e.X, e.Y);

                TreeGridColumn column = PointToColumn(e.X, e.Y);

                if (column == null || row == null) return;
                if (!Readonly && !column.Readonly)
                    ActiveColumn = column;

                if ((ModifierKeys & Keys.Shift) == Keys.Shift && SelectMulti && ActiveRow != null)
                {
                    if ((object)ActiveRow.Parent == (object)row.Parent)
                    {
                        int start = Math.Min(ActiveRow.Position, row.Position);
                        int end = Math.Max(ActiveRow.Position, row.Position);
                        _activeRow = row;
                        TreeGridRowCollection rows;
                        if (ActiveRow.Parent == null) rows = Rows;
                        else
                            rows = ActiveRow.Parent.Rows;
                        for (int i = start; i <= end; i++)
                        {
                            if (!SelectedRows.Contains(rows[i]))
                            {
                                SelectedRows.Add(rows[i]);
                            }
                        }
                    }
                }
                else
                {
                    bool always = (ModifierKeys & Keys.Control) == Keys.Control || SelectSticky;
                    InternalSetActiveRow(row, always);
                }
            }
            catch (Exception){ }
        }

        public event EventHandler HeaderSizeChanged;
        protected virtual void OnHeaderSizeChanged(EventArgs e)
        {
            if (HeaderSizeChanged != null)
                HeaderSizeChanged(this, e);
            if (_batchUpdateLevel == 0) Recalculate();
        }

        public event EventHandler FooterSizeChanged;
        protected virtual void OnFooterSizeChanged(EventArgs e)
        {
            if (FooterSizeChanged != null)
                FooterSizeChanged(this, e);
            if (_batchUpdateLevel == 0) Recalculate();
        }

        protected virtual void OnScroll(object sender, EventArgs e)
        {
            if (_batchUpdateLevel == 0) Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (ActiveRow == null && Rows.Count > 0 && !_mouseActivate && !SelectSticky)
                ActiveRow = Rows[0];
            _mouseActivate = false;
            Invalidate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Recalculate();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible) Recalculate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (_verticalScroller != null && _verticalScroller.Visible && !(ModifierKeys == Keys.Shift))
            {
                int NewValue = (int)(_verticalScroller.Value - 3 * (_verticalScroller.SmallChange * (e.Delta / 120)));
                if (e.Delta > 0)
                    _verticalScroller.Value = NewValue > 0 ? NewValue : 0;
                else
                    _verticalScroller.Value = NewValue < (_verticalScroller.Maximum - _verticalScroller.LargeChange) ? NewValue : _verticalScroller.Maximum - _verticalScroller.LargeChange;
            }
            else if (_horizontalScroller != null && _horizontalScroller.Visible)
            {
                int nVal = (int)(_horizontalScroller.Value - 3 * (_horizontalScroller.SmallChange * (e.Delta / 120)));
                if (e.Delta > 0)
                    _horizontalScroller.Value = nVal > 0 ? nVal : 0;
                else
                    _horizontalScroller.Value = nVal < (_horizontalScroller.Maximum - _horizontalScroller.LargeChange) ? nVal : _horizontalScroller.Maximum - _horizontalScroller.LargeChange;
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            System.Drawing.Point pos = PointToClient(MousePosition);
            if (ClientRectangle.Contains(pos))
            {
                TreeGridColumn column = PointToColumn(pos.X, pos.Y);
                if (pos.Y < ListBounds.Top)
                    OnHeaderDoubleClick(new TreeGridHeaderEventArgs(column, MouseButtons));
                else
                {
                    TreeGridRow row = PointToRow(pos);
                    if (row != ActiveRow) return;
                    if (ActiveRow != null)
                        OnActivated(e);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Capture = true;
            if (e.Y < ListBounds.Top)
                OnHeaderMouseDown(e);
            else
                OnRowMouseDown(e);

        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!Capture) return;
            Capture = false;

            if (_sizingColumn != null)
            {
                ResizeColumnEnd();
            }
            else
            {
                if (ClientRectangle.Contains(e.X, e.Y))
                {
                    if (e.Y < ListBounds.Top)
                        OnHeaderMouseUp(e);
                    else
                        OnRowMouseUp(e);
                }
                base.OnMouseUp(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (_sizingColumn != null)
            {
                ResizeColumn(e);
            }
            else
            {
                bool setCursor = false;

                if (e.Y < ListBounds.Top && !Capture && this.AutoTableTooltip)
                {
                    for (int i = 0; i < _columns.Count; i++)
                    {
                        TreeGridColumn columnIter = _columns[i];

                        int hPos = e.X;
                        hPos += HScroll;
                        if (hPos > columnIter.Position + columnIter.Width - 4 && hPos < columnIter.Position + 4 + columnIter.Width)
                        {
                            if (columnIter.Sizable)
                            {
                                Cursor = Cursors.VSplit;
                                setCursor = true;
                                break;
                            }
                            SetToolTip(null);
                        }
                        else if (hPos > columnIter.Position && hPos < columnIter.Position + columnIter.Width)
                        {
                            string tip = null;
                            if (HeaderToolTipRequired != null)
                            {
                                tip = HeaderToolTipRequired(this, new TreeGridHeaderEventArgs(columnIter, e.Button));
                            }
                            if (tip == null && _autoTooltip)
                                if (columnIter != null)
                                    tip = columnIter.Title;
                            SetToolTip(tip);
                        }
                    }
                }
                else if (e.Button == MouseButtons.None)
                {
                    _dragStartRow = null;
                    Capture = false;

                    TreeGridRow row = PointToRow(e.X, e.Y);

                    TreeGridColumn column = PointToColumn(e.X, e.Y);

                    if (row != null && column != null && this.AutoTableTooltip)
                    {
                        OnHotTrack(new TreeGridRowEventArgs(row, column));
                        string tip = null;
                        if (ToolTipRequired != null)
                            tip = ToolTipRequired(this, new TreeGridRowEventArgs(row, column));

                        if (tip == null && _autoTooltip && column != null)
                        {
                            // determine if we are hovering an image cell
                            TreeGridCell cell = row[column];
                            if (cell.Image != null && cell.ImageToolTip != null && PointToImage(cell, e.X, e.Y))
                                tip = cell.ImageToolTip;

                            if (tip == null)
                                tip = cell.ToolTip;
                            if (tip == null)
                                tip = cell.Text;
                        }

                        SetToolTip(tip);
                    }
                    else if (this.AutoTableTooltip)
                    {
                        SetToolTip(null);//it's better when no tooltip shown here
                    }
                }
                else
                {
                    if (_dragStartRow == null && ActiveRow != null)
                    {
                        // put into prepare drag state
                        _dragStartRow = ActiveRow;
                        _dragStartPoint = new Point(e.X, e.Y);
                        Capture = true;
                    }
                    else if (_dragStartRow != null)
                    {
                        // check for begin drag operation
                        if (Math.Abs(_dragStartPoint.X - e.X) > SystemInformation.DragSize.Width / 2
                            || Math.Abs(_dragStartPoint.Y - e.Y) > SystemInformation.DragSize.Height / 2)
                        {
                            OnItemDrag(new ItemDragEventArgs(e.Button, _dragStartRow));
                            _dragStartRow = null; // nicely enough, we don't want to cancel capture
                        }
                    }
                }

                if (!setCursor)
                    Cursor = Cursors.Default;
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Left
                || keyData == Keys.Right
                || keyData == Keys.Up
                || keyData == Keys.Down
                || keyData == (Keys.Shift | Keys.Up)
                || keyData == (Keys.Shift | Keys.Down)
                )
            {
                return true;
            }
            else
            {
                return base.IsInputKey(keyData);
            }
        }

        protected virtual void MoveUp(bool expandSelection)
        {
            BeginUpdate();

            if (!expandSelection && !SelectSticky)
                SelectedRows.Clear();

            TreeGridRow row = GetPreviousRow(ActiveRow);

            if (row != null)
                ActiveRow = row;
            else
                SelectedRows.Add(ActiveRow);

            EndUpdate();
        }

        protected virtual void MovePageUp(bool expandSelection)
        {
            BeginUpdate();

            if (!expandSelection && !SelectSticky)
                SelectedRows.Clear();

            TreeGridRow row = ActiveRow;
            for (int i = 0; row != null && i < ListBounds.Height / RowHeight; i++)
            {
                TreeGridRow potential = GetPreviousRow(row);
                if (potential == null) break;
                row = potential;
                if (expandSelection) InvertSelection(row);
            }

            if (expandSelection && row != null) InvertSelection(row);
            InternalSetActiveRow(row, expandSelection && row != null);

            EndUpdate();
        }

        protected virtual void MoveHome(bool expandSelection)
        {
            BeginUpdate();

            if (!expandSelection && !SelectSticky)
                SelectedRows.Clear();

            if (_rootRow.Rows.Count > 0)
            {
                TreeGridRow curRow = ActiveRow;
                InternalSetActiveRow(_rootRow.Rows[0], false);
                if (expandSelection)
                {
                    while (curRow != ActiveRow)
                    {
                        curRow = GetPreviousRow(curRow);

                        InvertSelection(curRow);
                    }
                }
            }

            EndUpdate();
        }

        protected virtual void MoveDown(bool expandSelection)
        {
            BeginUpdate();

            if (!expandSelection && !SelectSticky)
                _selectedRows.Clear();

            if (ActiveRow == null)
            {
                if (Rows.Count > 0)
                    InternalSetActiveRow(Rows[0], false);
            }
            else
            {
                TreeGridRow row = GetNextRow(ActiveRow);

                if (row != null)
                    InternalSetActiveRow(row, false);
                else
                    SelectedRows.Add(ActiveRow);
            }

            EndUpdate();
        }

        protected virtual void MovePageDown(bool expandSelection)
        {
            BeginUpdate();

            if (!expandSelection && !SelectSticky)
                SelectedRows.Clear();


            TreeGridRow row = ActiveRow;
            for (int i = 0; row != null && i < ListBounds.Height / RowHeight; i++)
            {
                TreeGridRow potential = GetNextRow(row);
                if (potential == null) break;
                row = potential;
                if (expandSelection) InvertSelection(row);
            }

            if (expandSelection && row != null) InvertSelection(row);
            InternalSetActiveRow(row, expandSelection && row != null);

            EndUpdate();

        }

        protected virtual void MoveEnd(bool expandSelection)
        {
            BeginUpdate();

            if (!expandSelection && !SelectSticky)
                SelectedRows.Clear();

            if (_rootRow.Rows.Count > 0)
            {
                TreeGridRow lastRow = GetLastRow();
                TreeGridRow curRow = ActiveRow;
                InternalSetActiveRow(lastRow, false);
                if (expandSelection)
                {
                    while (curRow != ActiveRow)
                    {
                        curRow = GetNextRow(curRow);
                        InvertSelection(curRow);
                    }
                }
            }

            EndUpdate();
        }

        public TreeGridRow GetLastRow()
        {
            int n = _rootRow.Rows.Count;
            if (n == 0)
                return null;

            TreeGridRow row = _rootRow.Rows[n - 1];
            while (row.Expanded && row.Rows.Count > 0)
                row = row.Rows[row.Rows.Count - 1];
            return row;

        }

        protected virtual void MoveLeft(bool expandSelection)
        {
            if (expandSelection)
                return;

            BeginUpdate();

            TreeGridRow row = ActiveRow;

            if (row == null)
            {
                EndUpdate();
                return;
            }

            if (!row.Expanded || row.Rows.Count == 0)
            {
                if (row.Parent != _rootRow) ActiveRow = row.Parent;
            }
            else
                row.Expanded = false;

            EndUpdate();
        }

        protected virtual void MoveRight(bool expandSelection)
        {
            if (expandSelection)
                return;

            BeginUpdate();

            TreeGridRow row = ActiveRow;

            if (row == null)
            {
                EndUpdate();
                return;
            }

            if (row.Expanded && row.Rows.Count > 0)
                ActiveRow = row.Rows[0];
            else
                row.Expanded = true;

            EndUpdate();
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Tab || keyData == (Keys.Shift | Keys.Tab))
            {
                if (AcceptTab)
                {
                    // handle shift tab as a down event...
                    OnKeyDown(new KeyEventArgs(keyData));
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!e.Handled && _rootRow.Rows.Count > 0)
            {
                switch (e.KeyData)
                {
                    case Keys.Multiply:
                        if (ActiveRow != null)
                            ActiveRow.ExpandAll();
                        break;
                    case Keys.Divide:
                        if (ActiveRow != null)
                            ActiveRow.CollapseAll();
                        break;
                    case Keys.Control | Keys.Multiply:
                        ExpandAll();
                        break;
                    case Keys.Control | Keys.Divide:
                        CollapseAll();
                        break;
                    case Keys.Subtract:
                        if (ActiveRow != null)
                            ActiveRow.Expanded = false;
                        break;
                    case Keys.Add:
                        if (ActiveRow != null)
                            ActiveRow.Expanded = true;
                        break;
                    case Keys.Enter:
                        OnActivated(e);
                        break;
                    case Keys.Home:
                        MoveHome((e.Modifiers & Keys.Shift) != 0);
                        break;
                    case Keys.End:
                        MoveEnd((e.Modifiers & Keys.Shift) != 0);
                        break;
                    case Keys.Down:
                        MoveDown((e.Modifiers & Keys.Shift) != 0);
                        break;
                    case Keys.Up:
                        MoveUp((e.Modifiers & Keys.Shift) != 0);
                        break;
                    case Keys.PageDown:
                        MovePageDown((e.Modifiers & Keys.Shift) != 0);
                        break;
                    case Keys.PageUp:
                        MovePageUp((e.Modifiers & Keys.Shift) != 0);
                        break;
                    case Keys.Left:
                        MoveLeft((e.Modifiers & Keys.Shift) != 0);
                        break;
                    case Keys.Right:
                        MoveRight((e.Modifiers & Keys.Shift) != 0);
                        break;
                }
            }

            base.OnKeyDown(e);
        }

        protected virtual void Recalculate()
        {
            if (_batchUpdateLevel > 0 || _inRecalculate) return;

            if (!InvokeRequired)
            {
                ForceRecalculate();
            }

        }

        private void RemapColumns()
        {
            _mapColumns.Clear();
            int j = 0;
            foreach (TreeGridColumn iColumn in _columns)
                _mapColumns[iColumn.ColumnName] = j++;
        }

        private void ForceRecalculate()
        {
            _inRecalculate = true;
            RemapColumns();

            int originX = 0;
            int originY = HeaderSize;

            int height = ClientRectangle.Height - originY - FooterSize;

            if (height < 0)
                height = 0;

            int width = ClientRectangle.Width;

            if (width < 0)
                width = 0;

            _listBounds = new System.Drawing.Rectangle(originX, originY, width, height);

            System.Drawing.Rectangle scrollBounds = new System.Drawing.Rectangle(originX, originY, width, height);

            try
            {
                // suspend any layout logic on the height change
                SuspendLayout();

                int fixedWidth = 0;
                int flexWidth = 0;
                int flexMinWidth = 0;
                _springCount = 0;

                _hasDataBoundsColumns = false;

                foreach (TreeGridColumn iColumn in _columns)
                {
                    if (iColumn.DataBound || (iColumn.TextProperty != null && iColumn.TextProperty.Length > 0))
                        _hasDataBoundsColumns = true;

                    if (iColumn.SpringMode)
                    {
                        flexWidth += iColumn.Width;
                        flexMinWidth += iColumn.MinWidth;
                        _springCount++;
                    }
                    else
                        fixedWidth += iColumn.Width;
                }

                // now that we know virtual width and height, take a best guess if scrollbars
                // are needed
                int requiredHeight = _rootRow.VisibleChildren * RowHeight;
                int requiredWidth = fixedWidth + flexMinWidth;

                SetupVerticalScroller(scrollBounds, requiredWidth, requiredHeight);
                SetupHorizontalScroller(scrollBounds, requiredWidth, requiredHeight);

                // determine actual required width
                if (requiredWidth < this.ListBounds.Width)
                    requiredWidth = this.ListBounds.Width;

                int spareWidth = requiredWidth - fixedWidth;

                if (flexWidth == 0)
                    flexWidth = 1;
                double springRatio = (double)spareWidth / (double)flexWidth;

                int nextColumn = 0;
                foreach (TreeGridColumn iColumn in _columns)
                {
                    if (iColumn.SpringMode)
                    {
                        iColumn.Width = (int)(iColumn.Width * springRatio);
                        if (iColumn.Width < iColumn.MinWidth)
                            iColumn.Width = iColumn.MinWidth;

                        spareWidth -= iColumn.Width;
                    }

                    iColumn.Position = nextColumn;
                    nextColumn += iColumn.Width;
                }

                if (spareWidth > 0)
                {
                    int springGain = 0;
                    foreach (TreeGridColumn iColumn in _columns)
                    {
                        iColumn.Position += springGain;
                        if (iColumn.SpringMode
                            && spareWidth > 0)
                        {
                            iColumn.Width += spareWidth;
                            springGain = spareWidth;
                            spareWidth = 0;
                        }
                    }
                }
            }
            finally
            {
                ResumeLayout();
                Invalidate();
                _inRecalculate = false;
            }

            if (_delayScrollRow != null)
            {
                TreeGridRow gotoRow = _delayScrollRow;
                _delayScrollRow = null;
                ScrollRowIntoView(gotoRow);
            }
        }

        private void SetupHorizontalScroller(System.Drawing.Rectangle originalBounds, int requiredWidth, int requiredHeight)
        {
            if (requiredWidth > originalBounds.Width
                || (requiredWidth > originalBounds.Width - _verticalScroller.Width
                    && requiredHeight > originalBounds.Height - _horizontalScroller.Height))
            {
                _horizontalScroller.Location = new Point(0, originalBounds.Bottom - _horizontalScroller.Height);

                // always assume worst case scenario, vscroll is showing
                if (requiredHeight > originalBounds.Height - _horizontalScroller.Height)
                    _horizontalScroller.Width = originalBounds.Width - _verticalScroller.Width;
                else
                    _horizontalScroller.Width = originalBounds.Width;


                if (_horizontalScroller.Width < 0)
                    _horizontalScroller.Width = 0;

                _horizontalScroller.Minimum = 0;
                _horizontalScroller.SmallChange = 32;
                _horizontalScroller.LargeChange = _horizontalScroller.Width;
                _horizontalScroller.Maximum = requiredWidth;

                _horizontalScroller.Visible = true;
                this.HScrollBarVisible = true;
                
                _listBounds.Height = originalBounds.Height - _horizontalScroller.Height;
                if (_listBounds.Height < 0)
                    _listBounds.Height = 0;

                int maxHScroll = _horizontalScroller.Maximum - _horizontalScroller.LargeChange;
                if (maxHScroll > 0 && _horizontalScroller.Value > maxHScroll)
                    _horizontalScroller.Value = maxHScroll;
            }
            else
            {
                _horizontalScroller.Visible = false;
                this.HScrollBarVisible = false;
                _horizontalScroller.Value = 0;
            }
        }

        private void SetupVerticalScroller(System.Drawing.Rectangle originalBounds, int requiredWidth, int requiredHeight)
        {
            if (requiredHeight > originalBounds.Height
                || (requiredHeight > originalBounds.Height - _horizontalScroller.Height
                    && requiredWidth > originalBounds.Width - _verticalScroller.Width))
            {
                _verticalScroller.Location = new Point(originalBounds.Right - _verticalScroller.Width, originalBounds.Top);
                // always assume worst case scenario, hscroll is showing
                if (requiredWidth > originalBounds.Width - _verticalScroller.Width)
                    _verticalScroller.Height = originalBounds.Height - _horizontalScroller.Height;
                else
                    _verticalScroller.Height = originalBounds.Height;

                if (_verticalScroller.Height < 0)
                    _verticalScroller.Height = 0;

                _verticalScroller.Minimum = 0;
                _verticalScroller.SmallChange = RowHeight;
                _verticalScroller.LargeChange = _verticalScroller.Height;
                _verticalScroller.Maximum = requiredHeight;

                _verticalScroller.Visible = true;

                _listBounds.Width = originalBounds.Width - _verticalScroller.Width;
                if (_listBounds.Width < 0)
                    _listBounds.Width = 0;

                int maxVScroll = _verticalScroller.Maximum - _verticalScroller.LargeChange;
                if (maxVScroll > 0 && _verticalScroller.Value > maxVScroll)
                    _verticalScroller.Value = maxVScroll;
            }
            else
            {
                _verticalScroller.Visible = false;
                _verticalScroller.Value = 0;
            }
        }
        public System.Drawing.Rectangle ListBounds
        {
            get
            {
                return _listBounds;
            }
        }

        public TreeGridRow IndexToRow(int index, out int level)
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index", index, "Row index cannot be negative");

            level = 0;
            TreeGridRowCollection rows = _rootRow.Rows;

            if (rows.Count == 0) return null;

            TreeGridRow ret = rows[0];

            int i = 0, o = 0;

            while (i < index)
            {
                if (o >= rows.Count) return null;
                ret = rows[o];
                if (((TreeGridRow)ret).VisibleChildren < index - i)
                {
                    o++;
                    i += ret.VisibleChildren + 1;
                }
                else
                {
                    level++;
                    rows = ret.Rows;
                    ret = rows[0];
                    o = 0;
                    i++;
                }
            }
            return rows[o];
        }

        public int RowToIndex(TreeGridRow row, bool needToExpanded = true)
        {
            int i = 0;
            while (row != _rootRow && row != null && _rootRow != null)//потому что при паденабинжене может безумно грузить rootRow и временами приводит к тому, что он == null
            {
                if (row.Parent != null)
                {
                    if (needToExpanded)
                    {
                        row.Parent.Expanded = true;
                    }
                    int ic = row.Parent.Rows.IndexOf(row);
                    for (int o = 0; o < ic; o++)
                        i += row.Parent.Rows[o].VisibleChildren + 1;
                    if (row.Parent != _rootRow)
                        i++;
                    row = row.Parent;
                }
                else
                {
                    row = _rootRow;
                }
            }
            return i++;
        }

        public TreeGridRow GetPreviousRow(TreeGridRow row)
        {
            int trash = 0;
            return GetPreviousRow(row, ref trash);
        }

        protected TreeGridRow GetPreviousRow(TreeGridRow row, ref int level)
        {
            if (row == null) return GetLastRow();
            TreeGridRowCollection rows = row.Parent.Rows;
            int index = rows.IndexOf(row) - 1;

            if (index == -1)
            {
                if (row.Parent == _rootRow)
                    return null;

                level--;
                return row.Parent;
            }

            while (rows[index].Expanded && rows[index].Rows.Count > 0)
            {
                level++;
                rows = rows[index].Rows;
                index = rows.Count - 1;
            }

            return rows[index];

        }

        public TreeGridRow GetNextRow(TreeGridRow row)
        {
            int trash = 0;
            return GetNextRow(row, ref trash);
        }

        protected TreeGridRow GetNextRow(TreeGridRow row, ref int level)
        {
            if (row == null)
            {
                if (_rootRow.Rows.Count > 0)
                    return _rootRow.Rows[0];
                else
                    return null;
            }

            if (row.Expanded && row.Rows.Count > 0)
            {
                level++;
                return row.Rows[0];
            }

            if (row.Parent == null)
                return null;
            TreeGridRowCollection rows = row.Parent.Rows;
            int index = rows.IndexOf(row) + 1;

            while (index == rows.Count)
            {
                level--;

                row = (TreeGridRow)rows.Parent;

                if (row == _rootRow)
                    return null;

                rows = row.Parent.Rows;
                index = rows.IndexOf(row) + 1;
            }

            return rows[index];
        }

        public void Clear()
        {
            SelectedRows.Clear();
            Rows.Clear();
        }

        public void ExpandAll(TreeGridRow row)
        {
            BeginUpdate();
            try
            {
                row.ExpandAll();
            }
            finally
            {
                EndUpdate();
            }
        }

        public void ExpandAll()
        {
            BeginUpdate();
            try
            {
                _rootRow.ExpandAll();
            }
            finally
            {
                EndUpdate();
            }
        }

        public void CollapseAll()
        {
            BeginUpdate();
            try
            {
                _rootRow.CollapseAll();
            }
            finally
            {
                EndUpdate();
            }
        }

        #region Collapse behaviour

        /// <summary>
        /// If set to false, hides the expand/collapse tree controls and automatically expands the tree.
        /// </summary>
        [DefaultValue(true)]
        public bool CanCollapse
        {
            get { return _canCollapse; }
            set
            {
                if (_canCollapse == value)
                    return;
                _canCollapse = value;
                if (!_canCollapse)
                    ExpandAll();
            }
        }
        #endregion

        #region Public RowToPoint Implementation
        protected Point RowToPoint(TreeGridRow row, out int level)
        {
            int RowIdx = 0;//Where "row"/our row is within respective Rows collection
            int iRow = 0;//Its absolute index
            TreeGridRow pRow = row.Parent;
            level = -1;
            while (pRow != null)
            {
                level++;
                if (!pRow.Expanded)
                    return new Point(-1, -1);

                RowIdx = pRow.Rows.IndexOf(row);
                iRow += RowIdx;
                if (pRow.Parent != null)
                    iRow++;

                for (int i = 0; i < RowIdx; i++)
                    iRow += pRow.Rows[i].VisibleChildren;

                row = pRow;
                pRow = row.Parent;
            }
            int y = iRow * RowHeight;
            int viewableY = y - VScroll + ListBounds.Top;

            if (viewableY > ListBounds.Bottom || viewableY < ListBounds.Top)
                return new Point(-1, -1);

            return new Point(ListBounds.Left, viewableY);
        }

        public Point RowToPoint(TreeGridRow row)
        {
            if (row == null)
                throw new ArgumentNullException("row");
            int level;
            return RowToPoint(row, out level);
        }
        #endregion
        #region Public PointToRowV3 Implementation
        protected TreeGridRow PointToRow(int px, int py, out int level)
        {
            int RowCounter = _verticalScroller.Value / RowHeight;//Indicates where we are now
            int ReqRowY = -(_verticalScroller.Value % RowHeight) + ListBounds.Top;//where we REALLY start

            if (py < ReqRowY)
            {
                level = 0;
                return null;
            }

            int RowsToDraw = (int)Math.Ceiling((float)ListBounds.Height / (float)RowHeight);
            if (ReqRowY != 0)
                RowsToDraw++;

            TreeGridRow f = IndexToRow(RowCounter, out level);//our first row!

            for (int i = 0; i < RowsToDraw && f != null; i++)
            {
                if (ReqRowY + RowHeight >= py)
                    return f;
                ReqRowY += RowHeight;
                f = GetNextRow(f, ref level);
            }
            return f;
        }
        #endregion

        internal void RowChanged(TreeGridRow row, TreeGridColumn column)
        {
            InternalInvalidate();
            OnRowChanged(new TreeGridRowEventArgs(row, column));
        }

        internal void RowMoved(TreeGridRow row)
        {
            if (ActiveRow == row)
                ScrollRowIntoView(row);
            InternalInvalidate();
            OnRowMoved(new TreeGridRowEventArgs(row, null));
        }

        internal void RowRemoved(TreeGridRow row)
        {
            if (_selectedRows.Contains(row))
                _selectedRows.Remove(row);

            if (ActiveRow == row)
                ActiveRow = null;
            Recalculate();

            OnRowRemoved(new TreeGridRowEventArgs(row, null));
        }

        internal void RowAdded(TreeGridRow row)
        {
            TreeGridCell[] cells = new TreeGridCell[_columns.Count];
            for (int i = 0; i < _columns.Count; i++)
                cells[i] = new TreeGridCell(_columns[i]);
            row.SetColumnData(cells);
            Recalculate();

            OnRowAdded(new TreeGridRowEventArgs(row, null));
        }

        protected virtual void OnRowMoved(TreeGridRowEventArgs e)
        {
        }

        protected virtual void OnRowRemoved(TreeGridRowEventArgs e)
        {
        }

        protected virtual void OnRowAdded(TreeGridRowEventArgs e)
        {
        }

        protected virtual void OnRowChanged(TreeGridRowEventArgs e)
        {
        }

        internal void PerformRowExpanded(TreeGridRow row, bool expanded)
        {
            Recalculate();
            if (expanded)
                OnRowExpanded(new TreeGridRowEventArgs(row, null));
            else
                OnRowCollapsed(new TreeGridRowEventArgs(row, null));
        }

        internal void ColumnChanged(TreeGridColumn column)
        {
            Recalculate();
            RemapColumns();
        }

        internal void ColumnAdded(TreeGridColumn column)
        {
            int index = Columns.IndexOf(column);

            _rootRow.InsertColumnDataRecursive(column, index);

            Recalculate();
            RemapColumns();
        }

        internal void ColumnRemoving(TreeGridColumn column)
        {
            _rootRow.RemoveColumnDataRecursive(column);

            Recalculate();
            RemapColumns();
        }

        internal bool HasDataBoundColumns
        {
            get
            {
                return _hasDataBoundsColumns;
            }
        }

        internal int GetColumnIndex(string name)
        {
            object oPos = _mapColumns[name];
            if (oPos != null)
                return (int)oPos;
            else
                return -1;
        }

        public void AutosizeColumns()
        {
            BeginUpdate();
            foreach (TreeGridColumn iColumn in _columns)
                AutosizeColumn(iColumn);
            EndUpdate();
        }

        public void AutosizeColumn(TreeGridColumn column)
        {
            if (column == null)
                throw new ArgumentNullException("column");

            if (!column.Sizable)
                return;

            int width = column.MinWidth;

            using (Graphics g = CreateGraphics())
            {
                MeasureCells(g, Rows, column, ref width, 0);
            }

            column.Width = width;
            OnColumnLayoutChanged(EventArgs.Empty);
        }

        private void MeasureCells(Graphics g, TreeGridRowCollection rows, TreeGridColumn column, ref int width, int level)
        {
            foreach (TreeGridRow iRow in rows)
            {
                int cellWidth = MeasureCell(g, iRow, column, iRow[column], level);
                if (cellWidth > width)
                    width = cellWidth;

                if (iRow.Rows.Count > 0)
                    MeasureCells(g, iRow.Rows, column, ref width, level + 1);
            }
        }

        public void AutosizeColumn(string columnName)
        {
            TreeGridColumn column = Columns[columnName];
            if (column != null)
                AutosizeColumn(column);
        }

        private void ResizeColumn(MouseEventArgs e)
        {
            BeginUpdate();
            try
            {
                OnResizeColumn(_sizingColumn, e.X - _sizingReference, _sizingWidth, _springCount);
            }
            finally
            {
                EndUpdate();
            }
        }

        protected virtual void OnResizeColumn(TreeGridColumn column, int delta, int[] initialWidths, int totalSprings)
        {
            bool shrink = false;
            bool expand = false;
            int aboveSprings = 0;

            for (int i = 0; i < _columns.Count; i++)
            {
                TreeGridColumn columnIter = _columns[i];
                if (columnIter == column)
                {
                    int newWidth = initialWidths[i] + delta;
                    if (columnIter.SpringMode)
                        expand = true;
                    else
                    {
                        if (newWidth > columnIter.MinWidth)
                            columnIter.Width = newWidth;
                        else
                            columnIter.Width = columnIter.MinWidth;

                        shrink = true;

                        if (columnIter.SpringMode)
                            aboveSprings++;
                    }
                }
                else if (columnIter.SpringMode)
                {
                    if (shrink)
                    {
                        int newWidth = initialWidths[i] - delta / (totalSprings - aboveSprings);
                        if (newWidth > columnIter.MinWidth)
                            columnIter.Width = newWidth;
                        else
                            columnIter.Width = columnIter.MinWidth;
                    }
                    else
                        aboveSprings++;
                }
                else if (expand)
                {
                    int newWidth = initialWidths[i] - delta;
                    if (newWidth > columnIter.MinWidth)
                        columnIter.Width = newWidth;
                    else
                        columnIter.Width = columnIter.MinWidth;

                    expand = false;
                }
            }
        }

        private void ResizeColumnEnd()
        {
            _sizingColumn = null;
            _sizingIndex = -1;
            InternalInvalidate();
            OnColumnLayoutChanged(EventArgs.Empty);
        }

        protected virtual int HeaderSize
        {
            get { return 0; }
        }

        protected virtual int FooterSize
        {
            get { return 0; }
        }

        public int VScroll
        {
            get
            {
                return _verticalScroller.Visible ? _verticalScroller.Value : 0;
            }
            set
            {
                if (_verticalScroller != null && _verticalScroller.Visible)
                {
                    _verticalScroller.Value = value;
                }
            }
        }

        protected int HScroll
        {
            get
            {
                return _horizontalScroller.Visible ? _horizontalScroller.Value : 0;
            }
        }

        protected HScrollBar HScrollBar
        {
            get { return _horizontalScroller; }
        }
        public event EventHandler ScrollerVisibiltyChanged;
        protected bool HScrollBarVisible
        {
            get
            { return _horizontalScrollerVisible; }
            set
            {
                if (_horizontalScrollerVisible == value) return;
                _horizontalScrollerVisible = value;
                if (ScrollerVisibiltyChanged != null) ScrollerVisibiltyChanged(this, EventArgs.Empty);

            }
        }

        public void PerformActivate(EventArgs e)
        {
            if (ActiveRow != null)
                OnActivated(e);
        }

        public void ScrollRowIntoView(TreeGridRow row)
        {
            ScrollRowIntoView(row, false);
        }

        public void ScrollRowIntoView(TreeGridRow row, bool centerScroll)
        {
            if (row == null)
                throw new ArgumentNullException("row");

            if (row.TreeGrid != this)
                throw new ArgumentOutOfRangeException("row", row, "ActiveRow should be member of this TreeGrid");

            if (_batchUpdateLevel > 0)
            {
                _delayScrollRow = row;
            }
            else
            {
                int iRow = RowToIndex(row);

                try
                {

                    int linesPerPage = ListBounds.Height / RowHeight;
                    int curVScroll = _verticalScroller.Value / RowHeight;
                    int maxRow = _verticalScroller.Maximum / RowHeight;

                    if (iRow <= curVScroll)
                    {
                        _verticalScroller.Value = iRow * RowHeight;
                    }
                    else if (iRow >= curVScroll + linesPerPage)
                    {
                        if (centerScroll)
                        {
                            int nv = 0;
                            if (iRow + linesPerPage / 2 > maxRow)
                                nv = maxRow * RowHeight - ListBounds.Height;
                            else
                                nv = (iRow + linesPerPage / 2) * RowHeight - ListBounds.Height;
                            if ((nv >= _verticalScroller.Minimum) && (nv < _verticalScroller.Maximum))
                                _verticalScroller.Value = nv;
                            else
                                _verticalScroller.Value = (iRow + 1) * RowHeight - ListBounds.Height;
                        }
                        else
                            _verticalScroller.Value = (iRow + 1) * RowHeight - ListBounds.Height;
                    }
                }
                catch (Exception exc)
                {
#if DEBUG
                    System.Console.WriteLine(ToString() + "|" + exc.ToString());
#endif
                }

                if (_batchUpdateLevel == 0) Refresh();
            }




        }

        #region Компановка (а где геометрия? °__° )

        public TreeGridColumn PointToColumn(int px, int py)
        {
            int hpos = px + HScroll;
            foreach (TreeGridColumn column in _columns)
            {
                if (column.Position <= hpos && column.Width + column.Position >= hpos)
                    return column;
            }
            return null;
        }

        public TreeGridCell PointToCell(int px, int py)
        {
            TreeGridCell cell = null;
            TreeGridRow row = PointToRow(px, py);
            if (row != null)
            {
                TreeGridColumn column = PointToColumn(px, py);
                if (column != null)
                {
                    cell = row[column];
                }
            }
            return cell;
        }

        public bool PointToImage(TreeGridCell cell, int px, int py)
        {
            int hpos = px + HScroll;
            int left = -1;
            int right = -1;

            System.Drawing.StringAlignment align = cell.UseCellAlignment ? cell.ImageAlignment : cell.Column.ImageAlignment;
            switch (align)
            {
                case StringAlignment.Near:
                    left = cell.Column.Position + 1;
                    if (cell.Column.IsTreeColumn) left += 20;
                    right = left + cell.Image.Width;
                    break;
                case StringAlignment.Center:
                    left = cell.Column.Position + (int)((cell.Column.Width - cell.Image.Width) / 2);
                    right = left + cell.Image.Width;
                    break;
                case StringAlignment.Far:
                    left = cell.Column.Position + cell.Column.Width - cell.Image.Width;
                    right = left + cell.Image.Width;
                    break;
            }

            return (left <= hpos && right >= hpos);
        }


        #endregion


        public TreeGridRow PointToRow(Point pt)
        {
            int level = 0;
            return PointToRow(pt.X, pt.Y, out level);
        }

        public TreeGridRow PointToRow(int px, int py)
        {
            int l;
            return PointToRow(px, py, out l);
        }

        public void BeginUpdate()
        {
            _batchUpdateLevel++;
        }

        public void EndUpdate()
        {
            if (_batchUpdateLevel == 0)
                throw new InvalidOperationException("BeginUpdate was never called");
            _batchUpdateLevel--;

            if (_batchUpdateLevel == 0)
                Recalculate();
        }
        private void SelectedRowsInserted(object sender, CollectionEventArgs e)
        {
            OnSelectedRowsChanged(EventArgs.Empty);
            InternalInvalidate();
        }

        private void InternalInvalidate()
        {
            if (_batchUpdateLevel == 0)
                Invalidate();
        }

        private void SelectedRowsRemoved(object sender, CollectionEventArgs e)
        {
            OnSelectedRowsChanged(EventArgs.Empty);
            InternalInvalidate();
        }

        private void SelectedRowsCleared(object sender, EventArgs e)
        {
            OnSelectedRowsChanged(EventArgs.Empty);
            InternalInvalidate();
        }

        protected void SetSelection(TreeGridRow row)
        {
            SelectedRows.Clear();
            if (row != null)
                SelectedRows.Add(row);
        }

        protected void InvertSelection(TreeGridRow row)
        {
            if (SelectedRows.Contains(row))
                SelectedRows.Remove(row);
            else
            {
                if (!SelectMulti && SelectedRows.Count > 0)
                    SelectedRows.Clear();
                SelectedRows.Add(row);
            }
        }

        public void SetToolTip(string tooltip)
        {
            if (_toolTip.GetToolTip(this) != tooltip)
            {
                _toolTip.Active = false;
                _toolTip.SetToolTip(this, tooltip);
                _toolTip.Active = true;
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x21)
                _mouseActivate = true;
            if (m.Msg == 0x206)
            {
                // swallow the message
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (_verticalScroller.Visible && _horizontalScroller.Visible)
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    e.Graphics.FillRectangle(brush, _verticalScroller.Left, _verticalScroller.Bottom, _verticalScroller.Width, _horizontalScroller.Height);
                }
            }
        }
        #endregion

        #region Rendering methods (MUST BE OVERRIDEN OR PURE?)
        public abstract int MeasureCell(System.Drawing.Graphics g, TreeGridRow row, TreeGridColumn column, TreeGridCell cell, int level);

        /// <summary>
        /// Draws cell
        /// </summary>
        /// <param name="g"> Rendering context </param>
        /// <param name="boundingBox">Geometry</param>
        /// <param name="row">Current row</param>
        /// <param name="column">Current column</param>
        /// <param name="cell">Current cell, sum of row[column]</param>
        /// <param name="level">Current level of caller's recursion</param>
        /// <param name="selectedRow">Indicates if case of child row selection</param>
        /// <param name="selectedColumn">Indicates case of child column selection</param>
        public abstract void DrawCell(System.Drawing.Graphics g, System.Drawing.Rectangle boundingBox, TreeGridRow row, TreeGridColumn column, TreeGridCell cell, int level, bool selectedRow, bool selectedColumn);
        public abstract int DrawCellEditBracket(System.Drawing.Graphics g, System.Drawing.Rectangle boundingBox, TreeGridCell cell, TreeGridRow row, TreeGridColumn column, bool selectedRow, bool selectedColumn);
        public abstract int DrawCellText(System.Drawing.Graphics g, System.Drawing.Rectangle boundingBox, TreeGridCell cell, TreeGridRow row, TreeGridColumn column, bool selectedRow, bool selectedColumn);
        public abstract void DrawCellAdorements(System.Drawing.Graphics g, System.Drawing.Rectangle boundingBox, TreeGridCell cell, TreeGridRow row, TreeGridColumn column, bool selectedRow, bool selectedColumn);
        public abstract int DrawCellImage(System.Drawing.Graphics g, System.Drawing.Rectangle boundingBox, TreeGridCell cell);
        public abstract int DrawCellTree(System.Drawing.Graphics g, System.Drawing.Rectangle boundingBox, TreeGridColumn column, TreeGridRow row, int level);

        public abstract int DrawCellBackground(System.Drawing.Graphics g, System.Drawing.Rectangle boundingBox, TreeGridCell cell, TreeGridColumn column, bool selectedRow, bool selectedColumn);

        #endregion
    }
}
