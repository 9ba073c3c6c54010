using System;
using System.Drawing;

namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// A cell just painted by the grid, for drawing extra marks over it.
    /// </summary>
    public class PaintCellAdorementsEventArgs : EventArgs
    {
        private readonly Graphics _graphics;
        private readonly Rectangle _boundingBox;
        private readonly TreeGridCell _cell;
        private readonly TreeGridRow _row;
        private readonly TreeGridColumn _column;
        private readonly bool _selectedRow;
        private readonly bool _selectedColumn;

        public PaintCellAdorementsEventArgs(Graphics graphics, Rectangle boundingBox, TreeGridCell cell, TreeGridRow row, TreeGridColumn column, bool selectedRow, bool selectedColumn)
        {
            _graphics = graphics;
            _boundingBox = boundingBox;
            _cell = cell;
            _row = row;
            _column = column;
            _selectedRow = selectedRow;
            _selectedColumn = selectedColumn;
        }

        public Graphics Graphics
        {
            get { return _graphics; }
        }

        /// <summary>
        /// The cell's text area: inside the column padding and right of the tree lines and image.
        /// </summary>
        public Rectangle BoundingBox
        {
            get { return _boundingBox; }
        }

        public TreeGridCell Cell
        {
            get { return _cell; }
        }

        public TreeGridRow Row
        {
            get { return _row; }
        }

        public TreeGridColumn Column
        {
            get { return _column; }
        }

        public bool SelectedRow
        {
            get { return _selectedRow; }
        }

        public bool SelectedColumn
        {
            get { return _selectedColumn; }
        }
    }
}
