/*
 * Event data that pairs a TreeGridRow with a TreeGridColumn. Both are taken from the constructor
 * and exposed through get-only properties.
 */
using System;

namespace Elvezo.Windows.Forms
{
    public class TreeGridRowEventArgs : EventArgs
    {
        private TreeGridRow _row;
        private TreeGridColumn _column;

        /// <summary>
        /// Neither argument is checked, so a null row or column is returned as is.
        /// </summary>
        public TreeGridRowEventArgs(TreeGridRow row, TreeGridColumn column)
        {
            _row = row;
            _column = column;
        }

        public TreeGridRow Row
        {
            get
            {
                return _row;
            }
        }

        public TreeGridColumn Column
        {
            get
            {
                return _column;
            }
        }
    }
}
