/*
 * Screen edges numbered zero to three; None is 0x10, outside that range.
 */
using System;

namespace Elvezo.Platform.Shell {
	[Serializable]
	public enum ShellBarPosition : int {
		Left = 0,
		Top = 1,
		Right = 2,
		Bottom = 3,
		None = 0x10		// Not (0,1,2,3) actually
	}
}
