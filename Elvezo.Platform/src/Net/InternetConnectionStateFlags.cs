/*
 * Connection state bits on a uint base; one value may combine several, such as LAN with Proxy.
 */
using System;

namespace Elvezo.Platform.Net {
	[Serializable]
	[Flags]
	public enum InternetConnectionStateFlags : uint {
		Configured = 0x00000040,
		LAN = 0x00000002,
		Modem = 0x00000001,
		Offline = 0x00000020,
		Proxy = 0x00000004,
		RemoteAccessServices = 0x00000010
	}
}
