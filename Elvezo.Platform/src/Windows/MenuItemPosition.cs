/*
 * Menu item lookup mode: zero finds an item by command, 0x400 by position.
 */
namespace Elvezo.Platform.Windows {
	public enum MenuItemPosition
	{
		ByCommand = 0x00000000,
		ByIndex	  = 0x00000400
	}
}
