using System;

namespace Elvezo.Platform.Windows {
	/// <summary>Constants for <c>
	/// SetWindowsHookEx</c>.</summary>
	[Serializable]
	public enum HookType : int {
		// Here is the handle codes available.
		MessageFilter	   = -1,// WH_MSGFILTER
		/// <summary>
		/// Ids are not contiguous (2, 3, 4, 5, 7, 10, 11, 12), so never loop over a numeric range
		/// of them.
		/// </summary>
		Keyboard		   = 2, // WH_KEYBOARD
		GetMessage		   = 3, // WH_GETMESSAGE
		CallWindowProc	   = 4, // WH_CALLWNDPROC
		CBT				   = 5, // WH_CBT
		Mouse			   = 7, // WH_MOUSE
		Shell			   = 10,// WH_SHELL
		ForegroundIdle     = 11,// WH_FOREGROUNDIDLE
		CallWindowProcReturn=12,// WH_CALLWNDPROCRET
	}
}
