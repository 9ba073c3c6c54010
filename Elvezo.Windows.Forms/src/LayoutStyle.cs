namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Direction in which a bar places its items, or a layout zone its child zones. Stack places
	/// full-width rows one under another and is the only style that shows category subitems.
	/// </summary>
	public enum LayoutStyle
	{
		Horizontal,
		Vertical,
		Stack
	}
}
