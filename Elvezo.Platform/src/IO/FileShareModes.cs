/*
 * Sharing bits to combine; Default is zero, so it sets no sharing bit.
 */
using System;

namespace Elvezo.Platform.IO {
	[Serializable]
	[Flags]
	public enum FileShareModes {
		Default    = 0x00000000,
		ShareRead  = 0x00000001,
		ShareWrite = 0x00000002,
		ShareDelete= 0x00000004
	}
}
