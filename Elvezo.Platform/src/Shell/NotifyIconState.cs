/*
 * Icon state bits; Hidden is the only value and also serves as the StateMask value.
 */
using System;

namespace Elvezo.Platform.Shell {
	[Serializable]
	public enum NotifyIconState {
		Hidden = 0x00000001
	}
}
