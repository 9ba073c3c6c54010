// \Elvezo.Platform\Windows\.Code\Windows\GetMessageHookStruct.cs
using System;

namespace Elvezo.Platform.Windows {
	// Windows version of C structure for a call
		public struct GetMessageHookStruct
		{
		/// <summary>Window handle.</summary>
		public IntPtr hwnd;
		/// <summary>Message.</summary>
		public int message;
		/// <summary>Parameter 1.</summary>
		public int wParam;
		/// <summary>Parameter 2.</summary>
		public int lParam;
		/// <summary>Time of the message.</summary>
		public int time;
		/// <summary>Mouse position at the time of the message.</summary>
		public WindowsPoint pt;
	}
}
