namespace Elvezo.Windows.Forms
{
    /// <summary>
    /// Returns the tooltip for the hovered cell (e.Row, e.Column), or null to let the grid use the
    /// cell's own tooltip or text.
    /// </summary>
    public delegate string TreeGridToolTipEventHandler(object sender, TreeGridRowEventArgs e);
}
