using System;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Paint state of a layout item. The bar combines the flags per item: Tracked while the mouse
	/// is over it, Selected while it is pressed, Focused for the bar's focused item.
	/// </summary>
	[Flags]
	public enum ItemState
	{
		Normal = 0,
		Tracked = 1,
		Selected = 2,
		Focused = 4,
		Highlited = 8
	}
}
