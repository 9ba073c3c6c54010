namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Whether the tree grid shows its column footer row (TreeGridColumn.Footer).
    /// </summary>
    public enum ColumnFooterDisplay
    {
        /// <summary>No footer.</summary>
        Hidden,
        /// <summary>A footer one row high, with a line along its bottom edge.</summary>
        Display,
        /// <summary>A footer one row high, without the bottom line.</summary>
        DisplayNoBottomBorder,
    }
}
