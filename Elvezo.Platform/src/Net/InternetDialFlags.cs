/*
 * Dial option bits on a uint base; each is a single bit and they combine.
 */
using System;

namespace Elvezo.Platform.Net {
	[Serializable]
	[Flags]
	public enum InternetDialFlags : uint {
		ForceOnline = 0x01,
		ForceUnattanded = 0x02,
		ForcePrompt = 0x2000,
		Unattended = 0x8000,
		ShowOffline = 0x4000
	}
}
