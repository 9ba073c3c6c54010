/*
 * Text drawing flags to OR together; DT_LEFT is zero, so it adds no bit.
 */
namespace Elvezo.Platform.Gdi {
	public enum DrawTextStyle {
		DT_SINGLELINE = 0x00000020,
		DT_LEFT = 0x00000000,
		DT_VCENTER = 0x00000004,
		DT_CALCRECT = 0x00000400
	}
}
