namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Tells which members of a <see cref="BorderSchema"/> hold its four edges: the pens (one-pixel
	/// lines) or the brushes (one-pixel strips).
	/// </summary>
	public enum DrawingStyle
	{
		Brush,
		Pen
	}
}
