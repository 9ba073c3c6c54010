/*
 * Taskbar messages; SetState is declared after GetState but numbered 10, so declaration order
 * differs from value order.
 */
using System;

namespace Elvezo.Platform.Shell {
	[Serializable]
	public enum ShellBarCommand : int{
		New = 0,
		Remove = 1,
		QueryPosition = 2,
		SetPosition = 3,
		GetState = 4,
		SetState = 10,
		GetTaskBarPosition = 5,
		Activate = 6,
		GetAutoHideBar = 7,
		SetAutoHideBar = 8,
		WindowPositionChanged = 9,
	}
}
