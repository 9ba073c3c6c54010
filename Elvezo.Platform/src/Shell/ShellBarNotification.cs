/*
 * Taskbar notification codes, consecutive from zero through three and compared by equality rather
 * than as bits.
 */
using System;

namespace Elvezo.Platform.Shell {
	[Serializable]
	public enum ShellBarNotification : int {
		StateChanged    = 0x00000000,
		PositionChanged = 0x00000001,
		FullScreenApplication = 0x00000002,
		WindowArranged = 0x00000003				// v Win XP SP2
	}
}
