/*
 * File mapping access bits; All covers more bits than Copy, Write and Read together, which make
 * 0x7.
 */
using System;

namespace Elvezo.Platform.IO {
	[Serializable]
	[Flags]
	public enum FileMapAccess {
		Copy   = 0x00000001,
		Write  = 0x00000002,
		Read   = 0x00000004,
		All	= 0x0000001F
	}
}
