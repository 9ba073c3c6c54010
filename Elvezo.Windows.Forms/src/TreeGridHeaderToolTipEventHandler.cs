namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Returns the tooltip for the hovered column header, or null to let the grid use the column
    /// title.
    /// </summary>
    public delegate string TreeGridHeaderToolTipEventHandler(object sender, TreeGridHeaderEventArgs e);
}
