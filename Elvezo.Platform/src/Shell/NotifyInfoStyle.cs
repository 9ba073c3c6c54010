/*
 * Balloon icon styles: zero for none, and one to three for the others.
 */
using System;

namespace Elvezo.Platform.Shell {
	[Serializable]
	public enum NotifyInfoStyle {
		None = 0,
		Info = 1,
		Warning = 2,
		Error = 3
	}
}
