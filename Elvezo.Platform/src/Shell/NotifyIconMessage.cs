/*
 * Balloon notification codes, numbered consecutively from 0x0402 to 0x0405.
 */
namespace Elvezo.Platform.Shell {
	public enum NotifyIconMessage{
		NIN_BALLOONSHOW = 0x0402,
		NIN_BALLOONHIDE = 0x0403,
		NIN_BALLOONTIMEOUT = 0x0404,
		NIN_BALLOONUSERCLICK = 0x0405
	}
}
