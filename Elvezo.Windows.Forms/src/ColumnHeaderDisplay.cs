namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Whether the tree grid shows its column header row.
    /// </summary>
    public enum ColumnHeaderDisplay
    {
        /// <summary>No header; the rows start at the top.</summary>
        Hidden,
        /// <summary>A header one row high, with a line along its top edge.</summary>
        Display,
        /// <summary>A header one row high, without the top line.</summary>
        DisplayNoTopBorder,
    }
}
