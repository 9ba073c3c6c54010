/*
 * Autodial option bits on a uint base, combinable with bitwise OR.
 */
using System;

namespace Elvezo.Platform.Net {
	[Serializable]
	[Flags] // Added in IE4.0
	public enum InternetAutoDialFlags : uint{
		FailIfSecurityCheck = 0x00000004,
		ForceOnline = 0x00000001,
		ForceUnattanded = 0x00000002
	}
}
