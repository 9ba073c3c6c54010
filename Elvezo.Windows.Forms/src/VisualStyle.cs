namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Look of a bar and its items. Office, OfficeXP and Professional paint flat highlight
	/// rectangles; Office2000 and Normal paint 3D edges; Office2007 paints the registered
	/// LayoutDrawingSchema gradients.
	/// </summary>
	public enum VisualStyle
	{
		Office,
		Office2000,
		OfficeXP,
		Office2007,
		Normal,
		Professional
	}
}
