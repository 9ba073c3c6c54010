using System;
using System.Drawing;

namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// A row just painted by the grid, for drawing extra marks over it.
    /// </summary>
    public class PaintRowAdorementsEventArgs : EventArgs
    {
        private readonly Graphics _graphics;
        private readonly Rectangle _boundingBox;
        private readonly TreeGridRow _row;
        private readonly int _level;
        private readonly bool _alternate;

        public PaintRowAdorementsEventArgs(Graphics graphics, Rectangle boundingBox, TreeGridRow row, int level, bool alternate)
        {
            _graphics = graphics;
            _boundingBox = boundingBox;
            _row = row;
            _level = level;
            _alternate = alternate;
        }

        public Graphics Graphics
        {
            get { return _graphics; }
        }

        /// <summary>
        /// The whole row across the list area.
        /// </summary>
        public Rectangle BoundingBox
        {
            get { return _boundingBox; }
        }

        public TreeGridRow Row
        {
            get { return _row; }
        }

        /// <summary>
        /// Depth of the row in the tree; top-level rows are 0.
        /// </summary>
        public int Level
        {
            get { return _level; }
        }

        /// <summary>
        /// True for every second painted row, which gets the alternate back colour.
        /// </summary>
        public bool Alternate
        {
            get { return _alternate; }
        }
    }
}
