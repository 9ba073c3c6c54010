/*
 * Internal callback that takes no arguments and returns an int result.
 */
namespace Elvezo.Platform.Serial {
	internal delegate int WaitEventCallback();
}
