namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Border around a bar. VisualStyleDefault takes the border that
	/// <see cref="LayoutPaint.GetDefaultBorderStyle"/> gives for the bar's visual style; Flat and
	/// None draw no border.
	/// </summary>
	public enum BorderVisualStyle
	{
		None,
		Solid,
		Raised,
		Sunken,
		VisualStyleDefault,
		Flat
	}
}
