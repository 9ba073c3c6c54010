/*
 * Menu state bits; three names are zero, and MFS_DISABLED is 3, which spans two bits.
 */
using System;

namespace Elvezo.Platform.Windows {
	[Flags]
	public enum MenuItemState : uint
	{
		MFS_DISABLED		= 0x00000003, 
		MFS_CHECKED			= 0x00000008, 
		MFS_HILITE			= 0x00000080, 
		MFS_ENABLED			= 0x00000000, 
		MFS_UNCHECKED		= 0x00000000, 
		MFS_UNHILITE		= 0x00000000, 
		MFS_DEFAULT			= 0x00001000 
	}
}
