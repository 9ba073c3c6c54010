/*
 * Event data that pairs a TreeGridColumn with the mouse button involved. Both values are stored
 * once by the constructor and exposed through get-only properties.
 */
using System;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
    public class TreeGridHeaderEventArgs : EventArgs
    {
        private TreeGridColumn _column;
        private readonly MouseButtons _button;

        /// <summary>
        /// Nothing is checked here, so a null column comes back unchanged from Column.
        /// </summary>
        public TreeGridHeaderEventArgs(TreeGridColumn column, MouseButtons button)
        {
            _column = column;
            _button = button;
        }

        public TreeGridColumn Column
        {
            get
            {
                return _column;
            }
        }
        public MouseButtons Button
        {
            get
            {
                return _button;
            }
        }
    }
}
