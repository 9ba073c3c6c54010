/*
 * Win32 WM_GETDLGCODE result bits telling a dialog which input a control handles and what kind of
 * control it is.
 */
using System;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Defines windows dialog box codes.
    /// </summary>
    [Serializable]
    public enum WindowsDialogCodes : int
    {
		WantArrows = 1,
		WantTab = 2,
		WantAllKeys = 4,
		/// <summary>
		/// Shares the value 4 with WantAllKeys, so the two cannot be told apart once stored.
		/// </summary>
		WantMessage = 4,
		WantSetSelection = 8,
		WantChars = 128,
		RadioButton = 64,
		DefaultPushButton = 16,
		NonDefaultPushButton = 32,
		Static = 256,
		Button = 8192
	}
}
