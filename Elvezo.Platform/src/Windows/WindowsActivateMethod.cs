/*
 * Activation states carried in the low word of the wParam of a Win32 WM_ACTIVATE message.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Serializable]
    public enum WindowsActivateMethod : int
    {
		Deactivated = 0,
		Activated = 1,
		ActivatedWithClick = 2
	}
}
