/*
 * Pitch-and-family bits, one bit each, tested independently with bitwise AND.
 */
using System;

namespace Elvezo.Platform.Gdi {
	[Flags]
	public enum TextMetricsPitchAndFamilyValues
	{
		Device        = 0x08,
		FixedPitch    = 0x01,
		TrueType      = 0x04,
		Vector        = 0x02
	}
}
