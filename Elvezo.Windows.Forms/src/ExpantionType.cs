namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Whether the tree column draws the expand/collapse image of a row.
    /// </summary>
    public enum ExpantionType
    {
        /// <summary>No image; the row text still starts after the expander space.</summary>
        None,
        /// <summary>The image for the row's state: leaf, collapsed with children, or expanded.</summary>
        Auto,
    }
}
