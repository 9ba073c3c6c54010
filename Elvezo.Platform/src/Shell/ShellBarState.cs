/*
 * Taskbar state bits that may be combined: auto-hide and always-on-top.
 */
using System;

namespace Elvezo.Platform.Shell {
	[Serializable]
	[Flags]
	public enum ShellBarState : int {
		AutoHide = 0x00000001,
		AlwaysOnTop = 0x00000002
	}
}
