/*
 * Notification-area commands, numbered from zero and rising by one.
 */
using System;

namespace Elvezo.Platform.Shell {
	[Serializable]
	public enum NotifyCommand {
		Add = 0,
		Modify = 1,
		Remove = 2
	}
}
