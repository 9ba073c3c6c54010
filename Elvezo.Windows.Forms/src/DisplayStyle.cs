namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// What items show. TextOnly is another name for Text: callers test one name or the other, and
	/// both mean that the image is not shown.
	/// </summary>
	public enum DisplayStyle
	{
		Text = 0,
		Image = 1,
		TextAndImage = 2,
		TextOnly = Text
	}
}
